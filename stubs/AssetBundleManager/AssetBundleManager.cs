// Stand-in for the Unity AssetBundleManager sample (namespace AssetBundles), in the shape this game's variant has:
// a scene singleton (AssetBundleManager.Instance) with a manifest step, downloads, level loads from bundles and
// progress/error bookkeeping. Nothing is fetched from the network: the base URL must point at a local folder
// (LocalBundlesFolder, a setting for the host and tests); a bundle loads when a file of that name exists there,
// otherwise its operation ends with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AssetBundles
{
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public string m_FilePath;

        public LoadedAssetBundle(AssetBundle assetBundle, string filePath)
        {
            m_AssetBundle = assetBundle;
            m_FilePath = filePath;
        }
    }

    public class AssetBundleManager : MonoBehaviour
    {
        public const string ManifestName = "manifest";

        // Setting for the host and tests: the folder that stands for the bundle server. When null,
        // <Application.persistentDataPath>/AssetBundles is used.
        public static string LocalBundlesFolder;

        private static AssetBundleManager _instance;

        private readonly Dictionary<string, LoadedAssetBundle> _loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        private readonly Dictionary<string, string> _downloadingErrors = new Dictionary<string, string>();
        private readonly List<AssetBundleLoadOperation> _inProgressOperations = new List<AssetBundleLoadOperation>();
        private readonly Dictionary<string, float> _itemsProgress = new Dictionary<string, float>();
        private string[] _activeVariants = new string[0];
        private bool _isManifestLoaded;

        public event Action<string> downloadFinished;

        public static AssetBundleManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<AssetBundleManager>();
                    if (_instance == null)
                        _instance = new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public string BUNDLES_URL
        {
            get
            {
                string folder = LocalBundlesFolder ?? Path.Combine(Application.persistentDataPath, "AssetBundles");
                return "file://" + folder.Replace('\\', '/').TrimEnd('/') + "/";
            }
        }

        public string BaseDownloadingURL { get; set; }
        public bool IsNeedToUseInternetFlag { get; set; }
        public bool isManifestLoaded { get { return _isManifestLoaded; } }
        public Dictionary<string, LoadedAssetBundle> loadedAssetBundles { get { return _loadedAssetBundles; } }
        public Dictionary<string, string> downloadingErrors { get { return _downloadingErrors; } }
        public List<AssetBundleLoadOperation> inProgressOperations { get { return _inProgressOperations; } }
        public Dictionary<string, float> itemsProgress { get { return _itemsProgress; } }

        public string[] ActiveVariants
        {
            get { return _activeVariants; }
            set { _activeVariants = value ?? new string[0]; }
        }

        public void SetSourceAssetBundleURL(string url)
        {
            BaseDownloadingURL = url.EndsWith("/") ? url : url + "/";
        }

        public AssetBundleLoadManifestOperation Initialize()
        {
            if (BaseDownloadingURL == null)
                SetSourceAssetBundleURL(BUNDLES_URL);
            var operation = new AssetBundleLoadManifestOperation(this);
            _inProgressOperations.Add(operation);
            return operation;
        }

        public AssetBundleLoadOperation DownloadAssetBundle(string assetBundleName)
        {
            return StartDownload(RemapVariantName(assetBundleName));
        }

        public AssetBundleLoadOperation LoadLevel(string assetBundleName, string levelName, bool isAdditive, bool isAsync)
        {
            AssetBundleDownloadOperation download = StartDownload(RemapVariantName(assetBundleName));
            var operation = new AssetBundleLoadLevelOperation(download, levelName, isAdditive);
            _inProgressOperations.Add(operation);
            return operation;
        }

        public void UnloadAssetBundle(string assetBundleName)
        {
            // The entry is dropped at once, with no reference count and no dependencies. The
            // sample counts references and unloads the bundle and its dependencies.
            _loadedAssetBundles.Remove(RemapVariantName(assetBundleName));
        }

        public List<string> GetLoadedAssetBundlesNames()
        {
            return new List<string>(_loadedAssetBundles.Keys);
        }

        // The variants on offer: the extensions of the bundle files in the folder ("level1.high" offers "high").
        public string[] GetAllVariantsFromAssetBundle()
        {
            string folder;
            if (!_isManifestLoaded || ResolveFolder(out folder) != null)
                return new string[0];
            return Directory.GetFiles(folder)
                .Select(f => Path.GetExtension(f).TrimStart('.'))
                .Where(v => v.Length > 0)
                .Distinct()
                .OrderBy(v => v, StringComparer.Ordinal)
                .ToArray();
        }

        private void Update()
        {
            for (int i = _inProgressOperations.Count - 1; i >= 0; i--)
            {
                if (!_inProgressOperations[i].Update())
                    _inProgressOperations.RemoveAt(i);
            }
        }

        private AssetBundleDownloadOperation StartDownload(string assetBundleName)
        {
            if (BaseDownloadingURL == null)
                SetSourceAssetBundleURL(BUNDLES_URL);
            _downloadingErrors.Remove(assetBundleName);
            // A new operation starts even when the bundle is already loaded, and no dependencies
            // are fetched. The sample reuses a loaded bundle and loads its dependencies first.
            var operation = new AssetBundleDownloadOperation(this, assetBundleName);
            _itemsProgress[assetBundleName] = 0f;
            _inProgressOperations.Add(operation);
            return operation;
        }

        // A variant is used when the base name has a file "<name>.<variant>" for an active variant.
        private string RemapVariantName(string assetBundleName)
        {
            string folder;
            if (ResolveFolder(out folder) != null)
                return assetBundleName;
            foreach (string variant in _activeVariants)
            {
                if (string.IsNullOrEmpty(variant))
                    continue;
                string withVariant = assetBundleName + "." + variant;
                if (File.Exists(Path.Combine(folder, withVariant)))
                    return withVariant;
            }
            return assetBundleName;
        }

        // Returns an error text, or null with the local folder the base URL points at.
        internal string ResolveFolder(out string folder)
        {
            folder = null;
            string url = BaseDownloadingURL ?? BUNDLES_URL;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                folder = url.Substring("file://".Length);
            else if (url.Contains("://"))
                return "Downloads are off in this build; the bundle URL must be a local folder (file://): " + url;
            else
                folder = url;
            if (!Directory.Exists(folder))
                return "Bundle folder not found: " + folder;
            return null;
        }

        internal void CompleteManifest(string error)
        {
            _isManifestLoaded = error == null;
            if (error != null)
                _downloadingErrors[ManifestName] = error;
        }

        internal void CompleteDownload(string assetBundleName, string filePath, string error)
        {
            _itemsProgress.Remove(assetBundleName);
            if (error != null)
            {
                _downloadingErrors[assetBundleName] = error;
                return;
            }
            if (!_loadedAssetBundles.ContainsKey(assetBundleName))
            {
                // The bundle object is empty and the file is never read, so nothing can be loaded
                // from it.
                var bundle = new AssetBundle();
                bundle.name = assetBundleName;
                _loadedAssetBundles[assetBundleName] = new LoadedAssetBundle(bundle, filePath);
            }
            if (downloadFinished != null)
                downloadFinished(assetBundleName);
        }
    }

    // An operation is an IEnumerator for coroutines: it runs while not done. The manager's Update advances it,
    // so the work happens on the frame after it was started.
    public abstract class AssetBundleLoadOperation : System.Collections.IEnumerator
    {
        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset() { }

        // Returns true while the operation still runs.
        public abstract bool Update();
        public abstract bool IsDone();
        public abstract bool HaveError();
        public abstract string GetBundleName();
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        private readonly AssetBundleManager _manager;
        private bool _done;
        private string _error;

        internal AssetBundleLoadManifestOperation(AssetBundleManager manager)
        {
            _manager = manager;
        }

        public override bool Update()
        {
            if (_done)
                return false;
            string folder;
            // This only checks that the folder exists; no manifest is read, so no bundle
            // dependencies are ever known.
            _error = _manager.ResolveFolder(out folder);
            _done = true;
            _manager.CompleteManifest(_error);
            return false;
        }

        public override bool IsDone() { return _done; }
        public override bool HaveError() { return _error != null; }
        public override string GetBundleName() { return AssetBundleManager.ManifestName; }
    }

    public class AssetBundleDownloadOperation : AssetBundleLoadOperation
    {
        private readonly AssetBundleManager _manager;
        private bool _done;

        public readonly string assetBundleName;
        public float downloadProgress;
        public string error;

        internal AssetBundleDownloadOperation(AssetBundleManager manager, string assetBundleName)
        {
            _manager = manager;
            this.assetBundleName = assetBundleName;
        }

        public override bool Update()
        {
            if (_done)
                return false;
            string folder;
            string filePath = null;
            error = _manager.ResolveFolder(out folder);
            if (error == null)
            {
                filePath = Path.Combine(folder, assetBundleName);
                if (!File.Exists(filePath))
                    error = "Asset bundle not found: " + filePath;
            }
            if (error == null)
                downloadProgress = 1f;
            _done = true;
            _manager.CompleteDownload(assetBundleName, filePath, error);
            return false;
        }

        public override bool IsDone() { return _done; }
        public override bool HaveError() { return error != null; }
        public override string GetBundleName() { return assetBundleName; }
    }

    // Loads the scene once its bundle is there; the scene itself comes from the engine's scene table
    // (the stand-in loads it at once, so the async flag changes nothing).
    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        private readonly AssetBundleDownloadOperation _download;
        private readonly string _levelName;
        private readonly bool _isAdditive;
        private bool _done;

        internal AssetBundleLoadLevelOperation(AssetBundleDownloadOperation download, string levelName, bool isAdditive)
        {
            _download = download;
            _levelName = levelName;
            _isAdditive = isAdditive;
        }

        public override bool Update()
        {
            if (_done)
                return false;
            _download.Update();
            _done = true;
            if (_download.HaveError())
                return false;
            if (_isAdditive)
                Application.LoadLevelAdditive(_levelName);
            else
                Application.LoadLevel(_levelName);
            return false;
        }

        public override bool IsDone() { return _done; }
        public override bool HaveError() { return _download.HaveError(); }
        public override string GetBundleName() { return _download.assetBundleName; }
    }
}
