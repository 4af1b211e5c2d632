/*
 * A deployed turret. addListener, called right after spawning, subscribes Elect to Spine track
 * ends and plays the arming clip. When a track ends while track 0 shows Tesla AP, it fires through
 * GameManager, loops Tesla Op on track 1 and shows the first child. After five seconds it removes
 * itself locally and remotely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GAF;

public class TeslaBehaviour : MonoBehaviour {

    SkeletonAnimation spine;
    public AudioClip armando;

	void Start () {
		
	}
	
    public void addListener()
    {
        spine = GetComponent<SkeletonAnimation>();
        spine.state.End += Elect;
        GetComponent<AudioSource>().clip = armando;
        GetComponent<AudioSource>().Play();
    }

    void Elect(Spine.AnimationState state, int trackIndex)
    {
        if(spine.state.GetCurrent(0).Animation.name == "Tesla AP")
        {
            GameManager.fireTesla();

            spine.state.SetAnimation(1, "Tesla Op", true);

            transform.GetChild(0).gameObject.SetActive(true);

            StartCoroutine(wait());
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(5);
        GameManager.DestroyTesla();
        Destroy(gameObject);
    }

}
