using UnityEngine;

public class LoadSettings : MonoBehaviour {


	public Transform SettingsTransform;
	public AudioClip SoundPressed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Plays on the first AudioSource found, so one must exist in the scene. SettingsOut does the
	/// same.
	/// </summary>
	public void SettingsIn(){
		FindObjectOfType<AudioSource>().PlayOneShot (SoundPressed);
		SettingsTransform.gameObject.SetActive (true);
	}

	public void SettingsOut(){
		FindObjectOfType<AudioSource>().PlayOneShot (SoundPressed);
		SettingsTransform.gameObject.SetActive (false);
	}
}
