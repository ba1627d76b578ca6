/*
 * Runs asset bundle work as coroutines. Each public entry point records the requested bundle (and
 * scene) name, makes sure the manifest has been loaded from the manager's bundle URL, and then
 * asks the asset bundle manager for a download or a level load, waiting on the returned operation.
 * The bundle and scene names live in static fields shared by every instance, so the name a
 * coroutine reads later is whichever request set it most recently.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using AssetBundles;

public class LoadAssets : MonoBehaviour
{

    private string variantSceneAssetBundle = "high";

    private string localPatchToBandle = "c:/AssetBundles/";

    private string loadingProgress;
    private string[] activeVariants;

    private List<string> assetBundleNames;

    private bool isURLdownload = true;
    private bool isManifestLoaded;

    private List<string> localBundles = new List<string>()
    {
        "atlases"
    };

    /// <summary>
    /// Installs a one-slot variants array on the manager. The same array is assigned again before
    /// each download and each level load.
    /// </summary>
    void Awake()
    {
        activeVariants = new string[1];
        AssetBundleManager.Instance.ActiveVariants = activeVariants;
    }

    void InitializeSourceURL()
    {
        AssetBundleManager.Instance.SetSourceAssetBundleURL(AssetBundleManager.Instance.BUNDLES_URL);
    }

    protected string OverrideDownloadingURLForLocalBundles(string baseAssetBundleName)
    {

        return null;
    }

    /// <summary>
    /// If Initialize returns null there is nothing to wait for, and the coroutine ends at once.
    /// </summary>
    protected IEnumerator InitializeFromWeb()
    {
        InitializeSourceURL();

        AssetBundleLoadManifestOperation request = AssetBundleManager.Instance.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
    }

    #region DOWNLOAD_SCENE
    public void DownloadAssetBundle(string assetBundleName)
    {
        Debug.Log("LoadAssets::DownloadAssetBundle "+ assetBundleName);


        _assetBundleName = assetBundleName;
        StartCoroutine(BeginDownloadAssetBundle(assetBundleName));
    }

    public void LoadAssetBundle(string assetBundleName)
    {
        _assetBundleName = assetBundleName;
        StartCoroutine(BeginDownloadAssetBundle(assetBundleName));
    }

    protected IEnumerator BeginDownloadAssetBundle(string assetBundleName)
    {
        _assetBundleName = assetBundleName;

        if (!AssetBundleManager.Instance.isManifestLoaded)
            yield return StartCoroutine(InitializeFromWeb());

        // Checks the manifest flag again after initialising. If it is still not loaded, the
        // download is abandoned without raising anything.
        if (!AssetBundleManager.Instance.isManifestLoaded)
            yield break;

        AssetBundleManager.Instance.ActiveVariants = activeVariants;

        yield return StartCoroutine(InitializeAssetBundle());
    }

    protected IEnumerator InitializeAssetBundle()
    {

        // Reads the static bundle name, not a parameter, so a request made during the manifest
        // wait changes which bundle is downloaded here.
        AssetBundleLoadOperation request = AssetBundleManager.Instance.DownloadAssetBundle(_assetBundleName);

        if (request == null)
            yield break;
        yield return StartCoroutine(request);
    }

    #endregion 

    #region LOAD_SCENE
    public void LoadLevelFromAssetBundle(string sceneName, string assetBundleName, bool isAsync, bool isAdditive)
    {
        _sceneName = sceneName;
        _assetBundleName = assetBundleName;

        StartCoroutine(BeginLoadLevelFromAssetBundle(sceneName, assetBundleName, isAsync, isAdditive));
    }

    protected IEnumerator BeginLoadLevelFromAssetBundle(string sceneName, string assetBundleName, bool isAsync, bool isAdditive)
    {
        _sceneName = sceneName;
        _assetBundleName = assetBundleName;

        if (!AssetBundleManager.Instance.isManifestLoaded)
            yield return StartCoroutine(InitializeFromWeb());

        AssetBundleManager.Instance.ActiveVariants = activeVariants;
        yield return StartCoroutine(InitializeLevel(_sceneName, isAdditive, isAsync));
    }

    static string _assetBundleName = "additional01";

    static string _sceneName = "2_3_QuietLawn";

    protected IEnumerator InitializeLevel(string levelName, bool isAdditive, bool isAsync)
    {
        // levelName comes from the parameter, but the bundle name comes from the shared static
        // field.
        AssetBundleLoadOperation request = AssetBundleManager.Instance.LoadLevel(_assetBundleName, levelName, isAdditive, isAsync);

        if (request == null)
            yield break;
        yield return StartCoroutine(request);
    }

    #endregion
}
