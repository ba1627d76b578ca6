/*
 * Drives the defeat panel's visuals and turns its button callbacks into events for the controller.
 * Enabling the panel shows the header with the failure title and the upgrade area, and disabling
 * hides both. The shop button swaps the results area for the in-game shop. It also gives the
 * header a callback that puts the results layout back when the shop closes.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.Game.Pause;
using BloomixQuest.UI.Game.BossBattle;

namespace BloomixQuest.UI.Game
{

	public class PanelDefeatView : UIView
	{
		[SerializeField]
		private ShopInGameController _shopIngame;
		[SerializeField]
		private PauseHudController _panelHeader;
		[SerializeField]
		private LevelTaskController _levelTask;
		[SerializeField]
		private GameObject _upgradeContainer;
		[SerializeField]
		private GameObject _resultsContainer;
		[SerializeField]
		private GameObject _btnRestart;
		[SerializeField]
		private GameObject _btnStore;


		private void OnEnable ()
		{
			_panelHeader.gameObject.SetActive (true);
			// The header text is reset on every enable, because opening the shop replaces it with
			// the equipment title.
			_panelHeader.View.SetHeaderText ("mission_failed_title");
			_upgradeContainer.SetActive (true);
		}

		private void OnDisable ()
		{
			_panelHeader.gameObject.SetActive (false);
			_upgradeContainer.SetActive (false);
		}

		public event Action OnBtnRestartEvent;

		public event Action OnBtnLeaderBoardEvent;

		public event Action OnBtnContinueEvent;

		public event Action OnBtnCompleteEvent;

		public event Action OnBtnNextLevelEvent;

		/// <summary>
		/// Each click handler raises its event only when a listener is attached, since invoking a
		/// null delegate would throw.
		/// </summary>
		private void OnBtnContinueClick ()
		{
			if (OnBtnContinueEvent != null) {
				OnBtnContinueEvent ();
			}
		}

		private void OnBtnGameRestart ()
		{
			if (OnBtnRestartEvent != null) {
				OnBtnRestartEvent ();
			}
		}

		private void OnBtnLeaderboardClick ()
		{
			if (OnBtnLeaderBoardEvent != null) {
				OnBtnLeaderBoardEvent ();
			}
		}

		private void OnBtnCompleteClick ()
		{
			if (OnBtnCompleteEvent != null) {
				OnBtnCompleteEvent ();
			}
		}

		private void OnBtnNextMission ()
		{
			if (OnBtnNextLevelEvent != null) {
				OnBtnNextLevelEvent ();
			}
		}

		private void OnBtnShopClick ()
		{
			// While the shop is open only the restart button shows. The store button returns in
			// the callback below.
			_upgradeContainer.SetActive (false);
			_shopIngame.gameObject.SetActive (true);
			_resultsContainer.SetActive (false);
			_btnStore.SetActive (false);
			_btnRestart.SetActive (true);

			// The callback reverses every change above and also restores the failure title that
			// SetupHUD replaced.
			_panelHeader.SetupHUD ("equipment_title", false, () => {
				_btnRestart.SetActive (false);
				_btnStore.SetActive (true);
				_shopIngame.gameObject.SetActive (false);
				_panelHeader.View.SetHeaderText ("mission_failed_title");
				_upgradeContainer.SetActive (true);
				_resultsContainer.SetActive (true);
			});
		}

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);
			// After the base handling, the same model also goes to the level task controller.
			_levelTask.ApplyModel (model);
		}
	}
}
