/*
 * Reports a magnet pickup to the player controller, then to the weekly missions tracker.
 */
using UnityEngine;

public class ActionPickupMagnet : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        CommonFacade.Instance.View.PlayerController.OnBonusMagnetCollected();  
        BloomixQuest.WeeklyMissions.WeeklyMissionsManager.Instance.MagnetPickUp();
    }
}
