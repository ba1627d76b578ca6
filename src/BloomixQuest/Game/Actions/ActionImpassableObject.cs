/*
 * Handles a collision with an object that cannot be passed. The crystal penalty is charged only on
 * the first hit per instance, while every hit made without flight still triggers the collide
 * reaction and the chained actions.
 */
using BloomixQuest.UI.Game;
using UnityEngine;

namespace BloomixQuest.Game.Actions
{
	public class ActionImpassableObject : MonoBehaviour, IAction
	{
		public static event System.Action<int> OnDeductCrystals;

		public Component[] actionObjects;

		/// <summary>
		/// Counts hits on this instance; OnEnable does not reset it.
		/// </summary>
		private int _collides;
		private PlayerController _player;
		private GameController _gameController;

		public void OnEnable()
		{
			if (_gameController == null)
			{
				_gameController = FindObjectOfType<GameController>();
			}
			_player = CommonFacade.Instance.View.PlayerController;
			if (_player == null)
			{
				Debug.LogError("Can't find player!");
			}
		}

		public void ActionLogic()
		{
			if (_player.Model.IsFlight)
			{
				MonoLog.LogWarning(MonoLog.Channel.Player, "ActionImpassableObject::ActionLogic Player in FlightMode Collide With Obstacle");
				return;
			}

			if (_collides < 1)
			{
				// The shared crash count is read here but never incremented. Dropped crystals are
				// clamped to 0..15 while the HUD deducts the full penalty.
				int panishment = _gameController.GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
				_gameController.View.CampaignHUDController.DeductCrystals(panishment);
				_player.DropCrystals(Mathf.Clamp(panishment, 0, 15));
			}
			_collides++;
			_player.OnCollide();

			for (int i = 0; i < actionObjects.Length; i++)
			{
				if (actionObjects[i] != null)
				{
					IAction action = actionObjects[i] as IAction;
					if (action != null)
					{
						action.ActionLogic();
					}
				}
			}
		}
	}
}
