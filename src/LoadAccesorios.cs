/*
 * Opens and closes the accessories panel with timed animator flags. InAccesorios and OutAccesorios
 * each start a coroutine that shows or hides the panel, backdrop and buttons around a 1.5-second
 * animation. loadTienda first closes the multiplayer login when one is assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadAccesorios : MonoBehaviour
{
	
	public Transform AccTransform;
	public Image imageD;
	public Transform Buttons;
	public ChangeCharacters ch;

	public Animator AccesoriosAnim;

	public LoadMultiplayer lm;

	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	IEnumerator InAnim ()
	{
		AccTransform.gameObject.SetActive (true);
		imageD.enabled = true;
		Buttons.gameObject.SetActive (true);
		AccesoriosAnim.enabled = true;
		AccesoriosAnim.SetBool ("AccesoriosIn", true);
		// The bool is reset after 1.5 seconds, and only then is the first character shown.
		yield return new WaitForSeconds (1.5f);
		AccesoriosAnim.SetBool ("AccesoriosIn", false);
		ch.characters [0].gameObject.SetActive (true);
	}

	public void InAccesorios ()
	{
		StartCoroutine (InAnim ());
	}
	
	IEnumerator OutAnim ()
	{
		// Characters and title are hidden first; the panel is deactivated only after the exit
		// clip, since deactivating it earlier would stop its animator.
		ch.disablesCharacters ();
		GameObject.FindObjectOfType<ReplaceTitle> ().desactiveImage ();
		imageD.enabled = false;
		AccesoriosAnim.SetBool ("AccesoriosOut", true);
		yield return new WaitForSeconds (1.5f);
		AccesoriosAnim.SetBool ("AccesoriosOut", false);
		Buttons.gameObject.SetActive (false);
		AccesoriosAnim.enabled = false;
		AccTransform.gameObject.SetActive (false);
	}

	public void OutAccesorios ()
	{
		StartCoroutine (OutAnim ());
	}

	public void loadTienda ()
	{
		if (lm != null)
			lm.OutLogin ();
		StartCoroutine (OutAnim ());
	}
}
