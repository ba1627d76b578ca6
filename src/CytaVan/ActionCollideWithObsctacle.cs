/*
 * Resolves a collision with a regular obstacle. Nothing happens if the player is flying or
 * invulnerable, jumps a jumpable obstacle, or slides under a slidable one. A shield is spent
 * instead of a penalty. Otherwise crystals drop, the crash counter rises, the player reacts and
 * OnDeductCrystals reports the penalty. The tutorial is notified in tutorial levels. Then each
 * assigned component that implements IAction runs in array order.
 */
using System;
using UnityEngine;
using CytaVan;

namespace CytaVan
{
public class ActionCollideWithObsctacle : MonoBehaviour, IAction
{
    /// <summary>
    /// This event is static, so subscribers hear penalties from every obstacle of this type. The
    /// value passed is the unclamped penalty.
    /// </summary>
    public static event System.Action<int> OnDeductCrystals;

    [SerializeField]
    private bool _canBeJumpedOver;

    [SerializeField]
    private bool _canBeSlidedUnder;

    public Component[] actionObjects;

    private PlayerController _player;

    public bool CanBeJumpedOver
    {
        get
        {
            return _canBeJumpedOver;
        }

        set
        {
            _canBeJumpedOver = value;
        }
    }

    public bool CanBeSlidedUnder
    {
        get
        {
            return _canBeSlidedUnder;
        }

        set
        {
            _canBeSlidedUnder = value;
        }
    }

    /// <summary>
    /// The player is looked up again on every enable rather than once.
    /// </summary>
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

        // These checks come before the shield check, so clearing the obstacle by jump or slide
        // keeps the shield.
        if (_canBeJumpedOver && _player.Model.IsJump)
            return;

        if (_canBeSlidedUnder && _player.Model.IsSlide)
            return;

        if (_player.View.BonusController.GetCurrentBonus() == BonusController.BonusType.Shield)
        {
            _player.View.BonusController.LostShield();
            return;
        }
        
        // The penalty is read with the count from before this crash. With a penalty of 20, 15
        // crystals drop and 20 are reported to the event.
        int crashCount = CommonFacade.Instance.Controller.ObstaclesCrashCount;
        int panishment = LevelSettings.Instance.GetPanishmentByCrashNumber(CommonFacade.Instance.Controller.ObstaclesCrashCount);
        _player.DropCrystals(Mathf.Clamp(panishment, 0, 15));
        CommonFacade.Instance.Controller.ObstaclesCrashCount = crashCount + 1;

        _player.OnCollide();

        if (OnDeductCrystals != null)
            OnDeductCrystals(panishment);

        if(LevelSettings.Instance.isTutorial)
        {
            TutorialManager.Instance.OnCollide();
        }

        // Null entries are logged and skipped. Components that do not implement IAction are
        // skipped without a log.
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
                    MonoLog.LogError(MonoLog.Channel.All, "ActionCollideWithObsctacle::ActionLogic Error actionObjects with index "+ i+ "is NULL. GameObject "+gameObject.name+ " "+ gameObject.GetInstanceID());
                }
            }
        }
    }
}
}
