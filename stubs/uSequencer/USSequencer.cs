// Stand-in for uSequencer (WellFired): a cut-scene sequence. Its time runs with the frame step times
// the playback rate while it plays; the events on its timeline fire once each as the time passes
// them (the scene table adds them: a message to an object, an object switched on); at Duration it
// stops and raises PlaybackFinished. Tracks that move things are not modelled.
using System;
using System.Collections.Generic;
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

        readonly List<KeyValuePair<float, Action>> events = new List<KeyValuePair<float, Action>>();
        int fired;

        public void AddEvent(float time, Action fire)
        {
            events.Add(new KeyValuePair<float, Action>(time, fire));
            events.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        public void Play()
        {
            if (RunningTime >= Duration) Rewind();
            IsPlaying = true;
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Stop()
        {
            IsPlaying = false;
            Rewind();
        }

        void Rewind()
        {
            RunningTime = 0f;
            fired = 0;
        }

        void Update()
        {
            if (!IsPlaying) return;
            RunningTime = Mathf.Min(RunningTime + Time.deltaTime * PlaybackRate, Duration);
            while (IsPlaying && fired < events.Count && events[fired].Key <= RunningTime)
                events[fired++].Value();
            if (!IsPlaying || RunningTime < Duration) return;
            IsPlaying = false;
            if (PlaybackFinished != null) PlaybackFinished(this);
        }
    }
}
