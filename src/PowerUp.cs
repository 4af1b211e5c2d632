/*
 * Pickup that stops and hangs in place once it reaches solid terrain, and hands itself to
 * GameManager.powerUp for the player that touches it.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
	bool hasHit;

	// Use this for initialization
	void Start () {
		hasHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		// hasHit makes the freeze happen once; after it the raycast is skipped.
		if (!hasHit && Physics.Raycast (transform.position, Vector3.forward, out hit) && TerrainDestruction.CheckPixel(hit.textureCoord)) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
			GetComponent<Rigidbody2D>().gravityScale = 0;
			hasHit = true;
		}

	}

	void OnCollisionEnter2D(Collision2D col){
		if (col.collider.tag == "Player" || col.collider.tag == "RemotePlayer") {
			GameManager.powerUp(col.collider.gameObject);
			Destroy(gameObject);
		}
	}
}
