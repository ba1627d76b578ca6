// Plain stand-in for the game's cloud save of its statistics (a sign-in service's saved games): no cloud
// is reached; the last save is kept in memory.
using UnityEngine;

namespace CytaVan.Core
{
	/// <summary>
	/// Cloud save of the statistics. No cloud is reached here: the last saved data is kept in
	/// memory and the saved-games UI is only recorded.
	/// </summary>
	public class SavedGameService : DonDestroyMonoSingleton<SavedGameService>
	{
		public SavedGameData LastSaved { get; private set; }

		public void SaveGame()
		{
			LastSaved = GameStatisticNew.Instance.GetSavedData();
		}

		public void LoadSavedGamesMeta()
		{
			if (LastSaved != null)
				GameStatisticNew.Instance.ApplySavedData(LastSaved);
		}

		public void ShowSavedGamesUI(int maxSavedGames)
		{
			Debug.Log("SavedGameService: saved games UI, up to " + maxSavedGames);
		}
	}
}
