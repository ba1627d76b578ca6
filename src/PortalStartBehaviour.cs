using UnityEngine;

/// <summary>
/// Entering a portal cancels any slide and treats the player as colliding, not running.
/// </summary>
public class PortalStartBehaviour : StateMachineBehaviour 
{
	// OnStateEnter is called when entering a state and passing all parameters in this state to our game logic:
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}
		PlayerAnimatorController playerAnimatorController = animator.GetComponent<PlayerAnimatorController> ();
		var playerModel = playerAnimatorController.Controller.Model;
		playerModel.IsSlide = false;
		playerAnimatorController.PlayAnimation (PlayerAnimation.Slide, false);
		// The slide trigger is reset so that a slide queued earlier does not fire after the
		// portal.
		playerAnimatorController.ResetTrigger ("SlipTrigger");

		var cameraController = CommonFacade.Instance.View.CameraController;

		cameraController.View.CameraAnimator.SetTrigger ("slipEnd");
		cameraController.TurnWindEffect (false);
		playerModel.IsRun = false;
		playerModel.IsCollide = true;
	}
}
