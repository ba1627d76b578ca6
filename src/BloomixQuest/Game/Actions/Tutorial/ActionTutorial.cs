/*
 * Drives one tutorial step placed in a level, which runs when the player enters its trigger or the
 * action is called. Depending on its type, a step records a checkpoint, applies or lifts input
 * constraints, or stops the player, shows a hint label and animated pointer, and waits for the
 * matching swipe or tap. The completion handler resumes the player, hides the hint, drops its
 * subscriptions and applies the step's input state. OnCollide starts a rollback that holds the
 * player at the last checkpoint time and cancels pending hints until a checkpoint step runs again.
 */
using System;
using CytaVan.Core;
using BloomixQuest.Pathes;
using BloomixQuest.UI.Game;
using Holoville.HOTween;
using UnityEngine;

namespace BloomixQuest.Game.Actions.Tutorial
{
    public class ActionTutorial : MonoBehaviour, IAction
    {
        /// <summary>
        /// Selects the branch in actionByType; every type except Checkpoint, SetInputConstrains and
        /// DisableTutorial runs the hint branch.
        /// </summary>
        public TutorialType Type;
        /// <summary>
        /// Chooses which input event completes the step and which hint animation plays; None gives
        /// no hint and no subscription.
        /// </summary>
        public AdviceType AdType = AdviceType.None;
        /// <summary>
        /// Applied when a checkpoint or SetInputConstrains step runs, and again after a hint step
        /// completes.
        /// </summary>
        public InputConstrains InputState = new InputConstrains(false);
        public string LabelTextKey;
        public bool DoStopPlayer;
        /// <summary>
        /// For tap hints the object must carry TappedObject and TriggerObject components; their
        /// callbacks are pointed at this step, and the pointer hand is placed over the object.
        /// </summary>
        public Transform ActionObject;
        public bool IsCollideFail;
        private TappedObject _tappedObject;
        private TriggerObject _triggerObject;
        /// <summary>
        /// Shared references are static and filled by the first instance's Awake in each loaded level, so all steps
        /// use the same HUD, player and label.
        /// </summary>
        private static PlayerController _player;
        private static TextMesh _tutorialLabel;
        private static GameObject _tutorialPointer;
        private static BloomixQuest.UI.Game.CampaignHUDController _hudController;
        /// <summary>
        /// HUD collide speed taken at init; DisableTutorial steps restore it after enableTutorial
        /// has set it to zero.
        /// </summary>
        private static float _reservedCollideSpeed;

        public static ActionTutorial CurrentTutorial = null;
        /// <summary>
        /// Set by OnCollide and cleared only by a Checkpoint step; while it is set, Update freezes
        /// the player and other steps only hide their hints.
        /// </summary>
        public static bool IsBack;
        /// <summary>
        /// Spline time at the last checkpoint, where Update holds the player during a rollback.
        /// </summary>
        public static float PassedTimeTrigger;
        public static Vector3 PositionRollBack;
        public static Quaternion RotateTrigger;
        public static Action CollideEvent;

        private static bool _isInited = false;
        /// <summary>
        /// Looks up the HUD, player, tip label and pointer once and caches them statically;
        /// FindObjectOfType needs a GameController to be loaded before the first step wakes.
        /// </summary>
        private static void init()
        {
            _isInited = true;
            
            // hudController
            _hudController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController;
            _reservedCollideSpeed = _hudController.CollideSpeed;
            
            // player
            _player = CommonFacade.Instance.View.PlayerController;
                
            // label TutorialText
            _tutorialLabel = _hudController.View.PanelGameTutorial.View.TipLabel;
                
            // _pointer
            _tutorialPointer = _hudController.View.PanelGameTutorial.View.PointerHand;
        }
        
        /// <summary>
        /// Starts a rollback: sets the flag, puts the player on track 1 and notifies every step
        /// subscribed through subscribeForAction, each of which hides its hint and unsubscribes.
        /// </summary>
        public static void OnCollide()
        {
            IsBack = true;
            _player.SetDirectTrack(1);
            if (CollideEvent != null)
            {
                CollideEvent();
            }
        }

        private void Awake ()
        {
            // The null test catches a HUD destroyed along with a previous level, since destroyed
            // Unity objects compare equal to null, so the statics are refilled.
            if (!_isInited || _hudController == null)
            {
                init();
            }
            
            this.initByType();
        }

        private void Update()
        {
            // Every instance runs this while the flag is set, each writing the same checkpoint
            // time and zero speed.
            if (IsBack)
            {
                _player.View.PlayerSplineAnimator.passedTime = PassedTimeTrigger;
                _player.View.PlayerSplineAnimator.Speed = 0.0F;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // CompareTo returns 0 only for equal strings, so anything not tagged as the player is
            // ignored.
            if (other.gameObject.tag.CompareTo(BloomixQuest.Constants.GameConstants.playerTag) != 0)
            {
                return;
            }
            this.ActionLogic();
        }

        public void ActionLogic()
        {
            // During a rollback only a Checkpoint step proceeds, and it clears the flag; other
            // steps just hide their own hint.
            if (IsBack && Type != TutorialType.Checkpoint)
            {
                this.hideAdvice();
            }
            else
            {
                actionByType();
            }
        }

        private void enableTutorial()
        {
            _hudController.CollideSpeed = 0;
        }

        private void disableTutorial()
        {
            _hudController.CollideSpeed = _reservedCollideSpeed;
        }

        private void initByType()
        {
        }

        private void actionByType()
        {
            // Collide speed is zeroed for every step type, including DisableTutorial, which then
            // restores it.
            enableTutorial();
            
            switch(Type)
            {
                case TutorialType.Checkpoint:
                {
                    // Records the player's position on the spline, its spline time and its facing,
                    // so a rollback has a point to return to.
                    PositionRollBack = _player.View.PlayerSplineAnimator.currentSpline.GetPositionOnSpline(_player.View.PlayerSplineAnimator.passedTime);
                    PassedTimeTrigger = _player.View.PlayerSplineAnimator.passedTime;
                    RotateTrigger = _player.View.PlayerSplineAnimator.gameObject.transform.rotation;
                    
                    _player.View.Animator.ResetTrigger("StartRunTrigger");
                    // Ends any rollback and makes the player vulnerable again.
                    IsBack = false;
                    _player.Model.IsInvulnerable = false;
                    CommonFacade.Instance.View.InputController.ApplyInputModel(InputState);
                    break;
                }
                case TutorialType.SetInputConstrains:
                {
                    CommonFacade.Instance.View.InputController.ApplyInputModel(InputState);
                    break;
                }
                case TutorialType.DisableTutorial:
                {
                    CommonFacade.Instance.View.InputController.ApplyInputModel(new InputConstrains(true));
                    disableTutorial();
                    break;
                }
                case TutorialType.Jump:
                case TutorialType.Slide:
                case TutorialType.GoLeft:
                case TutorialType.GoRight:
                case TutorialType.TapOnScreen:
                case TutorialType.TapOnObject:
                case TutorialType.Fly:
                case TutorialType.Custom:
                // The named types share the default branch, so any type not handled above,
                // including unknown values, shows a hint.
                default:
                {
                    CurrentTutorial = this;
                    
                    if (DoStopPlayer)
                    {
                        _player.View.Animator.ResetTrigger("StartRunTrigger");
                        _player.View.PlayerSplineAnimator.Speed = 0.0F;
                        _player.View.Animator.PlayAnimation(PlayerAnimation.Idle, false);
                    }
                    
                    subscribeForAction();
                    this.showAdvice();
                    // Narrows input to the advised gesture until completeHandler applies
                    // InputState.
                    CommonFacade.Instance.View.InputController.ApplyInputModel(new InputConstrains(AdType));
                    break;
                }
            }
        }

        private void subscribeForAction()
        {
            // None and any unlisted advice type return before collideHandler is added, so
            // OnCollide does not cancel such steps.
            switch (AdType)
            {
                case AdviceType.SwipeUp:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeUp += completeHandler;
                    break;
                }
                case AdviceType.SwipeDown:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeDown += completeHandler;
                    break;
                }
                case AdviceType.SwipeRight:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeRight += completeHandler;
                    break;
                }
                case AdviceType.SwipeLeft:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeLeft += completeHandler;
                    break;
                }
                case AdviceType.SwipeHorizontal:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeLeft += completeHandler;
                    CommonFacade.Instance.View.InputController.OnSwipeRight += completeHandler;
                    break;
                }
                 case AdviceType.SwipeVertical:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeUp += completeHandler;
                    CommonFacade.Instance.View.InputController.OnSwipeDown += completeHandler;
                    break;
                }
                case AdviceType.Tap:
                {
                        if (null != ActionObject)
                        {
                            // Assignment replaces any earlier callback on these components, so
                            // only the latest tap step on that object reacts.
                            ActionObject.GetComponent<TappedObject>().tapAction = completeHandler;
                            ActionObject.GetComponent<TriggerObject>().triggedAction = completeHandler;
                        }
                        else if (Type == TutorialType.Fly)
                        {
                            // Without an object, only Fly steps get a completion source; other tap
                            // steps wait on nothing but a collision.
                            _hudController.DoubleTap += completeHandler;
                        }
                    break;
                }
                default:
                {
                    return;
                }
            }

            // Added once per subscribe and removed by unsubscribeFromAction, so a completed or
            // cancelled step stops reacting to later collisions.
            CollideEvent += collideHandler;
        }
        
        private void unsubscribeFromAction()
        {
            switch (AdType)
            {
                case AdviceType.SwipeUp:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeUp -= completeHandler;
                    break;
                }
                case AdviceType.SwipeDown:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeDown -= completeHandler;
                    break;
                }
                case AdviceType.SwipeRight:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeRight -= completeHandler;
                    break;
                }
                case AdviceType.SwipeLeft:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeLeft -= completeHandler;
                    break;
                }
                case AdviceType.SwipeHorizontal:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeLeft -= completeHandler;
                    CommonFacade.Instance.View.InputController.OnSwipeRight -= completeHandler;
                    break;
                }
                case AdviceType.SwipeVertical:
                {
                    CommonFacade.Instance.View.InputController.OnSwipeUp -= completeHandler;
                    CommonFacade.Instance.View.InputController.OnSwipeDown -= completeHandler;
                    break;
                }
                case AdviceType.Tap:
                {
                    // DoubleTap is added in subscribeForAction only without an action object;
                    // removing an absent delegate does nothing.
                    if (Type == TutorialType.Fly)
                    {
                        _hudController.DoubleTap -= completeHandler;
                    } 
                    
                    if (null != ActionObject)
                    {
                        // Setting null clears whatever callback is present, including one set by
                        // another step.
                        ActionObject.GetComponent<TappedObject>().tapAction = null;
                        ActionObject.GetComponent<TriggerObject>().triggedAction = null;
                    }
                    break;
                }
                default:
                {
                    return;
                }
            }
            
            CollideEvent -= collideHandler;
        }

        private void showAdvice()
        {
            string animationName = string.Empty;
            float loopDelay = 0.0F;
            // SwipeHorizontal, SwipeVertical and None return here, so those steps get no label or
            // pointer.
            switch (AdType)
            {
                case AdviceType.SwipeDown:
                {
                    animationName = "SlideDown";
                    break;
                }
                case AdviceType.SwipeUp:
                {
                    animationName = "SlideUp";
                    break;
                }
                case AdviceType.SwipeLeft:
                {
                    animationName = "SlideLeft";
                    loopDelay = 0.2F;
                    break;
                }
                case AdviceType.SwipeRight:
                {
                    animationName = "SlideRight";
                    loopDelay = 0.2F;
                    break;
                }
                case AdviceType.Tap:
                {
                    animationName = "Tap";
                    loopDelay = 0.2F;
                    break;
                }
                default:
                {
                    return;
                }
            }
            
            _tutorialLabel.text = ((Localization)DonDestroyMonoSingleton<Localization>.Instance).GetValueByKey(LabelTextKey);
            _tutorialLabel.gameObject.SetActive(true);
                
            TweenParms parms = new TweenParms();
            parms.Prop("localScale", new Vector3(1.2F, 1.2F, 1.2F));
            // Loops -1 repeats forever, yoyoing the label between its current scale and 1.2 until
            // hideAdvice kills the tween; loopDelay is passed as the duration of each loop, which
            // is zero for the up and down swipes.
            parms.Loops(-1, LoopType.Yoyo);
            parms.Ease(EaseType.EaseInOutQuad);
            
            HOTween.To(_tutorialLabel.transform, loopDelay, parms);

            if (AdType == AdviceType.Tap && ActionObject != null)
            {
                // Maps the object from the main camera's viewport into the tk2d camera at half its
                // far clip distance, then adds a fixed offset, so the pointer hand appears over
                // the object on screen.
                Camera overCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
                Vector2 viewPortPos = overCam.WorldToViewportPoint(ActionObject.position);
                Camera tkCam = GameObject.FindObjectOfType<tk2dCamera>().GetComponent<Camera>();
                Vector3 pos = tkCam.ViewportToWorldPoint(new Vector3(viewPortPos.x, viewPortPos.y, tkCam.farClipPlane / 2));
                _hudController.View.PanelGameTutorial.View.PointerHand.transform.position = pos + BloomixQuest.Game.Tutorial.TutorialManager.HelperHandOffset;
            }
            else
            {
                if (Type == TutorialType.Fly)
                {
                    // Fly steps put the pointer at a fixed world position; other steps centre it
                    // on its parent.
                    _tutorialPointer.transform.position = new Vector2(4.5F, 0.6F);
                }
                else
                {
                    _tutorialPointer.transform.localPosition = Vector2.zero;
                }
            }
            _tutorialPointer.SetActive(true);

            Animation pointerAnim = _tutorialPointer.GetComponent<Animation>();
                
            pointerAnim.clip = pointerAnim[animationName].clip;
            pointerAnim.playAutomatically = true;
            pointerAnim.Play(animationName);
        }

        private void hideAdvice()
        {
            // None never showed a hint, so there is nothing to stop.
            if (AdType == AdviceType.None)
            {
                return;
            }
            
            // Killing the tween leaves the label at an intermediate scale, so the scale is reset
            // to 1 explicitly.
            HOTween.Kill(_tutorialLabel.transform);
            _tutorialLabel.transform.localScale = new Vector3(1F, 1F, 1F);
            Animation pointerAnim = _tutorialPointer.GetComponent<Animation>();
            pointerAnim.playAutomatically = false;
            pointerAnim.Stop();
            _hudController.View.PanelGameTutorial.View.PointerHand.SetActive(false);
            _tutorialLabel.gameObject.SetActive(false);
        }
        
        private void collideHandler()
        {
            this.hideAdvice();
            this.unsubscribeFromAction();
        }

        /// <summary>
        /// A stopped player resumes with an action matching the gesture: a jump or slide at speed 9
        /// for up and down swipes, and a run for the others.
        /// </summary>
        private void completeHandler()
        {
            if (DoStopPlayer)
            {
                switch (AdType)
                {
                    case AdviceType.SwipeUp:
                        _player.View.PlayerSplineAnimator.Speed = 9F;
                        _player.View.Animator.PlayAnimation(PlayerAnimation.Jump, false);
                        break;
                    case AdviceType.SwipeDown:
                        _player.View.PlayerSplineAnimator.Speed = 9F;
                        _player.View.Animator.PlayAnimation(PlayerAnimation.Slide, true);
                        break;
                    case AdviceType.SwipeLeft:
                    case AdviceType.SwipeRight:
                    case AdviceType.SwipeHorizontal:
                    case AdviceType.SwipeVertical:
                    case AdviceType.Tap:
                        _player.Run();
                        break;
                    default:
                        return;
                }
            }
            
            this.hideAdvice();
            this.unsubscribeFromAction();
            // Restores this step's input state, lifting the narrowing applied when the hint
            // appeared.
            CommonFacade.Instance.View.InputController.ApplyInputModel(InputState);
        }
    }
}
