/*
 * Scatters count pooled crystals from the dropper around the player, tweens each one to a random
 * nearby spot on the track, and recycles it after 5 s; tutorial levels drop nothing.
 */
using Holoville.HOTween;
using PathologicalGames;
using UnityEngine;

namespace CytaVan
{
	public class CrystalDropper : MonoBehaviour
	{
		#region public methods

		public void DropCrystal (int count)
		{
			if (LevelSettings.Instance.isTutorial) {
				return;
			}
			Transform crystalTransform = null;
			PlayerController playerController = CommonFacade.Instance.View.PlayerController;

			// Play drop crystals sounds.
			if (dropCrystalSounds != null) {
				dropCrystalSounds.ActionLogic ();
			}

			for (int i = 0; i < count; i++) {
				crystalTransform = PoolManager.Pools ["ObjectsPool"].Spawn (_crystalPrefab);

				Crystal crystal = crystalTransform.GetComponent <Crystal> ();
				// Forces the red, price-1 look, since a pooled crystal may still be yellow from an
				// earlier x2 bonus.
				crystal.OnX2BonusOnOffHandler (false);

				Vector3 position = transform.position;

				crystalTransform.position = position;

				// One random point within radius 3 supplies both offsets: y moves along the spline
				// to read the track height there, and x and y shift the dropper's local x and z.
				// For (1, -2), the height is read 2 units behind the player.
				Vector2 randomPoint = Random.insideUnitCircle * 3f;
				float distance = playerController.View.PlayerSplineAnimator.currentSpline.ConvertNormalizedParameterToDistance (playerController.View.PlayerSplineAnimator.PosOnSpline) + randomPoint.y;
				Vector3 destinationPosition = playerController.View.PlayerSplineAnimator.currentSpline.GetPositionOnSpline (playerController.View.PlayerSplineAnimator.currentSpline.ConvertDistanceToNormalizedParameter (distance));

				Vector3 localPosition = transform.localPosition;
				localPosition.x += randomPoint.x;
				localPosition.z += randomPoint.y;

				Vector3 targetPosition = transform.TransformDirection (localPosition);
				targetPosition += playerController.transform.position;
				targetPosition = new Vector3 (targetPosition.x, destinationPosition.y, targetPosition.z);

				TweenParms tweenParams = new TweenParms ();
				tweenParams.Prop ("position", targetPosition);
				tweenParams.Ease (EaseType.EaseOutCirc);

				HOTween.To (crystalTransform, 1.2f, tweenParams);
				// Pickup stays blocked for the whole 1.2 s flight.
				crystal.WaitWhileDrop (1.2f);

				PoolManager.Pools ["ObjectsPool"].Despawn (crystalTransform, 5f);
			}
		}

		#endregion

		#region private fields

		[SerializeField]
		Transform _crystalPrefab;

		[SerializeField]
		ActionPlaySounds dropCrystalSounds;
		#endregion
	}
}
