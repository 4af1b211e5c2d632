using UnityEngine;

public class LoadMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Any key or button press loads the scene named "Menu", which must be in the build.
		if (Input.anyKeyDown) {
			Application.LoadLevel("Menu");
		}
	
	}
}
