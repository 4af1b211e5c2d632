/*
 * Drives the weapon shop panel and the redeem-code panel: it previews a weapon, sends purchase or
 * code requests to the game server and shows timed, fading status text. Replies end in putMensj,
 * which waits, reloads player data through the shared LoginGetDataUser and refreshes the gold and
 * diamond labels. Ownership is read from LoginGetDataUser at one slot past the selected position.
 * onlycodigo, set when a panel opens, picks which input and message label the code flow uses. A
 * few weapon positions are handled by fixed messages instead of a purchase.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ComprarArma : MonoBehaviour
{
    public Transform Panel;
	public Transform PanelCodigo;
	public InputField codigo;
	public InputField codigo2;
	InputField codigocurrent;
	public Text msj;
	public Text msj2;
	public Text msj3;
	public Text oro;
	public Text diamantes;
    public Image ImageView;
	bool onlycodigo;
    /// <summary>
    /// Public, but overwritten from UserInfo in Start.
    /// </summary>
    public string idplayer;
    public int indexArmaView = -1;


    // Use this for initialization
    void Start()
    {
        idplayer = FindObjectOfType<UserInfo>().id;		
		StartCoroutine (retornaCredits());
    }
	IEnumerator retornaCredits(){
		// Values not yet loaded after the half-second wait are copied as they are.
		yield return new WaitForSeconds (0.5f);
		LoginGetDataUser ldu = FindObjectOfType<LoginGetDataUser>();
		if(oro && diamantes){
			oro.text = ldu.getOro();
			diamantes.text = ldu.getDiamante();
		}
	}
    // Update is called once per frame
    void Update()
    {
		// Reassigned every frame so InsertarCodigo reads the field of whichever panel is active.
		if(onlycodigo){
			codigocurrent = codigo2;
		}else{
			codigocurrent = codigo;
		}
    }
    public void ActiveComprarPanel()
    {
        // Ownership flags sit one slot after the matching position in armas; comproArma writes
        // with the same +1 offset. The lookup runs before the position checks below.
        bool boolArmaPro = FindObjectOfType<LoginGetDataUser>().armasProobBool[indexArmaView + 1];
        // Positions 0, 8, 12 and 24 never open the purchase panel: 12 and 24 get their own
        // messages, while 0 and 8 share the free-weapon message.
        if (indexArmaView != 0 && indexArmaView != 24 && indexArmaView != 12 && indexArmaView != 8)
        {
            if (!boolArmaPro)
            {
                ImageView.sprite = FindObjectOfType<LoginGetDataUser>().ArmasCompras[indexArmaView];
                Panel.gameObject.SetActive(true);
                onlycodigo = false;
            }
            else
            {
                StartCoroutine(putMensj2("Comprar un arma que ya tienes no es posible. ¿Para qué la quieres 2 veces?"));
            }
        }
        else
        {
            if(indexArmaView == 12)
            {
                StartCoroutine(putMensj2("Arma Disponible Proximamente"));
            }else if(indexArmaView == 24){
				StartCoroutine(putMensj2("No puedes comprar este item. Búscalo durante las partidas, es gratis..."));
			}
			else
            {
                StartCoroutine(putMensj2("Para que veas que somos buena gente, esta arma te la damos gratis"));
            }

        }



    }
    public void ActiveIngresaPanelCodigo()
	{
		onlycodigo = true;
		PanelCodigo.gameObject.SetActive(true);

	}
	public IEnumerator insertCode(string idplayer, string codigo){
		// The code is URL-escaped before it goes into the path; the reply goes to AnalizaMensaje
		// after a further 0.1 s.
		WWW w = new WWW ("http://game-server.example:8080/insertarCodigo/" + idplayer + "/" + System.Uri.EscapeDataString(codigo) + "?format=json");
		yield return w;
		yield return new WaitForSeconds (0.1f);
		if (w.isDone) {
			AnalizaMensaje (w.text);
		}
	}

	public IEnumerator buyWeapon(string idplayer, string nombreArma){
        // The purchase reply goes to AnalizaMensaje2.
        WWW w = new WWW ("http://game-server.example:8080/comprarArma/" + idplayer + "/" + nombreArma + "?format=json");
		yield return w;
		yield return new WaitForSeconds (0.1f);
		if (w.isDone) {
			AnalizaMensaje2 (w.text);
		}
	}

	public void InsertarCodigo(){
		if(onlycodigo){
			msj3.text = "Verificando...";
		}else{
			msj2.text = "Verificando...";
		}
		// An empty field skips the request and replaces the "Verificando..." text set just above.
		if (codigocurrent.text != string.Empty) {
			StartCoroutine (insertCode (idplayer, codigocurrent.text));
		} else {
			if(onlycodigo){
				msj3.text = "No has Ingresado el codigo";
			}else{
				msj2.text = "No has Ingresado el codigo";
			}
		}
	}
	public void Compra(){
		msj.text = "Comprando...";
        // Requires indexArmaView to be a valid position in armas.
        StartCoroutine(buyWeapon(idplayer, FindObjectOfType<LoginGetDataUser>().armas[indexArmaView]));
	}

	/// <summary>
	/// Timeline: fade in, about 1 s later start the data reload and show "Actualizando..", 3 s
	/// later copy gold and diamonds, 5 s later show "Listo!", fade out and clear the input, about 9
	/// s in all.
	/// </summary>
	IEnumerator putMensj(string mensj){
		if(onlycodigo){
			StartCoroutine (Fadein(msj3));
			msj3.text = mensj;
		}else{
			StartCoroutine (Fadein(msj));
			msj.text = mensj;
		}
		yield return new WaitForSeconds (1.01f);
		StartCoroutine (FindObjectOfType<LoginGetDataUser>().getData (idplayer));
		if(onlycodigo){
			msj3.text = "Actualizando..";
		}else{
			msj.text = "Actualizando..";
		}
        
        yield return new WaitForSeconds (3f);
        // getData runs on its own; these values are fresh only if its reply came within the 3 s
        // wait.
        oro.text = FindObjectOfType<LoginGetDataUser>().getOro();
		diamantes.text = FindObjectOfType<LoginGetDataUser> ().getDiamante ();
		yield return new WaitForSeconds (5f);
		if(onlycodigo){
			msj3.text = "Listo!";
			StartCoroutine(FadeOut(msj3));
			codigo2.text = string.Empty;
		}else{
			msj.text = "Listo!";
			StartCoroutine(FadeOut(msj));
			codigo.text = string.Empty;
		}	

	}
	/// <summary>
	/// Always writes msj2 and leaves the text up about 10 s.
	/// </summary>
	IEnumerator putMensj2(string mensj){
		StartCoroutine (Fadein(msj2));
		msj2.text = mensj;
		yield return new WaitForSeconds (10.01f);
		StartCoroutine(FadeOut(msj2));
	}
	
	/// <summary>
	/// Nine steps raise alpha from 0.1 to 0.9; alpha is not set to 1.
	/// </summary>
	IEnumerator Fadein(Text othermsj){
		Color c = othermsj.color;
		othermsj.color = new Vector4 (c.r, c.g, c.b, 0);
		for (int i = 1; i < 10; i++) {
			yield return new WaitForSeconds (0.01f);
			othermsj.color = new Vector4 (c.r, c.g, c.b, 0.1f * i);
		}
	}

	/// <summary>
	/// Counts alpha down from 1.0 to 0.1, then sets 0 so the text ends hidden.
	/// </summary>
	IEnumerator FadeOut(Text othermsj){
		Color c = othermsj.color;
		othermsj.color = new Vector4 (c.r, c.g, c.b, 1);
		for (int i = 10; i >= 1; i--) {
			yield return new WaitForSeconds (0.01f);
			othermsj.color = new Vector4 (c.r, c.g, c.b, 0.1f*i);
		}
		othermsj.color = new Vector4 (c.r, c.g, c.b, 0);
	}

	void AnalizaMensaje(string Json){
		// Convert.ToBoolean needs a true or false word, in any case, and throws on any other reply
		// text.
		if (System.Convert.ToBoolean (Json)) {
			StartCoroutine(putMensj ("¡Felicidades!, ya tienes un diamante más."));
		} else {
			if(onlycodigo){
				msj3.text = "¡Ups!,este codigo ya fue utilizado o intenta ingresarlo nuevamente...";
			}else{
				msj.text = "¡Ups!,este codigo ya fue utilizado o intenta ingresarlo nuevamente...";
			}
		}
	}
	/// <summary>
	/// After 3.5 s, calls swicthActive on the scene's ActivaCanvas.
	/// </summary>
	IEnumerator Return(){
		yield return new WaitForSeconds (3.5f);
		FindObjectOfType<ActivaCanvas> ().swicthActive ();
	}

	void AnalizaMensaje2(string Json){
        // Ownership re-check, message display and canvas switch start together; the switch at 3.5
        // s fires while putMensj is still in its sequence.
        StartCoroutine(FindObjectOfType<LoginGetDataUser>().comproArma(indexArmaView, FindObjectOfType<LoginGetDataUser>().armas[indexArmaView]));
		StartCoroutine (putMensj (Json));
		StartCoroutine (Return ());
	}
}
