using PathologicalGames;
using UnityEngine;

/// <summary>
/// A sound prefab. PlayAtPosition plays a copy of it from the "SoundsPool" at a point and
/// returns the copy to the pool when its clip ends; without that pool it plays its own
/// AudioSource there.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundItem : MonoBehaviour
{
	private const string PoolName = "SoundsPool";

	/// <summary>
	/// Returns the transform that plays the sound.
	/// </summary>
	public Transform PlayAtPosition(Vector3 position, Quaternion rotation)
	{
		if (PoolManager.Pools.ContainsKey(PoolName))
		{
			SpawnPool pool = PoolManager.Pools[PoolName];
			Transform sound = pool.Spawn(transform, position, rotation);
			if (sound == null)
				return null;

			AudioSource source = sound.GetComponent<AudioSource>();
			if (source != null)
			{
				source.Play();
				if (!source.loop && source.clip != null)
					pool.Despawn(sound, source.clip.length);
			}
			return sound;
		}

		transform.position = position;
		transform.rotation = rotation;
		AudioSource own = GetComponent<AudioSource>();
		if (own != null)
			own.Play();
		return transform;
	}
}
