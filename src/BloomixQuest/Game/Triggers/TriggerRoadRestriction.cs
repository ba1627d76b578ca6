/*
 * Applies lane limits to the player, either when the player enters or through IAction.ActionLogic.
 * The limits are stored in the player model. If the current lane lies outside them, the lane is
 * snapped to the limit and PivotHorizontal slides over timeMoving seconds to that lane's localPos
 * on the track description of the current spline.
 */
using BloomixQuest.Constants;
using BloomixQuest.Pathes;
using UnityEngine;
using CytaVan;

namespace BloomixQuest.Game.Triggers
{
	[RequireComponent(typeof(Collider))]
	public class TriggerRoadRestriction : MonoBehaviour, IAction
	{
		public int maxLeftPlayerTrack;
		public int maxRightPlayerTrack;
		public float timeMoving = 1.5f;
		
		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.tag.CompareTo(GameConstants.playerTag) != 0) {
				return;
			}

			ActionLogic();
		}
		
		public void ActionLogic()
		{
			PlayerController player = CommonFacade.Instance.View.PlayerController;
			PlayerSplineAnimator playerSplineAnimator = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;
			
			player.Model.MaxLeftPlayerTrackOnRoadPart = maxLeftPlayerTrack;
			player.Model.MaxRightPlayerTrackOnRoadPart = maxRightPlayerTrack;
			
			// Only lanes 2 and up are clamped from the right. For example, lane 3 with maxRight 2
			// becomes 2.
			if(player.Model.CurrentPlayerTrackOnRoadPart >= 2
				&& player.Model.CurrentPlayerTrackOnRoadPart > maxRightPlayerTrack
				) {
				player.Model.CurrentPlayerTrackOnRoadPart = maxRightPlayerTrack;				
				// The new lane is used as an index into localPos, so the limits must be valid
				// indices for this track.
				StartCoroutine(GameUtils.MoveObjectToPosition(CommonFacade.Instance.View.PlayerController.View.PivotHorizontal, timeMoving, TrackManager.Instance().GetTrackDescripton(playerSplineAnimator.currentSpline).localPos[player.Model.CurrentPlayerTrackOnRoadPart], null, null, true));
			}

			// This check runs after the right clamp and sees its result. Only lanes 0 or 1 are
			// raised, so lane 0 with maxLeft 1 becomes 1.
			if(player.Model.CurrentPlayerTrackOnRoadPart <= 1
				&& player.Model.CurrentPlayerTrackOnRoadPart < maxLeftPlayerTrack
				) {
				player.Model.CurrentPlayerTrackOnRoadPart = maxLeftPlayerTrack;
				StartCoroutine(GameUtils.MoveObjectToPosition(CommonFacade.Instance.View.PlayerController.View.PivotHorizontal, timeMoving, TrackManager.Instance().GetTrackDescripton(playerSplineAnimator.currentSpline).localPos[player.Model.CurrentPlayerTrackOnRoadPart], null, null, true));
			}

		}
	}
}
