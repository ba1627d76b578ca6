/*
 * Adds no members to its base; EndlessLevel01 derives from it.
 */
namespace BloomixQuest.Scene
{
	public class EndlessBloomixSceneController : BloomixQuestSceneController 
	{
	}
}
