using UnityEngine;
using UnityEngine.UI;
using GAF.Assets;
using GAF.Core;
using GAF.Bundles;
using GAF.Carbon;

public class startMenu : MonoBehaviour {
    public Scrollbar manejador;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Mouse events fire only if this object has a collider; hovering fills the scrollbar handle
    /// and leaving empties it.
    /// </summary>
    void OnMouseEnter() {
        print("Algo pasa");
        manejador.size = 1f;
    }

    void OnMouseExit() {
        manejador.size = 0f;
    }

    void OnMouseDown() {

    }
}
