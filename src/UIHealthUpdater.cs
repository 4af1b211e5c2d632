/*
 * Copies the player's world-space health into this object's UI Text. After 5.3 s it finds the
 * player, by type or, in challenge 2, as the Tako clone, and makes its own health text and pen
 * invisible. Each Update then parses that text and shows the number, or "X_X" at zero or below or
 * after muere. Until the player is found, or if the text is not a number, the empty catch leaves
 * the text unchanged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UIHealthUpdater : MonoBehaviour {

	Transform playerTransform ;
	bool died;
	// Use this for initialization
	void Start () {
		StartCoroutine (cargaVida ());
	}
	IEnumerator cargaVida(){
		yield return new WaitForSeconds (5.3f);
		if (FindObjectOfType<RetosController> ().numReto != 2) {
			playerTransform = FindObjectOfType<PlayerController> ().transform;
			
			// Alpha 0 hides the text without disabling it, so its value keeps updating for Update
			// to read.
			Color transparente = new Color (0F, 0F, 0F, 0F);
			playerTransform.FindChild ("UI").transform.FindChild ("LifeText").GetComponent<TextMesh> ().color = transparente;
			playerTransform.FindChild ("UI").transform.FindChild ("LifePen").GetComponent<SpriteRenderer> ().color = transparente;
		} else {
			playerTransform = GameObject.Find ("PlayerTako(Clone)").GetComponent<PlayerController> ().transform;
			
			Color transparente = new Color (0F, 0F, 0F, 0F);
			playerTransform.FindChild ("UI").transform.FindChild ("LifeText").GetComponent<TextMesh> ().color = transparente;
			playerTransform.FindChild ("UI").transform.FindChild ("LifePen").GetComponent<SpriteRenderer> ().color = transparente;
		}
	}
	// Update is called once per frame
	void Update () {
		try {

			int health = int.Parse (playerTransform.FindChild ("UI").transform.FindChild ("LifeText").GetComponent<TextMesh> ().text);
		
			if (health <= 0 || died) {
				this.GetComponent<Text> ().text = "X_X";
			} else {
				
				this.GetComponent<Text> ().text = health.ToString (); 
			}
		} catch (System.Exception ex) {
		}
	}

	//muere gui
	public void muere(){
		died = true;
	}
}
