/*
 * Spawns the given number of pooled crystals at this object's position and tweens each one over
 * 1.2 s to a random spot around the player, at the height of the player's spline. Each offset is a
 * random point in a circle of radius 3: its y shifts both the spline sample and local z, and its x
 * shifts local x. Each crystal goes back to the pool after 5 seconds.
 */
using Holoville.HOTween;
using PathologicalGames;
using UnityEngine;

namespace BloomixQuest.Game
{
	public class CrystalDropper : MonoBehaviour
	{
		[SerializeField]
		private Transform _crystalPrefab;

		[SerializeField]
		private ActionPlaySounds dropCrystalSounds;

		public void DropCrystal(int count)
		{
			Transform transform = null;
			PlayerController playerController = CommonFacade.Instance.View.PlayerController;
			if (dropCrystalSounds != null)
			{
				dropCrystalSounds.ActionLogic();
			}
			// A count of zero or less spawns nothing, but the drop sound still plays.
			for (int i = 0; i < count; i++)
			{
				transform = PoolManager.Pools["ObjectsPool"].Spawn(_crystalPrefab);
				Crystal component = transform.GetComponent<Crystal>();
				component.OnX2BonusOnOffHandler(false);
				Vector3 position = base.transform.position;
				transform.position = position;
				Vector2 vector = Random.insideUnitCircle * 3f;
				float distance = playerController.View.PlayerSplineAnimator.currentSpline.ConvertNormalizedParameterToDistance(playerController.View.PlayerSplineAnimator.PosOnSpline) + vector.y;
				Vector3 positionOnSpline = playerController.View.PlayerSplineAnimator.currentSpline.GetPositionOnSpline(playerController.View.PlayerSplineAnimator.currentSpline.ConvertDistanceToNormalizedParameter(distance));
				Vector3 localPosition = base.transform.localPosition;
				localPosition.x += vector.x;
				localPosition.z += vector.y;
				// TransformDirection only rotates the offset into world orientation without adding
				// this object's position. The player's position is then added as the base.
				Vector3 position2 = base.transform.TransformDirection(localPosition);
				position2 += playerController.transform.position;
				// Only the height comes from the spline sample.
				position2 = new Vector3(position2.x, positionOnSpline.y, position2.z);
				TweenParms tweenParms = new TweenParms();
				tweenParms.Prop("position", position2);
				tweenParms.Ease(EaseType.EaseOutCirc);
				HOTween.To(transform, 1.2f, tweenParms);
				component.WaitWhileDrop(1.2f);
				PoolManager.Pools["ObjectsPool"].Despawn(transform, 5f);
			}
		}
	}
}
