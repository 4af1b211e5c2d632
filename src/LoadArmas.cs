/*
 * Shows and hides the weapons panel through animator flags in coroutines. After the 2-second entry
 * animation, openArmas resets the weapon view and SpriteChanging to their first entry and starts
 * its animation. OutArmas first tells Load and LoadTienda to show the shop, then runs closeArmas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadArmas : MonoBehaviour
{
	
	public Transform ArmasTransform;
	public Image imageD;
	public Transform Buttons;
	public Animator ArmasAnim;

	public Load Load01;
	public LoadTienda load02;

	public ArmaSelec arms;

	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	IEnumerator closeArmas ()
	{
		imageD.enabled = false;
		// The animator must be enabled for the exit clip, because the end of this coroutine and of
		// a finished closing leave it disabled.
		ArmasAnim.enabled = true;
		ArmasAnim.SetBool ("ArmasOut", true);
		yield return new WaitForSeconds (1.0f);
		ArmasAnim.SetBool ("ArmasOut", false);
		Buttons.gameObject.SetActive (false);
		ArmasAnim.enabled = false;
		ArmasTransform.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		ArmasTransform.gameObject.SetActive (false);
	}
	
	IEnumerator openArmas ()
	{
		ArmasTransform.gameObject.SetActive (true);
		imageD.enabled = true;
		Buttons.gameObject.SetActive (true);
		ArmasAnim.enabled = true;
		ArmasAnim.SetBool ("ArmasIn", true);
		yield return new WaitForSeconds (2.0f);
		ArmasAnim.SetBool ("ArmasIn", false);
		GameObject.FindObjectOfType<ComprarArma> ().indexArmaView = 0;

		GameObject.FindObjectOfType<SpriteChanging> ().ind = 0;
		// placeg is restored from placegHelp before anim runs.
		GameObject.FindObjectOfType<SpriteChanging> ().placeg = GameObject.FindObjectOfType<SpriteChanging> ().placegHelp;
		GameObject.FindObjectOfType<SpriteChanging> ().anim ();
	}
	
	public void InArmas ()
	{
		StartCoroutine (openArmas ());
	}

	public void OutArmas ()
	{
		Load01.LoadTienda();
		load02.LoadTienda2 ();
		StartCoroutine (closeArmas());
	}
}
