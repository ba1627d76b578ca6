/*
 * Track part types: Fork (0), Simple (1) and SkipBefore (2).
 */
namespace BloomixQuest.Pathes
{
	public enum TrackPartType
	{
		Fork,
		Simple,
		SkipBefore
	}
}
