using UnityEngine;
using UnityEngine.UI;

public class ActivaCanvas : MonoBehaviour 
{
	public Transform Canvas;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void swicthActive()
	{
		Canvas.gameObject.SetActive (false);
		// Hides this canvas, then shows the chosen character only if a ChosenCharacter exists.
		if(FindObjectOfType<ChosenCharacter>())
		{
			FindObjectOfType<ChosenCharacter>().character.gameObject.SetActive(true);
		}
	}
}
