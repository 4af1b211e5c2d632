using UnityEngine;

public class DeletePlant : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This is the 3D trigger callback, so it runs only for 3D colliders.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Bullet") {

			Destroy (other.gameObject);

		}
		
	}
}
