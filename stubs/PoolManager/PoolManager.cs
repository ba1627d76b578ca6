// Stand-in for PoolManager (Path-o-logical, PathologicalGames): named SpawnPools that instantiate
// prefabs once and then reuse despawned instances (deactivated, kept for the next Spawn). Instances
// get the "OnSpawned" / "OnDespawned" messages with the pool as argument. A pool that is asked for
// by name and not there yet is created then (a SpawnPool object that survives scene loads); a pool
// component put in a scene registers itself under its poolName (or its object's name) and is the one
// that name answers to while its scene is loaded (a created pool of that name goes). Prefab pools
// are keyed by prefab name; spawning a prefab the pool does not know yet adds a prefab pool for it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool = Find(poolName);
                return pool != null ? pool : Create(poolName);
            }
        }

        public bool ContainsKey(string poolName)
        {
            return Find(poolName) != null;
        }

        public SpawnPool Create(string poolName)
        {
            GameObject go = new GameObject(poolName);
            Object.DontDestroyOnLoad(go);
            SpawnPool pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public bool Destroy(string poolName)
        {
            SpawnPool pool = Find(poolName);
            pools.Remove(poolName);
            if (pool == null) return false;
            Object.Destroy(pool.gameObject);
            return true;
        }

        internal void Register(SpawnPool pool)
        {
            SpawnPool replaced = Find(pool.poolName);
            pools[pool.poolName] = pool;
            if (replaced != null && replaced != pool) Object.Destroy(replaced.gameObject);
        }

        SpawnPool Find(string poolName)
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool)) return null;
            if (pool != null) return pool;
            pools.Remove(poolName);
            return null;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        public readonly List<Transform> _spawned = new List<Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools.Register(this);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.prefab == null || prefabPools.ContainsKey(prefabPool.prefab.name)) return;
            prefabPools[prefabPool.prefab.name] = prefabPool;
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform instance = Instantiate(prefabPool);
                instance.parent = transform;
                instance.gameObject.SetActive(false);
                prefabPool.despawned.Add(instance);
            }
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, prefab.position, prefab.rotation, null);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab, pos, rot, null);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            if (prefab == null) return null;
            PrefabPool prefabPool = PoolOf(prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab);
                prefabPool.preloadAmount = 0;
                CreatePrefabPool(prefabPool);
            }
            return SpawnInstance(prefabPool, pos, rot, parent);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            return prefab == null ? null : Spawn(prefab.transform, pos, rot, null);
        }

        // With no prefab of that name, a blank placeholder object of that name is the prefab.
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefabName, out prefabPool))
            {
                GameObject placeholder = new GameObject(prefabName);
                placeholder.transform.parent = transform;
                placeholder.SetActive(false);
                prefabPool = new PrefabPool(placeholder.transform);
                prefabPool.preloadAmount = 0;
                CreatePrefabPool(prefabPool);
            }
            return SpawnInstance(prefabPool, pos, rot, null);
        }

        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool = OwnerOf(instance);
            if (prefabPool == null || !_spawned.Contains(instance))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null") + " was not spawned by this pool");
                return;
            }
            _spawned.Remove(instance);
            prefabPool.despawned.Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (seconds <= 0f) Despawn(instance);
            else StartCoroutine(DespawnLater(instance, seconds, null));
        }

        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            if (seconds > 0f)
            {
                StartCoroutine(DespawnLater(instance, seconds, parent));
                return;
            }
            Despawn(instance);
            if (instance != null && !_spawned.Contains(instance)) instance.parent = parent;
        }

        public GameObject GetPrefab(GameObject instance)
        {
            if (instance == null) return null;
            PrefabPool prefabPool = OwnerOf(instance.transform);
            return prefabPool != null ? prefabPool.prefab.gameObject : null;
        }

        IEnumerator DespawnLater(Transform instance, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null && _spawned.Contains(instance)) Despawn(instance, 0f, parent);
        }

        Transform SpawnInstance(PrefabPool prefabPool, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform instance = null;
            while (prefabPool.despawned.Count > 0 && instance == null)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            if (instance == null) instance = Instantiate(prefabPool);
            instance.parent = parent != null ? parent : transform;
            instance.position = pos;
            instance.rotation = rot;
            _spawned.Add(instance);
            instance.gameObject.SetActive(true);
            instance.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        static Transform Instantiate(PrefabPool prefabPool)
        {
            Transform instance = Object.Instantiate(prefabPool.prefab);
            instance.name = prefabPool.prefab.name + (prefabPool.instances.Count + 1).ToString("000");
            prefabPool.instances.Add(instance);
            return instance;
        }

        PrefabPool PoolOf(Transform prefab)
        {
            PrefabPool prefabPool;
            return prefabPools.TryGetValue(prefab.name, out prefabPool) ? prefabPool : null;
        }

        PrefabPool OwnerOf(Transform instance)
        {
            if (instance == null) return null;
            foreach (PrefabPool p in prefabPools.Values)
                if (p.instances.Contains(instance)) return p;
            return null;
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        internal readonly List<Transform> instances = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }
}
