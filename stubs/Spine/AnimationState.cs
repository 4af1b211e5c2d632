// Stand-in for Spine's runtime animation state (spine-csharp): Spine.AnimationState, TrackEntry,
// Animation and Event. There is no animation data: an animation is only a name and a nominal
// duration (Animation.Durations, else Animation.DefaultDuration), and events are fired by the host
// through AnimationState.FireEvent.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        /// <summary>Host setting: nominal duration in seconds of the animations not listed in Durations.</summary>
        public static float DefaultDuration = 1f;
        /// <summary>Host setting: nominal duration in seconds per animation name.</summary>
        public static readonly Dictionary<string, float> Durations = new Dictionary<string, float>();

        public readonly string name;
        public readonly float duration;

        public Animation(string name)
        {
            this.name = name;
            duration = Durations.TryGetValue(name, out float d) ? d : DefaultDuration;
        }

        public string Name => name;
        public float Duration => duration;
    }

    public class Event
    {
        readonly string name;
        public Event(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public class TrackEntry
    {
        internal TrackEntry next;   // queued by AddAnimation
        internal float delay;       // start time of this entry, on the previous entry's clock
        internal bool ended;
        internal int completions;   // Complete events raised so far

        public readonly Animation animation;
        internal TrackEntry(Animation animation, bool loop) { this.animation = animation; Loop = loop; }

        public Animation Animation => animation;
        public bool Loop { get; set; }
        /// <summary>Seconds this entry has played.</summary>
        public float Time { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event StartEndDelegate End;
        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

        /// <summary>Plays the animation now on the track, dropping what was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(new Animation(animationName), loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Queues the animation on the track. It starts delay seconds after the previous entry started,
        /// or, when delay &lt;= 0, at the previous entry's duration plus delay. On an empty track it starts now.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry(new Animation(animationName), loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) { SetCurrent(trackIndex, entry); return entry; }
            while (last.next != null) last = last.next;
            entry.delay = delay > 0 ? delay : last.Animation.Duration + delay;
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            foreach (int i in new List<int>(tracks.Keys)) ClearTrack(i);
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            current.next = null;
            EndEntry(trackIndex, current);
            if (GetCurrent(trackIndex) == current) tracks.Remove(trackIndex);
        }

        /// <summary>Host call: raises the Spine event of that name on the track, as animation data would.</summary>
        public void FireEvent(int trackIndex, string eventName)
        {
            Event?.Invoke(this, trackIndex, new Spine.Event(eventName));
        }

        /// <summary>Advances every track: Complete at each end of a cycle, then queued entries start when due; a one-shot with none queued ends.</summary>
        public void Update(float delta)
        {
            foreach (int i in new List<int>(tracks.Keys))
            {
                TrackEntry e = GetCurrent(i);
                if (e == null) continue;
                e.Time += delta;
                float t = e.Time + 1e-4f, d = e.Animation.Duration;   // the slack absorbs float drift of summed frame times
                int due = !e.Loop ? (t >= d ? 1 : 0) : d > 0 ? (int)(t / d) : e.completions + 1;
                while (e.completions < due && GetCurrent(i) == e) { e.completions++; Complete?.Invoke(this, i, e.completions); }   // counted even with no handler
                if (GetCurrent(i) == e && e.next != null && t >= e.next.delay) SetCurrent(i, e.next);
                else if (GetCurrent(i) == e && e.next == null && !e.Loop && t >= d) ClearTrack(i);   // a finished one-shot ends (End), as Spine 2 does
            }
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            TrackEntry current = GetCurrent(index);
            if (current != null)
            {
                current.next = null;
                EndEntry(index, current);   // still current while End runs, as in Spine
            }
            tracks[index] = entry;
        }

        void EndEntry(int index, TrackEntry entry)
        {
            if (entry.ended) return;
            entry.ended = true;
            End?.Invoke(this, index);
        }
    }
}
