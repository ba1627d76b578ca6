/// <summary>
/// The run state the HUD and the end-of-level panels read, shared by the common and the boss
/// battle models.
/// </summary>
public interface IGameModel
{
	bool IsGameStarted { get; set; }

	bool IsGameFinished { get; set; }

	int CommonCrystalsCollected { get; set; }

	int HonestlyCrystalsCollected { get; set; }

	int QuestObjectsCollected { get; set; }

	int LevelTime { get; set; }
}
