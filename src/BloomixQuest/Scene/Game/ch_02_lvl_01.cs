/*
 * Scene controllers for chapter 2, levels 01 to 09, each bound by SceneName to its scene, with
 * OnLoaded doing nothing but call the base. Levels 02 and 05 derive from the pursuit base, 07 and
 * 09 from the boss-battle base, and the rest from the campaign base. To change a level's kind,
 * change its base class.
 */
using CytaVan.Scene;

namespace BloomixQuest.Scene.Game
{
	[SceneName("ch_02_lvl_01")]
	public class ch_02_lvl_01 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_02")]
	public class ch_02_lvl_02 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_03")]
	public class ch_02_lvl_03 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_04")]
	public class ch_02_lvl_04 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_05")]
	public class ch_02_lvl_05 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_06")]
	public class ch_02_lvl_06 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	/// <summary>
	/// A boss-battle level that comes before the chapter's final boss level 09.
	/// </summary>
	[SceneName("ch_02_lvl_07")]
	public class ch_02_lvl_07 : BossBattleBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_08")]
	public class ch_02_lvl_08 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_02_lvl_09")]
	public class ch_02_lvl_09 : BossBattleBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}
}
