using UnityEngine;

public class AguaController : MonoBehaviour {
	float displacement=0.5f;

	// Use this for initialization
	void Start () {
		// Reparents under Atlantis_U_Frontier, so the move depends on Atlantis and that child
		// existing in the scene.
		gameObject.transform.SetParent(GameObject.Find("Atlantis").transform.FindChild("Atlantis_U_Frontier"));

	}

	// Update is called once per frame
	void Update () {	
	}
}
