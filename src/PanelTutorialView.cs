/*
 * Shows boss battle tutorial tips and waits for the player to perform the expected action. ShowTip
 * stores the tip, fetches the input controller from the battle facade, sets the label text, plays
 * a hand animation chosen by the action and subscribes to the matching swipe event. Each swipe
 * handler hides the tip and removes itself. Tap tips have no handler; OnArrowTapped closes them,
 * but only for the keys tip1 and tip4. Hiding clears the battle view's current tip, and for tip2
 * it also unblocks taps and sets the battle model's state to Start.
 */
using ExpectedAction = BossBattle.PanelTutorial.ExpectedAction;
using UnityEngine;
using CytaVan.UI;
using System;
using UnityEngine.UI;
using Holoville.HOTween;
using BloomixQuest.UI.Game.BossBattle;

public class PanelTutorialView : UIView
{
    [SerializeField]
    private GameObject _hand;

    public GameObject PointerHand { get { return _hand; } }

    [SerializeField]
    private TextMesh _tipLabel;

    public TextMesh TipLabel { get { return _tipLabel; } }

    private InputController _inputController;
    [SerializeField]
    private GameObject tapPosition;
    private bool _isLeft = false;
    /// <summary>
    /// Set once, so the looping label tween is created only for the first tip, and later tips reuse
    /// it.
    /// </summary>
    private bool _labelTweenStarted;

    private Tip _currentTip;


    public void ShowTip(Tip tip)
    {
        _currentTip = tip;
        // Fetched again for every tip, so the handlers below attach to whichever input controller
        // the battle view holds at that moment.
        _inputController = BossBattleFacade.Instance.Controller.View.InputController;
        // For tip2 and tip3 taps are blocked and swipes allowed; HideTip lifts the tap block only
        // for tip2.
        if (_currentTip.Key == "tip2" || _currentTip.Key == "tip3")
        {
            _inputController.TapBlocked = true;
            _inputController.SwipeBlocked = false;
        }
        SetTipText(_currentTip);
        SetArrowAnimation(_currentTip);
        SubscribeInputAction(_currentTip);
    }

    public void OnArrowTapped()
    {
        // Tap tips add no input handler, so this is how tip1 and tip4 get closed; taps on other
        // tips are ignored.
        if (_currentTip.Key == "tip1" || _currentTip.Key == "tip4")
        {
            HideTip();
        }
    }

    private void SetTipText(Tip tip)
    {
        _tipLabel.text = tip.Text;

        // After the first tip the tween is already looping, so only the label is shown again.
        if (_labelTweenStarted)
        {
            _tipLabel.gameObject.SetActive(true);
            return;
        }
        _labelTweenStarted = true;

        TweenParms tparms = new TweenParms();
        tparms.Delay(0);
        // Loops(-1) with Yoyo grows the label to 1.1 times its scale and shrinks it back without
        // end, each way taking 0.5 seconds.
        tparms.Loops(-1, LoopType.Yoyo);
        tparms.Ease(EaseType.EaseInOutQuad);
        tparms.Prop("localScale", Vector3.one * 1.1f);
        // The label becomes visible when the tween starts rather than at the moment the tween is
        // created.
        tparms.OnStart(() => { _tipLabel.gameObject.SetActive(true); });

        HOTween.To(_tipLabel.transform, 0.5f, tparms);
    }

    private void SetArrowAnimation(Tip tip)
    {
        // Every action other than Tap goes to PlaySwipeAnimation, including values that have no
        // case there.
        if (tip.Action == ExpectedAction.Tap)
        {
            PlayTapAnimation(tip);
        }
        else
        {
            PlaySwipeAnimation(tip);
        }
    }

    private void PlayTapAnimation(Tip tip)
    {
        // tip4 is a tap tip that is shown without the hand.
        if (tip.Key == "tip4")
        {
            _hand.SetActive(false);
        }
        else
        {
            PlayHandAnimation("Tap");
        }        
    }

    /// <summary>
    /// Plays animation on hand.
    /// </summary>
    /// <param name="animationName"> Name of hand animation</param>
    private void PlayHandAnimation(string animationName, bool isLoop = true)
    {
        // With no hand assigned, no animation plays.
        if (_hand != null)
        {            
            Vector2 referencePoint = Vector2.one * 0.5f;
            _hand.SetActive(true);

            Vector2 pos = referencePoint * 2;

            pos.x = (pos.x - 1) * .5f * 768;
            pos.y = (pos.y - 1) * .5f * 1024;

            // The named state's clip becomes the default clip before it is played by name.
            _hand.GetComponent<Animation>().clip = _hand.GetComponent<Animation>()[animationName].clip;
            // isLoop is written to playAutomatically; only the horizontal swipe tip passes false.
            _hand.GetComponent<Animation>().playAutomatically = isLoop;
            // Setting the clip speed to the inverse of Time.timeScale keeps the hand at normal speed
            // in slowed time; a timeScale of zero leaves the speed at one.
            _hand.GetComponent<Animation>()[animationName].speed = Time.timeScale > 0f ? 1f / Time.timeScale : 1f;
            _hand.GetComponent<Animation>().Play(animationName);
        }
    }

    private void PlaySwipeAnimation(Tip tip)
    {
        switch (tip.Action)
        {
            case ExpectedAction.SwipeDown:
                PlayHandAnimation("SlideDown");
                break;
            case ExpectedAction.SwipeLeft:
                PlayHandAnimation("SlideLeft");
                break;
            case ExpectedAction.SwipeRight:
                PlayHandAnimation("SlideRight");
                break;
            case ExpectedAction.SwipeUp:
                PlayHandAnimation("SlideUp");
                break;
            case ExpectedAction.SwipeHorizontal:
                // The hand is hidden for every horizontal tip, and only tip3 plays a one-shot
                // slide, alternating direction each time. Example: the first tip3 slides right and
                // sets _isLeft to true, and the next one slides left.
                _hand.SetActive(false);
                if (tip.Key == "tip3")
                {
                    PlayHandAnimation(_isLeft ? "SlideLeft" : "SlideRight", false);
                    _isLeft = !_isLeft;
                }
                break;
            default:
                break;
        }
    }

    private void SubscribeInputAction(Tip tip)
    {
        // Tap adds no handler, and each swipe case adds one that removes itself after the first
        // matching swipe.
        switch (tip.Action)
        {
            case ExpectedAction.Tap:
                break;
            case ExpectedAction.SwipeDown:
                _inputController.OnSwipeDown += OnSwipeDownSuccess;
                break;
            case ExpectedAction.SwipeLeft:
                _inputController.OnSwipeLeft += OnSwipeLeftSuccess;
                break;
            case ExpectedAction.SwipeRight:
                _inputController.OnSwipeRight += OnSwipeRightSuccess;
                break;
            case ExpectedAction.SwipeUp:
                _inputController.OnSwipeUp += OnSwipeUpSuccess;
                break;
            case ExpectedAction.SwipeHorizontal:
                _inputController.OnSwipeHorizontal += OnSwipeHorizontalSuccess;
                break;
            default:
                break;
        }
    }

    private void OnSwipeDownSuccess()
    {
        // Each of these handlers hides the tip before unsubscribing from its own event.
        HideTip();
        _inputController.OnSwipeDown -= OnSwipeDownSuccess;
    }

    private void OnSwipeLeftSuccess()
    {
        HideTip();
        _inputController.OnSwipeLeft -= OnSwipeLeftSuccess;
    }

    private void OnSwipeRightSuccess()
    {
        HideTip();
        _inputController.OnSwipeRight -= OnSwipeRightSuccess;
    }

    private void OnSwipeUpSuccess()
    {
        HideTip();
        _inputController.OnSwipeUp -= OnSwipeUpSuccess;
    }

    private void OnSwipeHorizontalSuccess()
    {
        HideTip();
        _inputController.OnSwipeHorizontal -= OnSwipeHorizontalSuccess;
    }


    public void HideTip()
    {
        // Reads the tip from the battle view rather than _currentTip, and only when that tip's key
        // is tip2 does it release taps and set the battle state to Start; the null checks cover a
        // tip that has already been cleared.
        if(BossBattleFacade.Instance.Controller.View.CurrentTip != null && BossBattleFacade.Instance.Controller.View.CurrentTip.Key != null && BossBattleFacade.Instance.Controller.View.CurrentTip.Key == "tip2")
        {
            _inputController.TapBlocked = false;
            BossBattleFacade.Instance.Controller.Model.CurrentState = BossBattleModel.State.Start;
        }
        // Once this is cleared, a second HideTip call skips the tip2 branch.
        BossBattleFacade.Instance.Controller.View.CurrentTip = null;
        // The label is hidden through a 0.1 second tween timer, while the hand below is stopped
        // and hidden at once.
        HOTweenUtility.TweenTimer(0.1f, 1, () => { _tipLabel.gameObject.SetActive(false); });
        if (_hand != null)
        {
            _hand.GetComponent<Animation>().Stop();
            _hand.SetActive(false);
            
        }
    }
}
