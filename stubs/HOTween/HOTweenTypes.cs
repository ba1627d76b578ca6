// Stand-in for the HOTween tween engine (Holoville.HOTween): enums, the TweenParms / SequenceParms
// builders and the callback types of Holoville.HOTween.Core.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Builders filled in before HOTween.To or new Sequence: each TweenParms call stores one
    /// setting and returns the same object for chaining, Prop queues one member to tween, and an
    /// unset update type later falls back to HOTween.defUpdateType. These enums have fewer members
    /// than HOTween's, which also has, for example, LoopType.Incremental and
    /// UpdateType.FixedUpdate.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseInOutSine,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInOutQuint,
        EaseOutExpo,
        EaseOutCirc,
        EaseInBack,
        EaseOutBack
    }

    public enum LoopType { Restart, Yoyo }

    public enum UpdateType { Update, TimeScaleIndependentUpdate }

    public class TweenParms
    {
        internal readonly List<PropTween> props = new List<PropTween>();
        internal EaseType ease = EaseType.EaseOutExpo;
        internal AnimationCurve easeCurve;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal UpdateType? updateType;
        internal TweenDelegate.TweenCallback onStart;
        internal TweenDelegate.TweenCallback onStepComplete;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] onCompleteParms;

        public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            props.Add(new PropTween(propName, endValue, isRelative));
            return this;
        }

        public TweenParms Ease(EaseType easeType) { ease = easeType; easeCurve = null; return this; }
        public TweenParms Ease(AnimationCurve curve) { easeCurve = curve; return this; }
        public TweenParms Delay(float delay) { this.delay = delay; return this; }
        public TweenParms Loops(int loops) { this.loops = loops; return this; }
        public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public TweenParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
        public TweenParms OnStart(TweenDelegate.TweenCallback callback) { onStart = callback; return this; }
        public TweenParms OnStepComplete(TweenDelegate.TweenCallback callback) { onStepComplete = callback; return this; }

        public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }

        // At least one parameter, so that `OnComplete(delegate { ... })` picks the overload above.
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms callback, object parm, params object[] moreParms)
        {
            onCompleteWParms = callback;
            List<object> parms = new List<object> { parm };
            parms.AddRange(moreParms);
            onCompleteParms = parms.ToArray();
            return this;
        }
    }

    public class SequenceParms
    {
        internal UpdateType? updateType;
    }
}

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent callbackData);
    }

    public class TweenEvent
    {
        public readonly object[] parms;

        internal TweenEvent(object[] parms) { this.parms = parms; }
    }
}
