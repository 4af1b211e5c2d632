using UnityEngine;

public class MiraQueGira : MonoBehaviour {
	public float speed = 1;
	RectTransform trans;

	// Use this for initialization
	void Start () {
		trans = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Turns clockwise at speed degrees per second, independent of frame rate.
		trans.Rotate (Vector3.forward, -Time.deltaTime * speed);
	}
}
