using UnityEngine;

public class ButtonSlider : MonoBehaviour
{
	public ArmasSlider armslider;
	public Animator armAnim;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void toRight()
	{
		// Stops the arm animator before the gallery slides.
		armAnim.enabled = false;
		armslider.toRight();
	}

	public void toLeft()
	{
		armAnim.enabled = false;
		armslider.toLeft();
	}
}
