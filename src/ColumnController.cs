/*
 * Moves the object between its starting height and rango above it for 1000 cycles, pausing half a
 * second at each end.
 */
using UnityEngine;
using System.Collections;

public class ColumnController : MonoBehaviour {

	float alturaInicial;
	public float rango = 3f;
	public float velocity = 3f;
	// Use this for initialization
	void Start () {
		alturaInicial = transform.position.y;
		StartCoroutine (subeyBaja (velocity));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator subeyBaja (float velocity){
		for (int j = 0; j < 1000; j++) {
			yield return new WaitForSeconds (0.5f);
			// Each step moves 0.001 * velocity; with velocity 3 and rango 3 that is about 1000
			// steps each way, each at least one frame.
			for (float i = alturaInicial; i <= alturaInicial+rango; i+=0.001f*velocity) {
				transform.position = new Vector3 (transform.position.x, i, transform.position.z);
				yield return new WaitForSeconds (0.0002f);
			}
			yield return new WaitForSeconds (0.5f);
			for (float i = transform.position.y; i >= alturaInicial; i-=0.001f*velocity) {
				transform.position = new Vector3 (transform.position.x, i, transform.position.z);
				yield return new WaitForSeconds (0.0002f);
			}
		}
	}
}
