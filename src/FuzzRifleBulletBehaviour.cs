/*
 * A direct-fire shot. autoFire is set, so leaving the play area removes it without passing the
 * turn. Each step it is deleted once the ray under it finds a terrain pixel that CheckPixel
 * accepts, and it is turned to face its velocity and broadcast. Touching a player reports a hit at
 * the shell's x and removes it.
 */
using UnityEngine;

public class FuzzRifleBulletBehaviour : BulletBehaviour {

    public override void Start()
    {
        autoFire = true;
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        RaycastHit hit;
        if (Physics.Raycast(gameObject.transform.position, Vector3.forward, out hit))
        {

            // Rays landing on the local player are ignored, so the shot passes over it instead of
            // being deleted.
            if (hit.transform.tag != "Player")
            {
                if (TerrainDestruction.CheckPixel(hit.textureCoord))
                {

                    GameManager.DestroyBullet();
                    Destroy(gameObject);
                }
            }
           
        }

        // Atan2(vy, vx) gives the heading: a velocity of (1, 1) gives 45 degrees about the z axis.
        float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "RemotePlayer" || col.gameObject.tag == "Player")
        {

            RaycastHit hit;
            Physics.Raycast(col.gameObject.transform.position, Vector3.forward, out hit);

            Hit(col.gameObject);

            Destroy(gameObject);
        }
    }

    public void Hit(GameObject player)
    {
        GameManager.bulletHit(player, gameObject.name,transform.position.x);
        GameManager.DestroyBullet();
    }

}
