// Stand-in for the HOTween tween engine (Holoville.HOTween): Tweener and Sequence. A tween's time is
// advanced by the driver each frame (or by the Sequence that holds it); its loops, yoyo, delay and
// callbacks follow from that time. Tweeners write the eased values into the target by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Stubs;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Gives each tween its own clock. Advance first uses up the delay, then passes the rest of the
    /// frame to GoTo. GoTo clamps the time to the full duration and calls Apply, firing onStart on
    /// the first move, onStepComplete for each loop boundary crossed and onComplete on reaching the
    /// end. A Tweener turns that time into eased progress and writes the values into its target's
    /// public field or property by reflection. A Sequence starts paused, lays its appended tweens
    /// and callbacks end to end, and drives them through GoTo.
    /// </summary>
    public abstract class ABSTweenComponent
    {
        internal float loopDuration;
        internal int loopsCount = 1;
        internal LoopType loopType;
        internal UpdateType updateType;
        internal float delay;
        internal TweenDelegate.TweenCallback onStart;
        internal TweenDelegate.TweenCallback onStepComplete;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;
        internal Sequence owner;
        internal bool killed;
        internal bool started;
        float position;
        float delayLeft;

        internal bool isPaused;
        internal bool isComplete;

        public float fullDuration
        {
            get
            {
                return TweenTime.FullDuration(loopDuration, loopsCount);
            }
        }

        public void Play() { isPaused = false; }
        public void Pause() { isPaused = true; }

        public void Kill()
        {
            killed = true;
            HOTween.Remove(this);
        }

        internal void Begin()
        {
            delayLeft = delay;
        }

        // One frame of the driver; true while the tween stays alive.
        internal bool Advance(float dt)
        {
            if (killed) return false;
            if (isPaused || isComplete) return !isComplete;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return true;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            GoTo(position + dt);
            return !killed && !isComplete;
        }

        // Moves to a time since the start (delay excluded, loops included) and fires the callbacks passed.
        internal void GoTo(float t)
        {
            if (killed) return;
            bool first = !started;
            if (first)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
                if (killed) return;
            }
            float full = fullDuration;
            if (t > full) t = full;
            if (t < 0f) t = 0f;
            float prev = position;
            position = t;
            isComplete = t >= full;
            Apply(t);
            if (killed || (!first && t <= prev)) return;
            int steps = StepsAt(t) - (first ? 0 : StepsAt(prev));
            for (int i = 0; i < steps && !killed; i++)
                if (onStepComplete != null) onStepComplete();
            if (isComplete && (first || prev < full) && !killed)
            {
                if (onComplete != null) onComplete();
                if (onCompleteWParms != null) onCompleteWParms(new TweenEvent(onCompleteParms));
            }
        }

        int StepsAt(float t)
        {
            if (loopDuration <= 0f) return 1;
            if (loopsCount >= 0 && t >= fullDuration) return Math.Max(loopsCount, 1);
            return (int)(t / loopDuration);
        }

        internal abstract void Startup();
        internal abstract void Apply(float t);
        internal abstract bool Uses(object target);
    }

    public class Tweener : ABSTweenComponent
    {
        readonly object target;
        readonly List<PropTween> props;
        readonly EaseType ease;
        readonly AnimationCurve easeCurve;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            loopDuration = duration;
            props = parms.props;
            ease = parms.ease;
            easeCurve = parms.easeCurve;
            delay = parms.delay;
            loopsCount = parms.loops == 0 ? 1 : parms.loops;
            loopType = parms.loopType;
            updateType = parms.updateType ?? HOTween.defUpdateType;
            onStart = parms.onStart;
            onStepComplete = parms.onStepComplete;
            onComplete = parms.onComplete;
            onCompleteWParms = parms.onCompleteWParms;
            onCompleteParms = parms.onCompleteParms;
        }

        internal override void Startup()
        {
            foreach (PropTween p in props) p.Startup(target);
        }

        internal override void Apply(float t)
        {
            if (TargetDestroyed())
            {
                Kill();
                return;
            }
            float progress = TweenTime.Progress(t, loopDuration, loopsCount, loopType == LoopType.Yoyo);
            float eased = easeCurve != null ? easeCurve.Evaluate(progress) : Easing.Evaluate(ease, progress);
            foreach (PropTween p in props) p.Apply(target, eased);
        }

        internal override bool Uses(object target) { return ReferenceEquals(this.target, target); }

        bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    public class Sequence : ABSTweenComponent
    {
        class Item
        {
            public float start;
            public ABSTweenComponent tween;
            public TweenDelegate.TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        int currentLoop = -1;
        float lastTime = -1f;

        public Sequence() : this(null) { }

        public Sequence(SequenceParms parms)
        {
            updateType = parms != null && parms.updateType.HasValue ? parms.updateType.Value : HOTween.defUpdateType;
            isPaused = true;
            HOTween.Add(this);
        }

        public float Append(ABSTweenComponent tween)
        {
            HOTween.Remove(tween);
            tween.owner = this;
            items.Add(new Item { start = loopDuration, tween = tween });
            loopDuration += tween.fullDuration + tween.delay;
            return loopDuration;
        }

        public float AppendCallback(TweenDelegate.TweenCallback callback)
        {
            items.Add(new Item { start = loopDuration, callback = callback });
            return loopDuration;
        }

        internal override void Startup() { }

        internal override void Apply(float t)
        {
            TweenTime.SequenceApply(t, loopDuration, loopsCount, loopType == LoopType.Yoyo, ref currentLoop, MoveTo, RewindItems);
        }

        // Puts the started tweens back at their start (last first); the callbacks fire again from there.
        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                ABSTweenComponent tween = items[i].tween;
                if (tween != null && !tween.killed && tween.started) tween.GoTo(0f);
            }
            lastTime = -1f;
        }

        // Puts every item at the sequence time s: forward in order (firing callbacks passed), backward in reverse.
        void MoveTo(float s)
        {
            if (s >= lastTime)
            {
                foreach (Item item in items.ToArray())
                {
                    if (killed) return;
                    if (item.callback != null)
                    {
                        if (lastTime < item.start && item.start <= s) item.callback();
                    }
                    else if (!item.tween.killed && s >= item.start + item.tween.delay)
                    {
                        item.tween.GoTo(Math.Min(s - item.start - item.tween.delay, item.tween.fullDuration));
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    ABSTweenComponent tween = items[i].tween;
                    if (tween != null && !tween.killed && tween.started)
                        tween.GoTo(Math.Max(0f, s - items[i].start - tween.delay));
                }
            }
            lastTime = s;
        }

        internal override bool Uses(object target)
        {
            foreach (Item item in items)
                if (item.tween != null && !item.tween.killed && item.tween.Uses(target)) return true;
            return false;
        }

        internal void KillChildrenOf(object target, ref int count)
        {
            foreach (Item item in items)
            {
                if (item.tween == null || item.tween.killed) continue;
                if (item.tween.Uses(target) && item.tween is Tweener)
                {
                    item.tween.killed = true;
                    count++;
                }
                else if (item.tween is Sequence)
                {
                    ((Sequence)item.tween).KillChildrenOf(target, ref count);
                }
            }
        }
    }

    // One property of a Tweener: its member on the target, start value and end value.
    internal sealed class PropTween
    {
        readonly string name;
        readonly object endValue;
        readonly bool relative;
        FieldInfo field;
        PropertyInfo property;
        Type type;
        object from;
        object to;
        bool eulerRotation;

        public PropTween(string name, object endValue, bool relative)
        {
            this.name = name;
            this.endValue = endValue;
            this.relative = relative;
        }

        public void Startup(object target)
        {
            if (target == null) return;
            Type t = target.GetType();
            // The most derived public member of that name (a `new` member hides the base one).
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type k = t; k != null && property == null && field == null; k = k.BaseType)
            {
                property = k.GetProperty(name, flags);
                if (property != null && (!property.CanRead || !property.CanWrite)) property = null;
                if (property == null) field = k.GetField(name, flags);
            }
            if (property == null && field == null)
            {
                Debug.LogWarning("HOTween: " + t.Name + " has no public field or property \"" + name + "\"");
                return;
            }
            type = property != null ? property.PropertyType : field.FieldType;
            object current = property != null ? property.GetValue(target, null) : field.GetValue(target);

            // Only float, int, double, Vector2, Vector3, Color and Quaternion members can be
            // tweened here. Any other type logs a warning and is left untouched, whereas HOTween
            // has plug-ins for more types, such as string and Rect.
            if (type == typeof(float) || type == typeof(int) || type == typeof(double))
            {
                float a = Convert.ToSingle(current);
                float b = Convert.ToSingle(endValue);
                from = a;
                to = relative ? a + b : b;
            }
            else if (type == typeof(Vector3))
            {
                Vector3 a = (Vector3)current;
                Vector3 b = ToVector3(endValue);
                from = a;
                to = relative ? a + b : b;
            }
            else if (type == typeof(Vector2))
            {
                Vector2 a = (Vector2)current;
                Vector2 b = ToVector3(endValue);
                from = a;
                to = relative ? a + b : b;
            }
            else if (type == typeof(Color))
            {
                Color a = (Color)current;
                Color b = (Color)endValue;
                from = a;
                to = relative ? a + b : b;
            }
            else if (type == typeof(Quaternion))
            {
                Quaternion a = (Quaternion)current;
                if (endValue is Vector3)
                {
                    eulerRotation = true;
                    Vector3 e = a.eulerAngles;
                    from = e;
                    to = relative ? e + (Vector3)endValue : (Vector3)endValue;
                }
                else
                {
                    Quaternion b = (Quaternion)endValue;
                    from = a;
                    to = relative ? a * b : b;
                }
            }
            else
            {
                Debug.LogWarning("HOTween: cannot tween \"" + name + "\" of type " + type.Name);
                type = null;
            }
        }

        public void Apply(object target, float p)
        {
            if (type == null || from == null) return;
            object value;
            if (type == typeof(float)) value = Lerp((float)from, (float)to, p);
            else if (type == typeof(int)) value = (int)Math.Round(Lerp((float)from, (float)to, p));
            else if (type == typeof(double)) value = (double)Lerp((float)from, (float)to, p);
            else if (type == typeof(Vector3)) value = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, p);
            else if (type == typeof(Vector2)) value = Vector2.LerpUnclamped((Vector2)from, (Vector2)to, p);
            else if (type == typeof(Color)) value = Color.LerpUnclamped((Color)from, (Color)to, p);
            else if (eulerRotation) value = Quaternion.Euler(Vector3.LerpUnclamped((Vector3)from, (Vector3)to, p));
            else value = Quaternion.SlerpUnclamped((Quaternion)from, (Quaternion)to, p);

            if (property != null) property.SetValue(target, value, null);
            else field.SetValue(target, value);
        }

        static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        static Vector3 ToVector3(object v)
        {
            if (v is Vector2) return (Vector2)v;
            return (Vector3)v;
        }
    }

    internal static class Easing
    {
        public static float Evaluate(EaseType ease, float t)
        {
            const float back = 1.70158f;
            float u;
            switch (ease)
            {
                case EaseType.EaseInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case EaseType.EaseOutQuad: return -t * (t - 2f);
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case EaseType.EaseInCubic: return t * t * t;
                case EaseType.EaseOutCubic: u = t - 1f; return u * u * u + 1f;
                case EaseType.EaseInOutCubic: u = 2f * t - 2f; return t < 0.5f ? 4f * t * t * t : 0.5f * u * u * u + 1f;
                case EaseType.EaseInOutQuint: u = 2f * t - 2f; return t < 0.5f ? 16f * t * t * t * t * t : 0.5f * u * u * u * u * u + 1f;
                case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseOutCirc: u = t - 1f; return (float)Math.Sqrt(1f - u * u);
                case EaseType.EaseInBack: return t * t * ((back + 1f) * t - back);
                case EaseType.EaseOutBack: u = t - 1f; return u * u * ((back + 1f) * u + back) + 1f;
                default: return t;
            }
        }
    }
}
