using CytaVan;
using BloomixQuest.Pathes;
using UnityEngine;

namespace BloomixQuest.Game.Actions
{
    /// <summary>
    /// Moves the player off any lane listed in blazeRoads onto one picked from allowedRoads.
    /// </summary>
    public class ActionRoadBlazer : MonoBehaviour, IAction
    {
        [SerializeField]
        private int[] blazeRoads;
	    
        [SerializeField]
        private int[] allowedRoads;
	    
        [SerializeField]
        private float timeMoving = 0.3F;

        public ActionRoadBlazer()
        {
        }

        public void ActionLogic()
        {
            PlayerController playerController = CommonFacade.Instance.View.PlayerController;
            PlayerSplineAnimator playerSplineAnimator =
                CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;
            if (this.IsBlazeRoadsContainsRoadNumber(playerController.Model.CurrentPlayerTrackOnRoadPart))
            {
                // The integer Random.Range excludes its max, so passing the array length lets any
                // allowed lane be picked. A single-entry array yields index 0.
                int RoadNumber = this.allowedRoads[UnityEngine.Random.Range(0, this.allowedRoads.Length)];
                playerController.Model.MaxLeftPlayerTrackOnRoadPart = RoadNumber;
                playerController.Model.MaxRightPlayerTrackOnRoadPart = RoadNumber;
                // The current lane is updated before the move so the target position below is read
                // from the new lane.
                playerController.Model.CurrentPlayerTrackOnRoadPart = RoadNumber;

                // Moves the player's lane pivot (as a swipe does) to the chosen lane's local
                // position on the current spline over timeMoving seconds.
                base.StartCoroutine(
                    GameUtils.MoveObjectToPosition(playerController.View.PivotHorizontal,
                        timeMoving, TrackManager.Instance().GetTrackDescripton(playerSplineAnimator.currentSpline)
                            .localPos[playerController.Model.CurrentPlayerTrackOnRoadPart]));
            }
        }

        /// <summary>
        /// Null blazeRoads counts as containing nothing, so no lane is blazed.
        /// </summary>
        private bool IsBlazeRoadsContainsRoadNumber(int RoadNumber)
        {
            if (this.blazeRoads == null)
            {
                return false;
            }
            int i = 0;
            while (i < this.blazeRoads.Length)
            {
                if (this.blazeRoads[i] == RoadNumber)
                {
                    return true;
                }
                i++;
            }
            return false;
        }
    }
}
