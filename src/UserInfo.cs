/*
 * Mirrors the logged-in user's profile into public string fields and then shows the silhouettes of
 * the preferred weapon and character. dataUpdate is the entry point: it copies every value from
 * user, then starts two coroutines that each wait 0.3 seconds before setting the images.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GAF.Assets;
using GAF.Core;
using GAF.Bundles;
using GAF.Carbon;

public class UserInfo : MonoBehaviour {
    public LoginGetDataUser user;
    public string id;
    public string username;
    public string conquistas;
    public string invasiones;
    public string derrotas;
    public string diamantes;
    public string oro;
    public string armaPreferida;
    public string id_armaPref;   
    public string personajePreferido;
    public string id_personajePref;
    public Image Armasilueta;
    public Image PersonajeSilueta;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
           		
	}

    IEnumerator imageArmaUpdate(){
        yield return new WaitForSeconds(0.3f);
        // An Image tints its sprite by this colour, so opaque white keeps the sprite's own colours
        // and full alpha makes it visible.
        Armasilueta.color = new Color32(255, 255, 255, 255);
        Armasilueta.sprite = user.getArmaSiluetaPref();
    }
    IEnumerator imagePersonajeUpdate(){
        yield return new WaitForSeconds(0.3f);
        PersonajeSilueta.color = new Color32(255, 255, 255, 255);
        PersonajeSilueta.sprite = user.getPersonajeSiluetaPreferido();
    }
    /// <summary>
    /// user must be assigned and this GameObject active, since StartCoroutine needs an active
    /// object; the sprites are fetched after the delay, not at call time.
    /// </summary>
    public void dataUpdate() {

        id = user.getIdplayer();
        username = user.getUsername();
        conquistas = user.getConquistas();
        invasiones = user.getInvasiones();
        derrotas = user.getDerrotas();
        diamantes = user.getDiamante();
        oro = user.getOro();
        armaPreferida = user.getarmaPreferida();
        id_armaPref = user.getId_armaPref();
        personajePreferido = user.getPersonajePreferido();
        id_personajePref = user.getId_personajePref();
        StartCoroutine(imageArmaUpdate());
        StartCoroutine(imagePersonajeUpdate());
    }

    
}
