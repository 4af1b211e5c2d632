/*
 * Switches between the registration and login panels. Update polls the RegisterPlayer on this
 * object. Once its registro flag is set, Update reopens login, starts a session with the entered
 * credentials, closes registration and clears the flag so this runs once.
 */
using UnityEngine;
using System.Collections;

public class LoadRegistro : MonoBehaviour {

	public Transform RegistroTransform;
	public Transform LoginTransform;
	private RegisterPlayer reg;

	public LoadMultiplayer lm;
	// Use this for initialization
	void Start () {
		reg = gameObject.GetComponent<RegisterPlayer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (reg && reg.registro) {

			LoginTransform.gameObject.SetActive (true);
			StartCoroutine (GameObject.FindObjectOfType<LoginGetDataUser> ().loadSesion (reg.usernameInput.text, reg.passwordInput.text));
			OutRegistro();
			reg.registro = false;
		}
	
	}

	public void InRegistro(){
		if (LoginTransform) {
			LoginTransform.gameObject.SetActive (false);
		}
		RegistroTransform.gameObject.SetActive (true);
	}

	IEnumerator SalirRegistro(){
		yield return new WaitForSeconds(1.0f);
		RegistroTransform.gameObject.SetActive (false);
	}

	public void OutRegistro (){
		if (lm.ButtonsImages != null) {
			foreach (UnityEngine.UI.Image b in lm.ButtonsImages){
				b.color = new Color(b.color.r, b.color.g, b.color.b, 1.0f);
				
			}
		}
		// The buttons return to full opacity at once, while the panel hides one second later.
		StartCoroutine (SalirRegistro ());
	}

}
