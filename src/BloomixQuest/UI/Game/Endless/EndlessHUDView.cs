/*
 * Holds the endless HUD's panels, which are set in the inspector, and gives read-only access to
 * them for EndlessHUDController. ShowPause and ShowDefeat swap the in-game panel with one overlay.
 * ShowFinish hides both the in-game and the defeat panels, so only the finish panel stays.
 */
using CytaVan.UI;
using BloomixQuest.UI.Popup;
using UnityEngine;
using BloomixQuest.UI.Game.Pause;

namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessHUDView : UIView
	{
		#region Member

		/// <summary>
		/// Sprite whose color EndlessHUDController tweens to transparent at scene start.
		/// </summary>
		[SerializeField]
		private tk2dSprite _fadeTexture;

		[SerializeField]
		private PanelStartController _panelStartController;

		[SerializeField]
		private EndlessPanelInGameController _endlessPanelInGame;

		[SerializeField]
		private EndlessPanelFinishController _endlessPanelGameFinish;
		
		[SerializeField]
		private EndlessPanelDefeatController _endlessPanelGameDefeat;

		[SerializeField]
		private EndlessPanelPauseController _endlessPanelGamePause;

		#endregion

		#region Properties

		public tk2dSprite fadeTexture { get { return _fadeTexture; } }

		public PanelStartController PanelStartController
		{
			get { return _panelStartController; }
		}

		public EndlessPanelInGameController EndlessPanelInGame
		{
			get { return _endlessPanelInGame; }
		}
		
		public EndlessPanelFinishController EndlessPanelGameFinish
		{
			get { return _endlessPanelGameFinish; }
		}
		
		public EndlessPanelDefeatController EndlessPanelGameDefeat
		{
			get { return _endlessPanelGameDefeat; }
		}	

		public EndlessPanelPauseController EndlessPanelGamePause
		{
			get { return _endlessPanelGamePause; }
		}

		#endregion

		#region Methods

		public void ShowPause(bool state)
		{
			_endlessPanelInGame.gameObject.SetActive(!state);
			_endlessPanelGamePause.gameObject.SetActive(state);
		}

		public void ShowDefeat(bool state)
		{
			_endlessPanelInGame.gameObject.SetActive(!state);
			_endlessPanelGameDefeat.gameObject.SetActive(state);
		}

		/// <summary>
		/// Passing false brings back the in-game and defeat panels together.
		/// </summary>
		public void ShowFinish(bool state)
		{
			_endlessPanelInGame.gameObject.SetActive(!state);
			_endlessPanelGameDefeat.gameObject.SetActive(!state);
			_endlessPanelGameFinish.gameObject.SetActive(state);
		}

		#endregion
	}
}
