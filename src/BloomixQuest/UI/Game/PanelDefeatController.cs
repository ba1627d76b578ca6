/*
 * Handles the defeat panel's buttons. The view raises plain events, and this controller sends each
 * one to the boss battle controller or to the campaign HUD controller, depending on the current
 * level's type, or loads the map scene. The HUD controller is looked up the first time the panel
 * is enabled and then cached. Handlers are attached on enable and detached on disable, so they do
 * not pile up across show and hide cycles.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.UI.Popup;
using BloomixQuest.Scene;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game.BossBattle;

namespace BloomixQuest.UI.Game
{
	public class PanelDefeatController : UIController<PanelDefeatView>
	{
		/// <summary>
		/// Taken from the scene's GameController on first enable; every non-boss restart and
		/// continue goes through it.
		/// </summary>
		private CampaignHUDController _hudController;

		#region implemented abstract members of UIController

		protected override void _OnEnable ()
		{
			if (_hudController == null) {
				// FindObjectOfType searches the whole scene, so it runs only while the cache is
				// still empty.
				_hudController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController; 
			} 

			View.OnBtnContinueEvent += OnContinue;
			View.OnBtnLeaderBoardEvent += OnLeaderboard;
			View.OnBtnRestartEvent += OnGameRestart;
			View.OnBtnCompleteEvent += OnComplete;
			View.OnBtnNextLevelEvent += OnNextLevel;
		}

		protected override void _OnDisable ()
		{
			View.OnBtnContinueEvent -= OnContinue;
			View.OnBtnLeaderBoardEvent -= OnLeaderboard;
			View.OnBtnRestartEvent -= OnGameRestart;
			View.OnBtnCompleteEvent -= OnComplete;
			View.OnBtnNextLevelEvent -= OnNextLevel;
		}
		#endregion
		/// <summary>
		/// Forwards the model to the view, which hands it on to its level task controller.
		/// </summary>
		public void ApplyModel (object model)
		{
			View.ApplyModel (model);
		}

		private void OnContinue ()
		{	
			// Continuing needs a positive gold balance; with zero or less gold the click is
			// ignored. This method only checks the balance.
			if (AppController.Instance.Model.Wallet.Gold <= 0) {
				return;
			}

			// Boss battles have their own controller; every other level type goes through the
			// campaign HUD.
			if (AppController.Instance.GetCurrentGameLevel ().Type == LevelType.BossBattle) {
				BossBattleFacade.Instance.Controller.OnContinueAfterDefeat ();
			} else {			
				_hudController.OnContinueAfterDefeat ();
			}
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

		private void OnNextLevel ()
		{

			LevelItem currentLevel = AppController.Instance.GetCurrentGameLevel ();
			// The next level is the one whose Order is one higher; Find returns null when none
			// exists, and the click then does nothing.
			LevelItem nextLevel = AppController.Instance.Model.Levels.Find (
				level => level.Order == currentLevel.Order + 1);	

			// Only a locked next level opens the unlock popup; an unlocked or completed next level
			// gets no action here.
			if (nextLevel != null && nextLevel.Status == LevelStatus.Locked) {
				PopupUnlockLevelView unlockPopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupUnlockLevelView> ();
				// After a successful unlock, the next level is stored in MapSceneController's
				// static NextLevel before the map scene loads, so it is available there.
				unlockPopup.successUnlock += () => {
					MapSceneController.NextLevel = nextLevel;
					SceneLoader.LoadScene (typeof(MapSceneController));
				};
				unlockPopup.ApplyModel (nextLevel);
				unlockPopup.Show ();
			}
		}

		private void OnLeaderboard ()
		{		
		}
	}
}
