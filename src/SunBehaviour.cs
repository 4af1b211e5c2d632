using UnityEngine;

/// <summary>
/// Keeps the sun horizontally aligned with the camera while preserving its own height and depth.
/// </summary>
public class SunBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position=new Vector3(Camera.main.transform.position.x,transform.position.y,transform.position.z);
	}
}
