/*
 * Scene controllers for chapter 1, levels 00 to 09, each tied by SceneName to the scene of the
 * same name. The base class sets the level kind: pursuit for 04 and 07, boss battle for 09, and
 * campaign for the rest. Every OnLoaded only calls the base, so level behaviour comes from those
 * bases; ch_01_lvl_00 adds one hook.
 */
using CytaVan.Scene;

namespace BloomixQuest.Scene.Game
{
	[SceneName("ch_01_lvl_00")]
	public class ch_01_lvl_00 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}

		/// <summary>
		/// Unity also calls this when the object is destroyed, so unloading this level ends
		/// tutorial mode globally through the static flag.
		/// </summary>
		private void OnDisable()
		{
			BloomixQuest.Game.Tutorial.TutorialManager.IsTutorial = false;
		}
	}

	[SceneName("ch_01_lvl_01")]
	public class ch_01_lvl_01 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_02")]
	public class ch_01_lvl_02 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_03")]
	public class ch_01_lvl_03 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_04")]
	public class ch_01_lvl_04 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_05")]
	public class ch_01_lvl_05 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_06")]
	public class ch_01_lvl_06 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_07")]
	public class ch_01_lvl_07 : PursuitBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_08")]
	public class ch_01_lvl_08 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}

	[SceneName("ch_01_lvl_09")]
	public class ch_01_lvl_09 : BossBattleBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}
}
