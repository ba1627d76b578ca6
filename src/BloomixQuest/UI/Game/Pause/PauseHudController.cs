/*
 * Controller for the pause header shared by the pause and finish panels. SetupHUD sets the
 * localized title, chooses the menu or back button and stores the back callback. A main-menu click
 * is routed by the current level's type to the boss battle facade, the campaign HUD or the endless
 * HUD controller, and both HUD controllers are fetched once in OnStart from the scene's
 * GameController.
 */
using System;
using UnityEngine;

using CytaVan.UI;

using BloomixQuest.App;
using BloomixQuest.Configuration;

using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.BossBattle;

using BloomixQuest.UI.Game.Endless;
using Debug = UnityEngine.Debug;


namespace BloomixQuest.UI.Game.Pause
{
    public class PauseHudController : UIController< PauseHudView >
    {
		CampaignHUDController _hudCampaignController;
		EndlessHUDController _hudEndlessController;

        /// <summary>
        /// Holds only the latest callback passed to SetupHUD. Each call replaces it, and while it
        /// is null a back click does nothing.
        /// </summary>
        event Action _onBtnBackEvent;

        protected override void OnStart ()
        {
            base.OnStart ();
			_hudCampaignController = GameObject.FindObjectOfType<GameController>().View.CampaignHUDController;
			_hudEndlessController = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;
		}
		
		protected override void _OnEnable()
		{
			View.OnBtnAddCrystalsEvent += OnBtnAddCrystalsClick;
			View.OnBtnMainMenuEvent += OnBtnMainMenuClick;
		}
		
		protected override void _OnDisable()
		{
			View.OnBtnAddCrystalsEvent -= OnBtnAddCrystalsClick;
			View.OnBtnMainMenuEvent -= OnBtnMainMenuClick;
		}

        /// <summary>
        /// Panels call this whenever they switch pages. For example, the pause view's shop page
        /// passes false with a callback so the back button shows.
        /// </summary>
        public void SetupHUD(string headerKey = "", bool isMenuButton = true,
            Action backBtnCallback = null)
        {
            View.SetHeaderText(headerKey);
            View.ShowMenuOrBackButton(isMenuButton);

            _onBtnBackEvent = backBtnCallback;
        }
			
        void OnBtnMainMenuClick()
        {
            // The level type picks the target: BossBattle goes to the facade, Collect and Pursuit
            // to the campaign HUD, and Endless to the endless HUD. Any other type does nothing.
            if(App.AppController.Instance.GetCurrentGameLevel ().Type == Domain.Game.UI.LevelType.BossBattle)
                BossBattleFacade.Instance.Controller.OnBtnBackToMainMenu();
            else
            {
                if(App.AppController.Instance.GetCurrentGameLevel ().Type == Domain.Game.UI.LevelType.Collect ||
                   App.AppController.Instance.GetCurrentGameLevel ().Type == Domain.Game.UI.LevelType.Pursuit)
                {
                    _hudCampaignController.OnBtnBackToMainMenu();
                }
                
                if(App.AppController.Instance.GetCurrentGameLevel ().Type == Domain.Game.UI.LevelType.Endless)
			    {
				    _hudEndlessController.OnBtnBackToMainMenu();
			    }
            }
        }

        void OnBtnBackClick()
        {
            if(_onBtnBackEvent != null)
                _onBtnBackEvent();
        }

		void OnBtnAddCrystalsClick()
		{
		}
    }
}
