using System;
using BloomixQuest.Game.Actions.Tutorial;

namespace CytaVan.Core
{
	/// <summary>
	/// Which gestures the input controller lets through; a false flag blocks that gesture.
	/// </summary>
	[Serializable]
	public class InputConstrains
	{
		public bool SwipeDown;
		public bool SwipeLeft;
		public bool SwipeRight;
		public bool SwipeUp;
		public bool Tap;

		/// <summary>
		/// Allows every gesture, or none.
		/// </summary>
		public InputConstrains(bool allowAll)
		{
			SwipeDown = allowAll;
			SwipeLeft = allowAll;
			SwipeRight = allowAll;
			SwipeUp = allowAll;
			Tap = allowAll;
		}

		/// <summary>
		/// Allows only the gestures a tutorial advice asks for; no advice limits nothing.
		/// </summary>
		public InputConstrains(AdviceType advice) : this(advice == AdviceType.None)
		{
			switch (advice)
			{
				case AdviceType.Tap:
					Tap = true;
					break;
				case AdviceType.SwipeLeft:
					SwipeLeft = true;
					break;
				case AdviceType.SwipeRight:
					SwipeRight = true;
					break;
				case AdviceType.SwipeUp:
					SwipeUp = true;
					break;
				case AdviceType.SwipeDown:
					SwipeDown = true;
					break;
				case AdviceType.SwipeHorizontal:
					SwipeLeft = true;
					SwipeRight = true;
					break;
				case AdviceType.SwipeVertical:
					SwipeUp = true;
					SwipeDown = true;
					break;
			}
		}
	}
}
