// Stand-in for the Unity engine (UnityEngine): Application — paths in the host's data folder, an Android device
// that is online, legacy level loading over the scene table, OpenURL recorded in Engine.OpenedUrls.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string dataPath { get { return persistentDataPath; } }
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string streamingAssetsPath { get { return Engine.s_resourcesFolder; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string identifier { get; set; } = "com.example.game";
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static string loadedLevelName { get { return Engine.s_activeScene; } }
        public static int loadedLevel { get { return Engine.SceneIndex(Engine.s_activeScene); } }
        public static bool isLoadingLevel { get { return false; } }

        public static void LoadLevel(string name) { Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Single, false); }
        public static void LoadLevel(int index) { Engine.QueueLoad(Engine.SceneName(index), SceneManagement.LoadSceneMode.Single, false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Additive, false); }
        public static void LoadLevelAdditive(int index) { Engine.QueueLoad(Engine.SceneName(index), SceneManagement.LoadSceneMode.Additive, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Single, true); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.QueueLoad(Engine.SceneName(index), SceneManagement.LoadSceneMode.Single, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Additive, true); }

        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
        public static void Quit() { Engine.RequestQuit(); }
    }
}
