/*
 * A shell that carries the device. Each step it checks bounds, faces its velocity and broadcasts
 * its position. It deploys at the first terrain pixel under it that CheckPixel accepts, ignoring
 * rays that land on players. Deploy announces the spawn with true and creates the Thaitan prefab
 * right at the hit point. It starts the prefab's listener, and the shell then reports itself gone
 * and is destroyed.
 */
using UnityEngine;

public class ThaitanBulletBehaviour : BulletBehaviour {

    bool deployed;
    public GameObject Thaitan;

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        GameManager.sendBulletPos(transform.position.Get2DVec(), transform.rotation);

        RaycastHit hit1;

        if (Physics.Raycast(gameObject.transform.position, Vector3.forward, out hit1))
        {
            if (hit1.transform.tag != "Player" && hit1.transform.tag != "RemotePlayer")
            {
                if (TerrainDestruction.CheckPixel(hit1.textureCoord) && !deployed)
                {
                    // deployed is set first so that a later step before the deferred Destroy
                    // cannot deploy a second device.
                    deployed = true;
                    Deploy(hit1.point);
                    GameManager.DestroyBullet();
                    Destroy(gameObject);
                }
            }

        }

    }

    public void Deploy(Vector3 pos)
    {
        GameManager.spawnThaitan(pos, true);
        
        GameObject teletuvi = Instantiate(Thaitan, pos, Quaternion.identity);
        teletuvi.GetComponent<ThaitanBehaviour>().addListener();
    }

}
