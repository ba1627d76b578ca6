/*
 * Enumerates tutorial step kinds, from movement gestures and taps to flying, puzzles, checkpoints,
 * input constraints and custom steps.
 */
using BloomixQuest.Game.Actions.Tutorial;

namespace BloomixQuest.Game.Actions.Tutorial
{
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
