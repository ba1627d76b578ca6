/*
 * Releases the player from a tutorial hold: clears a pending StartRunTrigger, ends the isBack
 * rollback that makes the tutorial actions' Update pin the player, drops invulnerability and
 * unblocks swipes.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Game.Actions
{
	public class ActionTutorialResetPlayer : MonoBehaviour, IAction
	{
				
		public void ActionLogic ()
		{
			
			ResetPlayer ();
		}

        private void ResetPlayer()
        {
            var _player = CommonFacade.Instance.View.PlayerController;

            _player.View.Animator.ResetTrigger("StartRunTrigger");
            TutorialManager.Instance.isBack= false;
            _player.Model.IsInvulnerable =false;

            CommonFacade.Instance.View.InputController.SwipeBlocked = false;
        }
	}
}
