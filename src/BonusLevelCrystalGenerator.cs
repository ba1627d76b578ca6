/*
 * Runs the bonus-level guide that stays just ahead of the player on the player's spline. It drops
 * pooled crystals and switches between three lanes. Go places it once. The run-animation event
 * then starts three coroutines that spawn, change lanes and time the level. After 15 s spawning
 * stops, and 2 s later EndBonusMode is called, which calls Stop to despawn the crystals.
 */
using System.Collections;
using System.Collections.Generic;
using CytaVan;
using BloomixQuest.Game;
using Crystal = BloomixQuest.Game.Crystal;
using PathologicalGames;
using UnityEngine;

public class BonusLevelCrystalGenerator : MonoBehaviour
{
	private const float ForwardOffset = 0.015f;
	private const float TrackChangeTime = 0.3f;
	private const string SpawnPrefabName = "prf_Crystal";

	[SerializeField] private Transform _localContainer;
	[SerializeField] private Animator _rabbitAnimator;

	private PlayerSplineAnimator _splineAnimator;
	private SpawnPool _spawnPool;
	private List<Transform> _spawnedObjects;

	private bool _isStarted;
	private bool _doSpawnCrystals;

	private int currentTrack;
	private float currentForwardOffset;

	private void Update ()
	{
		if(!_isStarted) return;
		// The lead is 0.015 plus currentForwardOffset, which grows only after spawning stops, so
		// the guide gradually pulls away.
		transform.position = _splineAnimator.currentSpline.GetPositionOnSpline(_splineAnimator.PosOnSpline + ForwardOffset + currentForwardOffset);
		transform.rotation = _splineAnimator.currentSpline.GetOrientationOnSpline(_splineAnimator.PosOnSpline + ForwardOffset + currentForwardOffset);
	}

	public void Go()
	{
		_splineAnimator = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;
		// Go uses a fixed 0.035 lead and leaves _isStarted false, so Update does not follow the
		// player until OnStartRunAnimEvent.
		transform.position = _splineAnimator.currentSpline.GetPositionOnSpline(_splineAnimator.PosOnSpline + 0.035f);
		transform.rotation = _splineAnimator.currentSpline.GetOrientationOnSpline(_splineAnimator.PosOnSpline + 0.035f);
	}

	public void Stop()
	{
		_isStarted = false;
		// Clearing the offset makes the next run start at the base lead.
		currentForwardOffset = 0f;
		foreach (var spawnedObject in _spawnedObjects)
		{
			if (spawnedObject != null)
				_spawnPool.Despawn(spawnedObject);
		}
		_spawnedObjects.Clear();
	}

	public void OnStartRunAnimEvent()
	{
		_isStarted = true;
		StartCoroutine(spawnObjectPerTick());
		StartCoroutine(setTrackPerTick());
		StartCoroutine(startLevelCountdown(15f, 2f));
	}

	public void OnJumpAnimEvent()
	{
		if(!_isStarted) return;
		// The lane becomes a sideways offset: track -1, 0 and 1 give x of -1.25, 0 and 1.25,
		// reached over 0.3 s.
		StartCoroutine(_localContainer.MoveObjectToPosition(TrackChangeTime, Vector3.right * currentTrack * 1.25f));
	}

	private IEnumerator spawnObjectPerTick()
	{
		_doSpawnCrystals = true;
		// The pool and list are created here, so they exist only once the run event has fired.
		_spawnPool = PoolManager.Pools["ObjectsPool"];
		_spawnedObjects = new List<Transform>();
		while (_doSpawnCrystals)
		{
			yield return new WaitForSeconds(TrackChangeTime);
			// One crystal is spawned every 0.3 s at the container, so the crystals follow the
			// current lane offset.
			Transform spawnedTransform = _spawnPool.Spawn(SpawnPrefabName, _localContainer.position, _localContainer.rotation);
			spawnedTransform.GetComponent<Crystal>().PlayEffectOnSpawn();
			_spawnedObjects.Add(spawnedTransform);
		}
		yield return null;
	}

	private IEnumerator setTrackPerTick()
	{
		while (_isStarted && _doSpawnCrystals)
		{
			// A new lane is chosen only while the player's part equals currentTrack + 1, meaning
			// parts 0 to 2 line up with tracks -1 to 1. For example, with track 0 and part 1 they
			// match.
			if (CommonFacade.Instance.View.PlayerController.Model.CurrentPlayerTrackOnRoadPart == currentTrack + 1)
			{
				int newTrack = currentTrack;
				// The outer lanes always return to the centre. From the centre, either side is
				// picked at random.
				switch (currentTrack)
				{
					case -1:
						newTrack++;
						break;
					case 0:
						newTrack += Random.Range(0, 2) == 0 ? -1 : 1;
						break;
					case 1:
						newTrack--;
						break;
				}

				yield return new WaitForSeconds(Random.Range(0f, 1.2f));

				// The check is repeated after a random wait of up to 1.2 s, and if the player has
				// moved the loop tries again. The jump trigger's animation event later calls
				// OnJumpAnimEvent to move the container.
				if (CommonFacade.Instance.View.PlayerController.Model.CurrentPlayerTrackOnRoadPart == currentTrack + 1)
				{
					currentTrack = newTrack;
					_rabbitAnimator.SetTrigger("TriggerJump");
				}
			}
			else
			{
				yield return null;
			}
		}

		while (_isStarted)
		{
			currentForwardOffset += Time.deltaTime * 0.01f;
			yield return null;
		}
	}

	private IEnumerator startLevelCountdown(float levelDuration, float finishActionsDuration)
	{
		yield return new WaitForSeconds(levelDuration);
		_doSpawnCrystals = false;
		yield return new WaitForSeconds(finishActionsDuration);
		BonusLevelController.Instance.EndBonusMode();
	}
}
