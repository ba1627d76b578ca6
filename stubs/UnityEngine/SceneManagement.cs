// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene over the host's scene table
// (Engine.RegisterScene); loads happen on the next Engine.Step. Also AsyncOperation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; private set; }
        public float progress { get { return m_progress; } }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_progress = 1f;
            isDone = true;
            Action<AsyncOperation> handler = completed;
            if (handler != null) handler(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_name;

        internal Scene(string name) { m_name = name; }

        public string name { get { return m_name ?? ""; } }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public int buildIndex { get { return Engine.SceneIndex(m_name); } }
        public bool isLoaded { get { return m_name != null && Engine.s_loadedScenes.Contains(m_name); } }
        public int rootCount { get { return Engine.RootsOf(m_name).Count; } }
        public int handle { get { return name.GetHashCode(); } }

        public bool IsValid() { return m_name != null; }
        public GameObject[] GetRootGameObjects() { return Engine.RootsOf(m_name).ToArray(); }
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(Engine.RootsOf(m_name));
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_name == b.m_name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_name != b.m_name; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_name == m_name; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return Engine.s_loadedScenes.Count; } }

        public static Scene GetActiveScene() { return new Scene(Engine.s_activeScene); }
        public static Scene GetSceneByName(string name) { return Engine.s_loadedScenes.Contains(name) ? new Scene(name) : new Scene(null); }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.s_loadedScenes[index]); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.s_activeScene = scene.name;
            return true;
        }

        public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName, LoadSceneMode.Single, false); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueLoad(sceneName, mode, false); }
        public static void LoadScene(int sceneBuildIndex) { Engine.QueueLoad(Engine.SceneName(sceneBuildIndex), LoadSceneMode.Single, false); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.QueueLoad(Engine.SceneName(sceneBuildIndex), mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueLoad(sceneName, LoadSceneMode.Single, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueLoad(sceneName, mode, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.QueueLoad(Engine.SceneName(sceneBuildIndex), LoadSceneMode.Single, true); }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null) handler(scene, mode);
        }
    }
}
