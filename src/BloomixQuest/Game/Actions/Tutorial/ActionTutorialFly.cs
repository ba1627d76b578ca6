/*
 * Pauses the runner for a flight lesson and waits for a double tap on the HUD. ActionLogic writes
 * the localized tip, sets spline speed to zero with the idle pose, raises isFly, and shows a
 * pulsing tip plus a tapping hand placed at tapPosition. The DoubleTap handler, CompleteTrigger,
 * hides that help and detaches itself; it does not restart the player. Start must have run before
 * ActionLogic, since it caches the HUD controller and the label.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.UI.Game;


namespace BloomixQuest.Game.Actions.Tutorial
{
	public class ActionTutorialFly : MonoBehaviour, IAction
	{
		private TextMesh _label;
		[SerializeField] private string lableText;
		[SerializeField] private Transform tapPosition;
		private CampaignHUDController _hudController;
		
		private void Start ()
		{
			_hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
			// TipLabel is cast with as; if it is not a TextMesh, _label is null and ApplyMode
			// throws on its first use.
			_label = _hudController.View.PanelGameTutorial.View.TipLabel as TextMesh;
		}

		public void ActionLogic ()
		{
			ApplyMode ();
		}

		private void ApplyMode ()
		{
			_label.text = Localization.Instance.GetValueByKey (lableText);
			CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.Speed = 0;
			
			// Clearing the trigger keeps a transition waiting on it from firing after the idle
			// animation starts.
			CommonFacade.Instance.View.PlayerController.View.Animator.ResetTrigger("StartRunTrigger");
			CommonFacade.Instance.View.PlayerController.View.Animator.PlayAnimation (PlayerAnimation.Idle, false);
			
			SubscribeForActivationAction ();
			ShowAction ();
		}

		private void SubscribeForActivationAction ()
		{
			// The TutorialState initializer sets no flags here; isFly marks the flight lesson.
			TutorialManager.Instance.ApplyInputModel (new TutorialState ());
			TutorialManager.Instance.isPuzzle = false;
			TutorialManager.Instance.isFly =true;
			
			_hudController.DoubleTap += CompleteTrigger;
		}

		private void UnSubscribeFromSwipe ()
		{
			// Removing a handler that is not attached leaves a C# event unchanged, so of these
			// removals only DoubleTap undoes what SubscribeForActivationAction added.
			CommonFacade.Instance.View.InputController.OnSwipeUp -= CompleteTrigger;
			CommonFacade.Instance.View.InputController.OnSwipeDown -= CompleteTrigger;
			CommonFacade.Instance.View.InputController.OnSwipeRight -= CompleteTrigger;
			CommonFacade.Instance.View.InputController.OnSwipeLeft -= CompleteTrigger;
			_hudController.DoubleTap -= CompleteTrigger;
		}

		public void CompleteTrigger ()
		{
			HideAction ();
			UnSubscribeFromSwipe();
		}


		private void ShowAction ()
		{
			_label.gameObject.SetActive (true);
			
			// Scales the tip to 1.2 and back with no end (-1 loops, Yoyo), 0.2 s per leg, so
			// HideAction must kill it.
			var itemsParams = new TweenParms ().Prop ("localScale", new Vector3 (1.2f, 1.2f, 1.2f))
				.Loops (-1, LoopType.Yoyo)
				.Ease (EaseType.EaseInOutQuad);

			HOTween.To (_hudController.View.PanelGameTutorial.View.TipLabel.transform, 0.2f, itemsParams);
			
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				_hudController.View.PanelGameTutorial.View.PointerHand.transform.position = tapPosition.position;
				_hudController.View.PanelGameTutorial.View.PointerHand.transform.rotation = tapPosition.rotation;
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["Tap"].clip;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = true;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Play ("Tap");
			}
			
		}

		private void HideAction ()
		{
			HOTween.Kill (_hudController.View.PanelGameTutorial.View.TipLabel.transform);
			// Also kills any tween running on the flight button's transform.
			HOTween.Kill (_hudController.View.PanelInGame.View.FlightBtn.transform);
			// Killing the loop leaves the scale wherever it stopped, so it is set back to 1.
			_hudController.View.PanelGameTutorial.View.TipLabel.transform.localScale = new Vector3(1,1,1);
			_label.gameObject.SetActive (false);
	
			if ( _hudController.View.PanelGameTutorial.View.PointerHand!= null)
			{
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ()["Tap"].speed = 1;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().playAutomatically = true;
				_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation> ().Stop ();
				_hudController.View.PanelGameTutorial.View.PointerHand.transform.localEulerAngles = Vector3.zero;
				_hudController.View.PanelGameTutorial.View.PointerHand.SetActive (false);
			}
		}
	}
}
