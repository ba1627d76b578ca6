namespace BloomixQuest.Game.Tutorial
{
	/// <summary>
	/// Holds one flag for each swipe direction and one for blocked taps.
	/// </summary>
	[System.Serializable]
	public class TutorialState
	{
		public bool SwipeUp;
		public bool SwipeDown;
		public bool SwipeRight;
		public bool SwipeLeft;
		public bool TapBlocked;
	}
}
