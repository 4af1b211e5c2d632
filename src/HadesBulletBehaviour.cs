/*
 * A strike that waits for a target. FixedUpdate does nothing until setTarget replaces the marker
 * value of desLoc, and it skips the base boundary check. The shot then eases toward y = 15, and on
 * first passing y = 11 it jumps to the target's x, stops the timer and fires. Fire spawns
 * RayoHades locally and remotely and gives each player inside this collider a hit and a fall 1.5
 * seconds later. It then cuts terrain downward from two units below and passes the turn after five
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HadesBulletBehaviour : BulletBehaviour {

    public float bulletSpeed = 2f;
    /// <summary>
    /// (100, 100, 100000) is the no-target marker, so a target equal to it would never start the
    /// shot.
    /// </summary>
    private Vector3 desLoc = new Vector3(100, 100, 100000);
    bool fired;

    public override void FixedUpdate()
    {
        if (desLoc != new Vector3(100, 100, 100000))
        {
            // Lerp by deltaTime * bulletSpeed closes a fixed share of the gap each step: 0.02 s *
            // 2 is 4%, so y only approaches 15, hence the trigger at 11.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 15, transform.position.z), Time.deltaTime * bulletSpeed);

            if (transform.position.y > 11 && !fired)
            {
                transform.position = new Vector3(desLoc.x, transform.position.y, transform.position.z);
                GameManager.stopTimer();
                Fire();
                fired = true;
            }

            GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);
        }
    }

    void Fire()
    {

        GameManager.insRayoHades(transform.position);
        Instantiate(Resources.Load<GameObject>("RayoHades"), transform.position + Vector3.up * 50, Quaternion.identity);

        foreach (GameObject player in GameManager.localPlayers)
        {
            if (GetComponent<Collider2D>().OverlapPoint(player.transform.position))
            {
                StartCoroutine(WaitToBulletHit(player));
            }
        }

        foreach (GameObject player in GameManager.remotePlayers)
        {
            if (GetComponent<Collider2D>().OverlapPoint(player.transform.position))
            {
                StartCoroutine(WaitToBulletHit(player));
            }
        }

        RaycastHit hit;


        Vector3 loc = gameObject.transform.position - Vector3.up * 2;
        while (Physics.Raycast(loc, Vector3.forward, out hit))
        {
            if(hit.transform.tag == "CollisionGraphic" && TerrainDestruction.CheckPixel(hit.textureCoord))
            {
                TerrainDestruction.DestroyLaserVertical(hit.textureCoord);
                GameManager.sendDestructionInfo(hit.textureCoord, true, false);
            }
            else
            {
                loc -= Vector3.up * .1f;
            }

        }

        StartCoroutine(WaitTime());

    }

    IEnumerator WaitToBulletHit(GameObject obj)
    {
        yield return new WaitForSeconds(1.5f);
        GameManager.bulletHit(obj, gameObject.name,transform.position.x);
        GameManager.HadesFalling(obj);
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(5);
        GameManager.nextTurn();
        Destroy(gameObject);
    }

    public void setTarget(Vector3 target)
    {
        desLoc = target;
    }
}
