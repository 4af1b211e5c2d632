/*
 * Bullet that turns to face its flight direction, and on solid terrain or a player spawns a
 * coloured blast, shakes the camera and applies the Combo weapon's blast radius and force through
 * GameManager.
 */
using UnityEngine;

public class ComboBulletBehaviour : BulletBehaviour {
	public Color color;
	
	override public void FixedUpdate () {
		base.FixedUpdate ();
		RaycastHit hit;
		if (Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit) && TerrainDestruction.CheckPixel(hit.textureCoord)) {
			Hit (hit.point);
		}
		// Atan2 of the velocity gives the heading; for velocity (0, -3) it is -90 degrees, so the
		// bullet points straight down.
		float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg; 
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		GameManager.sendBulletPos (transform.position.Get2DVec (), transform.rotation);
	}
	
	override public void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player") {
			RaycastHit hit;
			Physics.Raycast (col.gameObject.transform.position, Vector3.forward, out hit);
			Hit (col.gameObject.transform.position);
		}
	}
	
	public void Hit(Vector3 pos){
		// The visual blast sits at the bullet's position with z set to 2, while the physics blast
		// is centred on pos, the terrain hit point or the player's position.
		GameObject go = Instantiate (Resources.Load<GameObject>("Boom"), new Vector3(transform.position.x, transform.position.y, 2), Quaternion.identity);
		go.GetComponent<BoomController> ().setColor (color);
		GameManager.insBoom (transform.position, color);
		Camera.main.GetComponent<CameraController> ().DoShake ();
		GameManager.updateExplosionPhysics (WeaponController.weapons ["Combo"].blastRadius, WeaponController.weapons ["Combo"].blastForce, pos, gameObject.name);
		Destroy (gameObject);
	}
}
