/*
 * A persistent singleton that fronts asset bundle downloading. On enable it creates a LoadAssets
 * child to do the coroutine work. It checks connectivity before each download request and records
 * finished downloads in PlayerPrefs, so later calls can tell whether a bundle is already on the
 * device. Callers subscribe to finishedBundleLoading, faliedBundleLoading and removeError to learn
 * outcomes, while the asset bundle manager's downloadFinished event feeds BundleDownloaded. It
 * also registers debug console commands that report loaded bundles, variants, errors and
 * in-progress operations, or find and destroy scene objects by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;
using CytaVan.Core;
using BloomixQuest.UI.Downloading;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Loading;
using PribeZa.Debuger;


namespace CytaVan.Utils
{
    public class DownloadManager : DonDestroyMonoSingleton<DownloadManager>
    {
        /// <summary>
        /// Raised with the bundle name after a download completes and its PlayerPrefs flag has been
        /// saved.
        /// </summary>
        public Action<string> finishedBundleLoading;
        /// <summary>
        /// Raised with the bundle name only when the internet check fails and the bundle has no
        /// saved downloaded flag.
        /// </summary>
        public Action<string> faliedBundleLoading;
        /// <summary>
        /// Raised after a successful internet check, once the download has been started and the
        /// controller shown.
        /// </summary>
        public Action removeError;


        /// <summary>
        /// The scene controller type to open after the downloading scene.
        /// LoadBundlesWithDownloadScene overwrites it.
        /// </summary>
        public Type nextScene = typeof(MainSceneController);

        [SerializeField]
        private LoadAssets _loadAssets;

        [SerializeField]
        private DownloadingController _downloadingContoller;

        /// <summary>
        /// Write-only. It lets a downloading scene hand over its controller, so LoadBundle can
        /// activate it when a download starts.
        /// </summary>
        public DownloadingController DownloadingController {
            set {
                _downloadingContoller = value;
            }
        }

        public int bundlesToDownload;
        public int numberOfDownloadedBundles;

        /// <summary>
        /// Holds the bundle names from the most recent LoadBundlesWithDownloadScene call. Each call
        /// clears and refills it rather than appending.
        /// </summary>
        public List<string> taskForDownloads;

        private void OnEnable()
        {
            // The LoadAssets component owns the download and level-load coroutines. Parenting it
            // to this object ties its lifetime to the manager's.
            GameObject loaderGO = new GameObject("LoadAssets", typeof(LoadAssets));
            loaderGO.transform.parent = transform;
            loaderGO.transform.position = Vector3.zero;
            _loadAssets = loaderGO.GetComponent<LoadAssets>();

            // Completion notices from the asset bundle manager go through BundleDownloaded, which
            // persists the downloaded flag before telling listeners.
            AssetBundleManager.Instance.downloadFinished += BundleDownloaded;

            //Debug section
            // Use console commands:
            /*
                loadedAssetBundles
                destroyObject
                isObjectInScene
                getAllActiveVariants
                getAllVariantsFromAssetBundle
                checkInternet
                abShowErrors
                abShowOp
                abShowLoaded
            */

            PribeZa.Debuger.Console.RegisterCommand("loadedAssetBundles", CMDGetDownloadedBundles, "Return Asset Bundles Names");
            PribeZa.Debuger.Console.RegisterCommand("destroyObject", CMDDestroyObject, "Destroy Object By Name");
            PribeZa.Debuger.Console.RegisterCommand("isObjectInScene", CMDObjectInScene, "Find Any Object in scene");
            PribeZa.Debuger.Console.RegisterCommand("getAllActiveVariants", CMDGetAllActiveVariants, "Return all active variants");
            PribeZa.Debuger.Console.RegisterCommand("getAllVariantsFromAssetBundle", CMDGetAllVariantsFromAssetBundle, "Return all variants from asset bundle");
            PribeZa.Debuger.Console.RegisterCommand("checkInternet", CMDCheckInternet, "Check internet");
            PribeZa.Debuger.Console.RegisterCommand("abShowErrors", CMDShowErrors, "Show Download Errors");
            PribeZa.Debuger.Console.RegisterCommand("abShowOp", CMDShowProgressOperations, "Show All Progress Operations");
            PribeZa.Debuger.Console.RegisterCommand("abShowLoaded", CMDShowLoadedAssetBundles, "Show Download Errors");
        }

        /// <summary>
        /// Example: two names plus a scene type replace the task list with exactly those two names,
        /// store the type in nextScene, and then load the downloading scene.
        /// </summary>
        public void LoadBundlesWithDownloadScene( string[] _bundlesToDownload, Type _nextScene) {
            taskForDownloads.Clear();
            taskForDownloads.AddRange(_bundlesToDownload);
            nextScene = _nextScene;
            SceneLoader.LoadScene(typeof(DownloadingSceneController));
        }
        public void LoadBundle( string bundleName, bool loadingNewContent = false) {
            // Tells the asset bundle manager whether it needs the network: false when PlayerPrefs
            // already marks the bundle as downloaded, true otherwise.
            AssetBundleManager.Instance.IsNeedToUseInternetFlag = IsBundleDownloaded(bundleName) ? false : true;

            // Both outcomes arrive as callbacks, so this method returns before any download
            // starts.
            CheckInternetService.Instance.CheckInternet(
                () => {
                    if (_loadAssets != null) {
                        _loadAssets.DownloadAssetBundle(bundleName);
                    }

                    if (_downloadingContoller) {
                        _downloadingContoller.gameObject.SetActive(true);
                    }

                    if (removeError != null) {
                        removeError();
                    }

                }, 
                (string errorMsg) => {

                    // Offline but previously downloaded: the load still starts, with the network
                    // flag already set false above. In this case the controller is not shown and
                    // removeError is not raised.
                    if (IsBundleDownloaded(bundleName)) {
                        
                        if (_loadAssets != null) {
                            _loadAssets.DownloadAssetBundle(bundleName);
                        }

                    }
                    else {

                        // Offline and never downloaded: listeners are only told of the failure,
                        // and no load is started.
                        if (faliedBundleLoading != null) {

                            faliedBundleLoading(bundleName);   
                            
                        }
                        
                    }

                }
            );

        }

        public void LoadLevel( string sceneName, string assetBundleName, bool isAsync, bool isAdditive) {
            // Does nothing if OnEnable has not yet created the LoadAssets child.
            if (_loadAssets != null) {
                _loadAssets.LoadLevelFromAssetBundle ( sceneName,  assetBundleName, isAsync, isAdditive);
            }
        }

        public void UnloadAsset( string bundleName) {
            AssetBundleManager.Instance.UnloadAssetBundle(bundleName);
        }

        void BundleDownloaded(string bundleName)
        {
            // The PlayerPrefs key is the bundle name itself, with value 1 meaning downloaded. Save
            // writes it to disk straight away, so the flag survives the app closing right after.
            PlayerPrefs.SetInt(bundleName, 1);
            PlayerPrefs.Save();
            if (finishedBundleLoading != null)
            {
                finishedBundleLoading(bundleName);
            }
        }

        public bool IsBundleDownloaded(string bundleName)
        {
            // Any stored value other than 1, including the default 0 for a missing key, counts as
            // not downloaded.
            int d = PlayerPrefs.GetInt(bundleName, 0);
            return (d == 1);
        }

        public bool RemoveDownloadedBundle(string bundleName)
        {
            Debug.LogWarningFormat("<b><color=red>DownloadManager::RemoveDownloadedBundle {0}</color></b>", bundleName);


            if (PlayerPrefsSystem.HasKey(bundleName))
            {

                return true;
            }
            else
            {
                return false;
            }
        }

        #region BUNDLE
        /// <summary>
        /// Console handlers get the typed arguments and return their reply. This one builds a line
        /// such as " AssetBundles count 2 : a; b; ".
        /// </summary>
        object CMDGetDownloadedBundles(string[] args)
        {
            List<string> names = AssetBundleManager.Instance.GetLoadedAssetBundlesNames();
            string list = " AssetBundles count " + names.Count + " : ";
            for (int i = 0; i < names.Count; i++)
            {
                list += names[i] + "; ";
            }

            return list;
        }

        object CMDDestroyObject(string[] args)
        {
            // args[0] is taken to be the command itself, so a length of 1 means no object name was
            // given.
            if (args == null || args.Length == 1)
            {
                return "What do you want to Destroy? Enter name!";
            }

            string objectName = string.Empty;
            // Joins the words after the command with single spaces, so names containing spaces can
            // be typed as they are. For example, {cmd, Main, Camera} gives "Main Camera".
            for(int i=1; i < args.Length; i++)
            {
                objectName += args[i] + " ";
            }
            // Drops the trailing space left by the loop. The loop ran at least once, so there is
            // always a space to remove.
            objectName = objectName.Remove(objectName.Length - 1, 1);

            string status = " Destroy Object " + objectName;

            // GameObject.Find only finds active objects, so an inactive object is reported as an
            // error.
            GameObject go = GameObject.Find(objectName);
            if (go != null)
            {
                // Unity defers Destroy to the end of the frame, so the object still exists when
                // the reply is returned.
                Destroy(go);
            }
            else
            {
                return "Error to Destroy object " + objectName;
            }


            return status;
        }

        object CMDObjectInScene(string[] args)
        {
            if (args == null || args.Length == 1)
            {
                return "What do you want to search in Scene? Enter name!";
            }

            // Unlike destroyObject, only the first word after the command is used, so a name with
            // spaces is cut at its first space.
            string name = args[1];

            GameObject go = GameObject.Find(name);
            if (go != null)
            {
                return "Object " + name + " found";
            }

            return "Object " + name + " not found ";
        }

        object CMDGetAllActiveVariants(string[] args)
        {
            string[] variants = AssetBundleManager.Instance.ActiveVariants;
            string result = "Active Variants: \n";

            if (variants != null && variants.Length > 0)
            {
                for (int i = 0; i < variants.Length; i++)
                {
                    // Each entry is appended as " variants[i] : name;", all on one line after the
                    // header.
                    result += string.Format(" variants[{0}] : {1};", i, variants[i]);
                }
            }
            else
            {
                result += "***Empty***";
            }

            return result;
        }

        object CMDGetAllVariantsFromAssetBundle(string[] args)
        {
            string[] variants = AssetBundleManager.Instance.GetAllVariantsFromAssetBundle();

            string result = "Variants In Asset Bundle: \n";

            if (variants != null && variants.Length > 0)
            {
                for (int i = 0; i < variants.Length; i++)
                {
                    result += string.Format(" variants[{0}] : {1};", i, variants[i]);
                }
            }
            else
            {
                result += "***Empty***";
            }

            return result;
        }

        // Show errors
        object CMDShowErrors(string[] args)
        {
            // The details go to the Unity log, not the reply. The returned string only confirms
            // the command ran, or that the dictionary was null.
            Dictionary<string, string> errors = AssetBundleManager.Instance.downloadingErrors;
            if(errors != null)
            {
                foreach(KeyValuePair<string, string> error in errors)
                {
                    Debug.Log("AssetBundle Name: " + error.Key + "Error: " + error.Value);
                }
                return "ShowErrors";
            }
            else
            {
                return "ShowErrors = null";
            }
        }

        object CMDShowLoadedAssetBundles(string[] args)
        {
            // Only the bundle names (the dictionary keys) are logged, one log entry per loaded
            // bundle.
            Dictionary<string, LoadedAssetBundle> loaded = AssetBundleManager.Instance.loadedAssetBundles;
            if (loaded != null)
            {
                foreach (KeyValuePair<string, LoadedAssetBundle> bundle in loaded)
                {
                    Debug.Log("LoadedAssetBundles: "+ bundle.Key);
                }
                return "ShowLoadedAssetBundles";
            }
            else
            {
                return "ShowLoadedAssetBundles = null";
            }
        }

        object CMDShowProgressOperations(string[] args)
        {
            List<AssetBundleLoadOperation> operations = AssetBundleManager.Instance.inProgressOperations;
            if (operations != null)
            {
                foreach (AssetBundleLoadOperation operation in operations)
                {
                    string bundleName = operation.GetBundleName();

                    Debug.Log("ProgressOperation | Type: " + operation.GetType().ToString() + "| BundleName: " + bundleName + "| IsDone: " + operation.IsDone().ToString() + "| HaveError: " + operation.HaveError().ToString());

                    // Download operations also log their progress, error text and bundle name.
                    // Other operation types log only the common line above.
                    AssetBundleDownloadOperation abDo = operation as AssetBundleDownloadOperation;

                    if(abDo != null)
                    {
                    Debug.Log("ProgressOperation is download | downloadProgress: " + abDo.downloadProgress.ToString() + "| Error: " + (abDo.error == null ? "none" : abDo.error).ToString()+"| assetBundleName: "+ abDo.assetBundleName);
                    }
                }
                return "ShowProgressOperations";
            }
            else
            {
                return "ShowProgressOperations = null";
            }
        }
        #endregion


        object CMDCheckInternet(string[] args)
        {
            // The result is logged later from the callbacks, so the reply is returned before the
            // check finishes.
            CheckInternetService.Instance.CheckInternet(
                () => {
                Debug.Log("Connected to Internet: TRUE");
            }, 
                (string errorMsg) => {
                    Debug.Log("Connected to Internet: FALSE. Error Message "+ errorMsg);
            }
            );

            return "CheckInternet";
        }
    }
}
