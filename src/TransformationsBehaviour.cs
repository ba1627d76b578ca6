using UnityEngine;
using BloomixQuest.UI.Game;
using BloomixQuest.Game;
using CytaVan.Core;

/// <summary>
/// Entering a transformation sets the flight flag and calls CrystalUp; RunBehaviour later calls
/// CrystalDown when flight ends.
/// </summary>
public class TransformationsBehaviour : StateMachineBehaviour
{
	// OnStateEnter is called when entering a state and passing all parameters in this state to our game logic:
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.GetComponent<PlayerAnimatorController> () == null)
		{
			return;
		}

		var playerModel = animator.GetComponent<PlayerAnimatorController> ().Controller.Model;
        playerModel.IsFlight = true;
        SplineItem.CrystalUp();
    }
}
