#define Android

using UnityEngine;

using System;
using CytaVan;
using CytaVan.Core;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;
using LoopType = Holoville.HOTween.LoopType;

public class ActionTutorialJump : MonoBehaviour, IAction
{
    private UILabel _label;

    public string lableText;
    public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;


    [SerializeField]
    private Component setTutorialState;
    private IAction tutorialStateAction;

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
                MonoLog.LogError(MonoLog.Channel.Exception, "ActionTutorialJump::Start Error tutorialStateAction is Null " + gameObject.name);
            }
        }

        _label = GameFacade.Instance.View.HUDView.LblTutorial;
    }

    void Update()
    {
        if (MonoSingleton<TutorialManager>.Instance.isBack)
        {
           _player.View.PlayerSplineAnimator.passedTime = MonoSingleton<TutorialManager>.Instance._passedTimeTrigger;
           _player.View.PlayerSplineAnimator.Speed = 0f;
        }
    }

    public void ActionLogic()
    {
        if (MonoSingleton<TutorialManager>.Instance.isBack)
        {
            HideAction();
			return;
        }
		
        ApplyMode();
    }

    private void ApplyMode()
    {
        _label.text = MonoSingleton<Localization>.Instance.GetValueByKey(lableText);
        if (mode == TutorialMode.StopedTimeAndShowHelp)
        {
            _player.View.Animator.ResetTrigger("StartRunTrigger");
            _player.View.PlayerSplineAnimator.Speed = 0f;
            _player.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);
            SubscribeForActivationAction();
            ShowAction();
        }
        if (mode == TutorialMode.OffTutorial)
        {
            CompleteTrigger();
        }
        if (mode == TutorialMode.ShowHelp)
        {
            SubscribeForActivationAction();
            ShowAction();
        }
    }

    private void SubscribeForActivationAction()
    {
        TutorialState tutorialState = new TutorialState();
        tutorialState.SwipeUp = true;
        MonoSingleton<TutorialManager>.Instance.ApplyInputModel(tutorialState);
        MonoSingleton<TutorialManager>.Instance.isPuzzle = false;

        CommonFacade.Instance.View.InputController.OnSwipeUp += CompleteTrigger;

#if Android || AgentKoala

        MonoSingleton<TutorialManager>.Instance.CollideEvent += CollideHandler;
#endif
    }

    private void UnSubscribeFromSwipe()
    {
        CommonFacade.Instance.View.InputController.OnSwipeUp -= CompleteTrigger;

#if Android || AgentKoala

        MonoSingleton<TutorialManager>.Instance.CollideEvent -= CollideHandler;
#endif
    }

    public void CompleteTrigger()
    {
        if (mode == TutorialMode.OffTutorial && tutorialStateAction != null)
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

            _player.View.PlayerSplineAnimator.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED;
            _player.View.Animator.PlayAnimation(PlayerAnimation.Jump, false);
        }
    }

    private void ShowAction()
    {
        _label.gameObject.SetActive(true);

        TweenParms tp = new TweenParms();
        tp.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
        tp.Loops(-1, LoopType.Yoyo);
        tp.Ease(EaseType.EaseInOutSine);
        HOTween.To(GameFacade.Instance.View.HUDView.LblTutorial.transform, 0f, tp);

        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            GameFacade.Instance.View.HUDView.PointerHand.transform.localPosition = Vector2.zero;
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(true);
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().clip =
                                                                          GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()[
                                                                              "SlideUp"].
                                                                              clip;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = true;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Play("SlideUp");
        }
    }

    private void HideAction()
    {
        HOTween.Kill(GameFacade.Instance.View.HUDView.LblTutorial.transform);
        GameFacade.Instance.View.HUDView.LblTutorial.transform.localScale = new Vector3(1f, 1f, 1f);

	if (GameFacade.Instance.View.HUDView.PointerHand != null)
	{
		GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["SlideUp"].speed = 1;
		GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = false;
		GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Stop();
		GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);
	}

        _label.gameObject.SetActive(false);
    }

    private void CollideHandler()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }
}
