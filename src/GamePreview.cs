/*
 * Tile for another app in a list of apps. Initialize fills in its picture, title and link. A tap
 * logs an analytics event, then opens the link only if the internet check succeeds, and otherwise
 * shows a localized connection-error alert.
 */
#region

using CytaVan;
using CytaVan.Core;
using CytaVan.Utils;
using UnityEngine;
#endregion

public class GamePreview : MonoBehaviour
{
    [SerializeField] private UITexture uiTexture;
    [SerializeField] private UILabel uiLabel;
    [SerializeField] private string applicationUrl = string.Empty;
    [SerializeField] private string applicationId = string.Empty;

    public void Initialize(Texture tex, string url, string title, string appId)
    { 
        uiTexture.mainTexture = tex;
        uiLabel.text = title;
        applicationUrl = url;
        applicationId = title;
    }

    public void OnBtnGameClick()
    {
        GoogleAnalyticsV4.LogEventV4("MOREAPPS", "tap_moreapps", applicationId, 0);
        // Opening is deferred to the success callback, so nothing opens while offline.
        NetworkService.CheckInternetConnection(delegate
        {
            Application.OpenURL(applicationUrl);
        }, delegate(string errorMsg)
        {
            SocialManager.ShowAlert(Localization.Instance.GetValueByKey("alert_internet_error_title"),
            Localization.Instance.GetValueByKey("alert_internet_error_body"));
        });
    }

    private static System.Action<string> sn;
}
