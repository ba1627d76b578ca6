/*
 * A configurable tutorial step that runs when an object tagged as the player enters its trigger.
 * Type picks the behaviour: Checkpoint saves the player's spline state in static fields and
 * applies InputState, SetInputConstrains and DisableTutorial only change input and the tutorial
 * flag, and the other types can stop the player, show a localized pulsing label with a pointer
 * animation chosen by AdType, and wait for the matching gesture. completeHandler resumes the
 * player and removes the hint. OnCollide sets IsBack, which makes every instance's Update hold the
 * player at the checkpoint time, and it raises CollideEvent so the waiting step can remove its
 * hint.
 */
#define Android
using UnityEngine;

using System;
using CytaVan.Core;

using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;
using LoopType = Holoville.HOTween.LoopType;

namespace CytaVan
{
public class ActionTutorial : MonoBehaviour, IAction {
    
    public TutorialType Type;
    public AdviceType AdType;
    public string LabelTextKey;
    /// <summary>
    /// When true, the player is halted on entry and resumed in completeHandler with a movement
    /// chosen by AdType.
    /// </summary>
    public bool DoStopPlayer;

    public Transform ActionObject;

    /// <summary>
    /// Applied on a checkpoint, by SetInputConstrains, and again after a step completes.
    /// </summary>
    public InputConstrains InputState = new InputConstrains(false);

    private TappedObject _tappedObject;
    private TriggerObject _triggerObject;

    /// <summary>
    /// These statics are shared by every instance, so the first Awake in each loaded level fills
    /// them and later instances reuse them.
    /// </summary>
    private static bool _isInited;
    private static PlayerController _player;
    private static UILabel _tutorialLabel;
    private static GameObject _tutorialPointer;
    /// <summary>
    /// CollideSpeed as read at init; enableTutorial sets CollideSpeed to 0, and disableTutorial
    /// puts this value back.
    /// </summary>
    private static float _reservedCollideSpeed;

    /// <summary>
    /// Set only by the hint-showing types; Checkpoint, SetInputConstrains and DisableTutorial
    /// return before reaching that assignment.
    /// </summary>
    public static ActionTutorial CurrentTutorial;
    /// <summary>
    /// Set by OnCollide and cleared only when a Checkpoint step runs.
    /// </summary>
    public static bool IsBack;
    public static float PassedTimeTrigger;
    public static Vector3 PositionRollBack;
    public static Quaternion RotateTrigger;
    public bool IsCollideFail;

    /// <summary>
    /// Static, so one collision reaches every step that is waiting for input; steps add
    /// collideHandler in subscribeForAction and remove it in unsubscribeFromAction.
    /// </summary>
    public static Action CollideEvent;

    static ActionTutorial() {}


    private static void init()
    {
        _isInited = true;
        _reservedCollideSpeed = LevelSettings.Instance.CollideSpeed;
        _player = CommonFacade.Instance.View.PlayerController;
        _tutorialLabel = GameFacade.Instance.View.HUDView.LblTutorial;
        _tutorialPointer = GameFacade.Instance.View.HUDView.PointerHand;
    }
 
    /// <summary>
    /// Marks the rollback, puts the player on track 1, and then notifies subscribers; the null
    /// check avoids invoking an empty delegate.
    /// </summary>
    public static void OnCollide() {
        
        IsBack = true;
        
        _player.SetDirectTrack(1);

        if(CollideEvent != null) {
            CollideEvent();
        }
    }
    
    void Awake () {
        // A cached Unity object compares equal to null once it is destroyed, so a player from an
        // earlier scene forces the shared fields to be filled again.
        if (!_isInited || _player == null)
        {
            init();
        }

        initByType();
    }
    
    void Update () 
    {
        // Each frame, every instance writes the checkpoint time back and zeroes speed, so the
        // player stays at the checkpoint until a Checkpoint step clears IsBack.
        if (IsBack) {
            _player.View.PlayerSplineAnimator.passedTime = PassedTimeTrigger;
            _player.View.PlayerSplineAnimator.Speed = 0f;
        }
    }
    
    void OnTriggerEnter(Collider other) {
        // CompareTo returns 0 only for equal strings, so any collider without the player tag is
        // ignored.
        if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0) return;
        
        ActionLogic();
    }
    
    public void ActionLogic() {
        // During a rollback, only a Checkpoint step goes on; any other step just hides its hint.
        if (IsBack && Type != TutorialType.Checkpoint) {
		    hideAdvice();
			return;
        }
		
        actionByType();
    }

    private void enableTutorial() 
    {
        // The guard keeps a repeated call from writing the flag and the speed again.
        if (LevelSettings.Instance.isTutorial) return;
        LevelSettings.Instance.isTutorial = true;
        LevelSettings.Instance.CollideSpeed = 0f;
    }

    private void disableTutorial() 
    {
        // Without this guard the saved speed would overwrite CollideSpeed even when tutorial mode
        // was never turned on.
        if (!LevelSettings.Instance.isTutorial) return;
        LevelSettings.Instance.isTutorial = false;
        LevelSettings.Instance.CollideSpeed = _reservedCollideSpeed;
    }

    private void initByType() {
    }

    private void actionByType() 
    {
        enableTutorial();

        // The gesture and Custom types fall through to the shared hint path below the switch; the
        // remaining cases return early.
        switch (Type) {
            case TutorialType.Jump:
            case TutorialType.Slide:
            case TutorialType.GoLeft:
            case TutorialType.GoRight:
            case TutorialType.TapOnScreen:
            case TutorialType.TapOnObject:
            case TutorialType.Fly:
                break;
                
            case TutorialType.Checkpoint: 
                // The world position, the spline time and the rotation are all stored, but Update
                // here only reads PassedTimeTrigger.
                PositionRollBack = _player.View.PlayerSplineAnimator.currentSpline.GetPositionOnSpline(_player.View.PlayerSplineAnimator.passedTime);
                PassedTimeTrigger = _player.View.PlayerSplineAnimator.passedTime;
                RotateTrigger = _player.View.PlayerSplineAnimator.gameObject.transform.rotation;
                
                _player.View.Animator.ResetTrigger("StartRunTrigger");
                IsBack = false;
                _player.Model.IsInvulnerable = false;

                CommonFacade.Instance.View.InputController.ApplyInputModel(InputState);
                
                return;
            case TutorialType.SetInputConstrains: 
                CommonFacade.Instance.View.InputController.ApplyInputModel(InputState);
                return;
                
            case TutorialType.DisableTutorial: 
                // Passes true to InputConstrains, where the InputState field's default passes
                // false.
                CommonFacade.Instance.View.InputController.ApplyInputModel(new InputConstrains(true));
                disableTutorial();
                
                return;
                
            case TutorialType.Custom: break;
                
            default: break;
        }

        CurrentTutorial = this;

        if (DoStopPlayer) {
            _player.View.Animator.ResetTrigger("StartRunTrigger");
            _player.View.PlayerSplineAnimator.Speed = 0f;
            _player.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);
        }
        
        subscribeForAction();
        showAdvice();

        // Input constraints built from AdType apply while the hint is up; completeHandler replaces
        // them with InputState.
        CommonFacade.Instance.View.InputController.ApplyInputModel(new InputConstrains(AdType));
    }
    
    private void subscribeForAction() 
    {
        // SwipeHorizontal and SwipeVertical attach to both directions, so either swipe completes
        // the step.
        switch (AdType) {
            case AdviceType.SwipeUp: 
                CommonFacade.Instance.View.InputController.OnSwipeUp += completeHandler;
                break;
                
            case AdviceType.SwipeDown:
                CommonFacade.Instance.View.InputController.OnSwipeDown += completeHandler;
                break;
                
            case AdviceType.SwipeRight:
                CommonFacade.Instance.View.InputController.OnSwipeRight += completeHandler;
                break;
                
            case AdviceType.SwipeLeft:
                CommonFacade.Instance.View.InputController.OnSwipeLeft += completeHandler;
                break;
                
            case AdviceType.SwipeHorizontal:
                CommonFacade.Instance.View.InputController.OnSwipeLeft += completeHandler;
                CommonFacade.Instance.View.InputController.OnSwipeRight += completeHandler;
                break;
                
            case AdviceType.SwipeVertical:
                CommonFacade.Instance.View.InputController.OnSwipeUp += completeHandler;
                CommonFacade.Instance.View.InputController.OnSwipeDown += completeHandler;
                break;
                
            case AdviceType.Tap:
                
                if (ActionObject != null)
                {
                    // These are assignments rather than additions, so any callback already on the
                    // object is replaced.
                    ActionObject.GetComponent<TappedObject>().tapAction = completeHandler;
                    ActionObject.GetComponent<TriggerObject>().triggedAction = completeHandler;
                }
                else if (Type == TutorialType.Fly)
                {
                    // With no action object, only a Fly step gets a completion hook, through
                    // DoubleTap; other Tap steps still get the collide handler.
                    GameFacade.Instance.Controller.DoubleTap += completeHandler;
                }
                break;
                
            // Any unhandled AdType, such as None, returns here and skips the CollideEvent
            // subscription.
            default: return;
        }
        
        CollideEvent += collideHandler;
    }
    
    private void unsubscribeFromAction() 
    {
        switch (AdType) {
            case AdviceType.SwipeUp: 
                CommonFacade.Instance.View.InputController.OnSwipeUp -= completeHandler;
                break;
                
            case AdviceType.SwipeDown:
                CommonFacade.Instance.View.InputController.OnSwipeDown -= completeHandler;
                break;
                
            case AdviceType.SwipeRight:
                CommonFacade.Instance.View.InputController.OnSwipeRight -= completeHandler;
                break;
                
            case AdviceType.SwipeLeft:
                CommonFacade.Instance.View.InputController.OnSwipeLeft -= completeHandler;
                break;
                
            case AdviceType.SwipeHorizontal:
                CommonFacade.Instance.View.InputController.OnSwipeLeft -= completeHandler;
                CommonFacade.Instance.View.InputController.OnSwipeRight -= completeHandler;
                break;
                
            case AdviceType.SwipeVertical:
                CommonFacade.Instance.View.InputController.OnSwipeUp -= completeHandler;
                CommonFacade.Instance.View.InputController.OnSwipeDown -= completeHandler;
                break;
                
            case AdviceType.Tap:
                // subscribeForAction adds the DoubleTap handler only without an action object;
                // removing an absent one does nothing.
                if (Type == TutorialType.Fly) {
                    GameFacade.Instance.Controller.DoubleTap -= completeHandler;
                }
                
                if (ActionObject != null)
                {
                    // Clearing both callbacks keeps a later tap or trigger on the object from
                    // completing this step again.
                    ActionObject.GetComponent<TappedObject>().tapAction = null;
                    ActionObject.GetComponent<TriggerObject>().triggedAction = null;
                }
                break;
                
            default: return;
        }
        
        CollideEvent -= collideHandler;
    }

    private void showAdvice() 
    {
        string adviceAnimation = string.Empty;
        float delay = 0f;

        // SwipeHorizontal, SwipeVertical and None reach the default case and return, so they show
        // no label or pointer.
        switch (AdType) {
            case AdviceType.SwipeDown: 
                adviceAnimation = "SlideDown";
                break;
                
            case AdviceType.SwipeUp:
                adviceAnimation = "SlideUp";
                break;
                
            case AdviceType.SwipeLeft:
                adviceAnimation = "SlideLeft";
                delay = 0.2f;
                break;
                
            case AdviceType.SwipeRight:
                adviceAnimation = "SlideRight";
                delay = 0.2f;
                break;
                
            case AdviceType.Tap:
                adviceAnimation = "Tap";
                delay = 0.2f;
                break;

            case AdviceType.None:
            default: return;
        }

        _tutorialLabel.text = MonoSingleton<Localization>.Instance.GetValueByKey(LabelTextKey); 
        _tutorialLabel.gameObject.SetActive(true);

        TweenParms tp = new TweenParms();
            tp.Prop("localScale", new Vector3(1.2f, 1.2f, 1.2f));
            tp.Loops(-1, LoopType.Yoyo);
            tp.Ease(EaseType.EaseInOutSine);
            // The second argument is the tween's duration: 0 for the up and down swipes, and 0.2
            // for left, right and tap.
            HOTween.To(_tutorialLabel.transform, delay, tp);

        if (AdType == AdviceType.Tap && ActionObject != null) {

            Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            // The viewport point is mapped to a 768 by 1024 space centred on zero: viewport (0.75,
            // 0.5) doubles to (1.5, 1.0), which gives x = 0.5 * 0.5 * 768 = 192 and y = 0.
            Vector2 p = cam.WorldToViewportPoint(ActionObject.position);
            Vector2 coord = p*2f;
            coord.x = (coord.x-1f)*0.5f*768f;
            coord.y = (coord.y-1f)*0.5f*1024f;
            GameFacade.Instance.View.HUDView.PointerHand.transform.localPosition = coord;
        }
        else if (Type == TutorialType.Fly) {
            // A Fly step without an action object puts the pointer at a fixed world position
            // instead of the centre.
            _tutorialPointer.transform.position = new Vector2(4.5f, 0.6f);
        }
        else {
            _tutorialPointer.transform.localPosition = Vector2.zero;
        }

        _tutorialPointer.SetActive(true);
        
        Animation animation = _tutorialPointer.GetComponent<Animation>();
        // Making the advice clip the default keeps automatic playback on the same clip as the
        // explicit Play.
        animation.clip = animation[adviceAnimation].clip;
        animation.playAutomatically = true;        
        animation.Play(adviceAnimation);        
    }
    
    private void hideAdvice() {
        // A step with AdType None never showed a hint, so it has nothing to remove.
        if (AdType == AdviceType.None) return;

        HOTween.Kill(_tutorialLabel.transform);
        // Killing the tween leaves the label partly scaled, so its scale is restored to 1.
        _tutorialLabel.transform.localScale = new Vector3(1f, 1f, 1f);
        
        Animation animation = _tutorialPointer.GetComponent<Animation>();
        animation.playAutomatically = false;        
        animation.Stop();

        GameFacade.Instance.View.HUDView.PointerHand.SetActive(false);

        _tutorialLabel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// A collision removes the hint and the hooks without resuming the player, who stays held by
    /// IsBack.
    /// </summary>
    private void collideHandler() {
        hideAdvice();
        unsubscribeFromAction();
    }
    
    private void completeHandler() {
        // A stopped player is resumed to match the gesture: a jump or a slide at initial speed for
        // up or down, and Run for the other gestures.
        if (DoStopPlayer) {
            switch (AdType) {
                case AdviceType.SwipeUp:
                    _player.View.PlayerSplineAnimator.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED;
                    _player.View.Animator.PlayAnimation(PlayerAnimation.Jump, false);
                    break;
                    
                case AdviceType.SwipeDown:
                    _player.View.PlayerSplineAnimator.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED;
                    _player.View.Animator.PlayAnimation(PlayerAnimation.Slide, true);
                    break;
                    
                case AdviceType.Tap:
                case AdviceType.SwipeLeft:
                case AdviceType.SwipeRight:
                case AdviceType.SwipeHorizontal:
                case AdviceType.SwipeVertical:
                    _player.Run();
                    break;
                    
                case AdviceType.None:
                default: return;
            }
        }
        
        hideAdvice();
        unsubscribeFromAction();

        // After the step completes, input goes back to the constraints set on this step.
        CommonFacade.Instance.View.InputController.ApplyInputModel(InputState);
    }
}
}
