/*
 * Records the player's position on the current spline, its elapsed spline time and its rotation on
 * TutorialManager as a checkpoint, and clears isBack.
 */
#define Android

using UnityEngine;

using CytaVan;

public class ActionTutorialSavePlayerPosition : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        SavePosition();
    }

    private void SavePosition()
    {
        PlayerController player = CommonFacade.Instance.View.PlayerController;

        MonoSingleton<TutorialManager>.Instance.positionRollBack = player.View.PlayerSplineAnimator.currentSpline.GetPositionOnSpline(player.View.PlayerSplineAnimator.passedTime);
        // This is the value that Update in the other tutorial actions copies back into the
        // animator while isBack is set.
        MonoSingleton<TutorialManager>.Instance._passedTimeTrigger = player.View.PlayerSplineAnimator.passedTime;
        MonoSingleton<TutorialManager>.Instance.rotateTrigger = player.View.PlayerSplineAnimator.gameObject.transform.rotation;
        MonoSingleton<TutorialManager>.Instance.isBack = false;
    }
}
