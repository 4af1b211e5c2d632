/*
 * A timed shot. Start subscribes to the Spine events and starts CountDown for a random whole
 * number of seconds, after which Explode switches the animation and plays the sound. The
 * animation's PopCap event shows Boom and marks every player inside the blast radius as stinky
 * through GameManager. Half a second later it reports the bullet gone and destroys the object.
 * Each physics step also runs the boundary check, shifts the shell over players or rejected
 * pixels, and broadcasts its position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class EggTimerBulletBehaviour : BulletBehaviour {

    public int minTime, maxTime;
    public GameObject Boom;
    int actualTime;

    public override void Start()
    {
        GetComponent<SkeletonAnimation>().state.Event += state_Event;
        // The int overload of Random.Range excludes maxTime: minTime 3 and maxTime 6 give 3, 4 or
        // 5 seconds, and equal bounds give that value.
        actualTime = Random.Range(minTime, maxTime);

        StartCoroutine(CountDown());
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        RaycastHit hit;
        if(Physics.Raycast(gameObject.transform.position, Vector3.forward, out hit))
        {
            // Over a player, or over a pixel that CheckPixel rejects, the shell is moved each step
            // by gravity / 100 along Vector3.up, for example 0.098 units when gravity is 9.8.
            if((hit.collider.tag == "Player" || hit.collider.tag == "RemotePlayer") || !TerrainDestruction.CheckPixel(hit.textureCoord))
            {
                transform.position += Vector3.up * PhysicsConfig.gravity / 100;
            }
        }

        GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);
    }

    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(actualTime);
        Explode();
    }

    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if(e.ToString() == "PopCap")
        {
            Boom.SetActive(true);
            // blastRadius is divided by 100 to get the circle radius in world units, so 150 gives
            // 1.5.
            var cols = Physics2D.OverlapCircleAll(transform.position, WeaponController.weapons["EggTimer"].blastRadius / 100f);

            if(cols.Length != 0)
            {
                foreach(var col in cols)
                {
                    if(col.tag == "RemotePlayer" || col.tag == "Player")
                    {
                        GameManager.setStinky(col.gameObject);
                    }

                }

            }

            StartCoroutine(WaitForSmoke());
        }
    }

    //función para eliminar la bala después de los efectos
    IEnumerator WaitForSmoke()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager.DestroyBullet();
        Destroy(gameObject);
    }

    //función para "explotar" la bala
    void Explode()
    {
        GetComponent<SkeletonAnimation>().AnimationName = "animation";
        GetComponent<AudioSource>().Play();
    }

}
