/*
 * Drives the accessory shop panel and the redeem-code panel: it opens a purchase preview, sends
 * purchase or code requests to the game server and shows timed, fading status text. Both server
 * replies end in putMensj, which waits, asks the shared LoginGetDataUser to reload the player
 * data, then copies gold and diamonds into the labels. The onlycodigo flag is set by whichever
 * panel was opened last. It picks the input field and message label that InsertarCodigo, putMensj
 * and AnalizaMensaje use, so it must be set before they run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ComprarAccesorio : MonoBehaviour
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
    /// Position in LoginGetDataUser's accessory lists; -1 means nothing is selected, which
    /// ActiveComprarPanel checks before indexing.
    /// </summary>
    public int indexAccesorioView = -1;

    string idplayer;
	// Use this for initialization
	void Start () {
        // The player id is read once here and reused for every request this component sends.
        idplayer = FindObjectOfType<UserInfo>().id;
        StartCoroutine (retornaCredits());

    }


	IEnumerator retornaCredits(){
		// Gold and diamonds are read after a half-second wait rather than in Start; whatever the
		// getters hold at that moment is copied as is.
		yield return new WaitForSeconds (0.5f);
		LoginGetDataUser ldu = FindObjectOfType<LoginGetDataUser>();
		if(oro && diamantes){
			oro.text = ldu.getOro();
			diamantes.text = ldu.getDiamante();
		}
	}
	// Update is called once per frame
	void Update () {
		// Reassigned every frame so InsertarCodigo reads codigo2 in the code-only panel and codigo
		// in the purchase panel.
		if(onlycodigo){
			codigocurrent = codigo2;
		}else{
			codigocurrent = codigo;
		}
	}

    public void ActiveComprarPanel()
    {
        if (indexAccesorioView != -1)
        {
            // boolAcc shares positions with accesorios and AccesoriosCompras; true means the
            // player already owns that accessory, so the panel is not opened.
            bool boolacc = FindObjectOfType<LoginGetDataUser>().boolAcc[indexAccesorioView];
            if (!boolacc)
            {
                ImageView.sprite = FindObjectOfType<LoginGetDataUser>().AccesoriosCompras[indexAccesorioView];
                Panel.gameObject.SetActive(true);
                onlycodigo = false;
                FindObjectOfType<ChosenCharacter>().character.gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(putMensj2("Comer cabeza de pescado es bueno para la memoria... Ya cuentas con este accesorio en tu inventario."));
            }
        }
        else
        {
            StartCoroutine(putMensj2("Selecciona al menos un accesorio"));
        }
    }
	public void ActiveIngresaPanelCodigo()
	{
		onlycodigo = true;
		PanelCodigo.gameObject.SetActive(true);
		FindObjectOfType<ChosenCharacter>().character.gameObject.SetActive(false);

	}
	public IEnumerator insertCode(string idplayer, string codigo){
		// The code is URL-escaped before it goes into the path; the reply text is passed to
		// AnalizaMensaje.
		WWW w = new WWW ("http://game-server.example:8080/insertarCodigo/" + idplayer + "/" + System.Uri.EscapeDataString(codigo) + "?format=json");
		yield return w;
		yield return new WaitForSeconds (0.01f);
		if (w.isDone) {
			AnalizaMensaje (w.text);
		}
	}

	public IEnumerator buyAccesorios(string idplayer, string nombreAcc){
        // The purchase reply is passed to AnalizaMensaje2.
        WWW w = new WWW ("http://game-server.example:8080/comprarAccesorio/" + idplayer + "/" + nombreAcc + "?format=json");
		yield return w;
		yield return new WaitForSeconds (0.01f);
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
		// An empty field skips the request and overwrites the "Verificando..." text set just
		// above.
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
        // Requires indexAccesorioView to be a valid position in accesorios; ActiveComprarPanel
        // only opens the purchase panel when it is not -1.
        StartCoroutine(buyAccesorios(idplayer, FindObjectOfType<LoginGetDataUser>().accesorios[indexAccesorioView]));
	}

	/// <summary>
	/// Timeline: fade the message in, after about 1 s start a data reload and show
	/// "Actualizando..", 1 s later copy gold and diamonds, 5 s later show "Listo!", fade out and
	/// clear the input, about 7 s in all.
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
        
        yield return new WaitForSeconds (1f);
        // getData runs on its own, so these values are current only if its reply arrived within
        // the one-second wait.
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
	/// Always uses msj2, whatever onlycodigo holds, and keeps the text up for about 10 s before
	/// fading it.
	/// </summary>
	IEnumerator putMensj2(string mensj){
		StartCoroutine (Fadein(msj2));
		msj2.text = mensj;
		yield return new WaitForSeconds (10.01f);
		StartCoroutine(FadeOut(msj2));
	}
	/// <summary>
	/// Alpha rises from 0 to 0.9 in nine steps of 0.1 about 10 ms apart; the loop stops at i = 9,
	/// so alpha never reaches 1 here.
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
	/// Alpha goes 1, then 1.0 down to 0.1 in ten steps, then is set to 0 so the text ends fully
	/// hidden.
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
		// The reply must be a boolean word such as true or false, in any case; other text makes
		// Convert.ToBoolean throw.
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
	/// Calls swicthActive on the ActivaCanvas in the scene after 3 s.
	/// </summary>
	IEnumerator Return(){
		yield return new WaitForSeconds (3f);
		FindObjectOfType<ActivaCanvas> ().swicthActive ();
	}

	void AnalizaMensaje2(string Json){
        // Three coroutines start together: re-checking ownership of the bought accessory, showing
        // the raw reply as the message, and the canvas switch after 3 s, which comes before
        // putMensj's roughly 7 s sequence ends.
        StartCoroutine(FindObjectOfType<LoginGetDataUser>().comproAcc(indexAccesorioView, FindObjectOfType<LoginGetDataUser>().accesorios[indexAccesorioView]));
		StartCoroutine (putMensj (Json));
		StartCoroutine (Return ());
	}
}
