/*
 * Opens and closes the shop panel by toggling its Animator, its button container and a backdrop
 * image, with in and out sounds. LoadTienda2 plays the animated opening when LoadMultiplayer is
 * logged in; otherwise it flags the shop as requested and hands off to LoadMultiplayer2.
 * LoadTienda3 and closeTienda2 also hide and restore the LoadMultiplayer button images through
 * their alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GAF;
using GAF.Assets;
using GAF.Managers;

public class LoadTienda : MonoBehaviour
{
    public Image imageD;
    public LoadMultiplayer loadmulti;
    public Transform buttonsTienda;
    public Animator tiendaAnimator;
    public Login log;
    public bool isTiendaActive;

    public AudioClip inSound;
    public AudioClip outSound;

    // Use this for initialization
    void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
        

	}

    IEnumerator DesactivaProps()
    {
        imageD.enabled = false;
        tiendaAnimator.SetBool("BacktoMenu", true);
        tiendaAnimator.SetBool("TiendaProps", false);
        tiendaAnimator.SetBool("Tienda", false);
        // The half-second pause lets the BacktoMenu transition play before the buttons are hidden
        // and the Animator stops.
        yield return new WaitForSeconds(0.5f);
        buttonsTienda.gameObject.SetActive(false);
        tiendaAnimator.enabled = false;
    }

    IEnumerator ActivaProps()
    {
        tiendaAnimator.enabled = true;
        buttonsTienda.gameObject.SetActive(true);
        imageD.enabled = true;
        // Waits one second after enabling the panel before starting the TiendaProps state.
        yield return new WaitForSeconds(1.0f);
        tiendaAnimator.SetBool("TiendaProps", true);
    }

    public void LoadTienda2()
    {
        FindObjectOfType<AudioSource>().PlayOneShot(inSound);
        if (loadmulti.isloged)
        {
            StartCoroutine(ActivaProps());
        }
        else
        {
            // Both flags mark the shop as requested before LoadMultiplayer2 runs; closeTienda2
            // clears them.
            loadmulti.TiendaActive = true;
            isTiendaActive = true;
            loadmulti.LoadMultiplayer2();
        }
    }

    public void LoadTienda3()
    {
        if (loadmulti.ButtonsImages != null)
        {
            foreach (Image image in loadmulti.ButtonsImages)
            {
                // Alpha 0 hides each button image while keeping its RGB, and closeTienda2 sets it
                // back to 1.
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0.0f);
            }
        }
        
        FindObjectOfType<AudioSource>().PlayOneShot(inSound);
        tiendaAnimator.enabled = true;
        buttonsTienda.gameObject.SetActive(true);
        imageD.enabled = true;
        tiendaAnimator.SetBool("TiendaProps", true);
    }

    public void closeTienda2()
    {

        if (loadmulti.ButtonsImages != null)
        {
            foreach (Image image in loadmulti.ButtonsImages)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
            }
        }
        
        loadmulti.TiendaActive = false;
        isTiendaActive = false;
        FindObjectOfType<AudioSource>().PlayOneShot(outSound);
        StartCoroutine(DesactivaProps());
    }

    public void closeArmas()
    {
        // Plays only the closing animation, leaving the flags, button alphas and sound untouched.
        StartCoroutine(DesactivaProps());
    }
}
