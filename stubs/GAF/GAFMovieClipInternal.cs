// Stand-in for GAF's movie clip core (GAFInternal.Core): IGAFMovieClip and GAFMovieClipInternal<T>,
// the base of the game's GAFMovieClip and GAFBakedMovieClip. No frames are drawn: a clip plays for a
// nominal `duration` of simulated time (Update with Time.deltaTime), then stops and raises on_stop_play.
using System;
using UnityEngine;

namespace GAFInternal.Core
{
    public interface IGAFMovieClip
    {
        void play();
        void stop();
        void gotoAndStop(int frame);
    }

    public class GAFMovieClipInternal<T> : MonoBehaviour, IGAFMovieClip where T : Component
    {
        /// <summary>Host setting: seconds a play lasts before the clip stops by itself.</summary>
        public float duration = 1f;
        /// <summary>Host setting: the clip starts playing in Start.</summary>
        public bool playOnStart = true;

        /// <summary>Raised when a play runs its full duration and the clip stops.</summary>
        public event Action<IGAFMovieClip> on_stop_play;

        bool isPlaying;
        float time;   // seconds played since the clip was last rewound

        /// <summary>Plays on from where the clip is; a clip that had run to its end starts over.</summary>
        public void play()
        {
            if (time + 1e-4f >= duration) time = 0f;
            isPlaying = true;
        }

        public void stop() { isPlaying = false; }

        /// <summary>Stops and rewinds the clip (time counts again from 0); there are no frames here.</summary>
        public void gotoAndStop(int frame)
        {
            isPlaying = false;
            time = 0f;
        }

        void Start()
        {
            if (playOnStart) play();
        }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time + 1e-4f < duration) return;   // the slack absorbs float drift of summed frame times
            isPlaying = false;
            on_stop_play?.Invoke(this);
        }
    }
}
