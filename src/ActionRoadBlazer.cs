/*
 * Pushes the player off blocked lanes. If the current lane is listed in blazeRoads, a random lane
 * from allowedRoads becomes the current lane and both lane limits. The player is then moved to
 * that lane's local position on the current spline over timeMoving seconds.
 */
using System;
using UnityEngine;
using CytaVan;

public class ActionRoadBlazer : MonoBehaviour, IAction
{
    [SerializeField]
    private int[] blazeRoads;

    [SerializeField]
    private int[] allowedRoads;

    [SerializeField]
    private float timeMoving = 0.3f;

    public void ActionLogic()
    {
        var playerController = CommonFacade.Instance.View.PlayerController;
        var playerSpline = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;
        if (IsBlazeRoadsContainsRoadNumber(playerController.Model.CurrentPlayerTrackOnRoadPart))
        {
            // The integer Random.Range excludes its upper bound, so any index of allowedRoads can
            // be drawn. The array needs at least one entry.
            var prefferedRoadNumber = allowedRoads[UnityEngine.Random.Range(0,allowedRoads.Length)];
            // Setting both limits to the same lane keeps the player on it. Nothing in this class
            // widens them again.
            playerController.Model.MaxLeftPlayerTrackOnRoadPart = prefferedRoadNumber;
            playerController.Model.MaxRightPlayerTrackOnRoadPart = prefferedRoadNumber;
            playerController.Model.CurrentPlayerTrackOnRoadPart = prefferedRoadNumber;
            StartCoroutine(GameUtils.MoveObjectToPosition(CommonFacade.Instance.View.PlayerController.transform, timeMoving, TrackManager.Instance().GetTrackDescripton(playerSpline.currentSpline).localPos[playerController.Model.CurrentPlayerTrackOnRoadPart]));
        }
	}

    /// <summary>
    /// A linear scan. A null array counts as not containing the lane.
    /// </summary>
    private bool IsBlazeRoadsContainsRoadNumber(int RoadNumber)
    {
        if (this.blazeRoads == null)
        {
            return false;
        }

        for (int i = 0; i < blazeRoads.Length; i++)
        {
            if (blazeRoads[i] == RoadNumber)
            {
                return true;
            }
        }
        return false;
    }
}
