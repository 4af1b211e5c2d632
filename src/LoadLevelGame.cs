using System;
using UnityEngine;


public class LoadLevelGame : MonoBehaviour 
{
	public string name = String.Empty;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loads the scene named by the name field, without blocking.
	/// </summary>
	public void LoadLevel(){
		Application.LoadLevelAsync (name);
	}
}
