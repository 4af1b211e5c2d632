using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Holds the challenge-mode state: which challenge is active and the saved level reached in each
/// one.
/// </summary>
public class RetosController : MonoBehaviour {

	public static bool modoRetos = false;		//si es modo retos
	public int [] niveles;						//niveles de las retos
	public int numReto = 2;						//reto actual
	private int nivel = -1;						//nivel del reto actual
	private int numNiveles = 4;					//num Niveles por reto

	//instancia del retos
	void Awake(){

		//obtener reto
			int reto  = PlayerPrefs.GetInt ("levelReto");
			// Awake runs before any Start, so numReto and modoRetos are already set when
			// SceneController.Start reads numReto.
			toLoadRetos (reto);

	}

	// Use this for initialization
	void Start () {

		
		//Obtener los niveles
			niveles = new int[numNiveles];
			for (int i = 0; i < numNiveles; i++) {
				try{
					
				
				// A missing key reads back as 0, so a challenge never played starts at its first
				// level.
				niveles [i] = PlayerPrefs.GetInt ("nivelReto" + i);
				}catch(Exception e){
				print("Error Cargando Niveles");
				PlayerPrefs.SetInt("nivelReto" + i, 0);

				}

			}
		PlayerPrefs.Save ();

		//temporizador del nivel
		try{
			StartCoroutine (FindObjectOfType<HudControllerRetos>().starting());
		}catch(Exception e){
		}
	}
	
	// Update is called once per frame
	void Update () {

		//cambiar el hud si esta en modo retos
		if (modoRetos) {
			// While modoRetos is set, every HUDController not tagged "Hud" is switched off each
			// frame.
			HUDController [] HUDc = FindObjectsOfType(typeof(HUDController)) as HUDController[];

			for (int i = 0 ; i < HUDc.Length ;i++){

			if (HUDc[i].gameObject.tag != "Hud")
					HUDc[i].gameObject.SetActive(false);

			}
		}

	}

	//cargar el modo reto
	public void toLoadRetos(int numreto){
		
		numReto = numreto;
		modoRetos = true;
		PlayerPrefs.SetInt ("levelReto", numreto);	//el reto que lea la escena que se abre
		
	}

	//reiniciar los niveles unlock
	public void ResetNivel(int reto){

		PlayerPrefs.SetInt ("nivelReto"+ reto, 0);		//nivel 0
		PlayerPrefs.Save ();
		// Requires Start to have run, since niveles is only allocated there.
		niveles [reto] = 0;
		PlayerConfig.retosEnable = true;
		Application.LoadLevel ("Retos");
	}




}
