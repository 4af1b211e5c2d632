/*
 * Bullet that vanishes on solid terrain and reports player hits to GameManager; it calls neither
 * GameManager.DestroyBullet nor sendBulletPos.
 */
using UnityEngine;

public class BambiBulletBehaviour : BulletBehaviour {
	
	// Its shots pass no turn when they leave the field, as the other volleys' do.
	override public void Start () {
		autoFire = true;
	}

	override public void FixedUpdate () {
		base.FixedUpdate ();
		RaycastHit hit;
		// The cast runs along +z from the bullet to the surface behind it, and CheckPixel judges
		// the hit's texture coordinate to decide whether that spot is solid.
		if (Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit)) {
			if (TerrainDestruction.CheckPixel(hit.textureCoord)) {
				Destroy(gameObject);
			}
		}
	}
	
	override public void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player"){
			RaycastHit hit;
			Physics.Raycast (col.gameObject.transform.position, Vector3.forward, out hit);
			Hit (col.gameObject);
			Destroy(gameObject);
		}
	}
	
	public void Hit(GameObject player){
		GameManager.bulletHit (player, gameObject.name, transform.position.x);
	}
}
