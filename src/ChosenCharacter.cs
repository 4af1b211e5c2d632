using UnityEngine;

public class ChosenCharacter : MonoBehaviour
{
	public Transform character;
	public GameObject accesorie;
	// Use this for initialization
	void Start () 
	{
		// Cleared at Start; ChangeCharacters assigns the shown character later.
		character = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
