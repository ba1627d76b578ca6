/*
 * Controls the pause panel. On boss levels, continue and restart clicks go to the boss battle
 * controller; on other levels they go to the campaign HUD. The panel hides itself on start, and
 * its HUD reference is found on first enable and cached.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.Domain.Game.UI;

namespace BloomixQuest.UI.Game
{
	public class PanelPauseController : UIController<PanelPauseView>
	{
		private CampaignHUDController _hudController;
		#region implemented abstract members of UIController

		protected override void _OnEnable ()
		{
			if (_hudController == null) {
				// The lookup runs only while the cache is empty and expects a GameController in
				// the scene.
				_hudController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController; 
			} 

			View.OnBtnContinueEvent += OnBtnGameContinueClick;
			View.OnBtnRestartEvent += OnBtnRestartClick;
		}

		protected override void _OnDisable ()
		{
			View.OnBtnContinueEvent -= OnBtnGameContinueClick;
			View.OnBtnRestartEvent -= OnBtnRestartClick;
		}
		#endregion

		protected override void OnStart ()
		{
			base.OnStart ();
			// Hidden at start, so the pause panel shows only once something activates its game
			// object.
			gameObject.SetActive (false);
		}

		public void ApplyModel (object model)
		{
			View.ApplyModel (model);
		}

		private void OnBtnRestartClick ()
		{
			// The level type is checked on each click, so the same panel serves both boss and
			// campaign levels.
			if (AppController.Instance.GetCurrentGameLevel ().Type == LevelType.BossBattle) {
				BossBattleFacade.Instance.Controller.OnBtnGameRestart ();
			} else {	
				_hudController.OnBtnGameRestart ();
			}
		}

		private void OnBtnGameContinueClick ()
		{
			if (AppController.Instance.GetCurrentGameLevel ().Type == LevelType.BossBattle) {
				BossBattleFacade.Instance.Controller.OnBtnGameContinue ();
			} else {	
				_hudController.OnBtnGameContinueClick ();
			}
		}
	}
}
