/*
 * Teaches the left swipe with the same three-mode flow as the jump and slide lessons, listening to
 * OnSwipeLeft with only SwipeLeft set in the tutorial input model. On completion in the stopping
 * mode it calls PlayerController.Run instead of setting speed and animation itself. The hint
 * pulses at 0.2 s per leg and uses the SlideLeft hand clip, whose time is also rewound when
 * hidden. Collisions reported by TutorialManager drop the hint and handlers; a set isBack pins the
 * player and makes ActionLogic only hide the hint.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Game.Actions.Tutorial
{
	public class ActionTutorialSwipeLeft : MonoBehaviour, IAction
	{
        /// <summary>
        /// StopedTimeAndShowHelp stops the runner until the swipe; ShowHelp shows the hint while
        /// running; CompleteOnLogicCall completes on ActionLogic without a hint.
        /// </summary>
        public TutorialMode mode = TutorialMode.StopedTimeAndShowHelp;
		private TextMesh _label;
		
		public string lableText;
        /// <summary>
        /// Optional follow-up run on completion; it must implement IAction, or Start logs an error
        /// and drops it.
        /// </summary>
        [SerializeField] 
        private Component setTutorialState;
        private IAction tutorialStateAction;
        private PlayerController _player;
         
        private CampaignHUDController _hudController;
        
        /// <summary>
        /// Runs before Start each time the object is enabled; the HUD lookup happens only while
        /// _hudController is unset.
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
					MonoLog.LogError(MonoLog.Channel.Exception, "ActionTutorialSwipeLeft::Start Error tutorialStateAction is Null " + (name));
				}
			}
			
			_label = _hudController.View.PanelGameTutorial.View.TipLabel as TextMesh;
		}
		
		
        /// <summary>
        /// Pins passedTime to the saved trigger time with speed 0 every frame while
        /// TutorialManager.isBack is true.
        /// </summary>
        void Update()
        {
            if (TutorialManager.Instance.isBack)
            {
                _player.View.PlayerSplineAnimator.passedTime = TutorialManager.Instance._passedTimeTrigger;
                _player.View.PlayerSplineAnimator.Speed = 0f;
            }
        }
		public void ActionLogic ()
		{
			 // A rollback hides the hint but leaves any swipe and collision handlers attached.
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
				// Clearing the trigger keeps a pending transition from replacing the idle
				// animation that follows.
				_player.View.Animator.ResetTrigger("StartRunTrigger");
				_player.View.PlayerSplineAnimator.Speed = 0;
				_player.View.Animator.PlayAnimation(PlayerAnimation.Idle,false);
				SubscribeForActivationAction ();
				ShowAction ();
			}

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
			TutorialManager.Instance.ApplyInputModel (new TutorialState () { SwipeLeft = true});
			TutorialManager.Instance.isPuzzle = false;
			
			// Attached again on each ApplyMode, so repeat calls before completion stack handlers.
			CommonFacade.Instance.View.InputController.OnSwipeLeft += CompleteTrigger;
            TutorialManager.Instance.CollideEvent += CollideHandler;
		}

		private void UnSubscribeFromSwipe ()
		{
			CommonFacade.Instance.View.InputController.OnSwipeLeft -= CompleteTrigger;
            TutorialManager.Instance.CollideEvent -= CollideHandler;
		}

		public void CompleteTrigger ()
		{
			// In CompleteOnLogicCall nothing is hidden or detached, as ApplyMode showed and
			// attached nothing in that mode.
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
				// Run restarts the player that ApplyMode stopped.
				_player.Run ();
			}
		}



		private void ShowAction ()
		{
			_label.gameObject.SetActive (true);
			
			// Pulses the tip between its current scale and 1.2 with no end; only HOTween.Kill in
			// HideAction ends it.
			var itemsParams = new TweenParms ().Prop ("localScale", new Vector3 (1.2f, 1.2f, 1.2f))
				.Loops (-1, LoopType.Yoyo)
				.Ease (EaseType.EaseInOutQuad);

			HOTween.To (_hudController.View.PanelGameTutorial.View.TipLabel.transform, 0.2f, itemsParams);
			
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				_hudController.View.PanelGameTutorial.View.PointerHand.transform.localPosition = Vector2.zero;
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideLeft"].clip;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = true;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Play ("SlideLeft");
			}
			
		}

		private void HideAction ()
		{
			HOTween.Kill (_hudController.View.PanelGameTutorial.View.TipLabel.transform);
			_hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = new Vector3(1,1,1);
			_label.gameObject.SetActive (false);
			
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideLeft"].speed = 1;
				// Rewinding time to 0 makes the next Play of SlideLeft start from its first frame.
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["SlideLeft"].time = 0;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = false;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Stop ();
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive (false);
			}
		
		}
		
        /// <summary>
        /// Removes the hint and handlers on a collision without running the follow-up or restarting
        /// the player.
        /// </summary>
        private void CollideHandler()
        {
            HideAction();
            UnSubscribeFromSwipe();
        }
	}
}
