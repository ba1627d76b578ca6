/*
 * Entering a right swipe while running sets IsRun back to true, after RunBehaviour's exit cleared
 * it, and fires the camera's "right" trigger.
 */
using UnityEngine;
using BloomixQuest.App;

public class SwipeRightRunBehaviour : StateMachineBehaviour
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
		cameraAnimator.SetTrigger ("right");
    }

	/// <summary>
	/// Exit does nothing; IsRun stays true until another state's hook changes it.
	/// </summary>
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

	}
}
