using UnityEngine;
using UnityEngine.UI;

public class ActivaRetos : MonoBehaviour 
{
	public Transform Retos;
	public Transform Imagen;
	// Use this for initialization
	void Start () 
	{
		// Shows the challenges and plays the CanvasGeneral sound only when PlayerConfig enables
		// them.
		if(PlayerConfig.retosEnable)
		{
			Retos.gameObject.SetActive(true);
			GameObject.Find ("CanvasGeneral").GetComponent<AudioSource>().Play();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
