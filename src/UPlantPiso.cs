/*
 * Plays a plant's spit-out sequence. Any Spine event re-shows the stored player and marks it not
 * eaten. Completion of any track other than 1 starts the looping escupir animation on track 2, and
 * that track's completion destroys the object.
 */
using UnityEngine;
using Spine;

public class UPlantPiso : MonoBehaviour
{
    private SkeletonAnimation spine;
    GameObject player;

    // Use this for initialization
    void Start()
    {
        spine = this.GetComponent<SkeletonAnimation>();
        spine.state.Complete += state_Complete;
        spine.state.Event += state_Event;
    }

    public void setPlayer(GameObject pl)
    {
        this.player = pl;
    }

    void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if(player != null)
        {
            this.player.GetComponent<Renderer>().enabled = true;
            this.player.GetComponent<PlayerController>().setNotEaten();
        }
    }

    void state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (trackIndex == 2)
        {
            Destroy(this.gameObject);
        }
        // Destroy takes effect at the end of the frame, so a track 2 completion also restarts
        // escupir just before removal.
        if(trackIndex != 1)
        {
            spine.state.SetAnimation(2, "escupir", true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }



}
