/*
 * Quit handling: salir sends a close-session request with the current player id, then quits once
 * the reply arrives and 0.1 s pass. On application quit, the four Settings flags are first saved
 * to PlayerPrefs as 0 or 1 and the close-session request is started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SalirJuegoButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator closeSession(){
		WWW w = new WWW ("http://game-server.example:8080/cerrarSesion/" + FindObjectOfType<LoginGetDataUser> ().getIdplayer () + "?format=json");
		yield return w;
		yield return new WaitForSeconds(0.1f);
        Application.Quit();
	}

	public void salir(){
		StartCoroutine(closeSession());
	}

    private void OnApplicationQuit()
    {
        // Settings positions map in order to sonido, musica, intro and fullscreen; true is saved
        // as 1.
        PlayerPrefs.SetInt("sonido", System.Convert.ToInt32(FindObjectOfType<LoginGetDataUser>().Settings[0]));
        PlayerPrefs.SetInt("musica", System.Convert.ToInt32(FindObjectOfType<LoginGetDataUser>().Settings[1]));
        PlayerPrefs.SetInt("intro", System.Convert.ToInt32(FindObjectOfType<LoginGetDataUser>().Settings[2]));
        PlayerPrefs.SetInt("fullscreen", System.Convert.ToInt32(FindObjectOfType<LoginGetDataUser>().Settings[3]));
        PlayerPrefs.Save();
        StartCoroutine(closeSession());
    }

}
