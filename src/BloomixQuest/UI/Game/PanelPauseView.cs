/*
 * Runs a pause panel that switches between two states inside one view. In the pause state it shows
 * the results container, the upgrade store and the store button; in the in-game shop state it
 * hides those and shows the shop and the restart button. Enabling the panel resets it to the pause
 * state and turns the header on, and disabling it hides the header and the shop. In the shop state
 * the header gets a back callback that leads back to the pause state. Restart and continue clicks
 * hide the header and then raise their events.
 */
using System;
using UnityEngine;
using BloomixQuest.Scene;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.Game.BossBattle;

namespace BloomixQuest.UI.Game
{
    public class PanelPauseView : CytaVan.UI.UIView
    {
        #region properties

        public event Action OnBtnRestartEvent;

        public event Action OnBtnContinueEvent;

        [SerializeField]
        private ShopInGameController _shopIngame;

        [SerializeField]
        private Pause.PauseHudController _panelHeader;

        [SerializeField]
        private LevelTaskController _levelTask;

        [SerializeField]
        private GameObject _btnPlay;

        [SerializeField]
        private GameObject _btnStore;

        [SerializeField]
        private GameObject _btnRestart;

        [SerializeField]
        private UpgradeStoreController _upgradeStoreController;

        [SerializeField]
        private GameObject _resultsContainer;

        #endregion properties

        #region events and actions

        /// <summary>
        /// Enabling always starts in the pause state, even if the panel was last disabled while the
        /// shop was open.
        /// </summary>
        private void OnEnable()
        {
            ShowPause();
            _panelHeader.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            // HideAll leaves the results container and the upgrade store as they are; ShowPause in
            // the next OnEnable turns them on again.
            HideAll();
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            // Only models that implement IGameModel reach the level task list; other models get
            // only the base handling.
            if (model is IGameModel)
            {
                _levelTask.ApplyModel(model);
            }
        }

        #endregion events and actions

        #region private and protected methods


        private void OnBtnRestartClick()
        {
            // The header is hidden first, and the event is raised only when at least one handler
            // is subscribed.
            _panelHeader.gameObject.SetActive(false);
            if (OnBtnRestartEvent != null)
                OnBtnRestartEvent();
        }

        private void OnBtnGameContinueClick()
        {
            // This follows the same order as restart: it hides the header, then raises the event
            // if it has handlers.
            _panelHeader.gameObject.SetActive(false);
            if (OnBtnContinueEvent != null)
                OnBtnContinueEvent();
        }

        private void OnBtnShopClick()
        {
            ShowStore();
            
        }

        private void OnBtnBackToPauseEvent()
        {
            ShowPause();
        }

        private void ShowStore()
        {
            _resultsContainer.SetActive(false);
            _upgradeStoreController.gameObject.SetActive(false);
            _btnStore.SetActive(false);
            _btnRestart.SetActive(true);
            _shopIngame.gameObject.SetActive(true);
            // OnBtnBackToPauseEvent is handed to the header as its callback, so the header's back
            // action leads into ShowPause.
            _panelHeader.SetupHUD("equipment_title", false, this.OnBtnBackToPauseEvent);
        }

        private void ShowPause()
        {
            _shopIngame.gameObject.SetActive(false);
            _btnStore.SetActive(true);
            _btnRestart.SetActive(false);
            // Only the title key is passed here, unlike in ShowStore, so this setup does not hand
            // the header the back-to-pause callback.
            _panelHeader.SetupHUD("pause_text");
            _resultsContainer.SetActive(true);
            _upgradeStoreController.gameObject.SetActive(true);
        }

        private void HideAll()
        {
            _panelHeader.gameObject.SetActive(false);
            _shopIngame.gameObject.SetActive(false);
        }
        #endregion private and protected methods
    }
}
