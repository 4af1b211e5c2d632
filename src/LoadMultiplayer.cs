/*
 * Opens and closes a menu's multiplayer and login panels. Pressing the entry button dims the
 * listed button images, then picks a path from the two flags: open the multiplayer panel, hand off
 * to the Load and LoadTienda components, or scale the login panel in. Closing reverses this,
 * restoring image alpha when the panel is hidden. Every animation is a coroutine on this
 * component, timed by fixed waits rather than animator events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoadMultiplayer : MonoBehaviour {

	public Transform FondoMultiplayer;
	public Animator AnimacionMultiplayer;
	public Transform FondoLogin;
	public bool isloged;
	public bool AnimacionEntradaSalida;
	public ChangeCharacters ch;
	public Transform CharacterButtons;
	public Transform AccesorieButtons;
	public bool TiendaActive;
	public Transform LoginButtonSalir;
	public List<Image> ButtonsImages;
	public AudioClip SoundPressed;
	public AudioClip SoundOut;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadMultiplayer2(){
		FindObjectOfType<MultiplayerBackground> ().active ();

		FindObjectOfType<AudioSource> ().PlayOneShot(SoundPressed);

		if (ButtonsImages != null) {
			foreach(Image i in ButtonsImages){
				// Only alpha changes, so the later alpha-1 restores bring back each image's own
				// color.
				i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
			}
		}



		// Not logged in always shows login, whatever TiendaActive is; the multiplayer panel needs
		// isloged and not TiendaActive.
		if (isloged && !TiendaActive) {
			FondoMultiplayer.gameObject.SetActive (true);
			if (AnimacionEntradaSalida) {
				StartCoroutine (InAnimation());
				Camera.main.GetComponent<MainMenu> ().showButton2 ();
			} else {
				// Without the entry animation the animator is turned off, leaving the panel in its
				// static pose.
				AnimacionMultiplayer.enabled = false;
			}
		} else if(TiendaActive && isloged){
			FondoLogin.gameObject.SetActive (false);	
			FindObjectOfType<Load>().LoadTienda();
			FindObjectOfType<LoadTienda>().LoadTienda2();
        } else {
			FondoLogin.gameObject.SetActive (true);	
			LoginAnimIn ();
		}

	}



	/// <summary>
	/// Grows the login panel from zero to its stored scale in steps of 0.1, then slides the exit
	/// button back from its (-20,+20) offset.
	/// </summary>
	IEnumerator loginAnimating(){
		Vector3 currentLoginScale = FondoLogin.localScale;
		FondoLogin.localScale = Vector3.zero;
		Vector3 logPosition = Vector3.zero;
		if (LoginButtonSalir) {
			logPosition = LoginButtonSalir.localPosition;
			LoginButtonSalir.gameObject.SetActive (false);
			LoginButtonSalir.localPosition = new Vector3 (LoginButtonSalir.localPosition.x - 20, LoginButtonSalir.localPosition.y + 20, LoginButtonSalir.localPosition.z);
		}
		for (float x = 0; x <= 1; x += 0.1f) {
			yield return new WaitForSeconds (0.01f);
			FondoLogin.localScale = new Vector3 (currentLoginScale.x * x, currentLoginScale.y * x, currentLoginScale.z * x);
		}
		// Float steps of 0.1 may stop just short of 1, so the exact scale is set here.
		FondoLogin.localScale = currentLoginScale;
		if (LoginButtonSalir) {
			LoginButtonSalir.gameObject.SetActive (true);
			for (int x = 0; x <= 20; x ++) {
				yield return new WaitForSeconds (0.001f);
				// Steps x/10 for x = 0..20 add up to 21 units against a 20-unit offset, so the
				// next line snaps to the saved position.
				LoginButtonSalir.localPosition = new Vector3 (LoginButtonSalir.localPosition.x + (x / 10f), LoginButtonSalir.localPosition.y - (x / 10f), LoginButtonSalir.localPosition.z);
			}
			LoginButtonSalir.localPosition = logPosition;
		}
	}

	public void LoginAnimIn(){
		StartCoroutine (loginAnimating ());
	}




	/// <summary>
	/// Slides the exit button out and hides it, then pushes the panel along x by up to 40 times its
	/// own x; for x = 2 it ends near 82. A panel at x = 0 does not move.
	/// </summary>
	IEnumerator loginAnimating2(){
		Vector3 currentLoginScale = FondoLogin.localScale;
		Vector3 currentLoginPos = FondoLogin.localPosition;
		Vector3 logPosition = Vector3.zero;
		FondoLogin.localScale = currentLoginScale;
		if (LoginButtonSalir) {
			logPosition = LoginButtonSalir.localPosition;
			LoginButtonSalir.gameObject.SetActive (true);
			for (int x = 0; x <= 20; x ++) {
				yield return new WaitForSeconds (0.001f);
				LoginButtonSalir.localPosition = new Vector3 (LoginButtonSalir.localPosition.x - (x / 10f), LoginButtonSalir.localPosition.y + (x / 10f), LoginButtonSalir.localPosition.z);
			}
			LoginButtonSalir.gameObject.SetActive (false);
		}
		for (float x = 0; x <= 0.4f; x += 0.05f) {
			yield return new WaitForSeconds (0.01f);
			FondoLogin.localPosition = new Vector3(currentLoginPos.x + (currentLoginPos.x*100) * x,currentLoginPos.y,currentLoginPos.z);
		}
		FondoLogin.localPosition = currentLoginPos;
		FondoLogin.localScale = Vector3.zero;
		FondoLogin.gameObject.SetActive (false);
		if (LoginButtonSalir) {
			LoginButtonSalir.localPosition = logPosition;
		}
		// Scale is restored after hiding because loginAnimating reads the current scale as its
		// target; leaving zero would keep the panel invisible.
		FondoLogin.localScale = currentLoginScale;
	}

	public void OutLogin(){
		if (ButtonsImages != null) {
			foreach(Image i in ButtonsImages){
				i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
			}
		}
		StartCoroutine (loginAnimating2 ());
	}


	IEnumerator InAnimation(){
		FondoMultiplayer.gameObject.SetActive (true);
		FondoLogin.gameObject.SetActive (false);						
		AnimacionMultiplayer.enabled = true;
		AnimacionMultiplayer.SetBool ("MultiplayerAnimIn", true);	

		AccesorieButtons.gameObject.SetActive (true);

		// The 2.05 s wait holds the bool on while the entry clip plays; the first character
		// appears only afterwards.
		yield return new WaitForSeconds (2.05f);
		ch.characters [0].gameObject.SetActive(true);
		AnimacionMultiplayer.SetBool ("MultiplayerAnimIn", false);
	}

	IEnumerator OutAnimation(){
		Camera.main.GetComponent<MainMenu> ().canShow = false;
		AnimacionMultiplayer.SetBool ("MultiplayerAnimIn", false);
		AnimacionMultiplayer.SetBool ("MultiplayerAnimClose", true);
		GameObject.FindObjectOfType<AudioSource>().PlayOneShot(SoundOut);
		// Waits 1.1 s for the close clip before turning off the animator and hiding the panel.
		yield return new WaitForSeconds (1.1f);
		AnimacionMultiplayer.SetBool ("MultiplayerAnimClose", false);
		AnimacionMultiplayer.enabled = false;
		AccesorieButtons.gameObject.SetActive (false);
		FondoMultiplayer.gameObject.SetActive (false);
		if (ButtonsImages != null) {
			foreach(Image i in ButtonsImages){
				i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
			}
		}
	}

	public void closeMultiplayer(){
		FindObjectOfType<MultiplayerBackground> ().desactive ();

		FindObjectOfType<AudioSource> ().PlayOneShot(SoundPressed);

		if (AnimacionEntradaSalida) {
			// Characters are disabled before the close animation starts.
			ch.disablesCharacters ();
			StartCoroutine (OutAnimation ());
		} else {
			if (ButtonsImages != null) {
				foreach(Image i in ButtonsImages){
					i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
				}
			}
			AnimacionMultiplayer.enabled = false;
			FondoMultiplayer.gameObject.SetActive (false);
		}
	}

}
