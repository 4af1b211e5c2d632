// Stand-in for spine-unity's SkeletonAnimation component (global namespace, as the game uses it) and
// for the Spine.Unity namespace. Each Update advances the state by Time.deltaTime and then raises UpdateB.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public delegate void UpdateBones();
    /// <summary>Raised after each update of the animation state.</summary>
    public event UpdateBones UpdateB;

    public bool loop;
    /// <summary>The inspector's animation (kept by the AnimationName setter): it starts on track 0 when the object wakes.</summary>
    [SerializeField] string _animationName;

    public Spine.Skeleton skeleton { get; private set; } = new Spine.Skeleton();
    public Spine.AnimationState state { get; private set; } = new Spine.AnimationState();

    /// <summary>Track 0's animation. Setting plays it on track 0 with the current loop; the name already playing there is left alone.</summary>
    public string AnimationName
    {
        get { Spine.TrackEntry e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
        set
        {
            if (value == AnimationName) return;
            _animationName = value;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    /// <summary>Starts over with a fresh skeleton and state (handlers on the old state are dropped).</summary>
    public void Reset()
    {
        skeleton = new Spine.Skeleton();
        state = new Spine.AnimationState();
    }

    void Awake()
    {
        if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
    }

    void Update()
    {
        state.Update(Time.deltaTime);
        UpdateB?.Invoke();
    }
}

namespace Spine.Unity
{
    // Holds nothing: the game only names this namespace in using directives.
    internal static class NamespaceMarker { }
}
