/*
 * Handles the restart and main menu buttons of the continue popup in a campaign run. Each press
 * goes to the boss battle controller or to the campaign HUD, depending on the current level's
 * type.
 */
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Domain.Game;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.UI.Game;
using BloomixQuest.UI;
using CytaVan.UI;
using BloomixQuest;
using UnityEngine;
using System;

namespace BloomixQuest.UI.Popup
{
    public class PopupContinueController : UIController<PopupContinueView>
    {
        private CampaignHUDController _hudCampaignController;

        protected override void _OnEnable()
        {
            // The campaign HUD is found once, through the GameController in the scene, and cached.
            // If no GameController exists, FindObjectOfType returns null and this line throws.
            if (_hudCampaignController == null)
                _hudCampaignController = FindObjectOfType<GameController>().View.CampaignHUDController;

            View.OnBtnRestartEvent += OnBtnGameRestart;
            View.OnBtnMainMenuEvent += OnBtnMainMenuClick;
        }

        protected override void _OnDisable()
        {
            base._OnDisable();
            View.OnBtnRestartEvent -= OnBtnGameRestart;
            View.OnBtnMainMenuEvent -= OnBtnMainMenuClick;
        }

        private void OnBtnGameRestart()
        {
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
                BossBattleFacade.Instance.Controller.OnBtnGameRestart();
            else
                _hudCampaignController.OnBtnGameRestart();
        }

        /// <summary>
        /// Only BossBattle, Collect and Pursuit levels are handled here; for any other level type
        /// the main menu button does nothing. Restart, by contrast, sends every non-boss level to
        /// the campaign HUD.
        /// </summary>
        private void OnBtnMainMenuClick()
        {
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
                BossBattleFacade.Instance.Controller.OnBtnBackToMainMenu();
            else if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Collect ||
                MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Pursuit)
            {
                _hudCampaignController.OnBtnBackToMainMenu();
            }
        }
    }
}
