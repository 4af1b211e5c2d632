using UnityEngine;

public class ReturnMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ReturnToMenu()
    {
        // Loads the main menu asynchronously; the current scene stays until loading finishes.
        Application.LoadLevelAsync("Menu");
    }
}
