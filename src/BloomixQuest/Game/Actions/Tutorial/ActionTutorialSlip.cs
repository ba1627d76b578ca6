/*
 * Teaches the slide with a swipe down, in one of three modes: stop the runner and show a hint,
 * show the hint while running, or complete as soon as ActionLogic runs. A swipe down calls
 * CompleteTrigger, which hides the pulsing label and the SlideDown hand, runs the optional IAction
 * in setTutorialState and drops its handlers; the stopping mode then restores initial speed and
 * plays the slide animation. A TutorialManager collision removes the hint without the follow-up.
 * While isBack is set, Update pins the player at the saved passedTime.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.UI.Game;
using BloomixQuest.Constants;

namespace BloomixQuest.Game.Actions.Tutorial
{
	public class ActionTutorialSlip : MonoBehaviour, IAction
	{
		[HideInInspector]
        public Quaternion rotateTrigger;
        public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;
		private TextMesh _label;
		
		public string lableText;
		/// <summary>
		/// Typed as Component so any script can be assigned; Start keeps it only if it implements
		/// IAction.
		/// </summary>
		[SerializeField] 
        private Component setTutorialState;
        private IAction tutorialStateAction;
		private PlayerController _player;
        private CampaignHUDController _hudController;
         
        
        /// <summary>
        /// Fills _hudController once, before Start needs it; if no GameController is in the scene,
        /// FindObjectOfType returns null and the View access throws.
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
					// A null tutorialStateAction makes CompleteTrigger skip the follow-up; the
					// lesson still completes.
					MonoLog.LogError(MonoLog.Channel.Exception, "ActionTutorialSlip::Start Error tutorialStateAction is Null " + (name));
				}
			}
			
			_label = _hudController.View.PanelGameTutorial.View.TipLabel as TextMesh;
		}
		
        void Update()
        {
            // Each frame during a rollback, resets passedTime to the saved trigger time with speed
            // 0, so the player stays at the point saved before the lesson.
            if (TutorialManager.Instance.isBack)
            {
                _player.View.PlayerSplineAnimator.passedTime = TutorialManager.Instance._passedTimeTrigger;
                _player.View.PlayerSplineAnimator.Speed = 0f;
            }
        }
		public void ActionLogic ()
		{
		
            // During a rollback only the hint is hidden; handlers already attached stay attached.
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

			// CompleteTrigger in this mode only runs the follow-up; no hint is shown and nothing
			// was subscribed.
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
			// Only SwipeDown is set in the state passed to ApplyInputModel; isPuzzle is cleared.
			TutorialManager.Instance.ApplyInputModel (new TutorialState () { SwipeDown = true});
			TutorialManager.Instance.isPuzzle = false;
			
			CommonFacade.Instance.View.InputController.OnSwipeDown += CompleteTrigger;
            TutorialManager.Instance.CollideEvent += CollideHandler;
		}

		private void UnSubscribeFromSwipe ()
		{
			CommonFacade.Instance.View.InputController.OnSwipeDown -= CompleteTrigger;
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
				// Restores the speed zeroed by ApplyMode, then starts the slide animation.
				_player.View.PlayerSplineAnimator.Speed = PlayerParams.PLAYER_INITIAL_SPEED;
				_player.View.Animator.PlayAnimation(PlayerAnimation.Slide, true);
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
				_hudController.View.PanelGameTutorial.View.PointerHand.transform.localPosition = Vector2.zero;
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
				// The Animation component must hold a SlideDown state; indexing a missing name
				// gives null and the .clip read throws.
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideDown"].clip;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = true;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Play ("SlideDown");
			}
			
		}

		private void HideAction ()
		{
			HOTween.Kill (_hudController.View.PanelGameTutorial.View.TipLabel.transform);
			_hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = new Vector3(1,1,1);
			_label.gameObject.SetActive (false);
			
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				// Resets the clip's speed and turns off playAutomatically before stopping, so the
				// hand does not start the clip by itself.
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideDown"].speed = 1;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = false;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Stop ();
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive (false);
			}
		
		}
        /// <summary>
        /// Unlike a swipe, a collision skips the follow-up action and, in the stopping mode, leaves
        /// speed at the zero set by ApplyMode.
        /// </summary>
        private void CollideHandler()
        {
            HideAction();
            UnSubscribeFromSwipe();
        }
	}
}
