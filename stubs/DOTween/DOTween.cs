// Stand-in for the DOTween tween engine (DG.Tweening): the DOTween entry point, the hidden driver
// object that advances every live tween once a frame, the chained settings and the shortcuts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenDriver driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            if (tweens.Contains(tween)) return;
            tweens.Add(tween);
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        // SetUpdate(true) tweens take the unscaled step, so they run while Time.timeScale is 0.
        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (!t.Advance(t.independentUpdate ? unscaledDeltaTime : deltaTime)) tweens.Remove(t);
            }
        }

        internal static void DriverGone(DOTweenDriver gone)
        {
            if (driver != gone) return;
            driver = null;
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }
    }

    internal sealed class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
        }

        void OnDestroy()
        {
            DOTween.DriverGone(this);
        }
    }

    // Kill is an extension, as in the library: on a tween never made (null) it does nothing.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.KillTween(complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// In DOTween, SetLoops has no effect once the tween has started. Here it still changes the
        /// loops of a running tween.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.SetLoops(loops);
            t.loopType = loopType;
            return t;
        }

        /// <summary>
        /// DOTween ignores SetDelay once the tween has started. This stub sets the delay at any
        /// time, but Advance only reads it when a delay is next pending: at the start, or after
        /// Rewind with its delay.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        /// <summary>
        /// DOTween's Append has no effect once the Sequence has started. Here it still adds the
        /// tween, lengthens the Sequence and takes the tween off the driver at any time.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOLocalMoveAxis(target, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOLocalMoveAxis(target, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOLocalMoveAxis(target, 2, endValue, duration, snapping);
        }

        static Tweener DOLocalMoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition[axis];
                return p =>
                {
                    float v = from + (endValue - from) * p;
                    Vector3 pos = target.localPosition;
                    pos[axis] = snapping ? Mathf.Round(v) : v;
                    target.localPosition = pos;
                };
            });
        }

        // FastBeyond360 turns through the euler angles as given (a full turn for 360); Fast takes the shortest way.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                if (mode == RotateMode.FastBeyond360)
                {
                    Vector3 fromEuler = target.localEulerAngles;
                    return p => target.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(fromEuler, endValue, p));
                }
                Quaternion from = target.localRotation;
                Quaternion to = Quaternion.Euler(endValue);
                return p => target.localRotation = Quaternion.SlerpUnclamped(from, to, p);
            });
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation;
                Vector3 dir = towards - target.position;
                Quaternion to = dir.sqrMagnitude > 0f ? Quaternion.LookRotation(dir, up ?? Vector3.up) : from;
                return p => target.rotation = Quaternion.SlerpUnclamped(from, to, p);
            });
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = Color.LerpUnclamped(from, endValue, p);
            });
        }

        public static Tweener DOColor(this TextMesh target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = Color.LerpUnclamped(from, endValue, p);
            });
        }
    }
}
