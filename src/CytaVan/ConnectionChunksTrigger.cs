/*
 * Picks the spline the player moves onto after a junction between segments. When the player enters
 * the trigger, the chosen TrackDescription's spline, order and wrap mode are written into the
 * player's spline animator as its "next" values. In Switch mode the choice depends on the player's
 * current lane: lane 2 takes the right track, lane 0 the left track, and lane 1 a random one. In
 * Foreward mode the forward track is used. Start makes the collider a trigger so these entries are
 * reported.
 */
using CytaVan;
using UnityEngine;

namespace CytaVan
{
    /// <summary>
    /// connection chunks describe visual trigger between segment 
    /// it handle ones and describe for player transition between 
    /// segments and if for next time player will be on the segment change segment to the next
    /// </summary>
    [RequireComponent(typeof (Collider))]
    public class ConnectionChunksTrigger : MonoBehaviour
    {
        /// <summary>
        /// Switch chooses between leftTrack and rightTrack by lane; Foreward uses forwardTrack.
        /// </summary>
        public TriggerMode triggerMode;
        public TrackDescription leftTrack;
        public TrackDescription rightTrack;
        public TrackDescription forwardTrack;

        void Start()
        {
            var curCollider = GetComponent<Collider>();
            // Forcing trigger mode makes Unity call OnTriggerEnter instead of resolving a physical
            // collision.
            curCollider.isTrigger = true;
        }

        void OnTriggerEnter(Collider other)
        {
            // Colliders without the player tag are ignored.
            if (other.tag.CompareTo(GameConstants.playerTag) != 0)
                return;
            var playerController = CommonFacade.Instance.View.PlayerController;

            var splineAnim = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;
            if (triggerMode == TriggerMode.Switch)
            {
                // In Switch mode, lanes other than 0, 1 and 2 leave the animator's next values
                // unchanged.
                if (playerController.Model.CurrentPlayerTrackOnRoadPart == 2)
                {
                    splineAnim.nextSpline = rightTrack.resultSpline;
                    splineAnim.nextTrackDescriptionNumber = rightTrack.order;
                    // Loop tracks keep the animator looping; every other track type plays once.
                    splineAnim.nextWrapMode = rightTrack.trackType == TrackType.Loop
                            ? WrapMode.Loop
                            : WrapMode.Once;
                }
                else if (playerController.Model.CurrentPlayerTrackOnRoadPart == 0)
                {
                    splineAnim.nextSpline = leftTrack.resultSpline;
                    splineAnim.nextTrackDescriptionNumber = leftTrack.order;
                    splineAnim.nextWrapMode = leftTrack.trackType == TrackType.Loop
                            ? WrapMode.Loop
                            : WrapMode.Once;
                }
                else if (playerController.Model.CurrentPlayerTrackOnRoadPart == 1)
                {
                    // Integer Random.Range excludes the upper bound, so values run from 0 to 19:
                    // 11 to 19 (9 of 20) pick left and 0 to 10 (11 of 20) keep right.
                    var ff = Random.Range(0, 20);
                    TrackDescription road = rightTrack;
                    if (ff > 10)
                        road = leftTrack;
                    splineAnim.nextSpline = road.resultSpline;
                    splineAnim.nextTrackDescriptionNumber = road.order;
                    splineAnim.nextWrapMode = road.trackType == TrackType.Loop
                            ? WrapMode.Loop
                            : WrapMode.Once;
                }
            }

            // Checked separately rather than as an else, but triggerMode holds one value, so at
            // most one of the two blocks runs.
            if (triggerMode == TriggerMode.Foreward)
            {
                splineAnim.nextSpline = forwardTrack.resultSpline;
                splineAnim.nextTrackDescriptionNumber = forwardTrack.order;
                splineAnim.nextWrapMode = forwardTrack.trackType == TrackType.Loop
                        ? WrapMode.Loop
                        : WrapMode.Once;
            }
        }
    }
}
