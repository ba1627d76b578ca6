/*
 * Map scene controller whose handlers each find the LevelItem for the first level of one chapter
 * and tell the serialized MapCamera to move to it.
 */
using CytaVan.Scene;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;

namespace BloomixQuest.Scene
{
	[BundleScene("base")]
	[SceneName("MapScene")]
	public class MapSceneController : BloomixQuestSceneController
	{
		[UnityEngine.SerializeField]
		private MapCamera _mapCamera;
		/// <summary>
		/// Static, so a value stored here outlives this scene instance until it is reassigned.
		/// </summary>
		public static LevelItem NextLevel = null;
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}

		private void OnBtnMoveToAlfeaClick()
		{
			// List.Find gives null when no level has this scene type, and that null is passed on
			// to MoveTo.
			LevelItem level = AppController.Instance.Model.Levels.Find(level1 => level1.Scene == typeof(Game.ch_01_lvl_01));
			this._mapCamera.MoveTo(level);
		}

		private void OnBtnMoveToDarkForestClick()
		{
			LevelItem level = AppController.Instance.Model.Levels.Find(level1 => level1.Scene == typeof(Game.ch_02_lvl_01));
			this._mapCamera.MoveTo(level);
		}

		private void OnBtnMoveToDominoClick()
		{
			LevelItem level = AppController.Instance.Model.Levels.Find(level1 => level1.Scene == typeof(Game.ch_03_lvl_01));
			this._mapCamera.MoveTo(level);
		}

		private void OnBtnMoveToAlfeaGardenClick()
		{
			LevelItem level = AppController.Instance.Model.Levels.Find(level1 => level1.Scene == typeof(Game.ch_04_lvl_01));
			this._mapCamera.MoveTo(level);
		}
	}
}
