/*
 * Chapter 4 level controllers 02 to 09, each bound to its scene by SceneName. Levels 03 and 06 use
 * the pursuit base, 09 the boss-battle base, and the others the campaign base. Every OnLoaded only
 * forwards to the base.
 */
using CytaVan.Scene;

namespace BloomixQuest.Scene.Game
{
	[SceneName("ch_04_lvl_02")]
	public class ch_04_lvl_02 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_04_lvl_03")]
	public class ch_04_lvl_03 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_04_lvl_04")]
	public class ch_04_lvl_04 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_04_lvl_05")]
	public class ch_04_lvl_05 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_04_lvl_06")]
	public class ch_04_lvl_06 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_04_lvl_07")]
	public class ch_04_lvl_07 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_04_lvl_08")]
	public class ch_04_lvl_08 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	/// <summary>
	/// The chapter's last level and the only boss battle among these classes.
	/// </summary>
	[SceneName("ch_04_lvl_09")]
	public class ch_04_lvl_09 : BossBattleBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}
}
