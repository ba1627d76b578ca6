/*
 * Routes the finish panel's button events. Restart goes to the boss battle controller or the
 * campaign HUD, depending on the level type. Complete returns to the map, and next level hands the
 * following level to the map scene before loading it. The HUD controller is cached on first
 * enable, and handlers are attached on enable and detached on disable.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.Scene;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game.BossBattle;

namespace BloomixQuest.UI.Game
{
	public class PanelFinishController : UIController<PanelFinishView>
	{
		private CampaignHUDController _hudController;

		#region implemented abstract members of UIController
		protected override void _OnEnable ()
		{
			if (_hudController == null) {
				_hudController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController;
			}

			View.OnBtnCompleteEvent += OnComplete;
			View.OnBtnRestartEvent += OnGameRestart;
			View.OnBtnChallengesEvent += OnChallenges;
			View.OnBtnNextLevelEvent += OnNextLevel;
		}

		protected override void _OnDisable ()
		{
			View.OnBtnCompleteEvent -= OnComplete;
			View.OnBtnRestartEvent -= OnGameRestart;
			View.OnBtnChallengesEvent -= OnChallenges;
			View.OnBtnNextLevelEvent -= OnNextLevel;
		}
		#endregion
		/// <summary>
		/// Only forwards the model to the view, where best results are recorded and the next levels
		/// are unlocked.
		/// </summary>
		public void UpdateUI (IGameModel model)
		{
			View.ApplyModel (model);
		}


		private void OnGameRestart ()
		{
			if (AppController.Instance.GetCurrentGameLevel ().Type == LevelType.BossBattle) {
				BossBattleFacade.Instance.Controller.OnBtnGameRestart ();
			} else {	
				_hudController.OnBtnGameRestart ();
			}
		}

		private void OnComplete ()
		{
			SceneLoader.LoadScene (typeof(MapSceneController));
		}

		/// <summary>
		/// There is no lock check here, unlike the defeat panel. The finish view's model step has
		/// already set levels at the incremented LevelItem.Current order to unlocked.
		/// </summary>
		private void OnNextLevel ()
		{
			LevelItem currentLevel = AppController.Instance.GetCurrentGameLevel ();
			Debug.Log ("PanleFinishController::OnNextLevel currentLevel " + currentLevel.Scene.Name);
			// The next level is the one whose Order is one higher than the current level's.
			LevelItem nextLevel = AppController.Instance.Model.Levels.Find (
				level => level.Order == currentLevel.Order + 1);	
			Debug.Log ("PanleFinishController::OnNextLevel nextLevel " + nextLevel.Scene.Name);

			// Kept in a static field on MapSceneController so it is still available once the map
			// scene is loaded.
			MapSceneController.NextLevel = nextLevel;
			SceneLoader.LoadScene (typeof(MapSceneController));

		}

		private void OnChallenges ()
		{		
		}
	}
}
