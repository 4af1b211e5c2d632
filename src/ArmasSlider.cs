/*
 * Scrolls a horizontal strip of weapon buttons in steps of displacement, easing toward a target x,
 * and hides buttons whose world x leaves the visible band. toRight and toLeft move the target, and
 * Update interpolates toward it and refreshes the end-stop flags that block further steps.
 */
using UnityEngine;

public class ArmasSlider : MonoBehaviour
{
	private Vector3 Target;
	private Vector3 towhere;
	public float speed = 1;
	public float displacement = 20;
	public Transform [] armList = new Transform[25];
	private Transform fromwhere;
	private float startTime;
	private float journeyLength;
	private bool isOnRight;
	private bool isOnLeft;
	private bool moved;
	// Use this for initialization
	void Start ()
	{
		startTime = Time.time;
		// Holds the transform itself, so fromwhere.localPosition is the current position each
		// frame and the lerp starts again from wherever the strip is.
		fromwhere = transform;
		towhere = transform.localPosition;
		hideButtons();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// At -223 or below the strip counts as at its right end and toRight does nothing; at -4.66
		// or above, toLeft is blocked.
		if(transform.localPosition.x <= -223)
		{
			isOnRight = true;
		}
		else
		{
			isOnRight = false;
		}
		if(transform.localPosition.x >= -4.66)
		{
			isOnLeft = true;
		}
		else
		{
			isOnLeft = false;
		}
		hideButtons();
		if(moved)
		{
			// Example: speed 1, journeyLength 20 and 5 s since the press give fraction 0.25;
			// Vector3.Lerp clamps anything above 1 to the target.
			float distCovered = (Time.time - startTime) * speed;
			
			float fracJourney = distCovered / journeyLength;
			transform.localPosition = Vector3.Lerp (fromwhere.localPosition, towhere, fracJourney);
		}
	}

	public void toRight()
	{
		if(!isOnRight)
		{
			// Each press shifts the target one more step, so two quick presses with displacement
			// 20 move it 40 to the left.
			towhere+= new Vector3(-displacement,0,0);
			startTime = Time.time;
			journeyLength = Vector3.Distance(fromwhere.localPosition, towhere);	
			moved = true;
		}
	}

	public void toLeft()
	{
		if(!isOnLeft)
		{
			towhere+= new Vector3(displacement,0,0);
			startTime = Time.time;
			journeyLength = Vector3.Distance(fromwhere.localPosition, towhere);	
			moved = true;
		}
	}

	public void hideButtons()
	{
		foreach(Transform arm in armList)
		{
			// Only entries with world x between -5.5 and 5.58 stay active; every slot must hold a
			// Transform.
			if(arm.position.x < -5.5 || arm.position.x > 5.58)
			{
				arm.gameObject.SetActive(false);
			}
			else
			{
				arm.gameObject.SetActive(true);
			}
		}
	}
}
