/*
 * Entering a left swipe while running sets IsRun back to true, after RunBehaviour's exit cleared
 * it, and fires the camera's "left" trigger.
 */
using UnityEngine;
using BloomixQuest.App;

public class SwipeLeftRunBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}
		var playerModel = animator.GetComponent<PlayerAnimatorController> ().Controller.Model;
		playerModel.IsRun = true;
		Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
		cameraAnimator.SetTrigger ("left");
	}

	/// <summary>
	/// Exit leaves IsRun set; the next state's hooks decide it.
	/// </summary>
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		
	}

}
