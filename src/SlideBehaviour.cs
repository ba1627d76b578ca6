/*
 * Animator state hook for sliding. Entry sets IsSlide, fires the camera trigger "slipBegin" and
 * turns on wind. Exit reverses all three and also switches the Slide animation off.
 * PortalStartBehaviour runs the same cleanup when a portal cuts a slide short.
 */
using UnityEngine;
using BloomixQuest.App;

public class SlideBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerAnimatorController>() == null)
        {
            return;
        }
        BloomixQuest.Game.PlayerController player = animator.GetComponent<PlayerAnimatorController>().Controller;
        player.Model.IsSlide = true;
        var cameraController = CommonFacade.Instance.View.CameraController;
        cameraController.View.CameraAnimator.SetTrigger ("slipBegin");
        cameraController.TurnWindEffect (true);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (animator.GetComponent<PlayerAnimatorController>() == null)
        {
            return;
        }
        BloomixQuest.Game.PlayerController player = animator.GetComponent<PlayerAnimatorController>().Controller;
        player.Model.IsSlide = false;
        // Clearing the Slide animation here keeps the animator from going straight back into this
        // state after exit.
        player.View.Animator.PlayAnimation (PlayerAnimation.Slide, false);
		var cameraController = CommonFacade.Instance.View.CameraController;

		// "slipEnd" pairs with the "slipBegin" trigger fired on entry.
		cameraController.View.CameraAnimator.SetTrigger ("slipEnd");
		cameraController.TurnWindEffect (false);
	}
}
