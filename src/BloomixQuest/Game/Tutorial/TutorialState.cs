namespace BloomixQuest.Game.Tutorial
{
	/// <summary>
	/// Holds one flag for each swipe direction and one, TapBlocked, that allows taps when set.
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
