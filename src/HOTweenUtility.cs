using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Small HOTween recipes used by the menus and HUD: pulsing buttons and timers.
/// </summary>
public static class HOTweenUtility
{
	/// <summary>
	/// Holds the value a timer tween runs on.
	/// </summary>
	private class TimerTarget
	{
		public float value;
	}

	/// <summary>
	/// Scales the object to scale times its current size and back, loops times (one pulse is two
	/// loops; -1 pulses until killed), after delay seconds. onComplete runs after the last loop.
	/// </summary>
	public static Tweener TweenScale(GameObject target, int loops, float scale, float duration, float delay = 0f, Action onComplete = null)
	{
		Transform t = target.transform;
		TweenParms parms = new TweenParms()
			.Prop("localScale", t.localScale * scale)
			.Loops(loops, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad)
			.Delay(delay)
			.OnComplete(() =>
			{
				if (onComplete != null)
					onComplete();
			});
		return HOTween.To(t, duration, parms);
	}

	public static Tweener TweenTimer(float time, Action onComplete)
	{
		return TweenTimer(time, 1, onComplete);
	}

	/// <summary>
	/// Calls onComplete after loops runs of time seconds on HOTween's clock.
	/// </summary>
	public static Tweener TweenTimer(float time, int loops, Action onComplete)
	{
		TweenParms parms = new TweenParms()
			.Prop("value", 1f)
			.Loops(loops)
			.OnComplete(() =>
			{
				if (onComplete != null)
					onComplete();
			});
		return HOTween.To(new TimerTarget(), time, parms);
	}
}
