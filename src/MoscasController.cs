using UnityEngine;

/// <summary>
/// Keeps this object on the target's x and y while leaving its own z; setTarget must be called
/// before the first Update.
/// </summary>
public class MoscasController : MonoBehaviour {
	private Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position = new Vector3(target.position.x, target.position.y, this.transform.position.z);
	}

	public void setTarget(Transform tar){
		target = tar;
	}

}
