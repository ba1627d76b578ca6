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
        /// Both platforms open the Android link.
        /// </summary>
        private void OnItemClick()
        {
            Application.OpenURL(_applicationAndroidUrl);
        }
    }
}
