/*
 * Animator state hook for running. On entry it ends any flight, marks the player as running and
 * not colliding, and resets speed and camera as the level type allows. On exit it clears IsRun. It
 * lands the player after TransformationsBehaviour and FlightBehaviour set IsFlight, and the
 * swipe-run states set IsRun again.
 */
using System;
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Constants;

public class RunBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerAnimatorController>() == null)
        {
            return;
        }
        BloomixQuest.Game.PlayerController player = animator.GetComponent<PlayerAnimatorController>().Controller;
        BloomixQuest.Game.PlayerModel playerModel = player.Model;
        // IsFlight is cleared before CrystalDown is called, so a repeated run entry without new
        // flight does not call CrystalDown again.
        if (playerModel.IsFlight)
        {
            playerModel.IsFlight = false;
            SplineItem.CrystalDown();
        }
        playerModel.IsRun = true;
        playerModel.IsCollide = false;
        // Endless levels keep the current speed; every other level type resets it to
        // PLAYER_INITIAL_SPEED.
        if (AppController.Instance.GetCurrentGameLevel().Type != BloomixQuest.Domain.Game.UI.LevelType.Endless)
        {
            player.View.PlayerSplineAnimator.Speed = PlayerParams.PLAYER_INITIAL_SPEED;
        }

        // In boss battles the camera trigger, position and height are left as they are.
        if (AppController.Instance.GetCurrentGameLevel().Type != BloomixQuest.Domain.Game.UI.LevelType.BossBattle)
        {
            Animator cameraAnimator = CommonFacade.Instance.View.CameraController.View.CameraAnimator;
            // Unity's bool conversion is false for both a null and a destroyed Animator, so a
            // missing camera animator skips only the trigger.
            if (cameraAnimator)
            {
                cameraAnimator.SetTrigger("run");
            }
            // The ground position and zero height undo the fly position that FlightBehaviour sets.
            CommonFacade.Instance.View.CameraController.Model.CameraPosition = CommonFacade.Instance.View.CameraController.View.GroundPosition;
            
            CommonFacade.Instance.View.CameraController.Model.CameraHeight = 0;
        }

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }

    //OnStateExit is called when exiting a state and passing all parameters in this state to our game logic:
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.GetComponent<PlayerAnimatorController>() == null)
        {
            return;
        }
        BloomixQuest.Game.PlayerModel playerModel = animator.GetComponent<PlayerAnimatorController>().Controller.Model;
        // IsRun turns false on every exit, including exits into the swipe-run states, which set it
        // back to true.
        playerModel.IsRun = false;
    }
}
