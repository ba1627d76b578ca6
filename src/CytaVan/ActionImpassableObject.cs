/*
 * Resolves a collision with an obstacle that cannot be avoided. Except in flight, the player
 * always gets the collide reaction and the chained IAction components run. Crystals are deducted
 * and dropped only on this instance's first collision.
 */
using UnityEngine;
using CytaVan;

namespace CytaVan
{
public class ActionImpassableObject : MonoBehaviour, IAction
{
    public static event System.Action<int> OnDeductCrystals;

    public Component[] actionObjects;

    private int _collides;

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
            MonoLog.LogWarning(MonoLog.Channel.Player, "ActionImpassableObject::ActionLogic Player in FlightMode Collide With Obstacle");
            return;
        }

        // _collides only ever grows, so a second hit on the same instance skips the penalty but
        // still triggers OnCollide.
        if (_collides < 1)
        {
            // The crash counter is read for the penalty here but is not incremented.
            int panishment = LevelSettings.Instance.GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
            GameFacade.Instance.Controller.DeductCrystals(panishment);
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
