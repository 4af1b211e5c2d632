/*
 * An auto-fired bullet tracked by id. On each physics step it removes itself when over a terrain
 * pixel, broadcasts its position under that id and turns to face its velocity. Hitting a player
 * reports an XTR hit with its x position before the bullet is removed.
 */
using UnityEngine;

public class XTRBulletBehaviour : BulletBehaviour {

	// Use this for initialization
	public override void Start () {
		autoFire = true;
	}
	
	public override void FixedUpdate () {
		base.FixedUpdate ();
		RaycastHit hit;
		if (Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit)) {
			if (TerrainDestruction.CheckPixel (hit.textureCoord)) {
				// Clears the id through the manager as well as destroying the local object.
				GameManager.DestroyBulletID(id);
				Destroy (gameObject);
			}
		}
		GameManager.sendBulletPosID (transform.position.Get2DVec(), this.id);
		float angle = Mathf.Atan2 (GetComponent<Rigidbody2D> ().velocity.y, GetComponent<Rigidbody2D> ().velocity.x) * Mathf.Rad2Deg;
		this.transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
	}

	public override void OnCollisionEnter2D (Collision2D col)
	{
		if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player") {
			GameManager.bulletHit (col.gameObject, "XTR", transform.position.x);
			GameManager.DestroyBulletID (this.id);
			Destroy (gameObject);
		}
	}
}
