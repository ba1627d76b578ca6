/*
 * Records a rollback point in TutorialManager: the player's position on the current spline at its
 * passedTime, that passedTime and its rotation, then clears isBack.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Game.Actions
{
	public class ActionTutorialSavePlayerPosition : MonoBehaviour, IAction
	{
				
		public void ActionLogic ()
		{
			
			SavePosition ();
		}

        private void SavePosition()
        {
            var _player = CommonFacade.Instance.View.PlayerController;

            TutorialManager.Instance.positionRollBack = _player.View.PlayerSplineAnimator.currentSpline.GetPositionOnSpline( _player.View.PlayerSplineAnimator.passedTime);
            // While isBack is true, the tutorial actions' Update reads this value to hold the
            // player at this point.
            TutorialManager.Instance._passedTimeTrigger = _player.View.PlayerSplineAnimator.passedTime;
            TutorialManager.Instance.rotateTrigger = _player.View.PlayerSplineAnimator.gameObject.transform.rotation;
            TutorialManager.Instance.isBack= false;
        }
	}
}
