// Stand-in for the Unity engine (UnityEngine): Application — paths in the host's data folder, an Android device
// that is online, legacy level loading over the scene table, OpenURL recorded in Engine.OpenedUrls.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static string loadedLevelName { get { return Engine.s_activeScene; } }

        public static void LoadLevel(string name) { Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Single, false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Additive, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, SceneManagement.LoadSceneMode.Single, true); }

        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
    }
}
