using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Small HOTween recipes used by the menus and HUD: pulsing buttons, timers, sprite swaps and
/// buttons that pop in and out.
/// </summary>
public static class HOTweenUtility
{
	/// <summary>
	/// Length of each half of a FadeTo swap, in seconds.
	/// </summary>
	private const float SpriteFadeTime = 0.13f;

	/// <summary>
	/// Delay between two buttons of ShowButtons2 / HideButtons2, in seconds.
	/// </summary>
	private const float ButtonsStagger = 0.05f;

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

	/// <summary>
	/// Fades the sprite out, swaps it to spriteName and fades it back in.
	/// </summary>
	public static void FadeTo(UISprite sprite, string spriteName)
	{
		HOTween.Kill(sprite);
		HOTween.To(sprite, SpriteFadeTime, new TweenParms().Prop("alpha", 0f).OnComplete(() =>
		{
			sprite.spriteName = spriteName;
			HOTween.To(sprite, SpriteFadeTime, new TweenParms().Prop("alpha", 1f));
		}));
	}

	/// <summary>
	/// Activates the buttons and grows each from nothing to full size over time seconds, one
	/// after another.
	/// </summary>
	public static void ShowButtons2(GameObject[] buttons, float time)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = buttons[i];
			HOTween.Kill(button.transform);
			button.SetActive(true);
			button.transform.localScale = Vector3.zero;
			HOTween.To(button.transform, time, new TweenParms()
				.Prop("localScale", Vector3.one)
				.Ease(EaseType.EaseOutBack)
				.Delay(i * ButtonsStagger));
		}
	}

	/// <summary>
	/// Shrinks the buttons to nothing over time seconds, one after another, and deactivates each
	/// when it is gone.
	/// </summary>
	public static void HideButtons2(GameObject[] buttons, float time)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = buttons[i];
			HOTween.Kill(button.transform);
			HOTween.To(button.transform, time, new TweenParms()
				.Prop("localScale", Vector3.zero)
				.Ease(EaseType.EaseInBack)
				.Delay(i * ButtonsStagger)
				.OnComplete(() => button.SetActive(false)));
		}
	}
}
