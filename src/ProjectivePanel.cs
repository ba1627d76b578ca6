/*
 * Declares the two finger phase enums, hover and motion, each starting at None (0).
 */
using UnityEngine;

public enum FingerHoverPhase {
	None,
	Enter,
	Exit,
}

public enum FingerMotionPhase
{
	None,
	Started,
	Updated,
	Ended,
}
