/*
 * Runs one swipe-right tutorial step. When triggered, it writes the localized hint into the HUD
 * tutorial label, pulses it, shows the pointer hand playing SlideRight, and waits for a right
 * swipe or for a collision from TutorialManager. StopedTimeAndShowHelp also freezes the player in
 * idle until completion, then calls Run. ShowHelp only displays the hint, and ShowOnce completes
 * immediately. Completion hides the hint, removes the swipe and collision handlers and invokes the
 * optional setTutorialState action. OnEnable and Start cache the player and label, so both must
 * have run before ActionLogic is called.
 */
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;

public class ActionTutorialSwipeRight : MonoBehaviour, IAction
{
    public string lableText;
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;

    /// <summary>
    /// Read as IAction in Start. A component that does not implement it is logged and then ignored
    /// at completion.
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
    /// While TutorialManager.isBack is set, the player is forced every frame to the stored spline
    /// time at zero speed.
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
    /// During a rewind the step does not start and only clears the hint.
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
    /// Sends TutorialManager an input state with SwipeRight set. The right swipe then completes the
    /// step and a collision cancels it.
    /// </summary>
    void SubscribeForActivationAction()
    {
        var state = new TutorialState();
        state.SwipeRight = true;
        TutorialManager.Instance.ApplyInputModel(state);
        TutorialManager.Instance.isPuzzle = false;

        CommonFacade.Instance.View.InputController.OnSwipeRight += CompleteTrigger;
        TutorialManager.Instance.CollideEvent += CollideHandler;
    }

    void UnSubscribeFromSwipe()
    {
        CommonFacade.Instance.View.InputController.OnSwipeRight -= CompleteTrigger;
        TutorialManager.Instance.CollideEvent -= CollideHandler;
    }

    /// <summary>
    /// The three checks cover distinct modes, so at most one branch runs. The player is restarted
    /// only in StopedTimeAndShowHelp, the mode that halted them in ApplyMode.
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
        // With -1 loops the scale pulses between 1 and 1.2 until HideAction kills the tween.
        parms.Loops(-1, LoopType.Yoyo);
        parms.Ease(EaseType.EaseInOutQuad);

        HOTween.To(GameFacade.Instance.View.HUDView.LblTutorial.transform, 0.2f, parms);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            GameFacade.Instance.View.HUDView.PointerHand.transform.localPosition =
                Vector2.zero;
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(true);
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().clip =
                GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideRight"].clip;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = true;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Play("SlideRight");
        }
    }

    void HideAction()
    {
        HOTween.Kill(GameFacade.Instance.View.HUDView.LblTutorial.transform);
        GameFacade.Instance.View.HUDView.LblTutorial.transform.localScale = new Vector3(1f, 1f, 1f);
        _label.gameObject.SetActive(false);
        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            // Resetting speed and rewinding to time 0 leave the clip ready to start cleanly on the
            // next ShowAction.
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideRight"].speed = 1f;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideRight"].time = 0f;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = false;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()
                .Stop();
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);
        }
    }

    /// <summary>
    /// A collision cancels the step: the hint is hidden and the handlers are removed, with no
    /// chained action and no change to player speed.
    /// </summary>
    void CollideHandler()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }
}
