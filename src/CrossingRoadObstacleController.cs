/*
 * Starts the mover when this object is spawned from a pool and resets it on despawn.
 */
using UnityEngine;

public class CrossingRoadObstacleController : MonoBehaviour
{
	[SerializeField]
	private hoMove moveScript;

	private void OnSpawned()
	{
		moveScript.StartMove();
	}

	private void OnDespawned()
	{
		moveScript.Reset();
	}
}
