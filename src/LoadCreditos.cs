/*
 * Fades the credits panel in and out by stepping the alpha of the credits and background images in
 * two coroutines started together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadCreditos : MonoBehaviour {
	
	public Transform CreditosTransform;
	public Image creditos;
	public Image background;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void CreditosIn ()
	{
		CreditosTransform.gameObject.SetActive (true);
		StartCoroutine (Fadein (creditos));
		StartCoroutine (Fadein (background));
	}
	
	IEnumerator Fadein (Image image)
	{
		Color c = image.color;
		image.color = new Color (c.r, c.g, c.b, 0.0f);
		// Ten steps of 0.01 seconds raise the alpha 0.1, 0.2 ... 1.0 and keep the image's RGB.
		for (int i=1; i<=10; i++) {
			yield return new WaitForSeconds (0.01f);
			image.color = new Color (c.r, c.g, c.b, (float)i / 10);
		}		
		
	}

	IEnumerator FadeOut (Image image)
	{
		Color c = image.color;
		image.color = new Color (c.r, c.g, c.b, 1.0f);
		for (int i=10; i>=1; i--) {
			yield return new WaitForSeconds (0.01f);
			image.color = new Color (c.r, c.g, c.b, (float)i / 10);
		}	
		// The loop ends at 0.1, so the alpha is zeroed here before the panel is deactivated.
		image.color = new Color (c.r, c.g, c.b, 0.0f);
		CreditosTransform.gameObject.SetActive (false);
	}
	
	public void CreditosOut ()
	{
		StartCoroutine (FadeOut (creditos));
		StartCoroutine (FadeOut (background));
	}
	
}
