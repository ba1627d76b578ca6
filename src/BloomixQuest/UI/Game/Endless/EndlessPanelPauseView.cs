/*
 * View for the endless pause panel, switching between a pause page and an in-game shop page. The
 * pause page shows results, the upgrade store and the store and resume buttons, with the header in
 * menu mode. The shop page hides those, shows the shop and puts the header in back mode, whose
 * callback returns to the pause page. Continue and restart clicks are raised as events for the
 * controller, and disabling the panel hides the header and the shop.
 */
using System;
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;

using BloomixQuest.UI.Game.Pause;
using BloomixQuest.UI.Shops;

namespace BloomixQuest.UI.Game.Endless
{
    public class EndlessPanelPauseView : UIView
    {
        [SerializeField] ShopInGameController _shopIngame;
        [SerializeField] PauseHudController _panelHeader;

        [SerializeField] GameObject _btnStore;
        [SerializeField] GameObject _btnResume;

        [SerializeField] UpgradeStoreController _upgradeStoreController;

        [SerializeField] GameObject _resultsContainer;

        [SerializeField] EndlessPlayerScoresController _playerScores;

        public event Action OnBtnContinueEvent;
        public event Action OnBtnRestartEvent;
        
        void OnEnable ()
        {
            _panelHeader.gameObject.SetActive(true);
            _upgradeStoreController.gameObject.SetActive(true);
        }

        void OnDisable ()
        {
            HideAll();
        }

        protected override void OnApplyModel (object model)
        {
            base.OnApplyModel (model);

            if (model is EndlessRunnerModel)
            {
                // Resets the title to the pause text on every applied endless model and passes the
                // model to the score widget.
                _panelHeader.SetupHUD("pause_text", true, null);
                _playerScores.ApplyModel(model);
            }
        }

        /// <summary>
        /// Hides the header and upgrade store, while OnDisable hides the header and shop instead.
        /// </summary>
        public void Close()
        {
            _panelHeader.gameObject.SetActive(false);
            _upgradeStoreController.gameObject.SetActive(false);
        }
            
        //callbacks
        void OnBtnGameContinueClick ()
        {
            if(OnBtnContinueEvent != null)
            {
                OnBtnContinueEvent();
            }
        }
        
        public void OnBtnRestartClick()
        {
            if(OnBtnRestartEvent != null)
            {
                OnBtnRestartEvent();
            }
        }
        
        /// <summary>
        /// Results and the store and resume buttons keep their state, so if the panel is disabled
        /// on the shop page they stay hidden until ShowPause runs.
        /// </summary>
        void HideAll()
        {
            _panelHeader.gameObject.SetActive(false);
            _shopIngame.gameObject.SetActive(false);
        }
        
        
        
        public void OnBtnShopClick ()
        {
            ShowStore ();
        }
        
        void OnBtnBackToPauseEvent ()
        {
            ShowPause ();
        }
        
        
        private void ShowStore ()
        {
            _resultsContainer.SetActive(false);
            _upgradeStoreController.gameObject.SetActive(false);
            _btnStore.SetActive (false);
            _btnResume.SetActive (false);
            _shopIngame.gameObject.SetActive (true);
            // Back mode with OnBtnBackToPauseEvent as the callback, so the header's back button
            // leads to ShowPause.
            _panelHeader.SetupHUD ("equipment_title", false, OnBtnBackToPauseEvent);
        }

        private void ShowPause ()
        {
            _shopIngame.gameObject.SetActive (false);
            _btnStore.SetActive (true);
            _btnResume.SetActive (true);
            // Menu mode with a null callback, which also clears the back callback that ShowStore
            // set.
            _panelHeader.SetupHUD ("pause_text", true, null);
            _resultsContainer.SetActive (true);
            _upgradeStoreController.gameObject.SetActive(true);
        }
    }
}
