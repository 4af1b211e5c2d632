/*
 * Runs the registration form: it checks the fields locally, sends the escaped username, email and
 * password to the game server, and turns the reply into a message in mensajeUser and the public
 * registro flag. Tab moves focus down through the four inputs, and Return or keypad Enter submits.
 * The reply path is register, then stract, then extraeRespuesta, with the string "Null" standing
 * for no usable reply.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RegisterPlayer : MonoBehaviour {

	public InputField emailInput;
	public InputField usernameInput;
	public InputField passwordInput;
	public InputField rePasswordInput;
    public Text mensajeUser;
    public bool registro = false;

    private bool rpta = false;
    /// <summary>
    /// "Null" marks a missing or failed reply; extraeRespuesta and stract both test for it.
    /// </summary>
    private string JsonRpta = "Null";
    private string Mensaje = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Tab)) {
			// Each focused field hands focus to the selectable below it in the UI navigation.
			if(emailInput.isFocused){
				emailInput.FindSelectableOnDown().Select();
			}
			if(usernameInput.isFocused){
				usernameInput.FindSelectableOnDown().Select();
			}
			if(passwordInput.isFocused){
				passwordInput.FindSelectableOnDown().Select();
			}
			if(rePasswordInput.isFocused){
				rePasswordInput.FindSelectableOnDown().Select();
			}
		}
		// Enter submits whether or not any field has focus.
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
			registrarPlayer();
		}
	}
	
	public IEnumerator register(string username, string email, string password){
		WWW w = new WWW ("http://game-server.example:8080/newPlayer/"+System.Uri.EscapeDataString(username)+"/"+System.Uri.EscapeDataString(email)+"/"+System.Uri.EscapeDataString(password)+"?format=json");
		yield return w;
		yield return new WaitForSeconds (0.3f);
		if (w.isDone) {
			// A request error is stored as "Null"; if isDone is false, the previous value stays.
			this.JsonRpta = string.IsNullOrEmpty(w.error) ? w.text : "Null";
		}
		stract ();
	}


  
	public void registrarPlayer(){
		if (passwordInput.text != string.Empty && usernameInput.text != string.Empty && emailInput.text != string.Empty) {
			// Only needs an '@' and a '.' anywhere in the text, so "a.b@c" passes.
			if(emailInput.text.Contains("@") && emailInput.text.Contains(".")){
				if (this.passwordInput.text.Equals (this.rePasswordInput.text)) {
					StartCoroutine (register (this.usernameInput.text, this.emailInput.text, passwordInput.text));
				} else {
					this.Mensaje = "Contraseñas no Coinciden";
					this.mensajeUser.text = this.Mensaje;
					this.rpta = false;
				}
			}
			else{
				this.Mensaje = "Por gavor ingresa un correo electrónico válido";
				this.mensajeUser.text = this.Mensaje;
				this.rpta = false;
			}
		} else {
			this.Mensaje = "Debes Completar todos los Campos";
			this.mensajeUser.text = this.Mensaje;
			this.rpta = false;
		}
	}

	void stract(){
		this.rpta = this.extraeRespuesta (this.JsonRpta);
		if (this.rpta) {

			this.Mensaje = "Usuario Registrado con exito";
            this.mensajeUser.text = this.Mensaje;
        } else if (this.JsonRpta != "Null") {
			this.Mensaje = "El Usuario ya Existe prueba con otro";
			this.mensajeUser.text = this.Mensaje;
		}

        this.registro = rpta;

    }
    bool extraeRespuesta(string Json)
    {
        bool valor = false;
        if (Json != "Null")
        {
            // Throws if the reply is not a true or false word.
            valor = System.Convert.ToBoolean(Json);
        }
        else
        {
            valor = false;
            this.Mensaje = "Error";
            this.mensajeUser.text = this.Mensaje;
        }

        return valor;
    }
    public string getMesajeRegistro()
    {
        return this.Mensaje;
    }
}
