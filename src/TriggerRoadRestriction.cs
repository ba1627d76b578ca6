/*
 * Applies a zone's lane limits when the player enters its trigger. The limits are written into the
 * player model. If the current lane is outside them, the lane is clamped and the player's
 * horizontal pivot is moved over timeMoving seconds to that lane's entry in the current track's
 * TrackDescription.localPos.
 */
using CytaVan;
using UnityEngine;

/// <summary>
/// this script needs to handle case when some piece of segment contained some obstacles
/// and needs to block player passage on some track
/// If player block passage to the track should be moved 
/// </summary>
[RequireComponent(typeof (Collider))]
public class TriggerRoadRestriction : MonoBehaviour, IAction
{
    /// <summary>
    /// Lowest lane allowed in this zone; maxRightPlayerTrack is the highest.
    /// </summary>
    public int maxLeftPlayerTrack;
    public int maxRightPlayerTrack;
    public float timeMoving = 1.5f;

    void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged as the player start the action.
        if (other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0)
            return;
        ActionLogic();
    }

    public void ActionLogic()
    {
        var playerController = CommonFacade.Instance.View.PlayerController;
        var splanim = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;
        // The limits are stored even when the player needs no move.
        playerController.Model.MaxLeftPlayerTrackOnRoadPart = maxLeftPlayerTrack;
        playerController.Model.MaxRightPlayerTrackOnRoadPart = maxRightPlayerTrack;
        // The right clamp applies only from lane 2 upward; for example, lane 2 with a right limit
        // of 1 moves the player to lane 1.
        if (playerController.Model.CurrentPlayerTrackOnRoadPart >= 2
            && playerController.Model.CurrentPlayerTrackOnRoadPart > maxRightPlayerTrack)
        {
            playerController.Model.CurrentPlayerTrackOnRoadPart = maxRightPlayerTrack;
            // localPos is indexed by lane number, so the current track's description needs an
            // entry for each clamped lane.
            StartCoroutine(GameUtils.MoveObjectToPosition(
                    CommonFacade.Instance.View.PlayerController.View.PivotHorizontal,
                    timeMoving, TrackManager.Instance().GetTrackDescripton(splanim.currentSpline).localPos[
                            playerController.Model.CurrentPlayerTrackOnRoadPart]));
        }

        // The left clamp applies only on lanes 0 and 1, and it sees the result of the right clamp;
        // for example, lane 0 with a left limit of 1 moves the player to lane 1.
        if (playerController.Model.CurrentPlayerTrackOnRoadPart <= 1
            && playerController.Model.CurrentPlayerTrackOnRoadPart < maxLeftPlayerTrack)
        {
            playerController.Model.CurrentPlayerTrackOnRoadPart = maxLeftPlayerTrack;
            StartCoroutine(GameUtils.MoveObjectToPosition(
                    CommonFacade.Instance.View.PlayerController.View.PivotHorizontal,
                    timeMoving, TrackManager.Instance().GetTrackDescripton(splanim.currentSpline).localPos[
                            playerController.Model.CurrentPlayerTrackOnRoadPart]));
        }
    }
}
