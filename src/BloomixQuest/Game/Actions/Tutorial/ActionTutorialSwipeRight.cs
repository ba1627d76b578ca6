/*
 * Runs one swipe-right tutorial step. ActionLogic shows a pulsing tip label and a sliding pointer
 * hand, and depending on mode it may also freeze the player in idle. It applies a fresh tutorial
 * input model with SwipeRight set and listens for a right swipe or a tutorial collision. A right
 * swipe completes the step: it hides the help, runs the optional setTutorialState action and
 * unsubscribes, and in the frozen mode it also restarts running. A collision only hides the help
 * and unsubscribes. While the tutorial manager's isBack flag is set, Update holds the player at
 * the stored trigger time with zero speed.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

namespace BloomixQuest.Game.Actions.Tutorial
{
public class ActionTutorialSwipeRight : MonoBehaviour, IAction
{
    /// <summary>
    /// StopedTimeAndShowHelp freezes the player and waits for a swipe; ShowHelp waits without
    /// freezing; GlobalHelp completes at once and only runs setTutorialState.
    /// </summary>
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;

    private TextMesh _label;
	public string lableText;

    /// <summary>
    /// Expected to implement IAction; otherwise Start logs an error and the step completes without
    /// a follow-up action.
    /// </summary>
    [SerializeField]
    private Component setTutorialState;
    private IAction tutorialStateAction; 
    
    private PlayerController _player;
    private BloomixQuest.UI.Game.CampaignHUDController _hudController;

    /// <summary>
    /// Runs before Start, which reads the tip label from the HUD cached here.
    /// </summary>
    void OnEnable()
    {
        if (_hudController == null)
        {
            _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
        }
        _player = CommonFacade.Instance.View.PlayerController;
        
    }

    void Start()
    {
        if (setTutorialState != null)
        {
            tutorialStateAction = setTutorialState as IAction;
            if (tutorialStateAction == null) MonoLog.LogError(MonoLog.Channel.Exception, "ActionTutorialSwipeLeft::Start Error tutorialStateAction is Null " + gameObject.name);
        }

        _label = _hudController.View.PanelGameTutorial.View.TipLabel;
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
        // During isBack the step only clears its help and does not subscribe again.
        if (BloomixQuest.Game.Tutorial.TutorialManager.Instance.isBack)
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
            // Clearing a pending run trigger before forcing idle stops the Animator from switching
            // straight back to running.
            _player.View.Animator.ResetTrigger("StartRunTrigger");
            _player.View.PlayerSplineAnimator.Speed = 0f;
            _player.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);

            SubscribeForActivationAction();
            ShowAction();
        }

        // GlobalHelp never subscribes or shows help, so nothing waits for a swipe.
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
		// A new model with only SwipeRight set replaces whatever input state the manager held.
		BloomixQuest.Game.Tutorial.TutorialState model = new BloomixQuest.Game.Tutorial.TutorialState();		
		model.SwipeRight = true;
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.ApplyInputModel(model);
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.isPuzzle = false;

        // Both handlers are removed again by either exit path, swipe completion or collision.
        CommonFacade.Instance.View.InputController.OnSwipeRight += CompleteTrigger;
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.CollideEvent += CollideHandler;
    }

    void UnSubscribeFromSwipe()
    {
        CommonFacade.Instance.View.InputController.OnSwipeRight -= CompleteTrigger;
        BloomixQuest.Game.Tutorial.TutorialManager.Instance.CollideEvent -= CollideHandler;
    }

    public void CompleteTrigger()
    {
        // In GlobalHelp only the follow-up action runs; label and hand were never shown.
        if (mode == TutorialMode.GlobalHelp && tutorialStateAction != null)
        {
            tutorialStateAction.ActionLogic();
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

    private void ShowAction()
    {  
        _label.gameObject.SetActive(true);

        // Pulses the tip between its scale and 1.2 without end; HideAction kills this tween and
        // resets the scale to 1.
        HOTween.To(_hudController.View.PanelGameTutorial.View.TipLabel.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad));

        if (_hudController.View.PanelGameTutorial.View.PointerHand != null)
        {
            _hudController.View.PanelGameTutorial.View.PointerHand.transform.localPosition = Vector2.zero;
            _hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
            // Makes SlideRight the default clip and plays it with the hand starting at its local
            // origin.
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>()["SlideRight"].clip;
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().playAutomatically = true;
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().Play("SlideRight");
        }
    }

    private void HideAction()
    {
        HOTween.Kill(_hudController.View.PanelGameTutorial.View.TipLabel.transform);
        _hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = new Vector3(1f, 1f, 1f);
      
        _label.gameObject.SetActive(false);

        if (_hudController.View.PanelGameTutorial.View.PointerHand != null)
        {
            // Rewinding SlideRight to time 0 at speed 1 makes the next ShowAction start the hand
            // animation from the beginning.
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>()["SlideRight"].speed = 1f;
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>()["SlideRight"].time = 0f;
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().playAutomatically = false;
            _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().Stop();
            _hudController.View.PanelGameTutorial.View.PointerHand.SetActive(false);
        }
    }

	/// <summary>
	/// A collision ends the step without running setTutorialState or restarting the run.
	/// </summary>
	void CollideHandler()
	{
        HideAction();
        UnSubscribeFromSwipe();
	}
}
}
