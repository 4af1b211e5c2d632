/*
 * Collects the data a game session starts with: the weapon lists, player id and settings from
 * LoginGetDataUser, and the chosen character and accessory from ChosenCharacter. All of it is
 * gathered when IniciarJuego is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChosenInfo : MonoBehaviour {

	public int id_player;
	public int id_personaje;
	public int id_accesorie;
	public string accesorieName;
	public string personajeName;
	public List<bool> armaBool;
	public List<string> armas;
	public Vector3 colorPickerInfo;
	private ChosenCharacter CharacterScript;
	private Accesorio acc;
	public List<bool> settings;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	IEnumerator loadGame()
	{
		yield return new WaitForSeconds (0.1f);
	}

	public void IniciarJuego()
	{
		armaBool = FindObjectOfType<LoginGetDataUser>().armasProobBool;
		armas = FindObjectOfType<LoginGetDataUser>().armas;
		// Convert.ToInt32 can throw if playerid cannot be read as a number.
		id_player = System.Convert.ToInt32(FindObjectOfType<LoginGetDataUser>().playerid);
		// The options chosen with the settings checkboxes.
		settings = FindObjectOfType<LoginGetDataUser>().Settings;
		if(FindObjectOfType<ChosenCharacter>()!=null)
		{
			if(FindObjectOfType<ChosenCharacter>().accesorie!=null)
			{
				acc = FindObjectOfType<ChosenCharacter>().accesorie.GetComponent<Accesorio>();
				// With no accessory, the name becomes empty while colorPickerInfo keeps its
				// previous value.
				accesorieName = acc.name;
				colorPickerInfo = acc.ColorPickerValues;
			}
			else
			{
				acc = null;
				accesorieName = string.Empty;
			}
			CharacterScript = FindObjectOfType<ChosenCharacter>();
			// Only Foca, Taco and Perro map to ids 1 to 3, and Taco is stored under the name Tako;
			// other names leave both fields unchanged.
			switch(CharacterScript.character.gameObject.name)
			{
				case "Foca":
				id_personaje = 1;
				personajeName = "Foca";
				break;
				case "Taco":
				id_personaje = 2;
				personajeName = "Tako";
				break;
				case "Perro":
				id_personaje = 3;
				personajeName = "Perro";
				break;
			}
		}
		StartCoroutine (loadGame ());
	}
}
