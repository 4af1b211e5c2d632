/*
 * An explosive shell that blasts once, on reaching a terrain pixel that CheckPixel accepts or on
 * touching a player. Blast sets blasted so later steps and contacts do nothing, and spawns a
 * coloured Boom locally and remotely. It shakes the camera, cuts and reports a crater of the
 * Mrpina radius, and applies explosion physics with its force. It then strips the sprite and the
 * body, and five seconds later WaitTo passes the turn and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MrPinaBulletBehaviour : BulletBehaviour {

    public Color color;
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

            // The heading is computed only before the blast, because Blast removes the Rigidbody2D
            // read here.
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
                // On a player contact the crater centre is where a ray from the player's position
                // lands, not the shell's position.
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
        StartCoroutine(WaitTo());

        blasted = true;

        GameObject boom = Instantiate(Resources.Load<GameObject>("Boom"), new Vector3(transform.position.x, transform.position.y, 2), Quaternion.identity);
        boom.GetComponent<BoomController>().setColor(color);

        GameManager.insBoom(transform.position, color);

        Camera.main.GetComponent<CameraController>().DoShake();

        TerrainDestruction.DestroyRadius(pos, uvs, WeaponController.weapons["Mrpina"].blastRadius);

        GameManager.sendDestructionInfo(pos, uvs, WeaponController.weapons["Mrpina"].blastRadius);

        GameManager.updateExplosionPhysics(WeaponController.weapons["Mrpina"].blastRadius, WeaponController.weapons["Mrpina"].blastForce, position, gameObject.name);
        // Removing the first child's sprite and the body leaves an invisible, still object that
        // lives on only for the WaitTo coroutine.
        Destroy(transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>());
        Destroy(GetComponent<Rigidbody2D>());
    }

    IEnumerator WaitTo()
    {
        yield return new WaitForSeconds(5);
        GameManager.nextTurn();
        Destroy(gameObject);
    }
}
