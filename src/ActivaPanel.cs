using UnityEngine;

public class ActivaPanel : MonoBehaviour 
{
	public Transform PanelCodigo;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Button handler; it only shows the panel and never hides it.
	/// </summary>
	public void active()
	{
		PanelCodigo.gameObject.SetActive(true);
	}
}
