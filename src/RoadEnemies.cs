/*
 * Punishes the player once on entering this enemy's trigger. Unless the player is flying,
 * invulnerable or dodging by an allowed jump or slide, the enemy's movement pauses, a fixed
 * crystal price is dropped and deducted, a hit effect spawns briefly and the damage animation
 * plays.
 */
using UnityEngine;
using BloomixQuest.Game;

/// <summary>
/// Behavior for road enemies
/// </summary>
public class RoadEnemies : MonoBehaviour {

	public GameObject effectCollisionPrefab;
	public Transform particleSpawnPoint;
	public AnimationClip getDamage;

	[SerializeField] private bool _canBeJumpedOver;
	[SerializeField] private bool _canBeSlidedUnder;

	[SerializeField] private int _collidePrice = 20;

	private bool _isTriggered;
	private PlayerController _player;

	private void Start() {
		_player = CommonFacade.Instance.View.PlayerController;
	}

	protected void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag.CompareTo(BloomixQuest.Constants.GameConstants.playerTag) == 0)
		{
			if (_player.Model.IsFlight || _isTriggered)
				return;

			if (_player.Model.IsInvulnerable)
			{
				return;
			}

			// This flag is set before the dodge checks, so an enemy that was dodged stays harmless
			// afterwards. The invulnerable exit above leaves it unset, so a later entry can still
			// hit.
			_isTriggered = true;

			if (_player.Model.IsJump && _canBeJumpedOver)
			{
				return;
			}
			if (_player.Model.IsSlide && _canBeSlidedUnder)
			{
				return;
			}

			if (GetComponent<hoMove>() != null)
			{
				GetComponent<hoMove>().Pause();
			}
			_player.OnCollide();
			// The price is not clamped: the default of 20 is both dropped and deducted in full.
			other.GetComponentInChildren<CrystalDropper>().DropCrystal(_collidePrice);
			FindObjectOfType<BloomixQuest.UI.Game.CampaignHUDController>().DeductCrystals(_collidePrice);

			if (particleSpawnPoint != null && effectCollisionPrefab != null)
			{				
				GameObject efx = Instantiate(effectCollisionPrefab, particleSpawnPoint.position, particleSpawnPoint.rotation) as GameObject;
				Destroy(efx, 1f);
			}

			GetComponent<Animation>().Play(getDamage.name);
		}
	}
}
