/*
 * Restarts the player's run and returns a puzzle wall to the first frame of its animation with its
 * box collider enabled. While TutorialManager.isBack is set, Update holds the player at the saved
 * spline time with zero speed every frame, and ActionLogic does nothing. OnEnable caches the
 * player controller that both methods use.
 */
#define Android

using UnityEngine;

using CytaVan;

public class ActionTutorialPuzzle : MonoBehaviour, IAction
{
    public GameObject puzzle;
    public GameObject puzzleWall;

    private PlayerController _player;

    void OnEnable()
    {
        _player = CommonFacade.Instance.View.PlayerController;
    }

    void Update()
    {
        if (MonoSingleton<TutorialManager>.Instance.isBack)
        {
            _player.View.PlayerSplineAnimator.passedTime = MonoSingleton<TutorialManager>.Instance._passedTimeTrigger;
            _player.View.PlayerSplineAnimator.Speed = 0f;
        }
    }

    public void ActionLogic()
    {
        if (MonoSingleton<TutorialManager>.Instance.isBack)
        {
            return;
        }
        ApplyMode();
    }

    private void ApplyMode()
    {
        _player.Run();
        ApplyNewState();
    }

    private void ApplyNewState()
    {
	    puzzleWall.GetComponentInChildren<BoxCollider>().enabled = true;
	    // Play, then Rewind and Sample, poses the wall at time zero of "Default Take", and Stop
	    // leaves it frozen there.
	    puzzleWall.GetComponentInChildren<Animation>().Play("Default Take");
	    puzzleWall.GetComponentInChildren<Animation>().Rewind();
	    puzzleWall.GetComponentInChildren<Animation>().Sample();
	    puzzleWall.GetComponentInChildren<Animation>().Stop();
    }
}
