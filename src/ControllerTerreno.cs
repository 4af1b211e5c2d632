/*
 * When a weapon collides with this ground, it spawns a colored explosion where the weapon is,
 * removes the weapon, and lets the player fire again two seconds later.
 */
using UnityEngine;

public class ControllerTerreno : MonoBehaviour {

    public Color color;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Weapon") {
			
			GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), 
				new Vector3 (col.transform.position.x, col.transform.position.y, 2), Quaternion.identity);
            boom.GetComponent<BoomController> ().setColor(color);
            GameManager.insBoom (col.transform.position,color);

			// Scheduled before Destroy. After the delay, ResetHasFired clears the player's
			// hasFired and calls its reset.
			Invoke ("ResetHasFired", 2);
			Destroy (col.gameObject);

		}

	}

	void ResetHasFired(){

		GameObject.Find ("PlayerPerro(Clone)").GetComponent<PlayerController> ().hasFired = false;
        GameObject.Find("PlayerPerro(Clone)").GetComponent<PlayerController>().reset();

	}
}
