/*
 * Toggles an obstacle between a raised state at the set height, which can be slid under, and a
 * lowered state at height zero, which can be jumped over. Every timePeriod seconds Update asks for
 * a switch. The switch is skipped while the player is closer than distanceWork, so the barrier
 * holds its state while the player is near. Each switch sets the collision flags on this object's
 * collide action and recolours the particles of every beam.
 */
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using Holoville.HOTween;
using UnityEngine;

namespace CytaVan
{
	public class ElectricBarrier : MonoBehaviour
	{
		[SerializeField]
		private float timePeriod = 5f;

		[SerializeField]
		private float height = 2f;

		[SerializeField]
		private float distanceWork = 10f;

		private float currentTime;

		[SerializeField]
		private ElectricBarrierState currentState;

		[SerializeField]
		private GameObject[] beams;

		[SerializeField]
		private Color jumpColor;

		[SerializeField]
		private Color slipColor;

		private ActionCollideWithObsctacle beamsActionCollide;

		/// <summary>
		/// Enabling always places the barrier at the raised height, whatever currentState holds.
		/// </summary>
		private void OnEnable()
		{
			beamsActionCollide = GetComponent<ActionCollideWithObsctacle>();
			Vector3 localPosition = base.transform.localPosition;
			localPosition.y = height;
			base.transform.localPosition = localPosition;
		}

		private void Update()
		{
			// The timer resets even when ChangeState skips the switch, so the next attempt comes a
			// full period later.
			currentTime += Time.deltaTime;
			if (currentTime > timePeriod)
			{
				ChangeState();
				currentTime = 0f;
			}
		}

		private void ChangeState()
		{
			if (Vector3.Distance(CommonFacade.Instance.View.PlayerController.transform.position, base.transform.position) < distanceWork)
			{
				return;
			}
			Vector3 localPosition = base.transform.localPosition;
			if (currentState == ElectricBarrierState.UP)
			{
				localPosition.y = 0f;
				base.transform.localPosition = localPosition;
				currentState = ElectricBarrierState.DOWN;
				if (beamsActionCollide != null)
				{
					beamsActionCollide.CanBeJumpedOver = true;
					beamsActionCollide.CanBeSlidedUnder = false;
				}
				else
				{
					MonoLog.LogError(MonoLog.Channel.Game, "ElectricBarrier::ChangeState Error beamsActionCollide is Null");
				}
				GameObject[] array = beams;
				foreach (GameObject gameObject in array)
				{
					// A missing beam is logged and skipped, and the loop continues with the rest.
					if (gameObject != null)
					{
						gameObject.GetComponent<ParticleSystem>().startColor = jumpColor;
					}
					else
					{
						MonoLog.LogError(MonoLog.Channel.Game, "ElectricBarrier::ChangeState Error beam is Null");
					}
				}
			}
			else
			{
				localPosition.y = height;
				base.transform.localPosition = localPosition;
				currentState = ElectricBarrierState.UP;
				if (beamsActionCollide != null)
				{
					beamsActionCollide.CanBeJumpedOver = false;
					beamsActionCollide.CanBeSlidedUnder = true;
				}
				else
				{
					MonoLog.LogError(MonoLog.Channel.Game, "ElectricBarrier::ChangeState Error beamsActionCollide is Null");
				}
				GameObject[] array2 = beams;
				foreach (GameObject gameObject2 in array2)
				{
					if (gameObject2 != null)
					{
						gameObject2.GetComponent<ParticleSystem>().startColor = slipColor;
					}
					else
					{
						MonoLog.LogError(MonoLog.Channel.Game, "ElectricBarrier::ChangeState Error beam is Null");
					}
				}
			}
		}
	}
}
