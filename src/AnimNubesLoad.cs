using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component; adding it to an object changes nothing at runtime.
/// </summary>
public class AnimNubesLoad : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
