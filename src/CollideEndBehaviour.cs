/*
 * Animator state hook that, on leaving its state, clears the player's collision flag and lifts the
 * swipe block, the pair to CollideStartBehaviour.
 */
using UnityEngine;
using BloomixQuest.App;


public class CollideEndBehaviour : StateMachineBehaviour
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
