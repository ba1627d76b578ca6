/// <summary>
/// Gesture phases, running from None (0) through Started and Updated to Ended.
/// </summary>
public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
}
