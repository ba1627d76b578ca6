/*
 * Sends the endless continue popup's restart button to the endless HUD. The HUD is found once
 * through the scene's GameController and cached on first enable; the handler is attached on enable
 * and removed on disable.
 */
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game.Endless;
using BloomixQuest.UI;
using CytaVan.UI;
using BloomixQuest;
using UnityEngine;

namespace BloomixQuest.UI.Popup
{
    public class PopupContinueEndlessController : UIController<PopupContinueEndlessView>
    {
        private EndlessHUDController _hudEndlessController;

        protected override void _OnEnable()
        {
            if (_hudEndlessController == null)
                _hudEndlessController = FindObjectOfType<GameController>().View.EndlessHUDController;

            View.OnBtnRestartEvent += OnBtnGameRestart;
        }

        protected override void _OnDisable()
        {
            base._OnDisable();
            View.OnBtnRestartEvent -= OnBtnGameRestart;
        }

        private void OnBtnGameRestart()
        {
            _hudEndlessController.OnBtnGameRestart();
        }
    }
}
