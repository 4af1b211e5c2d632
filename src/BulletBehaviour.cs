/*
 * Base behaviour for fired shots. Each physics step it removes a shot that leaves the box x in
 * [-21, 21], y in [-12, 12]. Subclasses override the virtual hooks, and those that call
 * base.FixedUpdate get this boundary check.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour
{
    protected bool autoFire = false;
    protected int id = -1;

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate()
    {


        if (transform.position.x < -21 || transform.position.x > 21)
        {
            // With autoFire set, the shot just vanishes, with no bullet report and no turn pass.
            if (!autoFire)
            {
                GameManager.DestroyBullet();
                GameManager.nextTurn();
            }
                
            Destroy(gameObject);
            // The shot stays until the frame's end: no later physics step of it passes the turn again.
            enabled = false;
        }
        else if (transform.position.y < -12 || transform.position.y > 12)
        {
            if (!autoFire)
            {
                GameManager.DestroyBullet();
                GameManager.nextTurn();
            }

            Destroy(gameObject);
            enabled = false;
        }

    }

    public virtual void OnCollisionEnter2D(Collision2D col)
    {


    }

    public virtual void OnTurnedPassed()
    {
    }

    public void setID(int ID)
    {
        id = ID;
    }
}
