using UnityEngine;
using BloomixQuest.App;

/// <summary>
/// Sets the jump flag while the jump state is active, and pairs the camera's jumpBegin trigger on
/// enter with jumpEnd on exit.
/// </summary>
public class JumpBehaviour : StateMachineBehaviour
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
		playerModel.IsJump = true;
		
		Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
        cameraAnimator.SetTrigger ("jumpBegin");
		
	}

	// OnStateUpdate is called right after Animator.OnAnimatorMove(). Code that processes and affects root motion should implement this function
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		
	}

	// OnStateExit is called when exiting a state and passing all parameters in this state to our game logic:
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The flag is cleared on exit so the model does not stay in a jumping state after the
		// animation leaves this state.
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
            return;
		}
        PlayerAnimatorController playerAnimatorController = animator.GetComponent<PlayerAnimatorController> ();
		var playerModel = playerAnimatorController.Controller.Model;
		playerModel.IsJump = false;
		
		Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
        cameraAnimator.SetTrigger ("jumpEnd");

    }
}
