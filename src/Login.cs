/*
 * Starts a login from two input fields and shows timed status messages. IniciaSesion hands
 * non-empty credentials to LoginGetDataUser.loadSesion, and loginConfirmed and refused are the
 * follow-ups. loginConfirmed marks both LoadMultiplayer references logged in and, after a delay,
 * calls LoadMultiplayer2 on the component beside this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Login : MonoBehaviour
{
    public InputField username;
    public InputField password;
    /// <summary>
    /// Taken from the same GameObject in Start, while control is assigned separately; both get
    /// isloged set on confirmation.
    /// </summary>
    private LoadMultiplayer sesion;
    public LoadMultiplayer control;
    public LoadTienda tienda;
    public Load tienda2;
    private string inputText = string.Empty;
    public Text Msj;

    // Use this for initialization
    void Start ()
    {
        sesion = GetComponent<LoadMultiplayer>();
        username.text = string.Empty;
        password.text = string.Empty;

    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void ingresaUsuario()
    {
    }

    public void ingresaPassword()
    {
    }

    public void IniciaSesion()
    {
        // An empty field skips the request and shows a prompt instead.
        if(username.text != string.Empty && password.text != string.Empty)
        {
            StartCoroutine(FindObjectOfType<LoginGetDataUser>().loadSesion(username.text, password.text));
        }
        else
        {
            StartCoroutine(putMsj2("Ingresa tus datos o regístrate para acceder!"));
        }
    }

    public void loginConfirmed()
    {
        StartCoroutine(putMsj("Iniciando Sesion...."));
        sesion.isloged = true;
        control.isloged = true;
    }

    IEnumerator putMsj(string msj)
    {
        // Shows a fixed placeholder, swaps in msj after 2.5 seconds, triggers the multiplayer
        // load, and clears the text ten seconds later.
        Msj.text = "Iniciando Sesión...";
        yield return new WaitForSeconds(2.5f);
        Msj.text = msj;
        sesion.LoadMultiplayer2();
        yield return new WaitForSeconds(10f);
        Msj.text = string.Empty;
        
    }

    IEnumerator putMsj2(string msj)
    {
        Msj.text = "...";
        yield return new WaitForSeconds(2.5f);
        Msj.text = msj;
        yield return new WaitForSeconds(10f);
        Msj.text = string.Empty;

    }

    public void refused()
    {
        StartCoroutine(putMsj2("¡Ups!, algo salió mal... Intentalo nuevamente y recuerda utilizar correctamente las mayúsculas y minúsculas"));
    }
}
