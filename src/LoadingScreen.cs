/*
 * Cycles a "Cargando" label through five dot patterns every 0.4 seconds; 100 rounds last 200
 * seconds, after which the last pattern stays.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {


	// Use this for initialization
	void Start () {
		StartCoroutine (Loading());
	}
	
	// Update is called once per frame
	void Update () {
	}
	public IEnumerator Loading(){
		for (int i = 0; i < 100; i++) {
			GetComponent<Text> ().text = "Cargando.";
			yield return new WaitForSeconds (0.4f);
			GetComponent<Text> ().text = "Cargando..";
			yield return new WaitForSeconds (0.4f);
			GetComponent<Text> ().text = "Cargando...";
			yield return new WaitForSeconds (0.4f);
			GetComponent<Text> ().text = "Cargando  ..";
			yield return new WaitForSeconds (0.4f);
			GetComponent<Text> ().text = "Cargando    .";
			yield return new WaitForSeconds (0.4f);

		}
	}
}
