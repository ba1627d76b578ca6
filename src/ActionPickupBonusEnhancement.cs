/*
 * Notifies the shared player controller that a bonus-crystal enhancement was collected.
 */
using UnityEngine;

public class ActionPickupBonusEnhancement : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        CommonFacade.Instance.View.PlayerController.OnBonusCrystalEnhancementCollected();
    }
}
