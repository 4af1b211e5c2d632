/*
 * A deployed device. addListener hooks Bluff to Spine track ends and the child movie clip's stop
 * to the fire sound, then plays the arming clip. When a track ends, Bluff shows the first child. A
 * working copy then reports each remote player inside the bluff radius to updateBluffPhysics, with
 * 1 if they are to the right and -1 if to the left. It passes the turn after 8 seconds if any were
 * found, or after 3 if none. A copy marked by setNotWorking only plays the visuals and never
 * passes the turn or removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GAF.Core;

public class ThaitanBehaviour : MonoBehaviour {

    public AudioClip arming, fire;
    bool working = true;

    public void addListener()
    {
        GetComponent<SkeletonAnimation>().state.End += Bluff;

        transform.GetChild(0).GetChild(0).gameObject.GetComponent<GAFMovieClip>().on_stop_play += ThaitanBehaviour_on_stop_play;

        GetComponent<AudioSource>().clip = arming;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Turns working off, for copies that only play the animation.
    /// </summary>
    public ThaitanBehaviour setNotWorking()
    {
        working = false;
        // Returns this so it can be chained onto the call that creates the copy.
        return this;
    }

    private void ThaitanBehaviour_on_stop_play(GAFInternal.Core.IGAFMovieClip obj)
    {
        GetComponent<AudioSource>().clip = fire;
        GetComponent<AudioSource>().Play();
    }

    void Bluff(Spine.AnimationState state, int trackIndex)
    {
        transform.GetChild(0).gameObject.SetActive(true);

        if(working)
        {
            int found = 0;

            // bluffRadious is divided by 100 to give the world radius, so 300 gives 3 units.
            var cols = Physics2D.OverlapCircleAll(transform.position, WeaponController.weapons["Thaitan"].bluffRadious / 100f);
            if (cols.Length != 0)
            {
                foreach (var col in cols)
                {
                    if (col.tag == "RemotePlayer")
                    {
                        found++;

                        // A remote player at exactly the device's x is counted in found but gets
                        // no update, since neither strict test holds.
                        if (col.transform.position.x > transform.position.x)
                        {
                            GameManager.updateBluffPhysics(col.gameObject.GetComponent<RemotePlayerController>().getID(), 1, WeaponController.weapons["Thaitan"].bluffTimeOut);
                        }

                        if (col.transform.position.x < transform.position.x)
                        {
                            GameManager.updateBluffPhysics(col.gameObject.GetComponent<RemotePlayerController>().getID(), -1, WeaponController.weapons["Thaitan"].bluffTimeOut);
                        }
                    }
                }

            }

            // Any remote player in range means the longer 8-second wait, and none means 3 seconds
            // before the device is removed and the turn passes.
            if (found == 0)
            {
                StartCoroutine(WaitForAWhile());
            }
            else
            {
                StartCoroutine(WaitForScreams());
            }
        }
    }

    IEnumerator WaitForScreams()
    {
        yield return new WaitForSeconds(8);
        GameManager.DestroyThaitan();
        GameManager.nextTurn();
        Destroy(gameObject);
    }

    IEnumerator WaitForAWhile()
    {
        yield return new WaitForSeconds(3);
        GameManager.DestroyThaitan();
        GameManager.nextTurn();
        Destroy(gameObject);
    }
}
