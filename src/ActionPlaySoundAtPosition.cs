/*
 * Plays a configured sound item at a transform's position and rotation when the action fires, and
 * keeps the spawned sound's transform. When the disable flag is set, OnDisable despawns that
 * transform back to the "SoundsPool" pool, but only if the pool still lists it as spawned.
 */
using System;
using PathologicalGames;
using UnityEngine;


public class ActionPlaySoundAtPosition : MonoBehaviour, IAction
{
	
	[SerializeField]
	private Transform soundPosition;
	
	[SerializeField]
	private SoundItem soundItem;

	[SerializeField]
	private bool disableSoundInOnDisable;

	private Transform spawnSound;

	public void ActionLogic()
	{
		if (null != this.soundItem && null != this.soundPosition)
		{
			// Only the latest spawn is kept, and each call overwrites it, so OnDisable can return
			// only the last sound.
			this.spawnSound = this.soundItem.PlayAtPosition(this.soundPosition.position, this.soundPosition.rotation);
		}
	}

	private void OnDisable()
	{
		if (!this.disableSoundInOnDisable) return;
		if (null != this.spawnSound)
		{
			SpawnPool spawnPool = PoolManager.Pools["SoundsPool"];
			if (null != spawnPool)
			{
				if (null != this.spawnSound)
				{
					if (spawnPool._spawned.Contains(this.spawnSound))
					{
						spawnPool.Despawn(this.spawnSound);
					}
				}
				else
				{
					Debug.LogError("ActionPlaySoundAtPosition::OnDisable spawnSound is NULL");
				}
			}
			else
			{
				Debug.LogError("ActionPlaySoundAtPosition::OnDisable spawnPool is NULL");
			}
		}
	}
}
