// Stand-in for the DOTween tween engine (DG.Tweening): Tween, Tweener, Sequence and the enums. A
// tween's time is advanced by the driver each frame (or by the Sequence that holds it); its loops,
// yoyo, delay and callbacks follow from that time. A Tweener reads its start value when it starts
// and then writes the eased value through a setter.
using System;
using System.Collections.Generic;
using Stubs;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here, where DOTween has many more, such as InQuad, OutBounce and the
    /// Elastic ones. Easing.Evaluate treats any value it has no case for as linear.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween also offers WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>
    /// DOTween's AxisConstraint also has X, Y, Z and W. Here only None exists, and DOLookAt never
    /// reads the constraint.
    /// </summary>
    public enum AxisConstraint { None }

    public abstract class Tween
    {
        internal float loopDuration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal bool independentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal Sequence owner;
        internal bool killed;
        internal bool started;
        internal bool playing = true;
        internal bool complete;
        float position;
        float delayLeft;
        bool delayPending = true;

        internal float FullDuration
        {
            get
            {
                return TweenTime.FullDuration(loopDuration, loops);
            }
        }

        /// <summary>
        /// In DOTween, Pause is an extension that returns the tween for chaining. Here it returns
        /// nothing.
        /// </summary>
        public void Pause() { playing = false; }

        internal void KillTween(bool complete)
        {
            if (killed) return;
            if (complete && !this.complete && !float.IsInfinity(FullDuration)) GoTo(FullDuration);
            killed = true;
            DOTween.Remove(this);
        }

        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            Rewind(includeDelay);
            playing = true;
            if (owner == null) DOTween.Add(this);
        }

        public void Rewind(bool includeDelay = true)
        {
            if (killed) return;
            if (started) ApplyStart();
            position = 0f;
            complete = false;
            playing = false;
            if (includeDelay) delayPending = true;
        }

        public float Elapsed(bool includeLoops = true)
        {
            if (includeLoops || loopDuration <= 0f) return position;
            int loop;
            float local;
            LoopAt(position, out loop, out local);
            return local;
        }

        // One frame of the driver; true while the tween stays alive.
        internal bool Advance(float dt)
        {
            if (killed) return false;
            if (!playing || complete) return true;
            if (delayPending)
            {
                delayPending = false;
                delayLeft = delay;
            }
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return true;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            GoTo(position + dt);
            return !killed;
        }

        // Moves to a time since the start (delay excluded, loops included) and fires the callbacks.
        internal void GoTo(float t)
        {
            if (killed) return;
            bool first = !started;
            if (first)
            {
                started = true;
                Startup();
            }
            float full = FullDuration;
            if (t > full) t = full;
            if (t < 0f) t = 0f;
            float prev = position;
            position = t;
            bool wasComplete = complete;
            complete = t >= full;
            Apply(t);
            if (killed) return;
            if (onUpdate != null) onUpdate();
            if (complete && !wasComplete && (first || prev < full || full == 0f))
            {
                if (onComplete != null) onComplete();
                if (owner == null && !killed)
                {
                    killed = true;
                    DOTween.Remove(this);
                }
            }
        }

        internal void LoopAt(float t, out int loop, out float local)
        {
            TweenTime.LoopAt(t, loopDuration, loops, out loop, out local);
        }

        internal abstract void Startup();
        internal abstract void Apply(float t);
        internal abstract void ApplyStart();
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> startup;
        Action<float> setter;

        // startup reads the start value when the tween starts and returns the setter for an eased 0..1 position.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.startup = startup;
            loopDuration = duration;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            if (!TargetDestroyed()) setter = startup();
        }

        internal override void Apply(float t)
        {
            if (TargetDestroyed())
            {
                KillTween(false);
                return;
            }
            float progress = TweenTime.Progress(t, loopDuration, loops, loopType == LoopType.Yoyo);
            if (setter != null) setter(Easing.Evaluate(ease, progress));
        }

        internal override void ApplyStart()
        {
            if (setter != null && !TargetDestroyed()) setter(0f);
        }

        bool TargetDestroyed()
        {
            return !ReferenceEquals(target, null) && target == null;
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        int currentLoop = -1;
        float lastTime;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal void AppendTween(Tween tween)
        {
            DOTween.Remove(tween);
            tween.owner = this;
            items.Add(new KeyValuePair<float, Tween>(loopDuration, tween));
            loopDuration += tween.delay + tween.FullDuration;
        }

        internal override void Startup() { }

        internal override void Apply(float t)
        {
            TweenTime.SequenceApply(t, loopDuration, loops, loopType == LoopType.Yoyo, ref currentLoop, MoveTo, RewindItems);
        }

        internal override void ApplyStart()
        {
            RewindItems();
            currentLoop = -1;
        }

        // Puts the started tweens back at their start, last first.
        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Tween tween = items[i].Value;
                if (!tween.killed && tween.started) tween.GoTo(0f);
            }
            lastTime = 0f;
        }

        void MoveTo(float s)
        {
            if (s >= lastTime)
            {
                foreach (KeyValuePair<float, Tween> item in items.ToArray())
                    if (!item.Value.killed && s >= item.Key + item.Value.delay)
                        item.Value.GoTo(Math.Min(s - item.Key - item.Value.delay, item.Value.FullDuration));
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Tween tween = items[i].Value;
                    if (!tween.killed && tween.started)
                        tween.GoTo(Math.Max(0f, s - items[i].Key - tween.delay));
                }
            }
            lastTime = s;
        }
    }

    internal static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad: return -t * (t - 2f);
                default: return t;
            }
        }
    }
}
