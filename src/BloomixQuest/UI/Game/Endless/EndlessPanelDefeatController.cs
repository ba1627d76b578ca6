/*
 * Sends the defeat panel's restart button to EndlessHUDController.OnBtnGameRestart, which asks for
 * confirmation. Handlers are added, and the view opened, while the panel is enabled.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Domain;
using BloomixQuest.Configuration;
using BloomixQuest.UI.Game.Pause;
using Holoville.HOTween;

namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessPanelDefeatController : UIController<EndlessPanelDefeatView>
	{
		#region Members

		EndlessHUDController _controller;
	
		#endregion

		#region Methods

		protected override void _OnEnable()
		{
			View.Open();
			View.OnBtnRestartEvent += OnBtnRestartEvent;
			View.OnBtnLeaderboardEvent += OnBtnLeaderboardEvent;
		}

		protected override void _OnDisable()
		{
			View.OnBtnRestartEvent -= OnBtnRestartEvent;
			View.OnBtnLeaderboardEvent -= OnBtnLeaderboardEvent;
			View.Close();
		}

		public void ApplyModel(EndlessRunnerModel model)
		{
		}
			
		private void OnBtnLeaderboardEvent()
		{
		}

		private void OnBtnRestartEvent()
		{
			if (_controller == null)
			{
				// Finds the HUD controller through the scene's GameController on first use and
				// keeps it for later clicks.
				_controller = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;
			}
			
			if (_controller != null)
			{
				_controller.OnBtnGameRestart();
			}
		}

		#endregion
	}
}
