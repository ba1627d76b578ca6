/*
 * Halts the player's run, shows a pulsing localized tutorial label and a tapping pointer hand, and
 * waits for a double tap to take the hint down. ActionLogic stops spline movement, plays the idle
 * animation, gives TutorialManager a fresh TutorialState with fly mode on and puzzle mode off,
 * subscribes CompleteTrigger to DoubleTap, and then shows the hint. CompleteTrigger kills the
 * label tween, hides the hint and detaches the handler. Start must run before ActionLogic, because
 * _label is only cached there.
 */
#define Android

using UnityEngine;

using CytaVan;
using CytaVan.Core;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;
using LoopType = Holoville.HOTween.LoopType;

public class ActionTutorialFly : MonoBehaviour, IAction
{
    private UILabel _label;

    [SerializeField]
    private string lableText;

    [SerializeField]
    private Transform tapPosition;


    void Start()
    {
        // If ActionLogic runs before this line, _label is still null and ApplyMode fails.
        _label = GameFacade.Instance.View.HUDView.LblTutorial;

    }

    public void ActionLogic()
    {
        ApplyMode();
    }

    private void ApplyMode()
    {
        _label.text = MonoSingleton<Localization>.Instance.GetValueByKey(lableText);
        // Zero speed holds the player at its current spline position until something else sets the
        // speed again.
        CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.Speed = 0f;
        CommonFacade.Instance.View.PlayerController.View.Animator.ResetTrigger("StartRunTrigger");
        CommonFacade.Instance.View.PlayerController.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);

        SubscribeForActivationAction();
        ShowAction();
    }

    private void SubscribeForActivationAction()
    {
        MonoSingleton<TutorialManager>.Instance.ApplyInputModel(new TutorialState());
        MonoSingleton<TutorialManager>.Instance.isPuzzle = false;
        MonoSingleton<TutorialManager>.Instance.isFly = true; 
       // Only DoubleTap is subscribed, so a double tap is the one input that ends this step.
       GameFacade.Instance.Controller.DoubleTap += CompleteTrigger;
    }

    private void UnSubscribeFromSwipe()
    {
        GameFacade.Instance.Controller.DoubleTap -= CompleteTrigger;
        // These swipe removals have no matching additions in this class, and removing a handler
        // that isn't attached leaves the event unchanged.
        CommonFacade.Instance.View.InputController.OnSwipeUp -= CompleteTrigger;
        CommonFacade.Instance.View.InputController.OnSwipeDown -= CompleteTrigger;
        CommonFacade.Instance.View.InputController.OnSwipeRight -= CompleteTrigger;
        CommonFacade.Instance.View.InputController.OnSwipeLeft -= CompleteTrigger;
    }

    public void CompleteTrigger()
    {
        HideAction();
        UnSubscribeFromSwipe();
    }

    private void ShowAction()
    {
   
        _label.gameObject.SetActive(true);

        TweenParms tp = new TweenParms();
        tp.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
        // A loop count of -1 repeats without end, swinging between the starting scale and 1.2;
        // only the Kill in HideAction stops it.
        tp.Loops(-1, LoopType.Yoyo);
        tp.Ease(EaseType.EaseInOutSine);
        // The 0.2 passed here is the tween's duration, so each half of the pulse takes 0.2
        // seconds.
        HOTween.To(GameFacade.Instance.View.HUDView.LblTutorial.transform, 0.2f, tp);


        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {
            GameFacade.Instance.View.HUDView.PointerHand.transform.position = tapPosition.position;
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(true);
            // Making "Tap" the default clip keeps the automatic playback and the explicit Play on
            // the same clip.
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().clip = GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["Tap"].clip;

            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = true;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Play("Tap");
           
        }
    }

    private void HideAction()
    {
        HOTween.Kill(GameFacade.Instance.View.HUDView.LblTutorial.transform);
        // Killing the tween leaves the label at whatever scale the pulse had reached, so the scale
        // is set back to 1.
        GameFacade.Instance.View.HUDView.LblTutorial.transform.localScale = new Vector3(1f, 1f, 1f);
        _label.gameObject.SetActive(false);
   
       
        if (GameFacade.Instance.View.HUDView.PointerHand != null)
        {

            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>()["Tap"].speed = 1;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().playAutomatically = true;
            GameFacade.Instance.View.HUDView.PointerHand.GetComponent<Animation>().Stop();
            GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);

        }
    }
}
