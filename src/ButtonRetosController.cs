/*
 * Drives a challenge-select button: clicking loads a challenge chosen by the GameObject's name,
 * and hovering shows its title and sets its stars from RetosController.niveles. shineStar hides or
 * shows each "_Empty" child by the earned count and pulses the first unearned one with shining
 * while ishover stays true. The shinning flag, cleared when the pulse ends or the object is
 * disabled, keeps a new hover from starting a second pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ButtonRetosController : MonoBehaviour {
	
	public bool ishover;
	public bool update;
	bool shinning;
	public enum Niveles
	{
		nivel0 = 0,
		nivel1,
		nivel2,
		nivel3,
		nivel4,
		nivel5
	}
	
	/// <summary>
	/// Never written here, so every element stays nivel0; shineStar reads element 0 only for an
	/// unrecognised button name, giving zero earned stars.
	/// </summary>
	Niveles[] levels = new Niveles[4];
	static Dictionary<string, int> levels1;
	static Dictionary<string, int> levels2;


	int numRetos = 4;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// A name outside the four cases still shows the loading overlay but loads nothing.
	/// </summary>
	public void IngresaReto(){
		string nombreBoton = gameObject.name;

		GameObject.Find ("MenuRetos").transform.FindChild ("loading").gameObject.SetActive (true);

		switch (nombreBoton) {
		case "Reto1Button":
			
			Application.LoadLevelAsync ("Reto1");
			FindObjectOfType<RetosController> ().toLoadRetos (0);
			
			break;
		case "Reto2Button":
			
			Application.LoadLevelAsync ("Reto2");
			FindObjectOfType<RetosController> ().toLoadRetos (1);
			
			break;
		case "Reto3Button":
			
			Application.LoadLevelAsync ("Reto3");
			FindObjectOfType<RetosController> ().toLoadRetos (2);
			
			break;
		case "Reto4Button":
			
			Application.LoadLevelAsync ("Reto4");
			FindObjectOfType<RetosController> ().toLoadRetos (3);
			
			break;
		default:
			break;
		}

	}
	public void ActiveLoading(){
		GameObject.Find ("MenuRetos").transform.FindChild ("loading").gameObject.SetActive (true);
	}

	/// <summary>
	/// Unlike IngresaReto, these pass the challenge index through the PlayerPrefs key "levelReto"
	/// and go via the "LoadingRetos" scene.
	/// </summary>
	public void IngresaReto1(){
		GameObject.Find ("MenuRetos").transform.FindChild ("loading").gameObject.SetActive (true);
		PlayerPrefs.SetInt ("levelReto",0);
		Application.LoadLevelAsync ("LoadingRetos");
	}

	public void IngresaReto2(){
		GameObject.Find ("MenuRetos").transform.FindChild ("loading").gameObject.SetActive (true);
		PlayerPrefs.SetInt ("levelReto",1);
		Application.LoadLevelAsync ("LoadingRetos");
	}

	public void IngresaReto3(){
		GameObject.Find ("MenuRetos").transform.FindChild ("loading").gameObject.SetActive (true);
		PlayerPrefs.SetInt ("levelReto",2);
		Application.LoadLevelAsync ("LoadingRetos");
	}

	public void hover(){
		ishover = true;
		transform.FindChild("Title").GetComponent<Text>().color = new Color(1f,1f,1f,1f);
		shineStar ();
	}
	
	public void noHover(){
		ishover = false;
		transform.FindChild("Title").GetComponent<Text>().color = new Color(1f,1f,1f,0f);
	}

	public void shineStar(){
		int starsFinal=0;
		string nombreBoton = gameObject.name;
		int starsEmpty=0;
		int starsCounted=0;

		switch (nombreBoton) {
		case "Reto1Button":
			starsFinal = FindObjectOfType<RetosController>().niveles[0];
			starsEmpty = starsFinal + 1;
			break;
		case "Reto2Button":
			starsFinal = FindObjectOfType<RetosController>().niveles[1];
			starsEmpty = starsFinal + 1;
			break;
		case "Reto3Button":
			starsFinal = FindObjectOfType<RetosController>().niveles[2];;
			starsEmpty = starsFinal + 1;
			break;
		case "Reto4Button":
			starsFinal = FindObjectOfType<RetosController>().niveles[3];
			starsEmpty = starsFinal + 1;
			break;
		default:
			starsFinal = (int)levels[0];
			starsEmpty = starsFinal + 1;
			break;
		}


		
		// GetComponentsInChildren also returns this button's own Transform. Example with
		// starsFinal = 1: the first "_Empty" child becomes transparent, and the second stays
		// opaque and, since starsEmpty reaches zero there, is the one that shines.
		foreach(Transform child in transform.GetComponentsInChildren<Transform>())
		{
			if(child.name.Contains("_Empty"))
			{
				starsCounted++;
				starsEmpty--;

				if(starsCounted <= starsFinal){
					child.GetComponent<Image>().color = new Color(1f,1f,1f,0f);
				}
				else{
					child.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
				}
			}
			
			// Once the counter reaches zero, the child being visited gets the shine, unless its shine
			// still runs from an earlier hover.
			if (starsEmpty == 0 && !shinning) {
				
				StartCoroutine(shining(child.GetComponent<Image>()));
				shinning = true;
			}
		}
	}

	IEnumerator shining(Image icolor){
		
		// ishover is checked only between full cycles, so after noHover the current fade-out and
		// fade-in finish first: about 34 steps down by 0.03 alpha, then about 101 up by 0.01, each
		// taking at least a frame.
		while(ishover){
			
			for(float i = 0; i<=1;i+=0.03f){
				yield return new WaitForSeconds(0.0002f);
				icolor.color = new Color(icolor.color.r,icolor.color.g,icolor.color.b,1-i);
				
				
			}
			
			for(float i = 0; i<=1;i+=0.01f){
				yield return new WaitForSeconds(0.0002f);
				icolor.color = new Color(icolor.color.r,icolor.color.g,icolor.color.b,i);
			}
		}
		icolor.color = new Color(icolor.color.r,icolor.color.g,icolor.color.b,1);
		shinning = false;
	}

	/// <summary>
	/// Disabling stops this object's coroutines, so the flag must be cleared here or no later hover
	/// could shine again.
	/// </summary>
	void OnDisable(){
		shinning = false;
	}
}
