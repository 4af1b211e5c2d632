/*
 * A bullet that, on every physics step, broadcasts its position and rotation, probes for terrain
 * behind it and turns to face its velocity. Reaching a terrain pixel that is not a player, or
 * colliding with a player, triggers one explosion. The explosion stops the turn timer, carves and
 * shares terrain damage, sets nearby dancing and destroys the bullet at once.
 */
using UnityEngine;

public class USurpriseBulletBehaviour : BulletBehaviour {

	public Color color;

	// Use this for initialization
	public override void Start () {
	}
	
	public override void FixedUpdate () {
		base.FixedUpdate ();
		GameManager.sendBulletPos (transform.position.Get2DVec(), transform.rotation);
		RaycastHit hit;
		// Casts along +Z from the bullet to find the surface behind it. The hit's texture
		// coordinate is what CheckPixel and the destruction work on.
		if (Physics.Raycast (transform.position, Vector3.forward, out hit)) {
			if (hit.collider.tag != "Player" && hit.collider.tag != "RemotePlayer") {
				if (TerrainDestruction.CheckPixel (hit.textureCoord)) {
					Blast (hit.point.Get2DVec (), hit.textureCoord, hit.point);
				}
			}
		}
		// Heading in degrees from velocity; for example, a velocity of (0, 2) gives 90, so the
		// bullet points along its path.
		float angle = Mathf.Atan2 (GetComponent<Rigidbody2D> ().velocity.y, GetComponent<Rigidbody2D> ().velocity.x) * Mathf.Rad2Deg;
		this.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}

	public override void OnCollisionEnter2D (Collision2D col)
	{
		if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player") {
			RaycastHit hit;
			Physics.Raycast (col.gameObject.transform.position, Vector3.forward, out hit);
			Blast (hit.point.Get2DVec (), hit.textureCoord, hit.point);
		}
	}

	public override void OnTurnedPassed ()
	{
	}

	void Blast(Vector2 pos, Vector2 uvs, Vector3 position) {
		GameManager.stopTimer ();
		GameObject boom = Instantiate (Resources.Load<GameObject> ("Boom"), transform.position, Quaternion.identity);
		boom.GetComponent<BoomController> ().setColor (color);
		Camera.main.GetComponent<CameraController> ().DoShake ();
		TerrainDestruction.DestroyRadius (pos, uvs, WeaponController.weapons ["U-Xplode"].blastRadius);
		GameManager.sendDestructionInfo (pos, uvs, WeaponController.weapons ["U-Xplode"].blastRadius);
		GameManager.setDancing (WeaponController.weapons ["U-Xplode"].blastRadius, position);
		Destroy (gameObject);
	}
}
