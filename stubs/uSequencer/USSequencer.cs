// Stand-in for uSequencer (WellFired): a cut-scene sequence. Its time runs with the frame step times
// the playback rate while it plays; at Duration it stops and raises PlaybackFinished. Its tracks and
// events are not modelled.
using System;
using UnityEngine;

namespace WellFired
{
    public class USSequencer : MonoBehaviour
    {
        public float Duration = 10f;

        public event Action<USSequencer> PlaybackFinished;

        public float RunningTime { get; private set; }
        public float PlaybackRate { get; private set; } = 1f;
        public bool IsPlaying { get; private set; }

        public void Play()
        {
            if (RunningTime >= Duration) RunningTime = 0f;
            IsPlaying = true;
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Stop()
        {
            IsPlaying = false;
            RunningTime = 0f;
        }

        public void SetPlaybackRate(float rate)
        {
            PlaybackRate = rate;
        }

        void Update()
        {
            if (!IsPlaying) return;
            RunningTime += Time.deltaTime * PlaybackRate;
            if (RunningTime < Duration) return;
            RunningTime = Duration;
            IsPlaying = false;
            if (PlaybackFinished != null) PlaybackFinished(this);
        }
    }
}
