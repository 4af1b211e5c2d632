/*
 * Shows one character from a list and records it as the Socket's chosen character; the first
 * character appears after a delay, later ones on demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeCharacters : MonoBehaviour 
{
	public List<Transform> characters;
	public Transform Socket;
	public bool ActiveReady;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(ActivaCharacter());
	}

	public IEnumerator ActivaCharacter()
	{
		// Without ActiveReady the first character waits 2.05 s; with it, the character appears
		// after a zero wait.
		if(!ActiveReady)
		{
			yield return new WaitForSeconds(2.05f);
		}
		else
		{
			yield return new WaitForSeconds(0.0f);
		}

		// Other characters are not hidden here, unlike in loadCharacter.
		var character = characters[0];
		character.gameObject.SetActive(true);
		Socket.GetComponent<ChosenCharacter>().character = character;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void loadCharacter(int value)
	{
		disablesCharacters();
		var character = characters[value];
		character.gameObject.SetActive(true);
		
		Socket.GetComponent<ChosenCharacter>().character = character;
	}

	public void activeCharacter()
	{
		StartCoroutine(ActivaCharacter());
	}

	public void disablesCharacters()
	{
		foreach(Transform chara in characters)
		{
			chara.gameObject.SetActive(false);
		}
	}
}
