/*
 * Runs one swipe-left tutorial step. When triggered, it sets the localized hint on the HUD
 * tutorial label, pulses it over 0.2-second halves, plays a SlideLeft pointer-hand animation, and
 * waits for a left swipe or for a collision reported by TutorialManager. StopedTimeAndShowHelp
 * also holds the player idle and calls Run on completion. ShowHelp only shows the hint, and
 * ShowOnce completes at once without it. Completion hides the hint, detaches both handlers and
 * fires the optional setTutorialState action. The player and label are cached in OnEnable and
 * Start, so those must run before ActionLogic.
 */
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;

public class ActionTutorialSwipeLeft : MonoBehaviour, IAction
{
    public string lableText;
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;

    /// <summary>
    /// Expected to implement IAction. If the cast in Start fails, an error is logged and completion
    /// simply skips the chained action.
    /// </summary>
    [SerializeField] private Component setTutorialState;
    private IAction tutorialStateAction;
    private UILabel _label;
    private PlayerController _player;

    void OnEnable()
    {
        _player = CommonFacade.Instance.View.PlayerController;
    }

    void Start()
    {
        if (setTutorialState != null)
        {
            tutorialStateAction = setTutorialState as IAction;
            if (tutorialStateAction == null)
            {
                MonoLog.LogError(MonoLog.Channel.Exception,
                    "ActionTutorialSwipeLeft::Start Error tutorialStateAction is Null " + gameObject.name);
            }
        }

        _label = GameFacade.Instance.View.HUDView.LblTutorial;
    }

    /// <summary>
    /// While TutorialManager reports isBack, this holds the player at the stored spline time with
    /// zero speed on every frame.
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
    /// A trigger that arrives while the tutorial is going back just hides any visible hint.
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
    /// Gives TutorialManager an input state with SwipeLeft set. The left swipe completes the step
    /// and a collision cancels it, and both handlers must be removed together in
    /// UnSubscribeFromSwipe.
    /// </summary>
    void SubscribeForActivationAction()
    {
        var state = new TutorialState();
        state.SwipeLeft = true;
        TutorialManager.Instance.ApplyInputModel(state);
        TutorialManager.Instance.isPuzzle = false;

        CommonFacade.Instance.View.InputController.OnSwipeLeft += CompleteTrigger;
        TutorialManager.Instance.CollideEvent += CollideHandler;
    }

    void UnSubscribeFromSwipe()
    {
        CommonFacade.Instance.View.InputController.OnSwipeLeft -= CompleteTrigger;
        TutorialManager.Instance.CollideEvent -= CollideHandler;
    }

    /// <summary>
    /// Only one of these branches runs, because they test a single mode value. Only
    /// StopedTimeAndShowHelp calls Run, since that is the only mode that stopped the player.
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
            _player.Run();
        }
    }

    void ShowAction()
    {
        _label.gameObject.SetActive(true);

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
        // A -1 loop count keeps the yoyo going until HideAction kills the tween and restores scale
        // 1.
        parms.Loops(-1, LoopType.Yoyo);
        parms.Ease(EaseType.EaseInOutQuad);

        HOTween.To(GameFacade.Instance.View.HUDView.LblTutorial.transform, 0.2f, parms);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            GameFacade.Instance.View.HUDView.PointerHand.transform.localPosition = Vector2.zero;
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(true);
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().clip =
                GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideLeft"].clip;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = true;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Play("SlideLeft");
        }
    }

    void HideAction()
    {
        HOTween.Kill(GameFacade.Instance.View.HUDView.LblTutorial.transform);
        GameFacade.Instance.View.HUDView.LblTutorial.transform.localScale = new Vector3(1f, 1f, 1f);
        _label.gameObject.SetActive(false);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            // Rewinding the clip to time 0 makes the next ShowAction start the swipe from its
            // beginning.
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideLeft"].speed = 1f;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideLeft"].time = 0f;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = false;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Stop();
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);
        }
    }

    /// <summary>
    /// A collision hides the hint and detaches the handlers without firing the chained action or
    /// restarting the player.
    /// </summary>
    void CollideHandler()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }
}
