/*
 * Runs at startup. Start initializes analytics and statistics, counts launches, logs the
 * genuine-build check, loads the gear icon, keeps the configured objects alive across scene loads
 * and then loads nextLevel. DownloadAssetBundle fetches a high-quality asset bundle, checks its
 * MD5 against a fixed hash, caches it under persistentDataPath and passes it to LoadHDInterface.
 * LoadHDInterface hands QualityManager either that bundle or a standard-graphics fallback and then
 * continues to the next level. RequestHDGUIFile asks a JSON-RPC service for a resource URL.
 * UpdateProgressBarAndLabel shows download progress by stepping through six progress-bar objects.
 */
using System;

using System.Collections;
using System.IO;
using CytaVan.Core;
using CytaVan.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace CytaVan {
    #region Data Proto

    [Serializable]
    public class ResourceRPCPacketRequest {
        public int version;
        public int serviceId = 1;
        public int deviceWidth = 768;
        public int deviceHeight = 1024;
        public string type = "textures";
    }

    [Serializable]
    public class ResourceRPCPacketResponse {
        public string jsonrpc = "2.0";
        public string id = "1";
        public string result = string.Empty;
    }

    #endregion

    public class PreloaderController : MonoBehaviour {
        [SerializeField]
        private UITexture _gear = null;

        [SerializeField]
        private GameObject[] _progressBars = null;

        [SerializeField]
        private string nextLevel = "MainMenu";

        [SerializeField]
        private GameObject[] dontDestroyOnLoadObjects = null;

        [SerializeField]
        private UILabel downloadLabel = null;

        [SerializeField]
        private GameObject refreshButton = null;

        [SerializeField]
        private QualityManager qualityManager = null;

        // Data of file we should know befour it is fully loaded
        private readonly byte[] md5HashForHighquality = new byte[] {
            0xCF, 0xE1, 0x96, 0x16, 0xB3, 0x17, 0xA3, 0xF5, 0x73, 0x7D, 0xDF, 0xC2, 0x46, 0x85, 0x01, 0xB3
        };

        private const string highQualityAtlas = "http://files.example:1080/iphone_highquality.unity3d";

        private void Start() {
            GameAnalytics.InitAnalytics();
            GameStatisticNew.Instance.Load();

            // The first launch stores 1. Each later launch increments the stored count, so 3
            // becomes 4.
            if (PlayerPrefs.HasKey("LaunchCount")) {
                int iCount = PlayerPrefs.GetInt("LaunchCount");
                PlayerPrefs.SetInt("LaunchCount", ++iCount);
            }
            else {
                PlayerPrefs.SetInt("LaunchCount", 1);
            }

            if (Application.genuineCheckAvailable) {
                MonoLog.Log(MonoLog.Channel.Core, "PreloaderController::Start Application.genuineCheckAvailable " + true);
                MonoLog.Log(MonoLog.Channel.Core, "PreloaderController::Start Application.genuine " + Application.genuine);
            } else {
                MonoLog.LogError(MonoLog.Channel.Core,"PreloaderController::Start Application.genuineCheckAvailable " + false);
            }
            string texturePath = "Preloader/2x/icon_downloading";
            _gear.mainTexture = Resources.Load(texturePath, typeof(Texture)) as Texture;

            // Null slots are skipped. Every other listed object survives when LoadNextLevel
            // replaces the scene.
            for (int i = 0; i < this.dontDestroyOnLoadObjects.Length; i++) {
                if (dontDestroyOnLoadObjects[i] != null) {
                    DontDestroyOnLoad(dontDestroyOnLoadObjects[i]);
                }
            }

            Screen.sleepTimeout = (int)SleepTimeout.SystemSetting;

            // Start ends by loading nextLevel directly, without waiting for any download.
            LoadNextLevel();
        }

        /// <summary>
        /// Returns true only when the file exists and its MD5 matches the expected hash. CheckHash
        /// gets filePath and fileName joined with no separator added, so filePath must already end
        /// with one.
        /// </summary>
        private bool IsIPhoneHighQualityDownloadAndCorrect_hack(string filePath, string fileName) {
            if (!IOSystem.IsFileExist(filePath, fileName)) {
                return false;
            }

            if (!GameUtils.CheckHash(filePath + fileName, this.md5HashForHighquality)) {
                return false;
            }

            return true;
        }

        private void LoadNextLevel() {
            Application.LoadLevel(this.nextLevel);
        }

        public void OnRefreshBtn() {

        }

        /// <summary>
        /// The label shows the text, a blank line, then the percentage. At each threshold (20, 40,
        /// 60, 80, 95), bar i is swapped for bar i+1, but only while bar i is active, so one call
        /// can cascade: 65 with bar 0 active ends on bar 3. A lower percentage never brings back an
        /// earlier bar. _progressBars needs at least six entries.
        /// </summary>
        private void UpdateProgressBarAndLabel(long _currentPercentage, string labelText) {
            this.downloadLabel.text = labelText + "\n\n" + _currentPercentage + "%";

            if (_currentPercentage >= 20 && _progressBars[0].activeSelf) {
                _progressBars[0].SetActive(false);
                _progressBars[1].SetActive(true);
            }
            if (_currentPercentage >= 40 && _progressBars[1].activeSelf) {
                _progressBars[1].SetActive(false);
                _progressBars[2].SetActive(true);
            }
            if (_currentPercentage >= 60 && _progressBars[2].activeSelf) {
                _progressBars[2].SetActive(false);
                _progressBars[3].SetActive(true);
            }
            if (_currentPercentage >= 80 && _progressBars[3].activeSelf) {
                _progressBars[3].SetActive(false);
                _progressBars[4].SetActive(true);
            }
            if (_currentPercentage >= 95 && _progressBars[4].activeSelf) {
                _progressBars[4].SetActive(false);
                _progressBars[5].SetActive(true);
            }
        }

        #region  Assetbundle Downloading
        
        /// <summary>
        /// Path of the cached bundle. DownloadAssetBundle sets it, and LoadHDInterface reads it to
        /// build the file URL, so it must be set before the bundle is loaded.
        /// </summary>
        public string PathToFile
        {
            get { return _pathToFile; }
            set { _pathToFile = value; } 
        }

        [SerializeField]
        private string _pathToFile = string.Empty;

        WWW download = null;

        IEnumerator DownloadAssetBundle(string urlToFile) {

            download = new WWW(urlToFile);

            // The request is polled once per frame until it finishes or reports an error.
            while (!download.isDone && string.IsNullOrEmpty(download.error)) {
                yield return null;
            }

            // On a download error, the progress display is reset to 0 percent with the localized
            // error text, and the refresh button is shown.
            if (!string.IsNullOrEmpty(download.error)) {
                UpdateProgressBarAndLabel(0, MonoSingleton<Localization>.Instance.GetValueByKey("error_while_download"));
                refreshButton.SetActive(true);
            }
            else {
                // Save Cache
                IOSystem.CreateDirectory(Application.persistentDataPath + "/" + "Interface");
                PathToFile = Application.persistentDataPath + "/" + "Interface/" + "iphone_highquality.unity3d";

                // Check Hash
                if (!GameUtils.CheckHash(download.bytes, this.md5HashForHighquality)) {
                    UpdateProgressBarAndLabel(0, MonoSingleton<Localization>.Instance.GetValueByKey("error_while_download"));
                    refreshButton.SetActive(true);
                } else {
                    // FileMode.Create replaces any earlier file at PathToFile.
                    FileStream _cache = new FileStream(PathToFile, FileMode.Create);
                    _cache.Write(download.bytes, 0, download.bytes.Length);
                    _cache.Close();

                    Debug.Log("iPhone.SetNoBackupFlag(PathToFile); commented");
                    Debug.Log("Cache saved: " + PathToFile);

                    // Once the bundle has been applied, this callback restores the sleep timeout
                    // and loads the next level.
                    StartCoroutine(LoadHDInterface(null, delegate {
                        Screen.sleepTimeout = (int)SleepTimeout.SystemSetting;
                        LoadNextLevel();
                    }));
                }
            }
        }

        /// <summary>
        /// Runs Before, then chooses graphics, then runs After. After runs on both the HD and
        /// standard paths, including when loading the bundle fails.
        /// </summary>
        private IEnumerator LoadHDInterface(Action Before, Action After) {
            if (Before != null) {
                Before();
            }

            if (QualityManager.IsHDGraphic()) {
                // LoadFromCacheOrDownload keys Unity's cache on the URL plus version 141, so a
                // bundle already cached under that version is reused.
                WWW www = WWW.LoadFromCacheOrDownload("file://" + this.PathToFile, 141);
                while (!www.isDone && string.IsNullOrEmpty(www.error)) {
                    yield return null;
                }

                // A null error and an empty error both count as success.
                if (!(www.error == null || www.error == string.Empty)) {
                    MonoLog.LogError(MonoLog.Channel.Network, "ResourcePreparing::WaitInterfaceDownloading Error " + www.error);
                    qualityManager.InitializeStandardGraphic();
                } else {
                    MonoLog.Log(MonoLog.Channel.Network, "ResourcePreparing::WaitInterfaceDownloading HD interface loading");
                    qualityManager.InitializeHDGraphic(www.assetBundle);
                }
            } else {
                qualityManager.InitializeStandardGraphic();
            }

            if (After != null) {
                After();
            }
        }

        #endregion

        private void Update() {
        }

        #region JSON RPC

        private void RequestHDGUIFile(Action<string> onSuccessfull, Action onFail) {
            ResourceRPCPacketRequest l_request = new ResourceRPCPacketRequest();
            l_request.deviceWidth = (int)Screen.width;
            l_request.deviceHeight = (int)Screen.height;

            // Hack get release one
            l_request.deviceWidth = 1024;
            l_request.deviceHeight = 768;
            l_request.version = ApplicationConfiguration.applicationBundleVersionDigitalFormat;
            l_request.type = "bundle";
            l_request.serviceId = 251;

            string l_requestStr = JsonConvert.SerializeObject(l_request);
            // The serialized request becomes the params of a getResourceUrl JSON-RPC call.
            string l_jsonRpc = JSonRPCService.GetJsonRpc("getResourceUrl", l_requestStr);

            JSonRPCService.ProceedRpcRequest("http://api.example/platform/v1/jsonRpc",
                l_jsonRpc, "YOUR_SHA1_KEY", delegate(object msgSuccess) {
                string l_respJsonRpc = (string)msgSuccess;
                ResourceRPCPacketResponse l_resp = JsonConvert.DeserializeObject<ResourceRPCPacketResponse>(l_respJsonRpc);

                if (onSuccessfull != null) {
                    onSuccessfull(l_resp.result);
                }
            }, delegate(object msgError) {
                Debug.LogError("Error: " + msgError);

                if (onFail != null) {
                    onFail();
                }
            }, delegate(object msgFail) {
                Debug.LogError("Fail: " + msgFail);

                if (onFail != null) {
                    onFail();
                }
            }, true);
        }
        #endregion
    }
}
