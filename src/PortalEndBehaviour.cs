/*
 * On leaving the portal state, clears the IsCollide flag that PortalStartBehaviour set on entry
 * and lifts the swipe block.
 */
using UnityEngine;
using BloomixQuest.App;


public class PortalEndBehaviour : StateMachineBehaviour
{

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Animators without a PlayerAnimatorController are ignored.
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}

		BloomixQuest.Game.PlayerController playerController = animator.GetComponent<PlayerAnimatorController> ().Controller;
		var playerModel = playerController.Model;
		playerModel.IsCollide = false;
		CommonFacade.Instance.View.InputController.SwipeBlocked = false;		
	}
}
