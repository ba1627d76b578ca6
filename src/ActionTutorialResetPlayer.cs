/*
 * Ends a rollback by clearing TutorialManager.isBack, invulnerability and the swipe block and by
 * resetting the run trigger, so the Update methods that pin the player while isBack is set stop
 * doing so.
 */
#define Android

using UnityEngine;
using CytaVan;

public class ActionTutorialResetPlayer : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        ResetPlayer();
    }

    private void ResetPlayer()
    {
        PlayerController player = CommonFacade.Instance.View.PlayerController;

        player.View.Animator.ResetTrigger("StartRunTrigger");
        MonoSingleton<TutorialManager>.Instance.isBack = false;
        player.Model.IsInvulnerable = false;

        CommonFacade.Instance.View.InputController.SwipeBlocked = false;
    }
}
