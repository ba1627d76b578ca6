using BloomixQuest.Game.Actions.Events;
using BloomixQuest.Game.Actions.Tutorial;
using BloomixQuest.Game.Actions.Tutorial.States;
using BloomixQuest.Game.Characters;

namespace BloomixQuest.Game.Actions.Tutorial
{
	/// <summary>
	/// Unity stores these as integers, so add new types after Custom to keep saved values.
	/// </summary>
	public enum TutorialType
	{
		Jump,
		Slide,
		GoLeft,
		GoRight,
		SwipeHorizontal,
		SwipeVertical,
		TapOnScreen,
		TapOnObject,
		Fly,
		Puzzle,
		Checkpoint,
		SetInputConstrains,
		DisableTutorial,
		Custom,
	}
}
