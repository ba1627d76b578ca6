// Stand-in for the Unity engine (UnityEngine): Resources — text assets read from the host's resources folder
// (<path>.json/.txt/.bytes/...), prefabs the host registers (Engine.RegisterPrefab), otherwise a blank placeholder
// prefab (not in the scene; Instantiate clones it) or a blank asset of the asked type. Also TextAsset, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Action<GameObject>> s_prefabBuilders = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static void Reset()
        {
            s_prefabBuilders.Clear();
            s_cache.Clear();
        }

        internal static void RegisterPrefab(string path, Action<GameObject> build)
        {
            s_prefabBuilders[path] = build;
            s_cache.Remove(path + "|" + typeof(GameObject).FullName);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && Object.IsAlive(cached)) return cached;
            Object result = Make(path, type);
            if (!ReferenceEquals(result, null)) s_cache[key] = result;
            return result;
        }

        /// <summary>
        /// Where Unity returns null for a path with no asset, this stub gives a blank prefab, a
        /// blank component or a new asset named after the last part of the path; only a TextAsset
        /// request with no file gives null.
        /// </summary>
        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindTextFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path, name);
                if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
                Component c = prefab.GetComponent(type);
                // A component the prefab lacks is added to it, where Unity would return null, so a
                // second Load gives that same component.
                if (c == null && !type.IsAbstract) c = prefab.AddComponent(type);
                return c;
            }
            if (type.IsAbstract) return null;
            Object asset = typeof(ScriptableObject).IsAssignableFrom(type)
                ? ScriptableObject.CreateInstance(type)
                : type.GetConstructor(Type.EmptyTypes) != null ? (Object)Activator.CreateInstance(type) : null;
            if (!ReferenceEquals(asset, null)) asset.name = name;
            return asset;
        }

        static GameObject Prefab(string path, string name)
        {
            Object cached;
            string key = path + "|" + typeof(GameObject).FullName;
            if (s_cache.TryGetValue(key, out cached) && Object.IsAlive(cached)) return (GameObject)cached;
            GameObject prefab;
            Engine.s_buildingPrefab++;
            try
            {
                prefab = new GameObject(name);
                Action<GameObject> build;
                if (s_prefabBuilders.TryGetValue(path, out build)) build(prefab);
            }
            finally { Engine.s_buildingPrefab--; }
            s_cache[key] = prefab;
            return prefab;
        }

        static string FindTextFile(string path)
        {
            foreach (string ext in s_textExtensions)
            {
                string file = Path.Combine(Engine.s_resourcesFolder, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            // Only text assets are loaded; any other type gives an empty array, where Unity loads
            // every asset of that type under the path.
            if (systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(TextAsset)) return list.ToArray();
            string dir = Path.Combine(Engine.s_resourcesFolder, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(dir));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
                if (Array.IndexOf(s_textExtensions, Path.GetExtension(file)) >= 0)
                    list.Add(Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/'), typeof(TextAsset)));
            return list.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded; the operation is complete at once, where Unity frees unused assets
        /// over time.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            MethodAwake(so, "Awake");
            MethodAwake(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        static void MethodAwake(ScriptableObject so, string message)
        {
            System.Reflection.MethodInfo m = so.GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try { m.Invoke(so, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
