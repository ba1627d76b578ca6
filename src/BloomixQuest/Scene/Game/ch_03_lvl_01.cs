/*
 * Chapter 3 level controllers 01 to 06, bound to their scenes by SceneName. Level 03 uses the
 * pursuit base, 06 the boss-battle base, and the rest the campaign base. No OnLoaded adds anything
 * to the base call.
 */
using CytaVan.Scene;

namespace BloomixQuest.Scene.Game
{
	[SceneName("ch_03_lvl_01")]
	public class ch_03_lvl_01 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_03_lvl_02")]
	public class ch_03_lvl_02 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_03_lvl_03")]
	public class ch_03_lvl_03 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_03_lvl_04")]
	public class ch_03_lvl_04 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_03_lvl_05")]
	public class ch_03_lvl_05 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_03_lvl_06")]
	public class ch_03_lvl_06 : BossBattleBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}
}
