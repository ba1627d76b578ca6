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

		StopedTimeAndShowHelp
	}
}
