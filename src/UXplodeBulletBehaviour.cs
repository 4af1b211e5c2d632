/*
 * A bullet that explodes once, on a terrain pixel or a player, and then lingers invisibly. The
 * blasted flag stops further probing, steering and collision handling, while position broadcasts
 * continue. The blast carves and shares terrain damage, applies explosion physics, and spawns
 * local and remote booms. A coroutine then passes the turn and destroys the object three seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class UXplodeBulletBehaviour : BulletBehaviour {

	public Color color;
	private bool blasted;

	// Use this for initialization
	public override void Start () {
	}
	
	public override void FixedUpdate () {
		base.FixedUpdate ();
		GameManager.sendBulletPos (transform.position.Get2DVec(), transform.rotation);
		// Guarded because Blast removes the Rigidbody2D that the heading calculation reads.
		if (!blasted) {
			RaycastHit hit;
			if (Physics.Raycast (transform.position, Vector3.forward, out hit)) {
				if (TerrainDestruction.CheckPixel (hit.textureCoord)) {
					Blast (hit.point.Get2DVec (), hit.textureCoord, hit.point);
				}
			}
			float angle = Mathf.Atan2 (GetComponent<Rigidbody2D> ().velocity.y, GetComponent<Rigidbody2D> ().velocity.x) * Mathf.Rad2Deg;
			this.transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		}
	}

	public override void OnCollisionEnter2D (Collision2D col)
	{
		if (!blasted) {
			if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player") {
				RaycastHit hit;
				Physics.Raycast (col.gameObject.transform.position, Vector3.forward, out hit);
				Blast (hit.point.Get2DVec (), hit.textureCoord, hit.point);
			}
		}
	}

	public override void OnTurnedPassed ()
	{
	}

	void Blast(Vector2 pos, Vector2 uvs, Vector3 position) {
		// WaitTo yields before doing anything, so blasted is set before any of its work runs.
		StartCoroutine (WaitTo ());
		blasted = true;
		GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), new Vector3(transform.position.x, transform.position.y, 2) , Quaternion.identity);
		boom.GetComponent<BoomController> ().setColor (color);
		GameManager.insBoom (transform.position, color);
		Camera.main.GetComponent<CameraController> ().DoShake ();
		TerrainDestruction.DestroyRadius (pos, uvs, WeaponController.weapons ["U-Xplode"].blastRadius);
		GameManager.sendDestructionInfo (pos, uvs, WeaponController.weapons ["U-Xplode"].blastRadius);
		GameManager.updateExplosionPhysics (WeaponController.weapons ["U-Xplode"].blastRadius, WeaponController.weapons ["U-Xplode"].blastForce, position, gameObject.name);
		// Hiding the renderer and removing the rigidbody freezes the spent bullet without
		// destroying it, so WaitTo can still run on this object.
		GetComponent<Renderer> ().enabled = false;
		Destroy (GetComponent<Rigidbody2D>());
	}

	IEnumerator WaitTo(){
		yield return new WaitForSeconds (3);
		GameManager.nextTurn ();
		Destroy (gameObject);
	}
}
