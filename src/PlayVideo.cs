/*
 * Drives an intro screen. Start tries to resume a stored session from PlayerConfig: with lm
 * assigned it marks both LoadMultiplayer references logged in and reloads the player data through
 * LoginGetDataUser, then hides other and plays the shared canvas audio. If any step throws, it
 * plays this object's own AudioSource instead. Each frame Update silences that own audio once the
 * canvas audio is on, shows nubes, and starts DesactivaIntro, which after a second shows other and
 * hides the RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayVideo : MonoBehaviour
{
    private RawImage anim;
    public Transform nubes;
    public Transform other;
    public AudioSource canvasGeneralAudio;
    private bool reproducido;
    public LoadMultiplayer lm;
    public LoadMultiplayer lm2;


    // Use this for initialization
    void Start()
    {
        try
        {
            print("tratar de logear el id " + PlayerConfig.getIns().info.id_player.ToString());
            if (lm != null)
            {
                lm.isloged = true;
                lm2.isloged = true;
                FindObjectOfType<LoginGetDataUser>().playerid = PlayerConfig.getIns().info.id_player.ToString();
                // Clearing both loaded flags before getData makes listeners such as
                // ActivaButtonAccesorios wait for the new data.
                FindObjectOfType<LoginGetDataUser>().ArmasCargadas = false;
                FindObjectOfType<LoginGetDataUser>().AccesoriosCargados = false;
                StartCoroutine(FindObjectOfType<LoginGetDataUser>().getData(PlayerConfig.getIns().info.id_player.ToString()));
            }
            if (other != null)
            {
                other.gameObject.SetActive(false);
            }
            canvasGeneralAudio.Play();
            reproducido = true;
        }
        catch (System.Exception e)
        {
            print(e.Message);
            GetComponent<AudioSource>().Play();
            if (gameObject.name == "Intro")
            {
                GetComponent<AudioSource>().Play();
            }
            
        }
        
    }

    IEnumerator DesactivaIntro()
    {
        {         
            yield return new WaitForSeconds(1f);
            if (other != null)
            {
                other.gameObject.SetActive(true);
            }
            anim = GetComponent<RawImage>();
            anim.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (reproducido) GetComponent<AudioSource>().Stop();
        // Lets an object named Intro2 start the canvas audio on its first frame if Start did not.
        if(gameObject.name == "Intro2" && !reproducido)
        {
            canvasGeneralAudio.Play();
            reproducido = true;
        }
        StartCoroutine(DesactivaIntro());
        nubes.gameObject.SetActive(true);
    }
    
}
