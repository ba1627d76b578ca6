/*
 * Switches the player into puzzle mode when triggered: it plays an opening sound, fixes the run
 * speed, brings a flying player down, blocks swipes, pauses the flight bar and shows the puzzle
 * camera and puzzle object.
 */
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using UnityEngine;

namespace BloomixQuest.Game.Actions
{
	public class ActionActivatePuzzle : MonoBehaviour, IAction
	{
		[SerializeField]
		private GameObject puzzleObject;
		[SerializeField]
		private PuzzleWall puzzleWall;

		private PlayerController _player;

		private void Start()
		{
			// Cached in Start, so ActionLogic assumes Start has already run.
			_player = CommonFacade.Instance.View.PlayerController;
		}

		public void ActionLogic()
		{
			AudioSource pushSound = SoundManager.PlaySFX("PuzzleOpen");
			// A spatial blend of zero makes the sound fully 2D, ignoring distance.
			if (pushSound != null)
				pushSound.spatialBlend = 0;

			_player.Model.IsPuzzleMode = true;
			_player.View.PlayerSplineAnimator.Speed = 7.2000003f;
			if (_player.Model.IsFlight)
			{
				_player.PausePlayerLanding(true);
				_player.MoveDown(0.1f);
			}
			CommonFacade.Instance.View.InputController.SwipeBlocked = true;

			CampaignHUDController HUD = FindObjectOfType<GameController>().View.CampaignHUDController;
			HUD.FlightBarPause(true);
			HUD.View.PuzzleCamera.enabled = true;
			puzzleObject.SetActive(true);
		}

		private void OnDestroy()
		{
		}
	}
}
