/*
 * When the player enters, this trigger sets the next track on the player's spline animator: its
 * spline, its order, and Loop wrap for loop tracks or Clamp otherwise. In Switch mode the choice
 * depends on the player's current lane: lane 2 takes rightTrack, lane 0 takes leftTrack, and lane
 * 1 picks one of the two at random. Forward mode always takes forwardTrack. Any other mode or lane
 * value leaves the queued track unchanged.
 */
using System;
using BloomixQuest.Constants;
using BloomixQuest.Pathes;
using UnityEngine;

namespace BloomixQuest.Game.Triggers
{
	[RequireComponent(typeof(Collider))]
	public class ConnectionChunksTrigger : MonoBehaviour
	{
		public TriggerMode triggerMode;
		public TrackDescription leftTrack;
		public TrackDescription rightTrack;
		public TrackDescription forwardTrack;
		
		void Start()
		{
			Collider boxCollider = GetComponent<Collider>();
			// Forcing trigger mode makes OnTriggerEnter fire instead of the collider blocking the
			// player.
			boxCollider.isTrigger = true;
		}

		void OnTriggerEnter(Collider other)
		{
			if(other.tag.CompareTo(GameConstants.playerTag) != 0) {
				return;
			}

			PlayerController player = CommonFacade.Instance.View.PlayerController;
			PlayerSplineAnimator playerSplineAnimator = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;

			if(triggerMode == TriggerMode.Switch) {
				if(player.Model.CurrentPlayerTrackOnRoadPart == 2) {
					playerSplineAnimator.nextSpline = rightTrack.resultSpline;
					playerSplineAnimator.nextTrackDescriptionNumber = rightTrack.order;
					playerSplineAnimator.nextWrapMode = rightTrack.trackType == TrackType.Loop ? UnityEngine.WrapMode.Loop : UnityEngine.WrapMode.Clamp;
				}
				else if(player.Model.CurrentPlayerTrackOnRoadPart == 0) {
					playerSplineAnimator.nextSpline = leftTrack.resultSpline;
					playerSplineAnimator.nextTrackDescriptionNumber = leftTrack.order;
					playerSplineAnimator.nextWrapMode = leftTrack.trackType == TrackType.Loop ? UnityEngine.WrapMode.Loop : UnityEngine.WrapMode.Clamp;
				}
				else if(player.Model.CurrentPlayerTrackOnRoadPart == 1) {
					// The int overload excludes 20, so values run 0..19. Values 11..19 (9 of 20)
					// pick leftTrack and 0..10 (11 of 20) keep rightTrack.
					int val = UnityEngine.Random.Range(0, 20);
					TrackDescription trackDescr = rightTrack;
					if(val > 10) {
						trackDescr = leftTrack;
					}

					playerSplineAnimator.nextSpline = trackDescr.resultSpline;
					playerSplineAnimator.nextTrackDescriptionNumber = trackDescr.order;
					playerSplineAnimator.nextWrapMode = trackDescr.trackType == TrackType.Loop ? UnityEngine.WrapMode.Loop : UnityEngine.WrapMode.Clamp;
				} 
			}

			if(triggerMode == TriggerMode.Forward) {
				playerSplineAnimator.nextSpline = forwardTrack.resultSpline;
				playerSplineAnimator.nextTrackDescriptionNumber = forwardTrack.order;
				playerSplineAnimator.nextWrapMode = forwardTrack.trackType == TrackType.Loop ? UnityEngine.WrapMode.Loop : UnityEngine.WrapMode.Clamp;
			}
		}
	}
}
