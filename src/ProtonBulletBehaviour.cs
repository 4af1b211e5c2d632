/*
 * A horizontal laser. setDir faces the emitter, and setWorking chooses whether this copy acts or
 * only shows the effect. When the ray under it first meets a CollisionGraphic object, hitText
 * latches, the hit is stored and GrowLaser extends the first child 50 units along its right axis.
 * A working copy also tells GameManager to fire and, after growth, calls Fire. Fire carves terrain
 * in the facing direction, electrifies overlapping local players, reports overlapping remote ones
 * and passes the turn five seconds later.
 */
using UnityEngine;
using System.Collections;

public class ProtonBulletBehaviour : BulletBehaviour
{

    bool isLookingRight;
    bool fired;
    bool hitText;

    TrailRenderer laser;
    Transform laserTrans;
    RaycastHit theHit;
    float laserOffset;
    bool working = true;

    public override void Start()
    {
        laserTrans = transform.GetChild(0);
        laser = transform.GetChild(0).gameObject.GetComponent<TrailRenderer>();

    }

    public override void FixedUpdate()
    {


        RaycastHit hit;
        if (Physics.Raycast(gameObject.transform.position, Vector3.forward, out hit))
        {
            if (!fired)
            {
                if (hit.collider != null)
                {
                    if (hit.transform.tag == "CollisionGraphic")
                    {
                        if (!hitText)
                        {
                            hitText = true;
                            theHit = hit;
                            StartCoroutine(GrowLaser());

                            // Only a working copy notifies GameManager, so copies that just show
                            // the effect do not fire again.
                            if (working)
                            {
                                GameManager.fireProton(hit.point, isLookingRight);
                            }

                        }
                    }
                }
            }
        }

        if (hitText)
        {
            if (laser != null)
            {
                // laserOffset grows by 0.1 each step, so the texture scrolls one full repeat every
                // 10 steps.
                laser.material.SetTextureOffset("_MainTex", new Vector2(laserOffset, 0));
            }
            else if(!working)
            {
                // A copy that isn't working never reaches Fire or WaitTime, so it removes itself
                // here once its trail is gone.
                Destroy(gameObject);
            }
            laserOffset += 0.1f;

        }
    }

    void Fire()
    {
        GameManager.stopTimer();
        TerrainDestruction.DestroyLaserHorizontal(theHit.textureCoord, isLookingRight);
        GameManager.sendDestructionInfo(theHit.textureCoord, false, isLookingRight);
        fired = true;


        foreach (GameObject player in GameManager.localPlayers)
        {
            if(GetComponent<Collider2D>().OverlapPoint(player.transform.position))
            {
                player.GetComponent<PlayerController>().electrify();
            }
        }

        foreach (GameObject player in GameManager.remotePlayers)
        {
            if (GetComponent<Collider2D>().OverlapPoint(player.transform.position))
            {
                GameManager.protonElect(player.GetComponent<RemotePlayerController>().getID());
            }
        }

        // The body goes, as a burst shell's does, so that WaitTime alone passes the turn.
        Destroy(GetComponent<Rigidbody2D>());
        StartCoroutine(WaitTime());
    }

    IEnumerator GrowLaser()
    {
        for (int i = 0; i < 50; i++)
        { 
            laserTrans.Translate(Vector3.right);

            // WaitForSeconds(.0001f) resumes on a later frame, so growth spans about 50 frames
            // rather than 0.005 seconds.
            yield return new WaitForSeconds(.0001f);

        }

        if (working)
        {
            Fire();
        }
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(5);
        GameManager.nextTurn();
        Destroy(gameObject);
    }

    public ProtonBulletBehaviour setDir(bool right)
    {
        isLookingRight = right;
        if (!isLookingRight)
        {
            transform.SetRotY(180);
        }

        // Returns this so the direction can be set in the same expression that creates the shot.
        return this;
    }

    public void setWorking(bool w)
    {
        working = w;
    }
}
