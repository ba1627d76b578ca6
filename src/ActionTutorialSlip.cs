/*
 * Runs one slide-down tutorial step. When triggered, it sets the localized hint on the HUD
 * tutorial label, pulses it, plays a SlideDown pointer-hand animation, and waits for a swipe down
 * or for a collision reported by TutorialManager. StopedTimeAndShowHelp also holds the player idle
 * and, on completion, restarts them at PLAYER_INITIAL_SPEED in a slide. ShowHelp only shows the
 * hint, and ShowOnce skips the hint and completes at once. Completion hides the hint, detaches the
 * handlers and fires the optional setTutorialState action. OnEnable and Start must run before
 * ActionLogic, since the player and the label are cached there.
 */
using System;
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;

public class ActionTutorialSlip : MonoBehaviour, IAction
{
    [HideInInspector] public Quaternion rotateTrigger;

    public string lableText;
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;

    /// <summary>
    /// Must be a component that implements IAction. Start casts it and logs an error if the cast
    /// fails, leaving tutorialStateAction null so that completion skips it.
    /// </summary>
    [SerializeField] private Component setTutorialState;
    private IAction tutorialStateAction;
    private UILabel _label;
    private PlayerController _player;

    private void OnEnable()
    {
        _player = CommonFacade.Instance.View.PlayerController;
    }

    private void Start()
    {
        if (setTutorialState != null)
        {
            tutorialStateAction = setTutorialState as IAction;
            if (tutorialStateAction == null)
            {
                MonoLog.LogError(MonoLog.Channel.Exception,
                    "ActionTutorialSlip::Start Error tutorialStateAction is Null " + gameObject.name);
            }
        }

        _label = GameFacade.Instance.View.HUDView.LblTutorial;
    }

    /// <summary>
    /// While TutorialManager reports isBack, this pins the player to the stored spline time with
    /// zero speed every frame, overriding movement set elsewhere.
    /// </summary>
    void Update()
    {
        if (TutorialManager.Instance.isBack)
        {
            _player.View.PlayerSplineAnimator.passedTime = TutorialManager.Instance._passedTimeTrigger;
            _player.View.PlayerSplineAnimator.Speed = 0;
        }
    }

    /// <summary>
    /// While the tutorial is going back, a trigger only clears the hint.
    /// </summary>
    public void ActionLogic()
    {
        if (TutorialManager.Instance.isBack)
        {
            HideAction();
            return;
        }

        ApplyMode();
    }

    void ApplyMode()
    {
        _label.text = Localization.Instance.GetValueByKey(lableText);

        if (mode == TutorialMode.StopedTimeAndShowHelp)
        {
            _player.View.Animator.ResetTrigger("StartRunTrigger");
            _player.View.PlayerSplineAnimator.Speed = 0f;
            _player.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);
            SubscribeForActivationAction();
            ShowAction();
        }

        if (mode == TutorialMode.ShowOnce)
        {
            CompleteTrigger();
        }

        if (mode == TutorialMode.ShowHelp)
        {
            SubscribeForActivationAction();
            ShowAction();
        }
    }

    /// <summary>
    /// Hands TutorialManager an input state with SwipeDown set. It then listens for the swipe as
    /// completion and for a collision as cancellation.
    /// </summary>
    void SubscribeForActivationAction()
    {
        var state = new TutorialState();
        state.SwipeDown = true;
        TutorialManager.Instance.ApplyInputModel(state);
        TutorialManager.Instance.isPuzzle = false;

        CommonFacade.Instance.View.InputController.OnSwipeDown += CompleteTrigger;
        TutorialManager.Instance.CollideEvent += CollideHandler;
    }

    void UnSubscribeFromSwipe()
    {
        CommonFacade.Instance.View.InputController.OnSwipeDown -= CompleteTrigger;
        TutorialManager.Instance.CollideEvent -= CollideHandler;
    }

    /// <summary>
    /// The mode checks are separate ifs, but one mode value matches only one of them. In ShowHelp
    /// the player keeps whatever movement they had, and only StopedTimeAndShowHelp restarts them.
    /// </summary>
    public void CompleteTrigger()
    {
        if (mode == TutorialMode.ShowOnce)
        {
            if (tutorialStateAction != null)
            {
                tutorialStateAction.ActionLogic();
            }
        }

        if (mode == TutorialMode.ShowHelp)
        {
            HideAction();

            if (tutorialStateAction != null)
            {
                tutorialStateAction.ActionLogic();
            }

            UnSubscribeFromSwipe();
        }

        if (mode == TutorialMode.StopedTimeAndShowHelp)
        {
            HideAction();
            if (tutorialStateAction != null)
            {
                tutorialStateAction.ActionLogic();
            }

            UnSubscribeFromSwipe();

            _player.View.PlayerSplineAnimator.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED;
            _player.View.Animator.PlayAnimation(PlayerAnimation.Slide, true);
        }
    }

    void ShowAction()
    {
        _label.gameObject.SetActive(true);

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
        // A loop count of -1 repeats the yoyo pulse without end. HideAction kills it and resets
        // the scale to 1 so the label is not left enlarged.
        parms.Loops(-1, LoopType.Yoyo);
        parms.Ease(EaseType.EaseInOutQuad);

        HOTween.To(GameFacade.Instance.View.HUDView.LblTutorial.transform, 0.0f, parms);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            GameFacade.Instance.View.HUDView.PointerHand.transform.localPosition = Vector2.zero;
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(true);
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().clip = GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideDown"].clip;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = true;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Play("SlideDown");
        }
    }

    /// <summary>
    /// Stopping the animation and clearing playAutomatically means that the next activation of the
    /// hand does not replay the swipe on its own.
    /// </summary>
    void HideAction()
    {
        HOTween.Kill(GameFacade.Instance.View.HUDView.LblTutorial.transform);
        GameFacade.Instance.View.HUDView.LblTutorial.transform.localScale = new Vector3(1f, 1f, 1f);
        _label.gameObject.SetActive(false);
        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideDown"].speed = 1;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = false;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Stop();
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);
        }
    }

    /// <summary>
    /// A collision cancels the step. The hint is hidden and the handlers are removed, but the
    /// setTutorialState action is not fired and the player speed is not changed.
    /// </summary>
    void CollideHandler()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }
}
