/*
 * Reports a time-warp bonus pickup to the shared player controller.
 */
using UnityEngine;

public class ActionPickupTimeWarp : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        CommonFacade.Instance.View.PlayerController.OnBonusTimeWarpCollected();
    }
}
