/*
 * Drives one weapon button in a weapon picker. When pressed, it shows that weapon's sprite, title
 * and backdrop in shared display slots, and tells the purchase and sprite-preview objects which
 * weapon index is being viewed. Start records base scale and position values and the backdrop
 * sprite the slots begin with. Update swaps the button's own art once the login data marks the
 * weapon as loaded and owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ArmaSelec : MonoBehaviour 
{
	public Sprite arma;
	public Vector2 armaScale;
	public Vector2 posDesfase;
	
	public Vector2 backScale;
	public Vector2 backPosDesfase;

	public Sprite armaTitle;
	
	public Transform socket; 
	public Transform socketTitle;
	public Transform backImage;
	public bool otherBack;
	public Sprite alternativeBack;
	public Animator Animacion;
	public bool animationActive = true;
	private Vector3 scale;
	private Vector3 backCurrentScale;
	private Vector3 pos;
	private Vector3 backPos;
	/// <summary>
	/// Static, so every instance shares it; whichever instance's Start runs last sets the default
	/// backdrop that buttons without otherBack put back.
	/// </summary>
	private static Sprite LastBack;
	public ComprarArma ca;
	public int ArmaViewIndex;
	private ScalePosControl scposctrl;
	private SpriteChanging spchg;
	// Use this for initialization
	void Start () 
	{
		scale = new Vector3(0.3182255f, 0.4774396f, 0.4774396f);
		pos = new Vector3(-7f,5.2f,0f);
		backPos = pos;
		backCurrentScale = scale;
		LastBack = backImage.transform.GetComponent<Image>().sprite;
		scposctrl = this.gameObject.GetComponent<ScalePosControl>();
		spchg = FindObjectOfType<SpriteChanging>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The owned-flag list is read one past the view index, so ArmaViewIndex 0 checks entry 1;
		// both conditions are checked again every frame.
		if(FindObjectOfType<LoginGetDataUser>().ArmasCargadas && FindObjectOfType<LoginGetDataUser>().armasProobBool[ArmaViewIndex + 1])
		{
			gameObject.GetComponent<Button>().image.sprite = arma;
			gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
		}
	}

	IEnumerator animar()
	{
		yield return new WaitForSeconds(0.5f);
		Animacion.SetBool("ChangeArma",false);
	}

	public void changeArma()
	{
		// Turned off before the slot transforms are written, since an enabled Animator may write
		// over scale and position.
		Animacion.enabled = false;
		ca.indexArmaView = ArmaViewIndex;
		spchg.ind = ArmaViewIndex;
		FindObjectOfType<SpriteChanging>().ArmGif.sprite = FindObjectOfType<SpriteChanging>().blank;
		FindObjectOfType<SpriteChanging>().placeg = scposctrl;
		// Scale is the base scale multiplied per axis by this weapon's factors, keeping z;
		// armaScale (2, 1) gives x 0.636451 and y 0.4774396.
		socket.transform.localScale = new Vector3(scale.x * armaScale.x, scale.y * armaScale.y, scale.z);
		backImage.transform.localScale = new Vector3(backCurrentScale.x * backScale.x, backCurrentScale.y * backScale.y, backCurrentScale.z);

		if(otherBack)
		{
			backImage.transform.GetComponent<Image>().sprite = alternativeBack;
		}
		else
		{
			backImage.transform.GetComponent<Image>().sprite = LastBack;
		}

		socket.transform.GetComponent<Image>().sprite = arma;
		socketTitle.transform.GetComponent<Image>().sprite = armaTitle;
	}

	public void changeArma2()
	{
		// Unlike changeArma, this variant forces index 0 everywhere and also moves both slots by
		// adding the offsets to the base position; posDesfase (1, -0.2) places the socket at (-6,
		// 5, 0).
		ArmaViewIndex = 0;
		Animacion.enabled = false;
		ca.indexArmaView = 0;
		FindObjectOfType<SpriteChanging>().ArmGif.sprite = FindObjectOfType<SpriteChanging>().blank;
		FindObjectOfType<SpriteChanging>().placeg = scposctrl;
		spchg.ind = 0;
		socket.transform.localScale = new Vector3(scale.x * armaScale.x, scale.y * armaScale.y, scale.z);
		socket.transform.localPosition = new Vector3(pos.x + posDesfase.x, pos.y + posDesfase.y, pos.z);
		backImage.transform.localScale = new Vector3(backCurrentScale.x * backScale.x, backCurrentScale.y * backScale.y, backCurrentScale.z);
		backImage.transform.localPosition = new Vector3(backPos.x + backPosDesfase.x, backPos.y + backPosDesfase.y, backPos.z);
		
		if(otherBack)
		{
			backImage.transform.GetComponent<Image>().sprite = alternativeBack;
		}
		else
		{
			backImage.transform.GetComponent<Image>().sprite = LastBack;
		}
		
		socket.transform.GetComponent<Image>().sprite = arma;
		socketTitle.transform.GetComponent<Image>().sprite = armaTitle;
	}
}
