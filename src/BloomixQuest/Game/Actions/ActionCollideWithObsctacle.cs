/*
 * Resolves a player collision with an obstacle. Checks run in order: flying, invulnerable, jumping
 * over or sliding under an obstacle that allows it, then a shield that absorbs the hit. In the
 * tutorial the hit goes to the TutorialManager with no crystal loss. Otherwise crystals are
 * dropped, the crash is counted and reported, and in both cases the collide reaction and chained
 * actions follow.
 */
using BloomixQuest.UI.Game;
using BloomixQuest.Game.Tutorial;
using UnityEngine;
using System;

namespace BloomixQuest.Game.Actions
{
	/// <summary>
	/// make player collide on another object and lose some crystals
	/// </summary>
	public class ActionCollideWithObsctacle : MonoBehaviour, IAction
	{
		/// <summary>
		/// Raised with the full, unclamped penalty after each counted, non-tutorial crash.
		/// </summary>
		public static event Action<int> OnDeductCrystals;

		public bool CanBeJumpedOver { get { return _canBeJumpedOver; } set { _canBeJumpedOver = value; } }
		public bool CanBeSlidedUnder { get { return _canBeSlidedUnder; } set { _canBeSlidedUnder = value; } }

		public Component[] actionObjects;

		[SerializeField] private bool _canBeJumpedOver;
		[SerializeField] private bool _canBeSlidedUnder;

		private PlayerController _player;

		public void OnEnable()
		{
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
				return;
			}

			if (_player.Model.IsInvulnerable)
			{
				return;
			}

			if (_canBeJumpedOver && _player.Model.IsJump )
			{
				return;
			}
			if (_canBeSlidedUnder && _player.Model.IsSlide )
			{
				return;
			}

			if (_player.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
			{
				_player.View.BonusController.LostShield();
				return;
			}

			if (TutorialManager.IsTutorial)
			{
				TutorialManager.Instance.OnCollide();
			}
			else
			{
				int obsctacleCrashCount = CommonFacade.Instance.Controller.ObstaclesCrashCount;
				// The penalty uses the count before this crash, and the count is then incremented.
				// Drops are clamped to 0..15, so a penalty of 20 drops 15 while OnDeductCrystals
				// receives 20.
				int panishment = FindObjectOfType<GameController>().GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
				_player.DropCrystals(Mathf.Clamp(panishment, 0, 15));
				CommonFacade.Instance.Controller.ObstaclesCrashCount = obsctacleCrashCount + 1;
				BloomixQuest.WeeklyMissions.WeeklyMissionsManager.Instance.Crash();
				if (OnDeductCrystals != null)
					OnDeductCrystals(panishment);
			}

			_player.OnCollide();

			// Chained actions run after OnCollide. Components that do not implement IAction are
			// skipped, and null slots are logged.
			if (actionObjects.Length > 0)
			{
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
					else
					{
						MonoLog.LogError(MonoLog.Channel.All, "ActionCollideWithObsctacle::ActionLogic Error actionObjects with index " + i + "is NULL. GameObject " + gameObject.name + " " + gameObject.GetInstanceID());
					}
				}
			}
		}
	}
}
