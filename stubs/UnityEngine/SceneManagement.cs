// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene over the host's scene table
// (Engine.RegisterScene); loads happen on the next Engine.Step. Also AsyncOperation.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; private set; }
        public float progress { get { return m_progress; } }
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
        /// <summary>
        /// The handle is the name's hash rather than a number Unity assigns to each loaded scene,
        /// so two scenes with one name share a handle; Equals likewise compares names only.
        /// </summary>
        public int handle { get { return name.GetHashCode(); } }

        public GameObject[] GetRootGameObjects() { return Engine.RootsOf(m_name).ToArray(); }

        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_name == m_name; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(Engine.s_activeScene); }

        public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName, LoadSceneMode.Single, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.QueueLoad(sceneName, LoadSceneMode.Single, true); }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null) handler(scene, mode);
        }
    }
}
