/*
 * Adds no members to BloomixQuestSceneController; the last level of each chapter and ch_02_lvl_07
 * derive from it.
 */
namespace BloomixQuest.Scene
{
	public class BossBattleBloomixSceneController : BloomixQuestSceneController 
	{
	}
}
