/*
 * Tracks a sprite index: anim copies ind into currentindex when they differ, and Start runs it
 * once before setting both to zero. AnimGif swaps ArmGif to the blank sprite and then waits half a
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GAF;
using GAF.Assets;
using GAF.Managers;

public class SpriteChanging : MonoBehaviour {
    public int ind;
    public Sprite blank;
    public Image ArmGif;
    public int currentindex;
    public ScalePosControl placeg;
    public ScalePosControl placegHelp;

    // Use this for initialization
    void Start () {
        anim();
        ind = 0;
        currentindex = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}

    IEnumerator AnimGif()
    {
        ArmGif.sprite = blank;
        yield return new WaitForSeconds(0.5f);
    }

    public void anim()
    {
        if (ind != currentindex)
        {
            currentindex = ind;
        }
    }
}
