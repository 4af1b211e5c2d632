/*
 * Runs a challenge HUD: starting shows the instruction image and a countdown, then timer counts
 * minutes and seconds down once per second while Update writes them as m:ss. Update also polls
 * SceneController.win through Ganar, which plays the win, saves the next level and returns to
 * "Retos" after three seconds; timerEnd treats running out of time as a loss unless a win is
 * known. panelMensaje is assigned only in starting, so Ganar, timerEnd and Scape need starting to
 * have run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class HudControllerRetos : MonoBehaviour {
	public int minutes = 3 ;
	public int seconds ;
	bool HUDwin = false;
	bool winYa = false;
	bool HUDlose = false;
	Transform panelMensaje;
	Image ImageInicio;
	bool isUIHealthActive = false;
	public bool endtime = false;
	public bool startTime = false;
	public AudioClip winSound;
	public AudioClip loseSound;
	public bool pararTiempo = false;
	
	void Start() {

		HUDwin = false;
		HUDlose = false;
		endtime = false;
		winYa = false;
		pararTiempo = false;
	}

	// Update is called once per frame
	void Update () {

		// Ganar runs before HUDwin is refreshed, so a win is acted on one frame after
		// SceneController reports it.
		Ganar ();
		HUDwin = FindObjectOfType<SceneController> ().win;

			if (seconds < 10) {
				transform.FindChild ("Text").GetComponent<Text> ().text = minutes + ":0" + seconds;
			} else {
				transform.FindChild ("Text").GetComponent<Text> ().text = minutes + ":" + seconds;
			}

	}

	public IEnumerator starting(){

		panelMensaje = transform.FindChild ("PanelMensaje").transform;
		panelMensaje.gameObject.SetActive (true);
		ImageInicio = panelMensaje.FindChild ("ImagenInicio").GetComponent<Image> ();
		ImageInicio.sprite = FindObjectOfType<SceneController>().Intruccs[FindObjectOfType<RetosController>().numReto];
		// niveles counts from zero, so the displayed level is one higher.
		int nivel = FindObjectOfType<RetosController> ().niveles [FindObjectOfType<RetosController> ().numReto] + 1;

		print ("Nivel: " + nivel);

		for(int i = 5; i >= 0; i--){

				if(i==0){
					panelMensaje.FindChild("Message").GetComponent<Text>().text = "a jugar!";
				}
				else{
				panelMensaje.FindChild("Message").GetComponent<Text>().text = "Nivel "+ nivel+ "\n" + i;
				}
			yield return new WaitForSeconds (1.0f);
		}
		// PlayerController is enabled here only for challenge index 1; timerEnd disables it for
		// every other index.
		if (FindObjectOfType<RetosController> ().numReto == 1) {
			FindObjectOfType<PlayerController> ().enabled = true;		
		}
		ImageInicio.gameObject.SetActive (false);

		panelMensaje.gameObject.SetActive (false);
		StartCoroutine (timer ());
		startTime = true;
	}
	
	public void setTime(float sec) {


			minutes = 0;
			seconds = 0;
				if (sec == 60) {
					minutes = 1;
					seconds = 0;
				} else if (sec > 60) {
					// Counts up one second at a time, wrapping every 60. Example sec = 125:
					// minutes becomes 1 at i = 59 and 2 at i = 119, leaving 2:05. Fractions are
					// truncated.
					for (int i = 0; i < (int)sec; i++) {
						seconds++;
						if (((i + 1) % 60 == 0) && i != 0) {
							minutes++;
							seconds = 0;		
						}
					}
				}//esle en el cual se cambia el time para que arranque de nuevo 
				else {
					minutes = 0;
					seconds = (int)sec;
				}

	}


	
	IEnumerator timer() {
		bool end = false;
		// Setting pararTiempo ends the loop after the current second and still calls timerEnd.
		while(!end && !pararTiempo) {
			yield return new WaitForSeconds(1f);
			if(seconds == 0) {
				if(minutes == 0) {
					end = true;
					break;
				} else {
					seconds = 59;
					minutes--;
				}
			} else {
				seconds--;
			}
		}
		timerEnd ();

	}

	public void Ganar(){

		// winYa makes this run once; a loss already recorded in HUDlose blocks it.
		if (HUDwin && !winYa && !HUDlose) {
			print("Ganaste");
			panelMensaje.gameObject.SetActive (true);
			PlayerConfig.retosEnable = true;
			panelMensaje.FindChild("Winner").gameObject.SetActive(true);
			panelMensaje.FindChild("Message").GetComponent<Text>().text = string.Empty;
			GetComponent<AudioSource>().clip = winSound;
			GetComponent<AudioSource>().Play ();
			int nivel = FindObjectOfType<RetosController> ().niveles [FindObjectOfType<RetosController> ().numReto];
			nivel = nivel + 1;
			// A new level of 3 or more is not saved, so stored values stop at 2.
			if(nivel < 3){
				PlayerPrefs.SetInt("nivelReto"+FindObjectOfType<RetosController>().numReto,nivel);
			}
			
			StartCoroutine(loadMenu());
			winYa = true;
		}

	}

	IEnumerator loadMenu(){
		yield return new WaitForSeconds(3f);
		Application.LoadLevel ("Retos");
	}


	public void timerEnd(){
		if (!endtime) {
			print ("termino el tiempo");

			// FindObjectOfType returns null when no PlayerController exists; the resulting
			// exception is swallowed.
			try {
				if (FindObjectOfType<RetosController> ().numReto != 1) {
					FindObjectOfType<PlayerController> ().enabled = false;		
				}
				
			} catch (System.Exception) {
				
			}
			endtime = true;
			startTime = false;
			panelMensaje.gameObject.SetActive (true);
			if(HUDwin){
				print ("HUDwin: " + HUDwin);
				panelMensaje.FindChild("Winner").gameObject.SetActive(true);			
			}else{
				HUDlose = true;
				FindObjectOfType<SceneController>().lose = true;
				panelMensaje.FindChild("Losser").gameObject.SetActive(true);
				panelMensaje.FindChild("Message").GetComponent<Text>().text = string.Empty;
				GetComponent<AudioSource>().clip = loseSound;
				GetComponent<AudioSource>().Play ();
				try
				{
					FindObjectOfType<UIHealthUpdater>().muere();
				}
				catch(System.Exception)
				{
					
				}
			}
			
		}
	}

	public void activaVidaUI(){
		if (!isUIHealthActive) {
			transform.FindChild("UI").gameObject.SetActive(true);
			isUIHealthActive = true;
		}
	}

	public void reintentar(){
		FindObjectOfType<SceneController> ().Reiniciar ();
	}

	public void meDoy(){
		PlayerConfig.retosEnable = true;
		FindObjectOfType<SceneController> ().Salir ();
	}

	public void Scape(){
		panelMensaje.FindChild("Losser").gameObject.SetActive(true);
		panelMensaje.FindChild("Message").GetComponent<Text>().text = string.Empty;

	}

}
