/*
 * Spawns a configured list of objects from the shared pool "ObjectsPool" while this component is
 * enabled, and returns them to the pool when it is disabled. OnEnable starts a coroutine that
 * spawns one entry per frame and records each spawned transform. OnDisable despawns every recorded
 * transform and empties the list. Prefab pools are looked up by the prefab's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("CytaVan/Pool/PoolObjects")]
public class PoolObjects : MonoBehaviour
{
	/// <summary>
	/// Each entry gives a prefab plus the position and rotation to spawn it at.
	/// </summary>
	public SpawnObject[] spawnObjects;

	/// <summary>
	/// Resolved in OnEnable and reused by OnDisable to despawn into the same pool.
	/// </summary>
	private PathologicalGames.SpawnPool spawnPool = null;
    /// <summary>
    /// When true, spawn positions and rotations are treated as local to this object rather than as
    /// world values.
    /// </summary>
    [SerializeField]
    private bool isEndlessChunk = false;

	/// <summary>
	/// Everything spawned during this enable, tracked so OnDisable can despawn it.
	/// </summary>
	[HideInInspector]
	public List<Transform> transformsOfObject = new List<Transform>();

	void OnEnable()
	{
		if (spawnObjects.Length <= 0)
			return;
		
		if (spawnObjects.Length > 0)
		{
			// Without the named pool nothing spawns and the list stays empty.
			if (PathologicalGames.PoolManager.Pools.ContainsKey("ObjectsPool"))
			{
				spawnPool = PathologicalGames.PoolManager.Pools["ObjectsPool"];
				if (spawnPool != null)
					StartCoroutine (SpawnPerFrame());
			}
			else
			{
				Debug.LogError("PoolObjects::OnEnable Error. Pool with Name  ObjectsPool not found ");
			}
		}
	}

	/// <summary>
	/// Yields after each entry, so spawning is spread over frames: five entries take five frames.
	/// </summary>
	IEnumerator SpawnPerFrame()
	{
		for (var i = 0; i < spawnObjects.Length; i++)
		{
			if (spawnObjects[i] != null && spawnObjects[i].prefabObject != null)
			{
				// Entries whose prefab name has no matching prefab pool are logged and skipped.
				if (spawnPool.prefabPools.ContainsKey(spawnObjects[i].prefabObject.name))
				{

					PathologicalGames.PrefabPool prefabPool = spawnPool.prefabPools[spawnObjects[i].prefabObject.name];
                    Transform spawnItem = null;
                    spawnItem = spawnPool.Spawn(prefabPool.prefab, spawnObjects[i].position, spawnObjects[i].rotation);

                    if (isEndlessChunk && spawnItem != null)//нужно для оптимизации , потомучто локальная позиция некорректная
                    {
                        // Briefly parents the spawned item to this object so the entry's position
                        // and rotation can be set as local values. The old parent is then
                        // restored, and the resulting world pose is kept.
                        var parentOld = spawnItem.transform.parent;
                        spawnItem.transform.parent = this.transform;
                        
                        spawnItem.localPosition = spawnObjects[i].position;
                        spawnItem.localRotation = spawnObjects[i].rotation;
                       
                        spawnItem.transform.parent = parentOld;
                    }
					
					// Only transforms that actually spawned are recorded for despawning.
					if (spawnItem != null)
					{
						transformsOfObject.Add(spawnItem);
					}
					else
					{
        Debug.LogError("PoolObjects::SpawnPerFrame Start Pool " + spawnObjects[i].prefabObject.name + " is NULL "+ gameObject.name);
					}
				}
				else
				{
					Debug.LogError("PoolObjects:: Start Pool " +spawnPool.name+ " not contain " + spawnObjects[i].prefabObject.name);
				}

			}
			else
			{
				Debug.LogError("PoolObjects:: SpawnPerFrame Condition spawnObjects[i] != null && spawnObjects[i].prefabObject != null == False ");
			}

			yield return null;
		}
	}

	/// <summary>
	/// Disabling during the spawn coroutine despawns only what has been recorded so far.
	/// </summary>
	void OnDisable()
	{
		for (var i = 0; i < transformsOfObject.Count; i++)
		{
			if (transformsOfObject[i] != null)
			{
				spawnPool.Despawn(transformsOfObject[i]);
			}
		}

		// Clearing the list stops a later disable from despawning the same transforms a second
		// time.
		transformsOfObject.Clear();
	}
}
