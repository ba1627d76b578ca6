// Stand-in for the Unity engine (UnityEngine): the legacy Animation component, its states and clips.
// Nothing moves; the component remembers what plays, and a state ends by itself once its length has run.
// Events added to a clip call their function on the component's object when the state's time passes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;

        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip() { }
        public AnimationClip(string name) { this.name = name; }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;

        internal float startedAt;
        internal float startTime;
        internal float eventsDoneTo;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
            name = clip.name;
        }

        public float length { get { return clip.length; } }

        // Time runs from the moment the state was started, at its speed.
        public float time
        {
            get { return enabled ? startTime + (Time.time - startedAt) * speed : startTime; }
            set { startTime = value; startedAt = Time.time; }
        }

        internal bool Finished
        {
            get { return wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever && time >= length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;

        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly Queue<string> queued = new Queue<string>();
        bool autoPlayed;

        // A state is kept per name; one asked for before it was played is made with a one-second clip.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip(name);
                    state = new AnimationState(c);
                    states[name] = state;
                }
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                Advance();
                foreach (AnimationState s in states.Values) if (s.enabled) return true;
                return false;
            }
        }

        public bool Play()
        {
            if (clip == null) return false;
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            queued.Clear();
            foreach (AnimationState s in states.Values) s.enabled = false;
            Start(this[animation]);
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        // The queued state starts when the ones playing now have ended.
        public AnimationState PlayQueued(string animation)
        {
            if (!isPlaying)
            {
                Play(animation);
            }
            else
            {
                queued.Enqueue(animation);
            }
            return this[animation];
        }

        public void Stop()
        {
            queued.Clear();
            foreach (AnimationState s in states.Values)
            {
                s.enabled = false;
                s.startTime = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in states.Values) s.time = 0f;
        }

        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            if (clip != null) { AnimationState unused = this[clip.name]; }
            return new List<AnimationState>(states.Values).GetEnumerator();
        }

        // The default clip starts by itself in the first frame the component runs.
        internal override void EngineFrame()
        {
            if (!autoPlayed && playAutomatically && clip != null)
            {
                autoPlayed = true;
                Play();
            }
            Advance();
        }

        static void Start(AnimationState state)
        {
            state.startTime = 0f;
            state.eventsDoneTo = -1f;
            state.startedAt = Time.time;
            state.enabled = true;
        }

        // The clip's events whose time has come since the last look, up to the clip's end.
        void FireEvents(AnimationState state)
        {
            float now = Mathf.Min(state.time, state.length), started = state.startedAt;
            foreach (AnimationEvent e in state.clip.events.ToArray())
            {
                if (e.time > state.eventsDoneTo && e.time <= now && state.enabled && state.startedAt == started)
                    gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
            }
            if (state.enabled && state.startedAt == started) state.eventsDoneTo = Mathf.Max(state.eventsDoneTo, now);
        }

        // Ends the states whose time has run out and starts what was queued behind them.
        void Advance()
        {
            bool any = false;
            foreach (AnimationState s in new List<AnimationState>(states.Values))
            {
                if (s.enabled) FireEvents(s);
                if (s.enabled && s.Finished) s.enabled = false;
                any |= s.enabled;
            }
            if (!any && queued.Count > 0)
            {
                Start(this[queued.Dequeue()]);
            }
        }
    }
}
