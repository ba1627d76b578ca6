using UnityEngine;

/// <summary>
/// Sends the camera its idle trigger. It returns when CommonFacade has no instance yet.
/// </summary>
public class IdleBehaviour : StateMachineBehaviour
{
	// OnStateEnter is called when entering a state and passing all parameters in this state to our game logic:
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (CommonFacade.Instance == null)
		{
            return;
		}
		Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
		cameraAnimator.SetTrigger ("idle");
	}
}
