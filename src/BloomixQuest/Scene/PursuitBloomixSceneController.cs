namespace BloomixQuest.Scene
{
	/// <summary>
	/// Base type for chase levels.
	/// </summary>
	public class PursuitBloomixSceneController : BloomixQuestSceneController 
	{
	}
}
