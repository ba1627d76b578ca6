/*
 * Enumerates tutorial prompts: None, Tap, the four directional swipes, and a horizontal and a
 * vertical axis swipe.
 */
using BloomixQuest.Game.Actions.Tutorial;
using UnityEngine;

namespace BloomixQuest.Game.Actions.Tutorial
{
	public enum AdviceType
    {
		None,
        Tap,
		SwipeLeft,
		SwipeRight,
		SwipeUp,
		SwipeDown,
		SwipeHorizontal,
		SwipeVertical,
    }

}
