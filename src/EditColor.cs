/*
 * Drives one color-edit button. Start maps the button's GameObject name to an accessory key, and
 * Update writes that key and a brightness flag into the scene's SliderChangeHUe every frame. On a
 * press, activeSelectColor opens the hue selector, or, for the Spartan button, swaps the Spartan
 * and SpartanFlower accessories.
 */
using UnityEngine;

using System.Collections.Generic;

public class EditColor : MonoBehaviour
{

	string accesorioName;
	/// <summary>
	/// Static, so one Spartan toggle changes the key that every EditColor instance writes in
	/// Update.
	/// </summary>
	static bool changeSpartan = false;

	List<Transform> accs;

	// Use this for initialization
	void Start ()
	{
		// Start needs an AccesoriesOnChange in the scene, because its list is walked on Spartan
		// presses.
		accs = GameObject.FindObjectOfType<AccesoriesOnChange> ().accesories;
		switch (gameObject.name) {
		case "SpartanColorButton":
			accesorioName = "Spartan";		
			break;
		case "KenyansColorButton":
			accesorioName = "Kenyans";		
			break;
		case "AfrojacksonColorButton":
			accesorioName = "Afro";		
			break;
		case "MechahedColorButton":
			accesorioName = "Mechahed";		
			break;
		case "TowdyColorButton":
			accesorioName = "Towdy";		
			break;
		case "ChulloColorButton":
			accesorioName = "Chullo";		
			break;
		case "BompierColorButton":
			accesorioName = "Bompier";		
			break;
		case "CapColorButton":
			accesorioName = "Cap";		
			break;
		case "RoshisColorButton":
			accesorioName = "Roshis";		
			break;
		case "CharlesColorButton":
			accesorioName = "Charles";		
			break;
		default:
			accesorioName = "Unknow";		
			break;
			
		}
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (changeSpartan) {
			FindObjectOfType<SliderChangeHUe> ().accesorioName = "SpartanFlower";		

		} else
			FindObjectOfType<SliderChangeHUe> ().accesorioName = accesorioName;
		
		// Only the Afrojackson button turns brightness editing on.
		if (gameObject.name.Equals ("AfrojacksonColorButton")) {
			FindObjectOfType<SliderChangeHUe> ().changeBrigthness = true;
		} else {
			FindObjectOfType<SliderChangeHUe> ().changeBrigthness = false;
		}

	}

	public void activeSelectColor ()
	{
		if (!gameObject.name.Equals ("SpartanColorButton") && !gameObject.name.Equals ("KenyansColorButton")) {
			FindObjectOfType<SliderChangeHUe> ().activar ();
		}

		if (gameObject.name.Equals ("SpartanColorButton")) {
			foreach (Transform acc in accs) {
				if (acc.gameObject.GetComponent<Accesorio> ().name.Equals ("SpartanFlower"))
					acc.gameObject.SetActive (!changeSpartan);                     
				if (acc.gameObject.GetComponent<Accesorio> ().name.Equals ("Spartan"))
					acc.gameObject.SetActive (changeSpartan);		
			}
			// Example: with the flag false, a press shows SpartanFlower, hides Spartan and sets
			// the flag true; the next press reverses this.
			changeSpartan = !changeSpartan;
		}
	}
}
