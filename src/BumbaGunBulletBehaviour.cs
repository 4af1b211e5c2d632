/*
 * Slow wobbling bullet that ends the turn when it reaches solid terrain or after eight seconds,
 * and both hits and blinds a player it touches; it sends its position to GameManager every physics
 * step.
 */
using UnityEngine;
using System.Collections;

public class BumbaGunBulletBehaviour : BulletBehaviour {
	override public void Start () {
		StartCoroutine (Timer ());
	}
	
	override public void FixedUpdate () {
		base.FixedUpdate ();
		RaycastHit hit;
		if (Physics.Raycast (gameObject.transform.position, Vector3.forward, out hit) && hit.transform.tag != "Player") {
			if (TerrainDestruction.CheckPixel(hit.textureCoord)) {
				GameManager.DestroyBullet ();
				GameManager.nextTurn ();
				Destroy(gameObject);
			}
		}
		// Moves 0.01 units along local x per physics step, plus a vertical drift of at most 0.005
		// that follows sin(Time.time), a wave with a period of about 6.3 seconds.
		transform.Translate(new Vector3(0.01f, Mathf.Sin (Time.time)* 0.005f, 0), Space.Self);
		GameManager.sendBulletPos (transform.position.Get2DVec (), transform.rotation);
	}
	
	override public void OnCollisionEnter2D(Collision2D col){
		// A player hit does not call nextTurn, unlike the terrain and timeout paths.
		if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player") {
			GameManager.bulletHit (col.gameObject, gameObject.name, transform.position.x);
			GameManager.setBlind (col.gameObject);
			GameManager.DestroyBullet ();
			Destroy (gameObject);
		}
	}
	
	IEnumerator Timer(){
		yield return new WaitForSeconds (8);
		GameManager.DestroyBullet ();
		GameManager.nextTurn ();
		Destroy (gameObject);
	}
}
