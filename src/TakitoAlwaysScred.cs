using UnityEngine;
using Spine.Unity;

/// <summary>
/// Forces the scared animation every frame, overriding other controllers.
/// </summary>
public class TakitoAlwaysScred : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<SkeletonAnimation> ().AnimationName = "Asustado";
	}
}
