using System;
using UnityEngine;
using System.Linq;
using Spine;

/// <summary>
/// Boss that flies down to a target player, plays a dispatch animation and carries it off upward,
/// then ends the turn in which the player died if it is still on, or the turn the dead player holds,
/// on the side whose turn it is, unless the shot's own pass ends it.
/// </summary>
public class ProfeController : MonoBehaviour
{
    GameObject target;
    SkeletonAnimation spine;
    bool profeAnim;
    bool animEnded;
    bool isRemote;

    // Use this for initialization
    void Start()
    {
        this.spine = GetComponent<SkeletonAnimation>();
        spine.state.Event += state_Event;
        spine.state.End += state_End;
        // Fallback: after 5 seconds the boss is pushed to y=12 and marked finished, so it leaves
        // even if the animation never ends.
        Invoke("AutoDestroy", 5f);
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        // Only track 0's current animation is checked; any name containing "Jefe" counts as the
        // dispatch finishing.
        if (state.GetCurrent(0).animation.name.Contains("Jefe"))
        {
            animEnded = true;
        }
    }

    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only the local side removes the player and applies physics; a remote copy just plays the
        // sound.
        if (!isRemote)
        {
            GameManager.removePlayer(target);
            GameObject.Find("InventarioAndroid(Clone)").GetComponent<InventorySystemAndroid>().setPlayer(null);
            target.GetComponent<PlayerController>().setNoCol();
            // The added Rigidbody2D plus an impulse of (15,15) flings the defeated player away.
            target.AddComponent<Rigidbody2D>().AddForce(new Vector2(1f, 1f) * 15f, ForceMode2D.Impulse);
        }
        GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            if (!profeAnim)
            {
                // Eases only the vertical position toward the target's height at 3x delta time per
                // frame.
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, target.transform.position.y, transform.position.z), Time.deltaTime * 3);
            }

            // Triggers once the boss is within 1 unit above the target; profeAnim keeps this from
            // retriggering.
            if (transform.position.y <= target.transform.position.y + 1 && !profeAnim)
            {
                spine.AnimationName = "Jefe_despachando";
                profeAnim = true;
            }

            // Exit at y >= 11.5 while the rise lerps toward 12, so the threshold is reached before
            // the asymptote.
            if (transform.position.y >= 11.5f && animEnded)
            {
                // Only the turn in which the player died, while it is still on, or the turn the dead player
                // holds is passed, unless GameManager.canPassTurn leaves it to the other side or to the shot.
                GameObject turnPlayer = isRemote ? target.GetComponent<RemotePlayerController>().deathTurn : target.GetComponent<PlayerController>().deathTurn;
                GameObject activePlayer = Camera.main.GetComponent<GameManager>().getActivePlayer();
                if ((turnPlayer == activePlayer || target == activePlayer) && GameManager.canPassTurn())
                {
                    GameManager.nextTurn();
                }
                Destroy(this.gameObject);
            }
        }

        // Rises toward y=12 once finished or when no target was ever set.
        if (animEnded || target == null)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 12, transform.position.z), Time.deltaTime * 5);
        }
    }

    public ProfeController setTarget(GameObject tar)
    {
        this.target = tar;
        return this;
    }

    public void setRemote()
    {
        this.isRemote = true;
    }

    void AutoDestroy()
    {
        this.transform.position = new Vector3(transform.position.x, 12, transform.position.z);
        this.animEnded = true;
    }
}
