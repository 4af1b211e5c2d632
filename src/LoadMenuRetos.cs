using UnityEngine;

public class LoadMenuRetos : MonoBehaviour {
	
	public Transform retosTransform;
	public AudioClip soundIn;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void loadRetos(){
		
		retosTransform.gameObject.SetActive (true);
		// Plays on the first AudioSource found, so one must exist in the scene.
		FindObjectOfType<AudioSource> ().PlayOneShot (soundIn);
		
	}
	
	
	public  void closeRetos() {		
		retosTransform.gameObject.SetActive (false);
		// Closing also clears the global PlayerConfig.retosEnable flag.
		PlayerConfig.retosEnable = false;
	}
}
