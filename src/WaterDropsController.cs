/*
 * Moves and scales the water drops with camera zoom. An orthographicSize of 4 puts them at destPos
 * and destScale, and 10.2 puts them at their starting local values.
 */
using UnityEngine;

public class WaterDropsController : MonoBehaviour {
	private Vector3 startScale;
	private Vector3 startPos;
	private float maxZoom=4f;
	private float minZoom=10.2f;
	private Vector3 destScale = new Vector3(0.8976897f,0.8976897f,0.8976897f);
	private Vector3 destPos = new Vector3(0f,-1.04f,0.15f);

	void Start () {
		this.startPos=this.transform.localPosition;
		this.startScale=this.transform.localScale;
	}

	void Update () {
		// Vector3.Lerp clamps t, so sizes outside 4 to 10.2 stay at the ends.
		this.transform.localPosition=Vector3.Lerp(destPos,startPos,(Camera.main.orthographicSize-maxZoom)/(minZoom-maxZoom));
		this.transform.localScale=Vector3.Lerp(destScale,startScale,(Camera.main.orthographicSize-maxZoom)/(minZoom-maxZoom));
	}
}
