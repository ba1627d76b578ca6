/*
 * Teaches the jump: depending on mode, the runner is stopped and shown a swipe-up hint, shown the
 * hint while running, or the lesson completes at once. A swipe up calls CompleteTrigger, which
 * hides the hint, runs the optional follow-up IAction from setTutorialState and detaches handlers;
 * in the stopping mode it also restores initial speed and plays the jump animation. A collision
 * reported by TutorialManager hides the hint and detaches without the follow-up. While
 * TutorialManager.isBack is set, Update holds the player at the saved passedTime and ActionLogic
 * only hides the hint.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.UI.Game;
using BloomixQuest.Constants;

namespace BloomixQuest.Game.Actions.Tutorial
{
	public class ActionTutorialJump : MonoBehaviour, IAction
	{
       
        public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;
        private TextMesh _label;
        
        
        public string lableText;
       
        /// <summary>
        /// Any component may be assigned; Start casts it to IAction and logs an error if it does
        /// not implement it, leaving tutorialStateAction null so the follow-up is skipped.
        /// </summary>
        [SerializeField] 
        private Component setTutorialState;
        private IAction tutorialStateAction;
        private PlayerController _player;
        
        private CampaignHUDController _hudController;
        
        
        
        /// <summary>
        /// Runs before Start, so the HUD controller is found, once, by scene search before Start
        /// reads the label from it; the player is read again on each enable.
        /// </summary>
        private void OnEnable()
        {
            if (_hudController == null)
            {
                _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
            }
            
            _player = CommonFacade.Instance.View.PlayerController;
        }
		
		private void Start ()
		{
			if (setTutorialState != null)
			{
				tutorialStateAction = setTutorialState as IAction;
				
				if (tutorialStateAction == null)
				{
					Debug.LogError ("ActionTutorialJump::Start Error tutorialStateAction is Null " + (name));
				}
			}
			
			_label = _hudController.View.PanelGameTutorial.View.TipLabel as TextMesh;
		}

        void Update()
        {
            // Rewinds the spline animator every frame to the time saved by
            // ActionTutorialSavePlayerPosition and keeps it stopped until isBack is cleared.
            if (TutorialManager.Instance.isBack)
            {
                _player.View.PlayerSplineAnimator.passedTime = TutorialManager.Instance._passedTimeTrigger;
                _player.View.PlayerSplineAnimator.Speed = 0f;
            }
        }


		public void ActionLogic ()
		{
			
             if (TutorialManager.Instance.isBack)
            {
                HideAction();
                return;
            }
			ApplyMode ();
		}

		private void ApplyMode ()
		{
			_label.text = Localization.Instance.GetValueByKey (lableText);
			if (mode == TutorialMode.StopedTimeAndShowHelp)
			{
				_player.View.Animator.ResetTrigger("StartRunTrigger");
				_player.View.PlayerSplineAnimator.Speed = 0;
				_player.View.Animator.PlayAnimation(PlayerAnimation.Idle,false);
				SubscribeForActivationAction ();
				ShowAction ();
			}

			// No hint or subscription in this mode; CompleteTrigger only runs the follow-up
			// action, if any.
			if (mode == TutorialMode.CompleteOnLogicCall)
			{
				CompleteTrigger ();
			}

			if (mode == TutorialMode.ShowHelp)
			{
				SubscribeForActivationAction ();
				ShowAction ();
			}
			
		}

		private void SubscribeForActivationAction ()
		{
			// Only SwipeUp is set in the state passed to the tutorial input model.
			TutorialManager.Instance.ApplyInputModel (new TutorialState () { SwipeUp = true});
			TutorialManager.Instance.isPuzzle = false;
			
			// Each call adds another handler, so calling ApplyMode again before completion would
			// make one swipe run CompleteTrigger twice.
			CommonFacade.Instance.View.InputController.OnSwipeUp += CompleteTrigger;
            TutorialManager.Instance.CollideEvent += CollideHandler;
		}

		private void UnSubscribeFromSwipe ()
		{
			CommonFacade.Instance.View.InputController.OnSwipeUp -= CompleteTrigger;
            TutorialManager.Instance.CollideEvent -= CollideHandler;
		}

		public void CompleteTrigger ()
		{
			if (mode == TutorialMode.CompleteOnLogicCall && tutorialStateAction != null)
			{
				tutorialStateAction.ActionLogic ();
			}

			if (mode == TutorialMode.ShowHelp)
			{
				HideAction ();
				if (tutorialStateAction != null)
				{
					tutorialStateAction.ActionLogic ();
				}
				UnSubscribeFromSwipe ();
				
			}

			if (mode == TutorialMode.StopedTimeAndShowHelp)
			{
				HideAction ();
				if (tutorialStateAction != null)
				{
					tutorialStateAction.ActionLogic ();
				}
				UnSubscribeFromSwipe ();
				// Restores the speed zeroed in ApplyMode, then plays the jump for the swipe that
				// completed the lesson.
				_player.View.PlayerSplineAnimator.Speed = PlayerParams.PLAYER_INITIAL_SPEED;
				_player.View.Animator.PlayAnimation(PlayerAnimation.Jump,false);
			}
		}



		private void ShowAction ()
		{
			_label.gameObject.SetActive (true);
			
			var itemsParams = new TweenParms ().Prop ("localScale", new Vector3 (1.2f, 1.2f, 1.2f))
				.Loops (-1, LoopType.Yoyo)
				.Ease (EaseType.EaseInOutQuad);

			HOTween.To (_hudController.View.PanelGameTutorial.View.TipLabel.transform, 0f, itemsParams);
			
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				// The hand is centred on its parent before the SlideUp clip plays.
				_hudController.View.PanelGameTutorial.View.PointerHand.transform.localPosition = Vector2.zero;
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideUp"].clip;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = true;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Play ("SlideUp");
			}
		}

		private void HideAction ()
		{
			HOTween.Kill (_hudController.View.PanelGameTutorial.View.TipLabel.transform);
			_hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = new Vector3(1,1,1);
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideUp"].speed = 1;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = false;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Stop ();
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive (false);
			}
			_label.gameObject.SetActive (false);
		}

        /// <summary>
        /// On a collision reported by TutorialManager, removes the hint and handlers but neither
        /// runs the follow-up action nor restores speed.
        /// </summary>
        private void CollideHandler()
        {
            HideAction();
            UnSubscribeFromSwipe();
        }
	}
		
}
