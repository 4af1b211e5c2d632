using UnityEngine;
using System.Collections.Generic;

public class AccesoriesOnChange : MonoBehaviour 
{
	/// <summary>
	/// Accessories of this character; ChangeAccesories indexes them by the button's value.
	/// </summary>
	public List<Transform> accesories;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
