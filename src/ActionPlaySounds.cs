/*
 * Plays a sound when the action fires by spawning a copy of one configured audio source's
 * transform from the "SoundsPool" pool at the world origin. The source is either the first in the
 * array or a random one. The spawned transform is remembered so StopPlay can despawn it. If the
 * pool is absent, nothing is spawned.
 */
using System;
using UnityEngine;
using PathologicalGames;

public class ActionPlaySounds : MonoBehaviour, IAction
{

	public AudioSource[] sounds;

	public bool playOnlyFirst;

	private Transform _currentSoundPlayTransform;

	
	public void ActionLogic()
	{
		this.Play();
	}

	private Transform Play()
	{
		return (this.PlayAtPosition(Vector3.zero, Quaternion.identity));
	}

	private Transform PlayAtPosition(Vector3 _position, Quaternion _rotation)
	{
		AudioSource cur_sound = null;
		// An empty array yields null before any pick is made.
		if (sounds.Length == 0) return null;

		if (this.playOnlyFirst == true)
		{
			cur_sound = sounds[0];
		}
		else
		{
			cur_sound = GetRandom();
		}

		if (null == cur_sound)
		{
			MonoLog.LogError(MonoLog.Channel.Audio, "ActionPlaySounds::PlayAtPosition sound is NULL  ");
			return null;
		}

		if (PoolManager.Pools.ContainsKey("SoundsPool"))
		{
			SpawnPool _spawnPool = PoolManager.Pools["SoundsPool"];
			if (null != _spawnPool)
			{
				this._currentSoundPlayTransform = _spawnPool.Spawn(cur_sound.transform, _position, _rotation);
				return this._currentSoundPlayTransform;
			}
			else
			{
				Debug.LogError("ActionPlaySounds::PlayAtPosition pool with name  SoundsPool not found ");
			}
		}

		return null;
	}

	public AudioSource GetRandom()
	{
		// The integer Range excludes its max, so with 3 sounds id is 0, 1 or 2.
		int id = UnityEngine.Random.Range(0, this.sounds.Length);
		return this.sounds[id];
	}

	public void StopPlay()
	{
		if (null != this._currentSoundPlayTransform && PoolManager.Pools.ContainsKey("SoundsPool"))
		{
			SpawnPool _spawnPool = PoolManager.Pools["SoundsPool"];
			_spawnPool.Despawn(this._currentSoundPlayTransform);
			this._currentSoundPlayTransform = null;
		}
	}
}
