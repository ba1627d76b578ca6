/*
 * Entering a right swipe during flight keeps IsFlight true and fires the camera's "right" trigger.
 */
using UnityEngine;

public class SwipeRightFlightBehaviour : StateMachineBehaviour 
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Animators without a PlayerAnimatorController are ignored.
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}
		var playerModel = animator.GetComponent<PlayerAnimatorController> ().Controller.Model;
		playerModel.IsFlight = true;
		Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
		cameraAnimator.SetTrigger ("right");

	}
}
