/*
 * Animator state hook for flight. Entering the state marks the player as flying, moves the camera
 * target to its fly position, fires the "fly" camera trigger and turns on wind. Leaving the state
 * turns the wind off. IsFlight is cleared later by RunBehaviour.
 */
using UnityEngine;
using BloomixQuest.UI.Game;

public class FlightBehaviour : StateMachineBehaviour 
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

        // This runs before the component check, so every animator using this state needs a
        // GameController in the scene.
        CampaignHUDController gc = FindObjectOfType<GameController>().View.CampaignHUDController;

        // While a cutscene runs, entry leaves the player and camera unchanged.
        if (gc.IsCutSceneWork) return;

        if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}
		var playerModel = animator.GetComponent<PlayerAnimatorController> ().Controller.Model;
		playerModel.IsFlight = true;
		var cameraController = CommonFacade.Instance.View.CameraController;
        CommonFacade.Instance.View.CameraController.Model.CameraPosition = CommonFacade.Instance.View.CameraController.View.FlyPosition ;

        cameraController.View.CameraAnimator.SetTrigger ("fly");
        cameraController.TurnWindEffect (true);
	}

	/// <summary>
	/// Exit skips both guards and always turns the wind off, even when entry returned early.
	/// </summary>
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        CytaVan.CameraController cameraController = CommonFacade.Instance.View.CameraController;
		cameraController.TurnWindEffect (false);
	}
}
