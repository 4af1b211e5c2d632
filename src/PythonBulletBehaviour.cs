/*
 * A shell that blasts once, on reaching a terrain pixel that CheckPixel accepts or on touching a
 * player, without cutting terrain. Blast sets blasted, shakes the camera and applies the Phyton
 * radius and force through updateExplosionPhysics. It also spawns ten splashes, hides the renderer
 * and removes the body. Three seconds later WaitTo passes the turn and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PythonBulletBehaviour : BulletBehaviour
{

    bool blasted;

    public override void Start()
    {
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);

        if (!blasted)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.forward, out hit))
            {
                if (TerrainDestruction.CheckPixel(hit.textureCoord))
                {
                    Blast(hit.point.Get2DVec(), hit.textureCoord, hit.point);
                }

            }

            // The heading is skipped after the blast, since Blast removes the Rigidbody2D read
            // here.
            float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        if (!blasted)
        {
            if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player")
            {

                RaycastHit hit;
                // On a player contact the explosion centre is where a ray from the player's
                // position lands.
                Physics.Raycast(col.gameObject.transform.position, Vector3.forward, out hit);

                Blast(hit.point.Get2DVec(), hit.textureCoord, hit.point);
            }
        }
    }

    public override void OnTurnedPassed()
    {
    }

    void Blast(Vector2 pos, Vector2 uvs, Vector3 position)
    {
        // The turn timer starts before blasted is set, and the flag then keeps later steps and
        // contacts from starting a second one.
        StartCoroutine(WaitTo());

        blasted = true;

        Camera.main.GetComponent<CameraController>().DoShake();

        GameManager.updateExplosionPhysics(WeaponController.weapons["Phyton"].blastRadius, WeaponController.weapons["Phyton"].blastForce, position, gameObject.name);

        for(int i = 0; i < 10; i++)
        {
            // insideUnitCircle returns a point within radius 1, so each of the ten splashes lands
            // within one unit of the shell.
            Vector2 randCir = Random.insideUnitCircle;
            GameManager.insSplash(transform.position + randCir.ToVec3());
        }

        GetComponent<Renderer>().enabled = false;
        Destroy(GetComponent<Rigidbody2D>());
    }

    IEnumerator WaitTo()
    {
        yield return new WaitForSeconds(3);
        GameManager.nextTurn();
        Destroy(gameObject);
    }
}
