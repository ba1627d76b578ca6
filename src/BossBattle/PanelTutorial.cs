/*
 * Shows one boss-battle tutorial tip at a time. ShowTip stores the tip, takes the input controller
 * from BossBattleFacade, sets the text on a pulsing label, plays a hand animation chosen by the
 * tip's expected action, and subscribes a handler to the matching swipe event. The first matching
 * swipe runs that handler, which hides the tip and unsubscribes itself; tap tips close through
 * OnArrowTapped instead. HideTip clears the view's current tip and hides the label and hand, and
 * for tip2 it unblocks taps and sets the battle model to its Start state. The tip keys tip1 to
 * tip4 select the special cases.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using BloomixQuest.UI.Game.BossBattle;

namespace BossBattle
{
    public class PanelTutorial : MonoBehaviour
    {
        [SerializeField]
        private GameObject _hand;

        [SerializeField]
        private UILabel _tipLabel;

        /// <summary>
        /// Fetched anew from the facade on each ShowTip; the swipe handlers and HideTip use it, so
        /// ShowTip must run before them.
        /// </summary>
        private InputController _inputController;

        private Tip _currentTip;

        [SerializeField]
        private GameObject tapPosition;

        private bool _isLeft;

        /// <summary>
        /// Set once the label's endless pulse tween exists, so later tips only reactivate the label
        /// instead of stacking more tweens on it.
        /// </summary>
        private bool _labelTweenStarted = false;

        public void ShowTip(Tip tip)
        {
            this._currentTip = tip;
            this._inputController = BossBattleFacade.Instance.Controller.View.InputController;

            // tip2 and tip3 are answered by swipes, so taps are blocked; only the tip2 branch in
            // HideTip unblocks taps again.
            if (this._currentTip.Key == "tip2" || this._currentTip.Key == "tip3")
            {
                this._inputController.TapBlocked = true;
                this._inputController.SwipeBlocked = false;
            }

            this.SetTipText(this._currentTip);
            this.SetArrowAnimation(this._currentTip);
            this.SubscribeInputAction(this._currentTip);
        }

        public void OnArrowTapped()
        {
            // Only tip1 and tip4 close on a tap; taps on other tips are ignored here.
            if (this._currentTip.Key == "tip1" || this._currentTip.Key == "tip4")
            {
                this.HideTip();
            }
        }

        private void SetTipText(Tip tip)
        {
            this._tipLabel.text = tip.Text;
            if (_labelTweenStarted)
            {
                _tipLabel.cachedGameObject.SetActive(true);
            }
            else
            {
                this._labelTweenStarted = true;

                // Loops -1 with Yoyo scales the label between its current size and 1.1 with no
                // end, 0.5 seconds each way; OnStart makes the label visible when the tween
                // begins.
                var tweenParams = new TweenParms()
                        .Delay(0)
                        .Loops(-1, LoopType.Yoyo)
                        .Ease(EaseType.EaseInOutQuad)
                        .Prop("localScale", Vector3.one * 1.1f)
                        .OnStart(() => {
                            _tipLabel.cachedGameObject.SetActive(true);
                        })
                ;
                HOTween.To(this._tipLabel.cachedTransform, 0.5f, tweenParams);
            }
        }

        private void SetArrowAnimation(Tip tip)
        {
            if (tip.Action == ExpectedAction.Tap)
            {
                this.PlayTapAnimation(tip);
            }
            else
            {
                this.PlaySwipeAnimation(tip);
            }
        }

        private void PlayTapAnimation(Tip tip)
        {
            // tip4 is a tap tip that is shown without the hand.
            if (tip.Key == "tip4")
            {
                this._hand.SetActive(false);
            }
            else
            {
                this.PlayHandAnimation("Tap");
            }
        }

        /// <summary>
        /// Switches the hand's Animation to the named clip and plays it, with isLoop setting
        /// playAutomatically; nothing happens while _hand is unassigned.
        /// </summary>
        private void PlayHandAnimation(string animationName, bool isLoop = true)
        {
            if (this._hand != null)
            {
                Vector2 screenRelative = UnityEngine.Vector2.one * 0.5f;

                this._hand.SetActive(true);
                Vector2 pos = screenRelative * 2f;
                pos.x = (pos.x - 1) * 768f * 0.5f;
                pos.y = (pos.y - 1) * 1024f * 0.5f;
                this._hand.GetComponent<Animation>().clip = this._hand.GetComponent<Animation>()[animationName].clip;
                this._hand.GetComponent<Animation>().playAutomatically = isLoop;
                // The inverse of timeScale keeps the hand moving at real-time speed; a timeScale of
                // zero leaves the speed at one.
                this._hand.GetComponent<Animation>()[animationName].speed = Time.timeScale > 0f ? 1f / Time.timeScale : 1f;
                this._hand.GetComponent<Animation>().Play(animationName);
            }
        }

        private void PlaySwipeAnimation(Tip tip)
        {
            switch (tip.Action)
            {
                case ExpectedAction.SwipeDown:
                    {
                        this.PlayHandAnimation("SlideDown");
                        break;
                    }
                case ExpectedAction.SwipeLeft:
                    {
                        this.PlayHandAnimation("SlideLeft");
                        break;
                    }
                case ExpectedAction.SwipeRight:
                    {
                        this.PlayHandAnimation("SlideRight");
                        break;
                    }
                case ExpectedAction.SwipeUp:
                    {
                        this.PlayHandAnimation("SlideUp");
                        break;
                    }
                case ExpectedAction.SwipeHorizontal:
                    {
                        this._hand.SetActive(false);

                        // Only tip3 animates here. The hand plays one non-looping slide and
                        // _isLeft flips, so successive tip3 shows go right, left, right. Other
                        // horizontal tips leave the hand hidden.
                        if (tip.Key == "tip3")
                        {
                            var anims = "SlideRight";

                            if (this._isLeft)
                            {
                                anims = "SlideLeft";
                            }

                            this.PlayHandAnimation(anims, false);
                            this._isLeft = this._isLeft ? false : true;
                        }

                        break;
                    }
            }
        }

        private void SubscribeInputAction(Tip tip)
        {
            switch (tip.Action)
            {
                // Tap tips subscribe nothing; they close through OnArrowTapped.
                case ExpectedAction.Tap:
                    {
                        break;
                    }
                case ExpectedAction.SwipeDown:
                    {
                        this._inputController.OnSwipeDown += this.OnSwipeDownSuccess;
                        break;
                    }
                case ExpectedAction.SwipeLeft:
                    {
                        this._inputController.OnSwipeLeft += this.OnSwipeLeftSuccess;
                        break;
                    }
                case ExpectedAction.SwipeRight:
                    {
                        this._inputController.OnSwipeRight += this.OnSwipeRightSuccess;
                        break;
                    }
                case ExpectedAction.SwipeUp:
                    {
                        this._inputController.OnSwipeUp += this.OnSwipeUpSuccess;
                        break;
                    }
                case ExpectedAction.SwipeHorizontal:
                    {
                        this._inputController.OnSwipeHorizontal += this.OnSwipeHorizontalSuccess;
                        break;
                    }
            }
        }

        /// <summary>
        /// Each swipe handler removes itself after the first call, so one subscription answers one
        /// swipe.
        /// </summary>
        private void OnSwipeDownSuccess()
        {
            this.HideTip();
            this._inputController.OnSwipeDown -= this.OnSwipeDownSuccess;
        }

        private void OnSwipeLeftSuccess()
        {
            this.HideTip();
            this._inputController.OnSwipeLeft -= this.OnSwipeLeftSuccess;
        }

        private void OnSwipeRightSuccess()
        {
            this.HideTip();
            this._inputController.OnSwipeRight -= this.OnSwipeRightSuccess;
        }

        private void OnSwipeUpSuccess()
        {
            this.HideTip();
            this._inputController.OnSwipeUp -= this.OnSwipeUpSuccess;
        }

        private void OnSwipeHorizontalSuccess()
        {
            this.HideTip();
            this._inputController.OnSwipeHorizontal -= this.OnSwipeHorizontalSuccess;
        }

        public void HideTip()
        {
            // Reads the view's current tip rather than _currentTip; for tip2, taps are unblocked
            // and the battle model moves to its Start state before the tip is cleared.
            if (BossBattleFacade.Instance.Controller.View.CurrentTip != null
                && BossBattleFacade.Instance.Controller.View.CurrentTip.Key != null
                && BossBattleFacade.Instance.Controller.View.CurrentTip.Key == "tip2")
            {
                this._inputController.TapBlocked = false;
                BossBattleFacade.Instance.Controller.Model.CurrentState = BossBattleModel.State.Start;
            }

            BossBattleFacade.Instance.Controller.View.CurrentTip = null;
            // The label is deactivated from a HOTweenUtility timer callback rather than at once;
            // its pulse tween isn't killed and is reused by the next SetTipText.
            HOTweenUtility.TweenTimer(0.1f, 1, delegate ()
            {
                this._tipLabel.gameObject.SetActive(false);
            });

            if (this._hand != null)
            {
                this._hand.GetComponent<Animation>().Stop();
                this._hand.SetActive(false);
            }
        }

        /// <summary>
        /// Plain data for one tutorial step: Key selects the special cases above, and Action picks
        /// both the hand animation and the input event to wait for.
        /// </summary>
        public class Tip
        {
            public Vector3 ArrowPosition;
            public string Text;
            public PanelTutorial.ExpectedAction Action;
            public string Key;
            public bool IsImmediate;
        }

        #region ExpectedAction

        /// <summary>
        /// Tap plus each swipe direction; SwipeHorizontal is subscribed through the controller's
        /// OnSwipeHorizontal event.
        /// </summary>
        public enum ExpectedAction
        {
            Tap = 0,
            SwipeLeft = 1,
            SwipeRight = 2,
            SwipeUp = 3,
            SwipeDown = 4,
            SwipeHorizontal = 5,
        }

        #endregion
    }
}
