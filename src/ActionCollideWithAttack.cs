/*
 * Handles a hit from an attacking obstacle. A shield absorbs the hit, and invulnerability or a
 * finished pursuit battle ignores it. Otherwise the player loses crystals and the pursuit monster
 * attacks.
 */
using UnityEngine;
using CytaVan;

public class ActionCollideWithAttack : MonoBehaviour, IAction
{
    public bool isDestroyAfterCollide = false;

    public Component[] actionObjects;

    [SerializeField]
    private bool _canBeJumpedOver;

    [SerializeField]
    private bool _canBeSlidedUnder;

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
        if(_player.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
        {
            _player.View.BonusController.LostShield();
            return;
        }

        if (_player.Model.IsInvulnerable)
        {
            return;
        }

        if (GameFacade.Instance.View.PursuitMonster.isBattleEnd)
        {
            return;
        }

        // The object goes back to the ObjectsPool at once, but the rest of this method still runs.
        if (isDestroyAfterCollide)
        {
            PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["ObjectsPool"];
            pool.Despawn(this.gameObject.transform, 0f, pool.transform);
        }


        // The penalty uses the crash count from before this hit, and the counter is raised only at
        // the end.
        int crashCount = CommonFacade.Instance.Controller.ObstaclesCrashCount;
        int panishment = LevelSettings.Instance.GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
        // Only the visible drop is clamped to 0..15. A penalty of 40 drops 15 crystals, but all 40
        // are deducted below.
        _player.DropCrystals(Mathf.Clamp(panishment, 0, 15));

        GameFacade.Instance.Controller.DeductCrystals(panishment);
        
        CommonFacade.Instance.View.PlayerController.OnCollide();
        GameFacade.Instance.View.PursuitMonster.AttackPlayer();

        CommonFacade.Instance.Controller.ObstaclesCrashCount = crashCount + 1;
    }
}
