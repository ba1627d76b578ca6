/*
 * Asks an AdsOtherApps instance for a list of other apps and logs whether it loaded or failed.
 * Pressing Space then loads each app's image onto a child renderer. Handlers are attached before
 * LaunchAdsOtherApps and removed in OnDisable.
 */
using CytaVan.Core.AdsOtherApps;
using UnityEngine;

public class DemoAdsOtherApps : MonoBehaviour
{
    [SerializeField]
    private AdsOtherApps adsOtherApps;

    Transform[] children;

    void Start()
    {
        children = GetComponentsInChildren<Transform>();

        if (adsOtherApps)
        {
            adsOtherApps.OnSuccess += OnAppsListLoaded;
            adsOtherApps.OnFail += OnAppsListFailed;
            adsOtherApps.LaunchAdsOtherApps();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Index 0 from GetComponentsInChildren is this object's own Transform, so app i-1 goes
            // to child i. For example, 3 apps and 5 transforms give childSize 4, which fills
            // children 1 to 3.
            for (int i = 1, childSize = Mathf.Min(adsOtherApps.AppsList.Count + 1, children.Length); i < childSize; i++)
            {
                // tr is declared inside the loop body, so each callback keeps its own child
                // instead of the shared i.
                Transform tr = children[i];
                StartCoroutine(adsOtherApps.LoadImageInUnity(adsOtherApps.AppsList[i - 1], (tex, appsModel) => {
                    tr.GetComponent<Renderer>().material.mainTexture = tex;
                }));
            }
        }
    }

    void OnDisable()
    {
        if (adsOtherApps)
        {
            adsOtherApps.OnSuccess -= OnAppsListLoaded;
            adsOtherApps.OnFail -= OnAppsListFailed;
        }
    }

    void OnAppsListLoaded(AdsOtherAppModel[] appsList)
    {
        Debug.Log("OnAppsListLoaded, size = "+ appsList.Length);
    }

    void OnAppsListFailed(string msg)
    {
        Debug.Log("OnAppsListFailed, error: " + msg);
    }

}
