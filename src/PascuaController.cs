/*
 * Runs an eruption: unless the object's name contains Sahara, it restarts the volcano's Spine
 * animation, then fades both cloud groups in together and starts their fade-out 45 seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class PascuaController : MonoBehaviour {
	public SkeletonAnimation volcan;
	public PascuaCloudController cloudG1;
	public PascuaCloudController cloudG2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Erupt(){
        if(!name.Contains("Sahara")) {
            volcan.Reset();
            volcan.AnimationName = "animation";
        }
		StartCoroutine(cloudG1.FadeIn());
		StartCoroutine(cloudG2.FadeIn());
		StartCoroutine(Wait());
	}

	private IEnumerator Wait(){
		yield return new WaitForSeconds(45f);
		StartCoroutine(cloudG1.FadeOut());
		StartCoroutine(cloudG2.FadeOut());
	}
}
