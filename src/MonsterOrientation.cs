/// <summary>
/// Which way the pursuit monster faces: along the track or back at the player.
/// </summary>
public enum MonsterOrientation
{
	FORWARD,
	BACK
}
