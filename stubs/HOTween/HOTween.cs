// Stand-in for the HOTween tween engine (Holoville.HOTween): the HOTween entry points and the
// hidden driver object that advances every live tween once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Keeps every live tween in one static list, and on the first Add creates a hidden "HOTween"
    /// object kept across scene loads whose Update calls Step each frame. Step advances each tween
    /// by scaled or unscaled time, drops those that finish or die, and marks completed ones killed.
    /// Kill, Pause, Play and IsTweening find tweens by reference or by target, and destroying the
    /// driver kills them all.
    /// </summary>
    public static class HOTween
    {
        public static UpdateType defUpdateType = UpdateType.Update;

        static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        static HOTweenDriver driver;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            tweener.Begin();
            Add(tweener);
            return tweener;
        }

        public static int Kill()
        {
            int count = tweens.Count;
            foreach (ABSTweenComponent t in tweens) t.killed = true;
            tweens.Clear();
            return count;
        }

        // A tween, or every tween on that target (also inside sequences).
        public static int Kill(object target)
        {
            ABSTweenComponent tween = target as ABSTweenComponent;
            if (tween != null)
            {
                tween.Kill();
                return 1;
            }
            int count = 0;
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                if (t is Tweener && t.Uses(target))
                {
                    t.Kill();
                    count++;
                }
                else if (t is Sequence)
                {
                    ((Sequence)t).KillChildrenOf(target, ref count);
                }
            }
            return count;
        }

        public static int Pause(object target)
        {
            int count = 0;
            foreach (ABSTweenComponent t in Matching(target))
            {
                t.Pause();
                count++;
            }
            return count;
        }

        public static int Play()
        {
            foreach (ABSTweenComponent t in tweens) t.Play();
            return tweens.Count;
        }

        public static int Play(object target)
        {
            int count = 0;
            foreach (ABSTweenComponent t in Matching(target))
            {
                t.Play();
                count++;
            }
            return count;
        }

        public static bool IsTweening(object target)
        {
            foreach (ABSTweenComponent t in Matching(target))
                if (!t.isPaused && !t.isComplete) return true;
            return false;
        }

        static List<ABSTweenComponent> Matching(object target)
        {
            List<ABSTweenComponent> list = new List<ABSTweenComponent>();
            foreach (ABSTweenComponent t in tweens)
                if (ReferenceEquals(t, target) || t.Uses(target)) list.Add(t);
            return list;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            if (tweens.Contains(tween)) return;
            tweens.Add(tween);
            if (driver == null)
            {
                GameObject go = new GameObject("HOTween");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<HOTweenDriver>();
            }
        }

        internal static void Remove(ABSTweenComponent tween)
        {
            tweens.Remove(tween);
        }

        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                float dt = t.updateType == UpdateType.TimeScaleIndependentUpdate ? unscaledDeltaTime : deltaTime;
                if (t.Advance(dt)) continue;
                tweens.Remove(t);
                if (t.isComplete) t.killed = true;
            }
        }

        internal static void DriverGone(HOTweenDriver gone)
        {
            if (driver != gone) return;
            driver = null;
            Kill();
        }
    }

    internal sealed class HOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            HOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
        }

        void OnDestroy()
        {
            HOTween.DriverGone(this);
        }
    }
}
