using UnityEngine;

namespace BloomixQuest.Game.Actions.Tutorial
{
	/// <summary>
	/// ChangeState is 0, so it is the mode used when none is chosen.
	/// </summary>
	public enum TutorialMode
	{
		ChangeState,

		ShowHelp,

		StopedTimeAndShowHelp,

		// Complete as soon as the step's logic runs: no prompt, only the chained state action.
		CompleteOnLogicCall,

		GlobalHelp
	}
}
