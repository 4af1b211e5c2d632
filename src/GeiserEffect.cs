/*
 * Animates geyser parts, choosing in Start by a substring of the object's name: "GeiserPass"
 * rises, snaps back and drives a material cutoff, "GeiserBody" pulses its scale, "GeiserHead"
 * cycles sprites, and any other object repeatedly rises from a SpawnGeiser point and sinks back.
 * Several loops count a float down from 0 while testing it against 10, so they repeat until the
 * coroutine is stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeiserEffect : MonoBehaviour {

	float speed;
	float speedV;
	bool izquierda = false;
	public bool vertical = false;
	public float value = 0.5f;
	float maxSpeed;

	public List<Sprite> heads;
	bool state;
	bool ciclo = true;
	int geiserPos = 0;
	// Use this for initialization
	void Start () {
		if (gameObject.name.Contains ("GeiserPass")) {
			StartCoroutine (passVertical (value));
		} else if (gameObject.name.Contains ("GeiserBody")) {
			StartCoroutine (scalerHorizontal(value));

		} else if (gameObject.name.Contains ("GeiserHead")) {
			StartCoroutine (animSprites ());
		} else {
			// First spawn after 5 seconds, then every 10; each spawn also waits 5 seconds inside
			// spawmGeiser before rising.
			InvokeRepeating ("GeisersSpawn",5f,10f);
		}
	}


	// Update is called once per frame
	void Update () {
	}

	IEnumerator scalerHorizontal(float value){
		float scaleH = transform.localScale.x;
		float scaleV = transform.localScale.y;
		// speed moves by 0.01 per step, giving an x scale of scaleH * (1 + speed); with value 0.5
		// the direction flips near 1.5 times the start and again at the start.
		for(float i = 0; i<10; i-=0.1f){

			if (izquierda == false) {
				speed += 0.01f;
			} else {
				speed -= 0.01f;
			}
			if (transform.localScale.x >= scaleH + value) {
				izquierda = true;
			}
			if (transform.localScale.x <= scaleH) {
				izquierda = false;
			}
			if(vertical==false){
				transform.localScale = new Vector3 (scaleH + ((speed) * scaleH), transform.localScale.y, transform.localScale.z);
			}
			else{
				transform.localScale = new Vector3 (scaleH + ((speed) * scaleH), scaleV+((speed) * scaleV), transform.localScale.z);

			}
			yield return new WaitForSeconds (0.0003f);
		}

	}



	IEnumerator passVertical (float value){
		float posX = transform.localPosition.x;
		float posY = transform.localPosition.y;
		float maxY = posY + 2f*value;
		float minY = posY - value;
		for(float i = 0; i<10; i-=0.1f){
			
			// speedV is the offset above posY; it grows 0.2 per step until the object reaches posY
			// + 2 * value, then drops to 0 and the object snaps back. "_YCutOff" follows as 1 -
			// speedV / 10, e.g. 0.9 at an offset of 1.
			speedV += 0.2f;
			if (transform.localPosition.y >= maxY) {
				speedV = 0;
			}
			maxSpeed = Mathf.Max(speedV,maxSpeed);
			transform.localPosition = new Vector3 (transform.localPosition.x, posY+speedV, transform.localPosition.z);
			gameObject.GetComponent<Renderer>().material.SetFloat("_YCutOff",1-(speedV/10));
			yield return new WaitForSeconds (0.0003f);
		}
		
	}

	IEnumerator animSprites(){
		int headIndex = 0;
		if (heads [0] != null) {
			for(float i = 0; i<10; i-=0.1f){
				if(headIndex == heads.Count){
					headIndex=0;
				}
				GetComponent<SpriteRenderer>().sprite=heads[headIndex];
				headIndex++;
				yield return new WaitForSeconds(0.03f);
			}
		}
	}


	public void GeisersSpawn(){
		StartCoroutine (spawmGeiser());
	}

	IEnumerator spawmGeiser(){
		Transform geiserSpawnPos = GameObject.Find ("SpawnGeiser" + geiserPos).transform;
		float posY = geiserSpawnPos.localPosition.y;
		float maxY = posY + 2f*value;
		float minY = posY - value;
		float speedGeiser = 0f;
		// geiserPos is read before it advances, and 2 wraps to 1, so spawn points are used in the
		// order 0, 1, 2, 1, 2 and so on.
		if (geiserPos == 2) {
			geiserPos = 0;
		}
		geiserPos = geiserPos + 1;
		yield return new WaitForSeconds(5f);
		//up
		for (float i = posY; i < maxY; i += 0.03f) {
			transform.localPosition = new Vector3 (geiserSpawnPos.localPosition.x, i, transform.localPosition.z);
			yield return new WaitForSeconds (0.0001f);
		}
		
		// state stays true while held at the top and during the descent, false once back at posY.
		state = true;
		yield return new WaitForSeconds(2f);
		state = true;
		//down
		for (float i = maxY; i >= posY; i -= 0.03f) {
			transform.localPosition = new Vector3 (geiserSpawnPos.localPosition.x, i, transform.localPosition.z);
			yield return new WaitForSeconds (0.0001f);
		}
		state = false;
		
		
		
	}

	IEnumerator pos(){
		List<Transform> spawnPoints = new List<Transform>();
		spawnPoints.Add(GameObject.Find("SpawnGeiser0").transform);
		spawnPoints.Add(GameObject.Find("SpawnGeiser1").transform);
		spawnPoints.Add(GameObject.Find("SpawnGeiser2").transform);

		int posTransform = 0;
		for(float i = 0; i<10; i-=0.1f){
			yield return new WaitForSeconds(10f);
			if(transform.position.y <= -13.09f){
				transform.localPosition = spawnPoints[posTransform].localPosition;
				posTransform += 1;
				if(posTransform == 3){
					posTransform = 0;
				}
			}
		}
	}


}
