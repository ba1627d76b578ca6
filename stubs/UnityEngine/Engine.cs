// Stand-in for the Unity engine (UnityEngine): the engine's part — the frame loop, messages in the engine's order,
// coroutines, Invoke, deferred Destroy, scene loading from a table the host registers, and Wire (placeholders for
// unset references). Host- and test-facing API: Reset, RegisterScene, RegisterPrefab, Step, Wire, Pause, Quit,
// PressKey, Touch, AllObjects, SceneLoaded, LogMessage, OpenedUrls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<GameObject> s_deferred = new List<GameObject>();
        static readonly List<PendingLoad> s_loads = new List<PendingLoad>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<string> s_sceneOrder = new List<string>();
        internal static readonly List<string> s_loadedScenes = new List<string>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> s_serialized = new Dictionary<Type, List<FieldInfo>>();
        static readonly Dictionary<Type, PropertyInfo> s_pollProps = new Dictionary<Type, PropertyInfo>();
        static int s_deferDepth;
        static string s_buildScene;
        internal static int s_buildingPrefab;
        internal static string s_activeScene = "";
        internal static string s_resourcesFolder = "";

        public static float FrameDelta { get; set; } = 1f / 30f;
        public static readonly List<string> OpenedUrls = new List<string>();
        // Where WWW and Ping go instead of the addresses in the code: a base URL on this machine, or null for no
        // network. Reset takes it from the environment variable BQ_NETWORK_SERVER.
        public static string NetworkServer { get; set; }
        public static bool HasQuit { get; private set; }
        public static event Action<string> SceneLoaded;
        public static event Action<string, string> LogMessage;

        public static IEnumerable<GameObject> AllObjects { get { return s_objects.ToArray(); } }

        // ---------------------------------------------------------------- host API

        public static void Reset(string dataFolder, string resourcesFolder)
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_startQueue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_deferred.Clear();
            s_loads.Clear();
            s_scenes.Clear();
            s_sceneOrder.Clear();
            s_loadedScenes.Clear();
            s_deferDepth = 0;
            s_buildScene = null;
            s_activeScene = "";
            HasQuit = false;
            SceneLoaded = null;
            LogMessage = null;
            OpenedUrls.Clear();
            NetworkServer = Environment.GetEnvironmentVariable("BQ_NETWORK_SERVER");
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Directory.CreateDirectory(dataFolder);
            Application.persistentDataPath = dataFolder;
            s_resourcesFolder = resourcesFolder ?? "";
            Resources.Reset();
            PlayerPrefs.Open(Path.Combine(dataFolder, "PlayerPrefs.txt"));
        }

        // The request's path and query on the local server.
        internal static string LocalUrl(string url)
        {
            Uri original;
            string path = Uri.TryCreate(url, UriKind.Absolute, out original) ? original.PathAndQuery : "/";
            return NetworkServer.TrimEnd('/') + path;
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
            s_scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Action<GameObject> build) { Resources.RegisterPrefab(path, build); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !HasQuit; i++) Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "OnApplicationFocus", !paused);
            foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "OnApplicationPause", paused);
        }

        public static void Quit()
        {
            if (HasQuit) return;
            foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
        }

        public static void PressKey(KeyCode key) { Input.QueueKey(key); }

        public static void Touch(Vector3 screenPos) { Input.QueueTouch(screenPos); }

        public static void Wire(GameObject root)
        {
            s_deferDepth++;
            try { WireTree(root, new Dictionary<Type, Component>()); }
            finally { s_deferDepth--; }
            if (s_deferDepth == 0) ReleaseDeferred();
        }

        // ---------------------------------------------------------------- frame

        static void Frame()
        {
            ProcessLoads();
            Time.Advance(FrameDelta);
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate and the trigger pass run exactly once per Step here, with no fixed
            // timestep; Unity runs FixedUpdate zero or more times a frame, according to
            // Time.fixedDeltaTime and the time that has passed.
            foreach (MonoBehaviour mb in Running()) Send(mb, "FixedUpdate");
            Physics.ProcessTriggers();
            TickCoroutines(Phase.Fixed);
            RunStarts();
            foreach (MonoBehaviour mb in Running()) Send(mb, "Update");
            TickCoroutines(Phase.Update);
            TickInvokes();
            foreach (MonoBehaviour mb in Running()) Send(mb, "LateUpdate");
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || go.m_deferred || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed) c.EngineFrame();
            }
            TickCoroutines(Phase.EndOfFrame);
            ProcessDestroys();
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken && mb.m_gameObject.activeInHierarchy) yield return mb;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_started && mb.m_enabledSent) yield return mb;
        }

        static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_startQueued = false;
                    if (mb.m_destroyed || mb.m_started || !mb.m_enabledSent) continue;
                    mb.m_started = true;
                    Send(mb, "Start");
                }
            }
        }

        // ---------------------------------------------------------------- objects and components

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            go.m_scene = s_buildScene ?? s_activeScene;
            if (s_deferDepth > 0)
            {
                go.m_deferred = true;
                s_deferred.Add(go);
            }
        }

        static void ReleaseDeferred()
        {
            GameObject[] list = s_deferred.ToArray();
            s_deferred.Clear();
            foreach (GameObject go in list) go.m_deferred = false;
            foreach (GameObject go in list)
                if (!go.m_destroyed) RefreshOwn(go);
        }

        internal static IEnumerable<GameObject> LiveObjects() { return s_objects.ToArray(); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (typeof(Transform).IsAssignableFrom(type) && type == typeof(Transform)) return go.m_transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add component of type " + type.Name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null && !t.IsAbstract) AddComponent(go, t);
            Component c = (Component)Activator.CreateInstance(type, true);
            EmptyCollections(c);
            Attach(go, c);
            if (c is MonoBehaviour) RefreshBehaviour((MonoBehaviour)c);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.m_isPrefab) s_behaviours.Add(mb);
        }

        internal static void Refresh(GameObject go)
        {
            RefreshOwn(go);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                if (!child.m_destroyed) Refresh(child.m_gameObject);
        }

        static void RefreshOwn(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) RefreshBehaviour(mb);
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_destroyed) return;
            GameObject go = mb.m_gameObject;
            if (go == null || go.m_isPrefab || go.m_deferred) return;
            bool activeInHierarchy = !go.m_destroyed && go.activeInHierarchy;
            if (!activeInHierarchy)
            {
                if (mb.m_enabledSent)
                {
                    mb.m_enabledSent = false;
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb, c => true);
                return;
            }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
                if (mb.m_destroyed || !go.activeInHierarchy) return;
            }
            bool want = mb.enabled;
            if (want && !mb.m_enabledSent)
            {
                mb.m_enabledSent = true;
                Send(mb, "OnEnable");
                if (!mb.m_started && !mb.m_startQueued)
                {
                    mb.m_startQueued = true;
                    s_startQueue.Add(mb);
                }
            }
            else if (!want && mb.m_enabledSent)
            {
                mb.m_enabledSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static T[] Cast<T>(Component[] items)
        {
            T[] result = new T[items.Length];
            for (int i = 0; i < items.Length; i++) result[i] = (T)(object)items[i];
            return result;
        }

        internal static Object FindFirst(Type type, bool includeInactive)
        {
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type == typeof(GameObject)) { list.Add(go); continue; }
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in s_objects)
                    if (!go.m_destroyed && go.activeInHierarchy && go.name == name) return go;
                return null;
            }
            bool rooted = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || go.name != parts[0]) continue;
                if (rooted && go.m_transform.m_parent != null) continue;
                Transform t = rest.Length == 0 ? go.m_transform : go.m_transform.Find(rest);
                if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }

        internal static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            AddByName(go, "UnityEngine.MeshFilter");
            AddByName(go, "UnityEngine.MeshRenderer");
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                default: go.AddComponent<MeshCollider>(); break;
            }
            return go;
        }

        static void AddByName(GameObject go, string typeName)
        {
            Type t = typeof(Engine).Assembly.GetType(typeName);
            if (t != null) go.AddComponent(t);
        }

        internal static void MarkDontDestroy(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).m_gameObject;
            if (go == null || go.m_destroyed) return;
            // A child's root is kept here instead of the child; Unity only logs a warning for an
            // object that is not a root (or a component on one) and does not keep it across loads.
            go = go.m_transform.root.m_gameObject;
            go.m_dontDestroy = true;
            SetSceneRecursive(go, "DontDestroyOnLoad");
            if (go.m_wiredBlanks != null)
                foreach (GameObject blank in go.m_wiredBlanks) MarkDontDestroy(blank);
        }

        internal static void SetSceneRecursive(GameObject go, string scene)
        {
            go.m_scene = scene;
            foreach (Transform child in go.m_transform.m_children) SetSceneRecursive(child.m_gameObject, scene);
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            Component sourceComp = original as Component;
            if (sourceGo == null && sourceComp == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (sourceGo == null) sourceGo = sourceComp.m_gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            s_deferDepth++;
            GameObject root;
            try
            {
                root = CopyTree(sourceGo, null, map, pairs);
                root.name = sourceGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs) CopyComponent(p.Key, p.Value, map);
                if (parent != null) root.m_transform.SetParent(parent, worldSpace);
                if (position.HasValue) root.m_transform.position = position.Value;
                if (rotation.HasValue) root.m_transform.rotation = rotation.Value;
            }
            finally { s_deferDepth--; }
            if (s_deferDepth == 0) ReleaseDeferred();
            if (sourceComp != null)
            {
                Object mapped;
                return map.TryGetValue(sourceComp, out mapped) ? mapped : null;
            }
            return root;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            go.isStatic = source.isStatic;
            map[source] = go;
            map[source.m_transform] = go.m_transform;
            go.m_transform.CopyLocal(source.m_transform);
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
                go.m_scene = parent.m_gameObject.m_scene;
            }
            foreach (Component c in source.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                Component copy;
                if (IsScript(c))
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                }
                else
                {
                    copy = (Component)c.CloneShallow();
                    MonoBehaviour mb = copy as MonoBehaviour;
                    if (mb != null) mb.m_awoken = mb.m_enabledSent = mb.m_started = mb.m_startQueued = false;
                }
                Attach(go, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.m_transform.m_children)
                if (!child.m_destroyed) CopyTree(child.m_gameObject, go.m_transform, map, pairs);
            return go;
        }

        // A game script (copied through its serialized fields), as opposed to a stand-in's own component (copied whole).
        static bool IsScript(Component c) { return c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly; }

        static void CopyComponent(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (IsScript(source))
            {
                foreach (FieldInfo f in SerializedFields(source.GetType()))
                    f.SetValue(copy, CopyValue(f.GetValue(source), map, 0));
                return;
            }
            for (Type t = source.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(source);
                    if (v is Object || v is Array || IsList(f.FieldType)) f.SetValue(copy, CopyValue(v, map, 4));
                }
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType || depth > 6) return value;
            if (t.IsArray)
            {
                Array src = (Array)value;
                if (src.Rank != 1) return src.Clone();
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return dst;
            }
            if (IsList(t))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in src) dst.Add(CopyValue(item, map, depth + 1));
                return dst;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object dst = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in SerializedFields(t))
                    f.SetValue(dst, CopyValue(f.GetValue(value), map, depth + 1));
                return dst;
            }
            // A reference of a type that is not [Serializable], such as a Dictionary in a public
            // field, is shared with the original here; Unity does not serialize such a field, so
            // its clone keeps whatever the new instance's constructor gave it.
            return value;
        }

        // Fields the engine would serialize: public or [SerializeField], not static, readonly, [NonSerialized] or delegates.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_serialized.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
#pragma warning restore SYSLIB0050
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface || f.FieldType.IsPointer) continue;
                    list.Add(f);
                }
            }
            s_serialized[type] = list;
            return list;
        }

        // ---------------------------------------------------------------- Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj)) return;
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : -1f));
        }

        static void ProcessDestroys()
        {
            if (s_pendingDestroy.Count == 0) return;
            List<KeyValuePair<Object, float>> due = s_pendingDestroy.FindAll(p => p.Value <= Time.time);
            s_pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_enabledSent && !mb.m_destroyed) { mb.m_enabledSent = false; Send(mb, "OnDisable"); }
                    }
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
                    }
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components) c.m_destroyed = true;
                    s_objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_enabledSent) { mb.m_enabledSent = false; Send(mb, "OnDisable"); }
                    if (mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
                }
                comp.m_destroyed = true;
                if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
                return;
            }
            obj.m_destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_transform.m_children.ToArray())
                if (!child.m_gameObject.m_destroyed) CollectTree(child.m_gameObject, tree);
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (argCount >= 0 ? n == argCount : n <= 1) { found = m; break; }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // Of the overloads taking one argument, the one that takes a value of this type.
        static MethodInfo FindMethodTaking(Type type, string name, Type argType)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argType))
                        return m;
            return null;
        }

        // Sends a message to one script: the method with that name taking the given arguments (or none when it takes none).
        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = FindMethod(mb.GetType(), name, 0); args = new object[0]; }
            if (m == null) return false;
            Call(mb, m, args);
            return true;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message method that returns IEnumerator is run as a coroutine here, Update
                // and LateUpdate included; Unity allows this for Start and some other messages but
                // reports an error for Update, LateUpdate or FixedUpdate.
                if (result is IEnumerator && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, (IEnumerator)result, m.Name);
                return result;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            Component[] targets = go.activeInHierarchy ? go.m_components.ToArray() : new Component[0];
            foreach (Component c in targets)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed) continue;
                MethodInfo m = hasValue ? FindMethod(mb.GetType(), name, 1) : null;
                if (m != null && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                    m = FindMethodTaking(mb.GetType(), name, value.GetType()) ?? m;
                object[] args = new object[] { value };
                if (m == null) { m = FindMethod(mb.GetType(), name, 0); args = new object[0]; }
                if (m == null && !hasValue) { m = FindMethod(mb.GetType(), name, 1); args = new object[] { null }; }
                if (m == null) continue;
                received = true;
                Call(mb, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
            return received;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value == null ? -1 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
        }

        internal static void Log(string type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Action<string, string> handler = LogMessage;
            if (handler != null) handler(type, text);
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.Error.WriteLine("[" + type + "] " + text);
        }

        // ---------------------------------------------------------------- coroutines

        enum Phase { Fixed, Update, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (mb.m_destroyed || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(mb, routine, methodName);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines)
                if (c.owner == mb && !c.finished && match(c)) c.finished = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.finished)
            {
                if (c.stack.Count == 0) { c.finished = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    c.finished = true;
                    Debug.LogException(e);
                    return;
                }
                if (c.finished) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.waitingFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is Coroutine && ((Coroutine)y).finished) continue;
                else if (y is IEnumerator) { c.waitingFor = null; c.stack.Push((IEnumerator)y); continue; }
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object y = c.waitingFor;
            if (y is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (y is WaitForFixedUpdate) return phase == Phase.Fixed && c.yieldFrame < Time.frameCount;
            if (phase != Phase.Update) return false;
            if (y is Coroutine) return ((Coroutine)y).finished;
            if (c.yieldFrame >= Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= c.resumeTime;
            if (y != null) return !StillWaiting(y);
            return true;
        }

        static bool StillWaiting(object y)
        {
            Type t = y.GetType();
            PropertyInfo p;
            if (!s_pollProps.TryGetValue(t, out p))
            {
                p = t.GetProperty("keepWaiting") ?? t.GetProperty("isDone");
                if (p != null && p.PropertyType != typeof(bool)) p = null;
                s_pollProps[t] = p;
            }
            if (p == null) return false;
            bool v = (bool)p.GetValue(y);
            return p.Name == "keepWaiting" ? v : !v;
        }

        static void TickCoroutines(Phase phase)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.finished) continue;
                if (c.owner.m_destroyed) { c.finished = true; continue; }
                if (Ready(c, phase)) Advance(c);
            }
            s_coroutines.RemoveAll(c => c.finished);
        }

        // ---------------------------------------------------------------- Invoke

        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public float time;
            public float repeat;
            public bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
        {
            s_invokes.Add(new Invocation { owner = mb, name = name, time = Time.time + Mathf.Max(0f, delay), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (Invocation inv in s_invokes)
                if (inv.owner == (object)mb && (name == null || inv.name == name)) inv.cancelled = true;
            s_invokes.RemoveAll(i => i.cancelled);
        }

        static void TickInvokes()
        {
            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (inv.cancelled) continue;
                if (inv.owner.m_destroyed) { inv.cancelled = true; continue; }
                if (Time.time < inv.time) continue;
                if (inv.repeat < 0f) inv.cancelled = true;
                else inv.time += inv.repeat > 0f ? inv.repeat : FrameDelta;
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Call(inv.owner, m, new object[0]);
            }
            s_invokes.RemoveAll(i => i.cancelled);
        }

        // ---------------------------------------------------------------- scenes

        sealed class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        internal static int SceneIndex(string name) { return s_sceneOrder.IndexOf(name); }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool async)
        {
            if (name == null || !s_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad load = new PendingLoad { name = name, mode = mode, op = async ? new AsyncOperation() : null };
            s_loads.Add(load);
            return load.op;
        }

        static void ProcessLoads()
        {
            while (s_loads.Count > 0)
            {
                PendingLoad load = s_loads[0];
                if (load.op != null)
                {
                    // An async load first takes a Step to reach progress 0.9 and is activated on a
                    // later Step once allowSceneActivation is true, so it completes two Steps
                    // after being queued at the earliest; Unity's progress climbs over however
                    // many frames the load really takes.
                    if (load.op.m_progress < 0.9f) { load.op.m_progress = 0.9f; return; }
                    if (!load.op.allowSceneActivation) return;
                }
                s_loads.RemoveAt(0);
                LoadNow(load.name, load.mode);
                if (load.op != null) load.op.Complete();
            }
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_objects.ToArray())
                    if (!go.m_destroyed && !go.m_dontDestroy && go.m_transform.m_parent == null) DestroyNow(go);
                s_loadedScenes.Clear();
                s_activeScene = name;
                Time.levelLoadTime = Time.time;
            }
            if (!s_loadedScenes.Contains(name)) s_loadedScenes.Add(name);
            string previousBuild = s_buildScene;
            s_buildScene = name;
            s_deferDepth++;
            int firstDeferred = s_deferred.Count;
            try
            {
                try { s_scenes[name](); }
                catch (Exception e) { Debug.LogException(e); }
                Dictionary<Type, Component> cache = new Dictionary<Type, Component>();
                foreach (GameObject go in s_deferred.GetRange(firstDeferred, s_deferred.Count - firstDeferred))
                    if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == name) WireTree(go, cache);
            }
            finally
            {
                s_deferDepth--;
                s_buildScene = previousBuild;
            }
            if (s_deferDepth == 0) ReleaseDeferred();
            int index = SceneIndex(name);
            foreach (MonoBehaviour mb in LiveBehaviours()) Send(mb, "OnLevelWasLoaded", index);
            SceneManager.RaiseSceneLoaded(new Scene(name), mode);
            Action<string> handler = SceneLoaded;
            if (handler != null) handler(name);
        }

        internal static List<GameObject> RootsOf(string scene)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_objects)
                if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == scene) list.Add(go);
            return list;
        }

        // ---------------------------------------------------------------- Wire

        static void WireTree(GameObject root, Dictionary<Type, Component> cache)
        {
            List<Component> scripts = new List<Component>();
            root.Collect(typeof(MonoBehaviour), scripts, true, true);
            foreach (Component c in scripts) WireFields(c, root.m_transform.root.m_gameObject, cache, 0);
        }

        // The serializer gives a new component's serialized arrays and lists an empty value.
        static void EmptyCollections(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (IsList(ft)) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        static void WireFields(object target, GameObject owner, Dictionary<Type, Component> cache, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(target);
                if (value != null)
                {
                    if (depth < 5 && !(value is Object) && !ft.IsValueType && ft != typeof(string) && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsArray && !IsList(ft))
                        WireFields(value, owner, cache, depth + 1);
                    continue;
                }
                bool hidden = f.IsDefined(typeof(HideInInspector), false);
                object fill = null;
                // Unity leaves a reference field that was never assigned as null; here every such
                // GameObject, Transform, TextMesh, component, ScriptableObject or other
                // engine-object field not marked HideInInspector gets a value, either a new blank
                // object or, for a component type, one that Placeholder finds or makes, so scripts
                // do not see null where Unity would give it.
                if (ft == typeof(GameObject) || ft == typeof(Transform))
                {
                    if (hidden) continue;
                    GameObject blank = NewBlank(f.Name, owner);
                    fill = ft == typeof(GameObject) ? (object)blank : blank.m_transform;
                }
                else if (ft == typeof(TextMesh))
                {
                    // Each label of its own, named after the field, so one does not show another's text;
                    // under its component's object, so it shows and hides with its window.
                    if (hidden) continue;
                    GameObject label = NewBlank(f.Name.TrimStart('_'), owner);
                    if (target is Component) label.m_transform.SetParent(((Component)target).m_gameObject.m_transform, false);
                    fill = label.AddComponent<TextMesh>();
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (hidden) continue;
                    fill = Placeholder(ft, owner, cache);
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1) fill = Array.CreateInstance(ft.GetElementType(), 0);
                else if (IsList(ft)) fill = Activator.CreateInstance(ft);
                else if (typeof(ScriptableObject).IsAssignableFrom(ft))
                {
                    if (hidden || ft.IsAbstract) continue;
                    fill = ScriptableObject.CreateInstance(ft);
                }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (hidden || ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) continue;
                    fill = Activator.CreateInstance(ft);
                }
                else if (depth < 5 && !ft.IsAbstract && ft != typeof(string) && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false)
                         && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    fill = Activator.CreateInstance(ft, true);
                    WireFields(fill, owner, cache, depth + 1);
                }
                if (fill != null) f.SetValue(target, fill);
            }
        }

        static Component Placeholder(Type type, GameObject owner, Dictionary<Type, Component> cache)
        {
            // The first live component of that type anywhere is taken, even one on an inactive
            // object or in another scene, so the field can point at an unrelated object; a new one
            // on a blank is made only when none exists, and its own fields are then wired in turn.
            Component found = FindFirst(type, true) as Component;
            if (found != null) return found;
            if (cache.TryGetValue(type, out found) && Object.IsAlive(found)) return found;
            if (type.IsAbstract) return null;
            GameObject blank = NewBlank(type.Name, owner);
            found = blank.AddComponent(type);
            cache[type] = found;
            WireTree(blank, cache);
            return found;
        }

        static GameObject NewBlank(string name, GameObject owner)
        {
            GameObject blank = new GameObject(name);
            blank.m_scene = owner.m_scene;
            if (owner.m_wiredBlanks == null) owner.m_wiredBlanks = new List<GameObject>();
            owner.m_wiredBlanks.Add(blank);
            if (owner.m_dontDestroy) MarkDontDestroy(blank);
            return blank;
        }
    }
}
