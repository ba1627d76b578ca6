/*
 * Controller for the endless-run finish panel. While enabled, it subscribes to the view's four
 * button events and routes each one to one of three targets: the endless HUD controller, the game
 * service leaderboard display, or a load of the main scene after the run's crystals are added to
 * the wallet. The HUD controller is looked up lazily from the scene's GameController on the first
 * enable and reused afterwards.
 */
using UnityEngine;

using CytaVan.UI;


namespace BloomixQuest.UI.Game.Endless
{
    public class EndlessPanelFinishController : UIController<EndlessPanelFinishView>
    {
        /// <summary>
        /// Set in _OnEnable before the button events are subscribed, so restart and complete find
        /// it assigned when a click arrives.
        /// </summary>
        EndlessHUDController _hudController;
        protected override void _OnEnable()
        {
			if(_hudController == null)
				_hudController = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;
			
            View.OnBtnChallengesEvent += OnBtnChallenge;
            View.OnBtnLeaderboardEvent += OnLeaderboard;
            View.OnBtnRestartEvent += OnBtnRestart;
            View.OnBtnCompleteEvent += OnBtnComplete;
        }

        protected override void _OnDisable()
        {
            View.OnBtnChallengesEvent -= OnBtnChallenge;
            View.OnBtnLeaderboardEvent -= OnLeaderboard;
            View.OnBtnRestartEvent -= OnBtnRestart;
            View.OnBtnCompleteEvent -= OnBtnComplete;
        }

        public void ApplyModel(EndlessRunnerModel model)
        {
            ((EndlessPanelFinishView)View).ApplyModel(model);
        }

        private void OnBtnRestart()
        {
			_hudController.OnBtnGameRestart();	
		}

		private void OnBtnChallenge()
		{
			// Opens the same all-time leaderboard view with the same key as OnLeaderboard.
			GameServiceContext.Instance.ShowGameCenterViewController(CytaVan.Domain.GameServiceViewControllerState.Leaderboards, CytaVan.Domain.GameServiceLeaderboardTimeScope.AllTime, "YOUR_LEADERBOARD_ID");
		}

        private void OnBtnComplete()
        {
			// The run's crystals go to the wallet, as on restart. The false argument is passed
			// as-is to SceneLoader; its meaning is defined there.
			var wallet = BloomixQuest.App.AppController.Instance.Model.Wallet;
			// For example, 40 crystals collected with 100 gold in the wallet leaves the wallet at
			// 140.
			wallet.Gold = _hudController.Model.CrystalsCollected + wallet.Gold;
			BloomixQuest.Scene.SceneLoader.LoadScene<BloomixQuest.Scene.MainSceneController>(false);
        }

		private void OnLeaderboard()
		{
			string key = "YOUR_LEADERBOARD_ID";
			Debug.Log ("EndlessPanelFinishController::OnLeaderboard "+key);
			GameServiceContext.Instance.ShowGameCenterViewController(CytaVan.Domain.GameServiceViewControllerState.Leaderboards, CytaVan.Domain.GameServiceLeaderboardTimeScope.AllTime, key);
		}
    }
}
