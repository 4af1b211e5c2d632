using UnityEngine;

public class SoundManger : MonoBehaviour {
    public AudioClip[] Sounds;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Indices past the Sounds array throw; Loopeable stays on for every clip played after it.
    /// </summary>
    public void PlaySound(int sonido)
    {
        GetComponent<AudioSource>().clip = Sounds[sonido];
        GetComponent<AudioSource>().Play();
        
    }

    public void Loopeable(){
        GetComponent<AudioSource>().loop = true;
    }
}
