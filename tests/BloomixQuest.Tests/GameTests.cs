using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Game;
using BloomixQuest.UI.Game;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// What the tests of a running game read: the app model, the level HUD and the player.
	/// </summary>
	public abstract class GameTests
	{
		internal static AppModel Model
		{
			get { return AppController.Instance.Model; }
		}

		internal static CampaignHUDController Hud
		{
			get { return UnityEngine.Object.FindObjectOfType<CampaignHUDController>(); }
		}

		internal static PlayerController Player
		{
			get { return UnityEngine.Object.FindObjectOfType<PlayerController>(); }
		}
	}
}
