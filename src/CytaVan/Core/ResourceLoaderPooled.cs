/*
 * Extends the base resource loader so prefabs registered as pooled are spawned from a
 * PathologicalGames SpawnPool, while all others are instantiated directly. The _pooled map
 * records, per name, whether its PrefabPool has been built yet: Add stores false, and the first
 * Create builds the PrefabPool and sets it to true. Delete asks the pool whether it knows the
 * instance to choose between Despawn and Destroy, and Clear rebuilds the pool and empties the map.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using PathologicalGames;

namespace CytaVan.Core
{
	public class ResourceLoaderPooled : ResourceLoader<GameObject>
	{
		SpawnPool _pool;
		Dictionary<string, bool> _pooled = new Dictionary<string, bool>();

		public ResourceLoaderPooled(string poolName)
		{
			_pool = PoolManager.Pools.Create(poolName);
		}

		public void Add(string name, string path, bool pooled)
		{
			Add(name, path);

			if (pooled)
			{
				// Storing false defers building the PrefabPool until the first Create for this
				// name.
				_pooled [name] = false;
			}
		}

		public GameObject Create(string name, Vector3 position, Quaternion rotation)
		{
			GameObject go = GetObjectByName(name);

			Transform obj = null;

			if (go != null)
			{
				bool isPooled = false;

				// A name missing from _pooled was added without pooling and goes to Instantiate; a
				// name present but false gets its PrefabPool built once before spawning.
				if (_pooled.TryGetValue(name, out isPooled) == true)
				{
					if (isPooled == false)
					{
						CreatePrefabPool(go);

						_pooled [name] = true;
					}

					obj = _pool.Spawn(go, position, rotation);
				}
				else
				{
					GameObject instance = UnityEngine.Object.Instantiate(go, position, rotation) as GameObject;
					
					if (instance != null)
					{
						obj = instance.transform;
					}
				}
			}

			return obj != null ? obj.gameObject : null;
		}

		public void Delete(GameObject instance, float time = 0.0f)
		{
			if (instance != null)
			{
				// Negative delays become 0, so a delay of -2 takes the immediate Despawn or
				// Destroy branch.
				time = Mathf.Clamp(time, 0.0f, float.PositiveInfinity);

				if (_pool.GetPrefab(instance) != null)
				{
					if (time != 0.0f)
					{
						_pool.Despawn(instance.transform, time);
					}
					else
					{
						_pool.Despawn(instance.transform);
					}
				}
				else
				{
					if (time != 0.0f)
					{
						UnityEngine.Object.Destroy(instance, time);
					}
					else
					{
						UnityEngine.Object.Destroy(instance);
					}
				}
			}
		}

		private void CreatePrefabPool(GameObject prefab)
		{
			PrefabPool prefabPool = new PrefabPool(prefab.transform);
			// With a preload of 0, no instances are made in advance; each is spawned when first
			// requested.
			prefabPool.preloadAmount = 0;

			_pool.CreatePrefabPool(prefabPool);
		}

		/// <summary>
		/// Destroys the whole pool and creates an empty one of the same name, then resets every
		/// pooled flag so later Creates rebuild their PrefabPools.
		/// </summary>
		public override void Clear()
		{
			if (_pool != null)
			{
				PoolManager.Pools.Destroy(_pool.poolName);
				_pool = PoolManager.Pools.Create(_pool.poolName);
			}

			_pooled.Clear();

			base.Clear();
		}
	}
}
