/*
 * Applies a serialized tutorial state to the input controller when the action fires, turning each
 * allowed gesture into a cleared block flag.
 */
using UnityEngine;
using BloomixQuest.Game.Tutorial;

namespace BloomixQuest.Game.Actions.Tutorial
{
	public class ActionSetTutorialStates : MonoBehaviour, IAction
	{
		[SerializeField]
		private TutorialState newState;

		public void ActionLogic()
		{
			this.ApplyNewState();
		}

		private void ApplyNewState()
		{
			// Each flag is overwritten, so every call replaces all five blocks rather than adding
			// to the current ones.
			CommonFacade.Instance.View.InputController.SwipeDownBlocked 	= !this.newState.SwipeDown;
			CommonFacade.Instance.View.InputController.SwipeUpBlocked 		= !this.newState.SwipeUp;
			CommonFacade.Instance.View.InputController.SwipeLeftBlocked 	= !this.newState.SwipeLeft;
			CommonFacade.Instance.View.InputController.SwipeRightBlocked 	= !this.newState.SwipeRight;
			CommonFacade.Instance.View.InputController.TapBlocked 			= !this.newState.TapBlocked;
		}
	}
}
