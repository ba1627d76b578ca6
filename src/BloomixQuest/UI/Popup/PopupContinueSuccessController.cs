/*
 * Handles the buttons of the popup shown after a continue succeeds. It finds the campaign and
 * endless HUD controllers through the scene's GameController once and subscribes to the view's
 * events while enabled. Continue and restart are then routed to the boss battle facade or to the
 * matching HUD controller, chosen by the current level type.
 */
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.UI.Game;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game.Endless;
using BloomixQuest.UI.Game.BossBattle;

namespace BloomixQuest.UI.Popup
{
	public class PopupContinueSuccessController : UIController<PopupContinueSuccessView>
	{
		private CampaignHUDController _hudController;
		private EndlessHUDController _endlessHudController;

		public PopupContinueSuccessController()
		{
		}

		protected override void _OnEnable()
		{
			// The lookups run only on the first enable; later enables reuse the cached
			// controllers.
			if (_hudController == null)
            {
				_hudController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController;
			}
			if (_endlessHudController == null)
            {
				_endlessHudController = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;
			}
            
            // Subscribing here and unsubscribing in _OnDisable keeps one subscription per handler;
            // without the removal, each reopening would add another call.
            View.OnBtnContinueEvent += OnBtnContinueClick;
            View.OnBtnRestartEvent += OnBtnGameRestart;
		}

		protected override void _OnDisable()
		{
			View.OnBtnContinueEvent -= OnBtnContinueClick;
			View.OnBtnRestartEvent -= OnBtnGameRestart;
		}

		public void ApplyModel(object model)
		{
			View.ApplyModel (model);
		}

		private void OnBtnContinueClick()
		{
            // With zero or less gold the click is ignored and the popup stays open.
            if(MonoSingleton<AppController>.Instance.Model.Wallet.Gold <= 0)
            {
                return;
            }

            if(MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
            {
                BossBattleFacade.Instance.Controller.OnBtnGameContinue();
            }
            else if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
            {
				_endlessHudController.OnBtnGameContinueClick();
            }
            else
            {
				_hudController.OnBtnGameContinueClick();
            }
			// The popup closes only after a continue has been routed.
			View.Close();
		}

		private void OnBtnGameRestart()
		{
            // Any level that is not a boss battle, endless included, restarts through the campaign
            // HUD controller.
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
            {
                BossBattleFacade.Instance.Controller.OnBtnGameRestart();
            }
            else
            {
				_hudController.OnBtnGameRestart();
            }
		}
	}
}
