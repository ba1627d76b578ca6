/*
 * Defeat panel view: Open shows the header with the "mission_failed_title" key and the upgrade
 * container, and Close hides both. Click handlers raise the restart and leaderboard events and
 * check for null first, so a click with no subscribers does nothing.
 */
using CytaVan.Domain;
using CytaVan.UI;
using BloomixQuest.UI.Game.Pause;
using System;
using UnityEngine;

namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessPanelDefeatView : UIView
	{
		#region Members

		[SerializeField]
		private PauseHudController _panelHeader;

		[SerializeField]
		private GameObject _upgradeContainer;

		#endregion

		#region Events

		public event Action OnBtnRestartEvent;

		public event Action OnBtnLeaderboardEvent;

		#endregion

		#region Methods

		public void Open()
		{
			_panelHeader.gameObject.SetActive(true);
			_panelHeader.SetupHUD("mission_failed_title");
			_upgradeContainer.SetActive(true);
		}

		public void Close()
		{
			_panelHeader.gameObject.SetActive(false);
			_upgradeContainer.SetActive(false);
		}

		private void OnBtnRestartClick()
		{
			if (OnBtnRestartEvent != null)
				OnBtnRestartEvent();
		}

		private void OnBtnLeaderboardClick()
		{
			if (OnBtnLeaderboardEvent != null)
				OnBtnLeaderboardEvent();
		}

		#endregion
	}
}
