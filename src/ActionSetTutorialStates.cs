/*
 * Applies a tutorial input state to the input controller. Each swipe direction is blocked exactly
 * when the state's flag for that direction is false. The tap block is set to the inverse of the
 * state's TapBlocked flag.
 */
using UnityEngine;
using CytaVan;

public class ActionSetTutorialStates : MonoBehaviour, IAction
{
    [SerializeField]
    private TutorialState newState;

    public void ActionLogic()
    {
        ApplyNewState();
    }
    
    void ApplyNewState()
    {
        CommonFacade.Instance.View.InputController.SwipeDownBlocked = !newState.SwipeDown;
        CommonFacade.Instance.View.InputController.SwipeUpBlocked = !newState.SwipeUp;
        CommonFacade.Instance.View.InputController.SwipeLeftBlocked = !newState.SwipeLeft;
        CommonFacade.Instance.View.InputController.SwipeRightBlocked = !newState.SwipeRight;
        CommonFacade.Instance.View.InputController.TapBlocked = !newState.TapBlocked;
    }
}
