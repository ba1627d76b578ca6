// Plain stand-in for the game's cloud save of its statistics (a sign-in service's saved games): no cloud
// is reached; the last save is kept in memory.
namespace CytaVan.Core
{
	/// <summary>
	/// Cloud save of the statistics. No cloud is reached here: the last saved data is kept in
	/// memory.
	/// </summary>
	public class SavedGameService : DonDestroyMonoSingleton<SavedGameService>
	{
		public SavedGameData LastSaved { get; private set; }

		public void SaveGame()
		{
			LastSaved = GameStatisticNew.Instance.GetSavedData();
		}
	}
}
