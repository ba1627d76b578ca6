/*
 * Reports a shield pickup to the player controller, then to the weekly missions tracker.
 */
using UnityEngine;


public class ActionPickupShield : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        CommonFacade.Instance.View.PlayerController.OnBonusShieldCollected();
        BloomixQuest.WeeklyMissions.WeeklyMissionsManager.Instance.ShieldPickUp();
    }
}
