/*
 * List item that opens a store link chosen by the running platform.
 */
using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;

namespace BloomixQuest.UI.Settings
{
    public class AppItemView : UIView
    {
        [SerializeField]
        private string _applicationiOSUrl = string.Empty;

        [SerializeField]
        private string _applicationAndroidUrl = string.Empty;

        /// <summary>
        /// Each platform opens its own link.
        /// </summary>
        private void OnItemClick()
        {
            // Any platform other than iPhone, the editor included, gets the Android link.
            Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? _applicationiOSUrl : _applicationAndroidUrl);
        }
    }
}
