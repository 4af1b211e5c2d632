/*
 * Leaves a match: Abandonar drops any network session and loads the menu or challenge scene, while
 * NO dismisses this confirmation canvas and gives control back to the HUD.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AbandonarPartida : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Abandonar(){

		// Cleanup only runs while connected, so an offline match goes straight to the scene load.
		if (Network.peerType != NetworkPeerType.Disconnected) {
				GameManager.CleanScene ();
				Network.Disconnect ();		
		} 

		if (!RetosController.modoRetos) {
			Application.LoadLevel ("Menu");
		} else {
			Application.LoadLevel ("Retos");
		}
	}

	public void NO(){
		GameObject.Find ("HUD(Clone)").GetComponent<ButtonInventory> ().enableHUD ();
		GetComponent<Canvas> ().enabled = false;
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().SetSelectedGameObject (null);
	}
}
