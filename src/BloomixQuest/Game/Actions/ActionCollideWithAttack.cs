/*
 * Handles a hit from the pursuing monster's attack. A shield absorbs it, and invulnerability or a
 * finished battle ignores it. Otherwise the player loses crystals, the monster plays its attack
 * and the shared crash count grows.
 */
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using PathologicalGames;
using UnityEngine;

namespace BloomixQuest.Game.Actions
{
	public class ActionCollideWithAttack : MonoBehaviour, IAction
	{
		public bool isDestroyAfterCollide;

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
			// The shield is checked before invulnerability, so an invulnerable player with a
			// shield still loses the shield.
			if(_player.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
			{
				_player.View.BonusController.LostShield();
				return;
			}

			if (_player.Model.IsInvulnerable)
			{
				return;
			}

			GameController game = FindObjectOfType<GameController>();
			CampaignHUDController HUD = game.View.CampaignHUDController;

			if (HUD.View.PursuitMonster.isBattleEnd)
				return;

			if (isDestroyAfterCollide)
			{
				SpawnPool spawnPool = PoolManager.Pools["ObjectsPool"];
				// Returns this object to the "ObjectsPool" pool at once, parented under the pool,
				// before the penalty is applied.
				spawnPool.Despawn(this.gameObject.transform, 0f, spawnPool.transform);			
			}

			int obsctacleCrashCount = CommonFacade.Instance.Controller.ObstaclesCrashCount;
			// The penalty is based on the crash count before this hit. Dropped crystals are
			// clamped to 0..15 while the HUD deducts the full value, so a penalty of 22 drops 15
			// but deducts 22.
			int panishment = game.GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
			_player.DropCrystals(Mathf.Clamp(panishment, 0, 15));

			HUD.DeductCrystals(panishment);
			CommonFacade.Instance.View.PlayerController.OnCollide();

			HUD.View.PursuitMonster.AttackPlayer();

			CommonFacade.Instance.Controller.ObstaclesCrashCount = obsctacleCrashCount + 1;
		}
	}
}
