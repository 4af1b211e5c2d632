/*
 * Controls a falling teddy with a balloon: the first 2D collision pops the balloon, switches its
 * skeletal animation to falling, lowers gravity and adds one to SceneController.TeddyRescued;
 * below y = -11.85 the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TeddyController : MonoBehaviour {

	public List<Sprite> BalloonPop;
	bool impact;
	public AudioClip pop;
	public AudioClip grito;

	void Start () {
		// The shared rescue count restarts at zero whenever any teddy starts.
		FindObjectOfType<SceneController> ().TeddyRescued = 0;
		FindObjectOfType<SceneController> ().SetNumTeddiesRescued ();
	}

	// Update is called once per frame
	void Update () {
		if (transform.position.y <= -11.85) {
			Destroy (gameObject);
		}
	}
	
	IEnumerator animPop() { 
		GetComponent<AudioSource>().PlayOneShot(pop);
		foreach(Sprite frame in BalloonPop){
			transform.FindChild("PopAnimation").GetComponent<SpriteRenderer>().sprite=frame;
			yield return new WaitForSeconds(0.001f);
		}
		transform.FindChild("PopAnimation").GetComponent<SpriteRenderer>().sprite=BalloonPop[0];
		GetComponent<AudioSource>().PlayOneShot(grito);
	}

	
	void OnCollisionEnter2D(Collision2D col) {
		// impact keeps later collisions from counting the same teddy again.
		if (!impact) {
			StartCoroutine (animPop ());
		
			GetComponent<SkeletonAnimation> ().AnimationName = "Teddy_Cayendo";
			GetComponent<SkeletonAnimation> ().skeleton.SetBonesToSetupPose ();
		
			GetComponent<Rigidbody2D> ().gravityScale = 0.5f;
			FindObjectOfType<SceneController> ().TeddyRescued++;
			FindObjectOfType<SceneController> ().SetNumTeddiesRescued ();
			impact = true;
		}
	
	}
}
