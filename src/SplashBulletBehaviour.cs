/*
 * A shot that splashes on first impact. Hitting an accepted terrain pixel or a player calls Blast,
 * which spawns a splash at the hit point, reports the bullet gone and destroys the object. The
 * terrain path also schedules the turn pass two seconds later. A player contact reports the hit at
 * the shell's x first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashBulletBehaviour : BulletBehaviour {

    public override void Start()
    {
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.forward, out hit))
        {
            if (TerrainDestruction.CheckPixel(hit.textureCoord))
            {
                Blast(hit.point.Get2DVec(), hit.textureCoord, hit.point);
                // The coroutine runs on the GameManager, since Blast has just destroyed this object.
                Camera.main.GetComponent<GameManager>().StartCoroutine(WaitTo());
            }

        }

        // The heading still runs in the step that blasts, because Destroy takes effect at the end
        // of the frame.
        float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player")
        {
            RaycastHit hit;
            Physics.Raycast(col.gameObject.transform.position, Vector3.forward, out hit);

            // The hit is reported before Blast, while the object and its name are still in use.
            GameManager.bulletHit(col.gameObject, this.name, this.transform.position.x);
            Blast(hit.point.Get2DVec(), hit.textureCoord, hit.point);
        }
    }

    IEnumerator WaitTo()
    {
        yield return new WaitForSeconds(2);
        GameManager.nextTurn();
    }

    public override void OnTurnedPassed()
    {
    }

    void Blast(Vector2 pos, Vector2 uvs, Vector3 position)
    {

        GameManager.insSplash(position);

        GameManager.DestroyBullet();
        Destroy(gameObject);
    }

}
