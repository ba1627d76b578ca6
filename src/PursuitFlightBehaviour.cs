using UnityEngine;
using BloomixQuest.Constants;

/// <summary>
/// On entering pursuit flight, sets the spline speed to 9, the speed that gives the engine sound
/// pitch 1.
/// </summary>
public class PursuitFlightBehaviour : StateMachineBehaviour
{
	// OnStateEnter is called when entering a state and passing all parameters in this state to our game logic:
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}
		var player = animator.GetComponent<PlayerAnimatorController> ().Controller;
		player.View.PlayerSplineAnimator.Speed = PlayerParams.PLAYER_INITIAL_SPEED;
	}
}
