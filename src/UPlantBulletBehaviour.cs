/*
 * A plant shell. Start hooks state_Complete, which after a completion on any track but 1 loops
 * open_2 on track 0. In flight each step checks bounds and broadcasts position, and until it eats
 * it faces its velocity. It eats at the first accepted terrain pixel, ignoring rays that land on
 * players, and touching a player also eats. Eat starts a four-second turn pass, removes the body,
 * spawns a coloured Boom locally and remotely and shakes the camera. It passes the U-Plant radius,
 * point and UVs to updatePlant, reports the bullet gone and hides the renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class UPlantBulletBehaviour : BulletBehaviour {

    public Color color;

    bool eat;

    SkeletonAnimation spine;

    public override void Start()
    {
        spine = GetComponent<SkeletonAnimation>();
        spine.state.Complete += state_Complete;
    }

    private void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if(trackIndex != 1)
        {
            // Track 0 is replaced and set to loop, so open_2 keeps repeating, and completions on
            // track 1 change nothing.
            spine.state.SetAnimation(0, "open_2", true);
        }
      
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);

        if (!eat)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.forward, out hit))
            {
                if (hit.collider.tag != "Player" && hit.collider.tag != "RemotePlayer")
                {
                    if (TerrainDestruction.CheckPixel(hit.textureCoord))
                    {
                        Eat(hit.point.Get2DVec(), hit.textureCoord, hit.point);
                    }
                }

            }

            // This guards against reading a Rigidbody2D that Eat has already removed.
            if (GetComponent<Rigidbody2D>())
            {
                float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }


        }
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        if (!eat && (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player"))
        {

            RaycastHit hit;
            // On a player contact the eat point is where a ray from the player's position lands,
            // not the shell's position.
            Physics.Raycast(col.gameObject.transform.position, Vector3.forward, out hit);

            Eat(hit.point.Get2DVec(), hit.textureCoord, hit.point);
        }
    }

    public override void OnTurnedPassed()
    {
    }

    void Eat(Vector2 pos, Vector2 uvs, Vector3 position)
    {
        StartCoroutine(WaitTo());

        // Setting eat stops later physics steps and contacts from eating again.
        eat = true;
        Destroy(GetComponent<Rigidbody2D>());

        GameObject boom = Instantiate(Resources.Load<GameObject>("Boom"), new Vector3(transform.position.x, transform.position.y, 2), Quaternion.identity);
        boom.GetComponent<BoomController>().setColor(color);

        GameManager.insBoom(transform.position, color);

        Camera.main.GetComponent<CameraController>().DoShake();

        GameManager.updatePlant(WeaponController.weapons["U-Plant"].blastRadius, position, uvs);

        GameManager.DestroyBullet();


        GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// The object stays alive, hidden and without its body, until this timer passes the turn and
    /// destroys it.
    /// </summary>
    IEnumerator WaitTo()
    {
        yield return new WaitForSeconds(4);
        GameManager.nextTurn();
        Destroy(gameObject);
    }
}
