using UnityEngine;

/// <summary>
/// When the collision state is entered, stops the run flag, sets the collide flag and sends the
/// camera its collide trigger.
/// </summary>
public class CollideStartBehaviour : StateMachineBehaviour 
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
		playerModel.IsRun = false;
		playerModel.IsCollide = true;
		Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
		cameraAnimator.SetTrigger ("collide");
	}
}
