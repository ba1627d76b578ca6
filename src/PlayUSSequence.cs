/// <summary>
/// What ActionPlayUSSequence does with its cut scene.
/// </summary>
public enum PlayUSSequence
{
	NONE,
	PLAY,
	STOP
}
