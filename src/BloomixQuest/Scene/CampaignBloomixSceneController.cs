/*
 * Adds no members; most chapter level controllers derive from it.
 */
namespace BloomixQuest.Scene
{
	public class CampaignBloomixSceneController : BloomixQuestSceneController 
	{
	}
}
