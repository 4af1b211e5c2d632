/*
 * Bullet that marks a touched player as losing a turn instead of calling bulletHit, and disappears
 * on solid terrain without advancing the turn.
 */
using UnityEngine;

public class BumbaRifleBulletBehaviour : BulletBehaviour {
	
	/// <summary>
	/// Empty override, so whatever the base Start does is not run for this bullet.
	/// </summary>
	override public void Start () {

	}
	
	override public void FixedUpdate () {
		base.FixedUpdate ();
		RaycastHit hit;
		if (Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit) && hit.transform.tag != "Player") {
			if (TerrainDestruction.CheckPixel(hit.textureCoord)) {
				GameManager.DestroyBullet ();
				Destroy(gameObject);
			}
		}
		GameManager.sendBulletPos (transform.position.Get2DVec (), transform.rotation);
	}
	
	override public void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player") {
			GameManager.setTurnLost(col.gameObject);
			GameManager.DestroyBullet();
			Destroy(gameObject);
		}
	}
}
