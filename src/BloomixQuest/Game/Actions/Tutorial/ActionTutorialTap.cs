/*
 * Runs one tap tutorial step aimed at tappedObject. If the tutorial manager is in isBack, or the
 * target's TappedObject or TriggerObject was already activated, ActionLogic only hides the help.
 * Otherwise it shows a pulsing tip and a pointer hand placed over the target on screen, and
 * depending on mode it freezes the player. Completion comes from the target: its tapAction or
 * triggedAction callback points at CompleteTrigger. CompleteTrigger hides the help, clears the
 * callbacks and the collision handler, and in the frozen mode restarts running. A tutorial
 * collision hides the help and unsubscribes without restarting.
 */
using UnityEngine;
using Holoville.HOTween;

namespace BloomixQuest.Game.Actions.Tutorial
{
public class ActionTutorialTap : MonoBehaviour, IAction
{
    /// <summary>
    /// GlobalHelp calls CompleteTrigger at once, which has no branch for it, so that mode only sets
    /// the label text.
    /// </summary>
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;

    private TextMesh _label;

    [SerializeField]
    private string lableText;

    /// <summary>
    /// Required: ShowAction reads its position, and Start looks up its optional TappedObject,
    /// TriggerObject and TutorialTapPosition components.
    /// </summary>
    [SerializeField]
    private GameObject tappedObject;

    private PlayerController _player;

    private TappedObject tappedComponent;
    private TriggerObject triggerComponent;
    private TutorialTapPosition tutorialTapPosition;

    private BloomixQuest.UI.Game.CampaignHUDController _hudController;


    void OnEnable()
    {
        if (_hudController == null)
        {
            _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
        }
        _player = CommonFacade.Instance.View.PlayerController;
    }

    /// <summary>
    /// Relies on OnEnable having cached the HUD first.
    /// </summary>
    void Start()
    {
        _label = _hudController.View.PanelGameTutorial.View.TipLabel;

        tappedComponent = tappedObject.GetComponent<TappedObject>();
        triggerComponent = tappedObject.GetComponent<TriggerObject>();
        tutorialTapPosition = tappedObject.GetComponent<TutorialTapPosition>();
    }

    void Update()
    {
        if (BloomixQuest.Game.Tutorial.TutorialManager.Instance.isBack)
        {
            _player.View.PlayerSplineAnimator.passedTime = BloomixQuest.Game.Tutorial.TutorialManager.Instance._passedTimeTrigger;
            _player.View.PlayerSplineAnimator.Speed = 0f;
        }
    }

    public void ActionLogic()
    {
        // A target the player already tapped or triggered gets no help shown, so a finished action
        // is not asked for again.
        if (BloomixQuest.Game.Tutorial.TutorialManager.Instance.isBack || (tappedComponent != null && tappedComponent.isAlreadyActivated) || (triggerComponent != null && triggerComponent.isAlreadyActivated))
        {
            HideAction();
            return;
        }

		ApplyMode();
    }
 

    void ApplyMode()
    {
		_label.text = CytaVan.Core.Localization.Instance.GetValueByKey(lableText);

		if (mode == TutorialMode.StopedTimeAndShowHelp)
		{
            // Zero spline speed stops progress, and clearing the run trigger plus forcing idle
            // stops the running pose.
            _player.View.PlayerSplineAnimator.Speed = 0f;
            _player.View.Animator.ResetTrigger("StartRunTrigger");
			_player.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);

			SubscribeForActivationAction();
			ShowAction();
		}

		if (mode == TutorialMode.GlobalHelp)
		{
			CompleteTrigger();
		}

		if (mode == TutorialMode.ShowHelp)
		{
			SubscribeForActivationAction();
			ShowAction();
		}
    }

    void SubscribeForActivationAction()
    {
		BloomixQuest.Game.Tutorial.TutorialState model = new BloomixQuest.Game.Tutorial.TutorialState();		
		// TapBlocked reads as tap allowed (as in ActionSetTutorialStates): taps reach the target,
		// whose own tap or trigger callback completes the step.
		model.TapBlocked = true; 
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.ApplyInputModel(model);
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.isPuzzle = false;

        if (tappedComponent != null)
        {
            // Plain assignment replaces any earlier callback on the target; UnSubscribeFromSwipe
            // sets it back to null.
            tappedComponent.tapAction = CompleteTrigger;
        }

        if (triggerComponent != null)
        {
            triggerComponent.triggedAction = CompleteTrigger;
        }

        BloomixQuest.Game.Tutorial.TutorialManager.Instance.CollideEvent += CollideHandler; 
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
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.CollideEvent -= CollideHandler;
    }

    public void CompleteTrigger()
    {
        // GlobalHelp matches neither branch and never subscribed, so there is nothing to undo.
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

    private void ShowAction()
    {
        _label.gameObject.SetActive(true);

        HOTween.To(_hudController.View.PanelGameTutorial.View.TipLabel.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));

        if (_hudController.View.PanelGameTutorial.View.PointerHand != null)
        {
            // The target, or its tapPosition override, is projected through the main camera to
            // viewport space and back out through the tk2d camera at half its far clip distance.
            // For example, a target at screen centre gives viewport (0.5, 0.5) and places the hand
            // at the UI camera's centre before HelperHandOffset is added.
            Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            Vector2 tutorialTapObjectViewportPosition = cam.WorldToViewportPoint(tappedObject.transform.position);

            if(tutorialTapPosition != null && tutorialTapPosition.tapPosition != null)
            {
                tutorialTapObjectViewportPosition = cam.WorldToViewportPoint(tutorialTapPosition.tapPosition.transform.position);
            }

            Camera camCanvas = FindObjectOfType<tk2dCamera>().GetComponent<Camera>();
            _hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
            Vector3 handPos = camCanvas.ViewportToWorldPoint(new Vector3(tutorialTapObjectViewportPosition.x, tutorialTapObjectViewportPosition.y, camCanvas.farClipPlane / 2f));
            _hudController.View.PanelGameTutorial.View.PointerHand.transform.position = handPos + BloomixQuest.Game.Tutorial.TutorialManager.HelperHandOffset;
            Animation animation = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>();
            animation.clip = animation["Tap"].clip;
            animation.playAutomatically = true;
            // The inverse of timeScale keeps the clip at real-time speed under slowed time; a
            // timeScale of zero leaves the speed at one.
            animation["Tap"].speed = Time.timeScale > 0f ? 1f / Time.timeScale : 1f;
            animation.Play("Tap");            
        }
    }

    private void HideAction()
    {
        // Stops the endless scale pulse from ShowAction and restores scale 1.
        HOTween.Kill(_hudController.View.PanelGameTutorial.View.TipLabel.transform);
        _hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = new Vector3(1f, 1f, 1f);

        _label.gameObject.SetActive(false);

        if (_hudController.View.PanelGameTutorial.View.PointerHand != null)
        {
            Animation animation = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>();
            animation["SlideRight"].speed = 1f;
            animation["SlideRight"].time = 0f;
            animation.playAutomatically = false;
            animation.Stop();
            _hudController.View.PanelGameTutorial.View.PointerHand.SetActive(false);
        }
    }

    /// <summary>
    /// A collision ends the step without restarting the run, even in the frozen mode.
    /// </summary>
    void CollideHandler()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }
 
}
}
