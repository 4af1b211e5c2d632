using UnityEngine;

public class Accesorio : MonoBehaviour 
{
	public string name;
	public GameObject owner;
	public Vector3 ColorPickerValues;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies the material's hue, saturation and value every frame so ChosenInfo can read the
		// current tint.
		ColorPickerValues.x = GetComponent<Renderer>().material.GetFloat ("_HueShift");
		ColorPickerValues.y = GetComponent<Renderer>().material.GetFloat ("_Sat");
		ColorPickerValues.z = GetComponent<Renderer>().material.GetFloat ("_Val");
	}
}
