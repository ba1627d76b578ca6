/*
 * Runs one tap tutorial step aimed at a scene object. When triggered, it sets the localized hint,
 * pulses the HUD label, places the pointer hand over tappedObject or its TutorialTapPosition
 * marker, and plays a Tap animation. Completion arrives through a callback installed on the
 * object's TappedObject or TriggerObject component, or is cancelled by a TutorialManager
 * collision. In StopedTimeAndShowHelp the player is held idle until then and restarted with Run.
 * There is no chained tutorial-state action, and in ShowOnce the CompleteTrigger call matches no
 * branch, so only the label text changes.
 */
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;

public class ActionTutorialTap : MonoBehaviour, IAction
{
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;
    [SerializeField] private string lableText;
    /// <summary>
    /// Must be assigned. Start reads TappedObject, TriggerObject and TutorialTapPosition from it,
    /// and any of the three may be missing.
    /// </summary>
    [SerializeField] private GameObject tappedObject;
    private PlayerController _player;
    private TappedObject tappedComponent;
    private TriggerObject triggerComponent;

    private UILabel _label;
    private TutorialTapPosition tutorialTapPosition;

    void OnEnable()
    {
        _player = CommonFacade.Instance.View.PlayerController;
    }

    void Start()
    {
        _label = GameFacade.Instance.View.HUDView.LblTutorial;
        tappedComponent = tappedObject.GetComponent<TappedObject>();
        triggerComponent = tappedObject.GetComponent<TriggerObject>();
        tutorialTapPosition = tappedObject.GetComponent<TutorialTapPosition>();
    }

    /// <summary>
    /// While the tutorial is going back, the player is pinned to the stored spline time at zero
    /// speed every frame.
    /// </summary>
    void Update()
    {
        if (TutorialManager.Instance.isBack)
        {
            _player.View.PlayerSplineAnimator.passedTime = TutorialManager.Instance._passedTimeTrigger;
            _player.View.PlayerSplineAnimator.Speed = 0;
        }
    }

    public void ActionLogic()
    {
        // The step is dropped if the tutorial is going back or the target has already been tapped
        // or triggered, so a used target does not stall the player again.
        if (TutorialManager.Instance.isBack
            || (tappedComponent != null && tappedComponent.isAlreadyActivated)
            || (triggerComponent != null && triggerComponent.isAlreadyActivated))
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
            _player.View.PlayerSplineAnimator.Speed = 0f;
            _player.View.Animator.ResetTrigger("StartRunTrigger");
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
    /// Gives TutorialManager an input state with TapBlocked set. Assigning the callbacks replaces
    /// any callback already on the components, and UnSubscribeFromSwipe later sets them back to
    /// null.
    /// </summary>
    void SubscribeForActivationAction()
    {
        var state = new TutorialState();
        state.TapBlocked = true;
        TutorialManager.Instance.ApplyInputModel(state);
        TutorialManager.Instance.isPuzzle = false;

        if (tappedComponent != null)
        {
            tappedComponent.tapAction = CompleteTrigger;
        }

        if (triggerComponent != null)
        {
            triggerComponent.triggedAction = CompleteTrigger;
        }

        TutorialManager.Instance.CollideEvent += CollideHandler;
    }

    void UnSubscribeFromSwipe()
    {
        if (tappedComponent != null)
        {
            tappedComponent.tapAction = null;
        }

        if (triggerComponent != null)
        {
            triggerComponent.triggedAction = null;
        }

        CommonFacade.Instance.View.InputController.OnSwipeRight -= CompleteTrigger;
        TutorialManager.Instance.CollideEvent -= CollideHandler;
    }

    /// <summary>
    /// Only ShowHelp and StopedTimeAndShowHelp have work here. Run is called only in the mode that
    /// stopped the player.
    /// </summary>
    public void CompleteTrigger()
    {
        if (mode == TutorialMode.ShowHelp)
        {
            HideAction();
            UnSubscribeFromSwipe();
        }

        if (mode == TutorialMode.StopedTimeAndShowHelp)
        {
            HideAction();

            UnSubscribeFromSwipe();
            _player.Run();
        }
    }

    void ShowAction()
    {
        _label.gameObject.SetActive(true);

        TweenParms parms = new TweenParms();
        parms.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
        parms.Loops(-1, LoopType.Yoyo);
        parms.Ease(EaseType.EaseInOutQuad);

        HOTween.To(GameFacade.Instance.View.HUDView.LblTutorial.transform, 0.2f, parms);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            // Viewport coordinates run from 0 to 1 starting at the bottom left. They are doubled,
            // shifted by 1 and halved to give -0.5 to 0.5, then scaled into a centred 768 by 1024
            // layout. For example, viewport (0.75, 0.25) becomes (192, -256).
            Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            Vector3 tp = mainCamera.WorldToViewportPoint(tappedObject.transform.position);
            // A TutorialTapPosition with an assigned tapPosition overrides the object's own
            // position as the point the hand aims at.
            if (tutorialTapPosition != null && tutorialTapPosition.tapPosition != null)
            {
                tp = mainCamera.WorldToViewportPoint(tutorialTapPosition.tapPosition.transform.position);
            }

            GameFacade.Instance.View.HUDView.PointerHand.SetActive(true);
            Vector2 pp = tp * 2;
            pp.x = (pp.x - 1.0f) * 0.5f * 768f;
            pp.y = (pp.y - 1.0f) * 0.5f * 1024f;
            GameFacade.Instance.View.HUDView.PointerHand.transform.localPosition = pp;

            Animation animation = GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>();
            animation.clip = animation["Tap"].clip;
            animation.playAutomatically = true;
            // The inverse of the time scale keeps the hand at normal speed while the game is slowed;
            // a zero time scale leaves the speed at one.
            animation["Tap"].speed = Time.timeScale > 0f ? 1f / Time.timeScale : 1f;

            animation.Play("Tap");
        }
    }

    void HideAction()
    {
        HOTween.Kill(GameFacade.Instance.View.HUDView.LblTutorial.transform);
        GameFacade.Instance.View.HUDView.LblTutorial.transform.localScale = new Vector3(1f, 1f, 1f);
        _label.gameObject.SetActive(false);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            Animation animation = GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>();
            animation["SlideRight"].speed = 1f;
            animation["SlideRight"].time = 0f;
            animation.playAutomatically = false;

            animation.Stop();
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);
        }
    }

    /// <summary>
    /// A collision hides the hint and clears the callbacks and the collision handler, leaving the
    /// player speed unchanged.
    /// </summary>
    void CollideHandler()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }
}
