using UnityEngine;

public class Load : MonoBehaviour {

	// Use this for initialization

	public Animator tiendaAnimator;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadOpciones () {
	}

	/// <summary>
	/// Sets both flags together so the animator leaves the menu state. Without an Animator it only
	/// logs.
	/// </summary>
	public void LoadTienda () {
		if (tiendaAnimator != null) {
			tiendaAnimator.SetBool ("Tienda", true);
			tiendaAnimator.SetBool ("BacktoMenu", false);
		} else {
			print ("No existe Animator en " + gameObject.name);
		} 
	}
}
