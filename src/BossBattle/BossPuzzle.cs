/*
 * Shows a timed tap challenge made of two animated rings that reports success or failure through
 * callbacks. DoStart queues every tween at once, using delays to sequence them: rings pulse for
 * two seconds, and then a one-second fade opens the tap window. ObPuzzleButtonTap ends the
 * challenge on the first tap. Update copies the tweened alpha fields onto the textures every
 * frame.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

namespace BloomixQuest.Game.BossBattle {
	public class BossPuzzle : MonoBehaviour {

		[SerializeField]
		private UITexture _innerRing;
		[SerializeField]
		private UITexture _outerRing;
		[SerializeField]
		private ParticleSystem _successEffect;

		/// <summary>
		/// These are public fields because HOTween tweens them by name on this object; Update
		/// applies them to the rings.
		/// </summary>
		[HideInInspector]
		public float InnerRingAlpha;
		[HideInInspector]
		public float OuterRingAlpha;
		[HideInInspector]
		public bool IsNeedToTap;
		
		private Action PuzzleSuccessAction;
		private Action PuzzleFailAction;
		private bool _isTapped;

		/// <summary>
		/// Timeline: in the first second, the inner ring shrinks to 0.6 and the outer ring grows to
		/// 3 with opposite relative rotations, and both alphas go to 0.5. In the next second, the
		/// scales return to 1 and 1.2 and the alphas go to 1. The tap window runs from 2 to 3
		/// seconds.
		/// </summary>
		public void DoStart(Action OnPuzzleSuccess, Action OnPuzzleFail) {
			PuzzleSuccessAction =  OnPuzzleSuccess;
			PuzzleFailAction = OnPuzzleFail;

			TweenParms parmsInner = new TweenParms();
			parmsInner.Prop("localScale", new Vector3(0.6f,0.6f,0.6f));
			parmsInner.Prop("rotation", new Vector3(0f, 0f, -90f), true);
			HOTween.To(_innerRing.transform, 1f, parmsInner);

			TweenParms parmsInnerA = new TweenParms();
			parmsInnerA.Prop("InnerRingAlpha", 0.5f);
			HOTween.To(this, 1f, parmsInnerA);

			TweenParms parmsOuter = new TweenParms();
			parmsOuter.Prop("OuterRingAlpha", 0.5f);
			HOTween.To(this, 1f, parmsOuter);

			TweenParms parmsOuterA = new TweenParms();
			parmsOuterA.Prop("localScale", new Vector3(3,3,3));
			parmsOuterA.Prop("rotation", new Vector3(0f, 0f, 90f), true);
			HOTween.To(_outerRing.transform, 1f, parmsOuterA);

			TweenParms parmsInnerB = new TweenParms();
			parmsInnerB.Prop("localScale", new Vector3(1, 1, 1));
			parmsInnerB.Prop("rotation", new Vector3(0f, 0f, 90f), true);
			parmsInnerB.Delay(1f);
			HOTween.To(_innerRing.transform, 1f, parmsInnerB);

			TweenParms parmsOuterB = new TweenParms();
			parmsOuterB.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
			parmsOuterB.Prop("rotation", new Vector3(0f, 0f, -90f), true);
			parmsOuterB.Delay(1f);
			HOTween.To(_outerRing.transform, 1f, parmsOuterB);

			TweenParms parmsInnerC = new TweenParms();
			parmsInnerC.Prop("InnerRingAlpha", 1f);
			parmsInnerC.Delay(1f);
			HOTween.To(this, 1f, parmsInnerC);

			TweenParms parmsOuterC = new TweenParms();
			parmsOuterC.Prop("OuterRingAlpha", 1f);
			parmsOuterC.Delay(1f);
			HOTween.To(this, 1f, parmsOuterC);

			TweenParms parmsInnerOuterB = new TweenParms();
			parmsInnerOuterB.Prop("InnerRingAlpha", 0f);
			parmsInnerOuterB.Prop("OuterRingAlpha", 0f);
			// The window opens when the fade starts: tapping becomes correct and both rings are
			// tinted the same colour.
			parmsInnerOuterB.OnStart(() => {
				IsNeedToTap = true;
				_innerRing.color = new Color(0f,1f,0.5f,1f);
				_outerRing.color =  new Color(0f,1f,0.5f,1f);
			});
			// If the fade finishes without a tap, the puzzle destroys itself and reports failure.
			parmsInnerOuterB.OnComplete(() => {
				IsNeedToTap = false;
				Destroy(this.gameObject);
				if(PuzzleFailAction != null) {
					PuzzleFailAction();
				}
			});
			parmsInnerOuterB.Delay(2f);
			HOTween.To(this, 1f, parmsInnerOuterB);

		}

		public void ObPuzzleButtonTap() {
			// Only the first tap counts.
			if(_isTapped) {
				return;
			}
			_isTapped = true;

			// Killing every tween, including the pending fade, stops its OnComplete from also
			// reporting failure.
			HOTween.Kill(this);
			HOTween.Kill(_innerRing.transform);
			HOTween.Kill(_outerRing.transform);

			// A tap before the window opens is a failure: the rings blow up to 20 times their size
			// and the fail callback runs immediately.
			if(!IsNeedToTap) {
				TweenParms parms = new TweenParms();
				parms.Prop("localScale", new Vector3(20,20,20));
				parms.OnComplete(() => {
					Destroy(this.gameObject);
				});
				HOTween.To(_innerRing.transform, 0.5f, parms);
				HOTween.To(_outerRing.transform, 0.5f, parms);

				if(PuzzleFailAction != null) {
					PuzzleFailAction();
				}

				return;
			}

			// A tap inside the window succeeds: the rings shrink to nothing before destroying the
			// object.
			TweenParms tParams = new TweenParms();
			tParams.Prop("localScale", Vector3.zero);
			tParams.OnComplete(()=>{
				Destroy(this.gameObject);
			});

			HOTween.To(_innerRing.transform, 0.5f, tParams);
			HOTween.To(_outerRing.transform, 0.5f, tParams);

			if(_successEffect != null) {
				_successEffect.Play();
			} else {
				MonoLog.Log(MonoLog.Channel.BossBattle, "_successEffect of bossPuzzle is null. All questions to Sam Porter");
			}

			if(PuzzleSuccessAction != null) {
				PuzzleSuccessAction();
			}

		}

		private void Update() {
			_innerRing.alpha = InnerRingAlpha;
			_outerRing.alpha = OuterRingAlpha;
		}
	}
}
