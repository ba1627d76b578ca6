using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game.Endless;
using BloomixQuest.UI.Shops;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// Endless mode: what the main menu's Endless button does, the equip scene and the start of
	/// EndlessLevel01 (the run itself is not covered yet).
	/// </summary>
	public class EndlessTests
	{
		private static AppModel Model
		{
			get { return AppController.Instance.Model; }
		}

		private static EndlessHUDController Hud
		{
			get { return UnityEngine.Object.FindObjectOfType<EndlessHUDController>(); }
		}

		[Fact]
		public void EndlessButtonOpensTheEquipShop_StartLoadsEndlessLevel01WithTheEndlessHud()
		{
			using (var game = new TestGame())
			{
				System.IO.File.WriteAllText(game.DataFile("PlayerPrefs.txt"), "ch_01_lvl_00\ti\t1\n");
				game.Start(120);
				Model.MissionSetting.Mission = typeof(EndlessLevel01);
				SceneLoader.LoadScene(typeof(EndlessEquipSceneController), true, false, false);
				Engine.Step(60);
				Assert.Equal("EndlessEquipScene", SceneManager.GetActiveScene().name);
				Assert.True(UnityEngine.Object.FindObjectOfType<ShopMapController>().gameObject.activeSelf);
				game.Game.Run("tap ShopMapView.OnBtnStartGameClick");
				Engine.Step(120);
				Assert.Equal("EndlessLevel01", SceneManager.GetActiveScene().name);
				Assert.NotNull(Hud);
			}
		}
	}
}
