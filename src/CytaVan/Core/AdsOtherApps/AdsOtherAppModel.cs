/*
 * Serializable record describing one other app, holding its identifier, link, image, title and
 * description as strings.
 */
using UnityEngine;

namespace CytaVan.Core.AdsOtherApps
{
    [System.Serializable]
    public class AdsOtherAppModel
    {
        public string app_id;
        public string url;
        public string image;
        public string title;
        public string description;
    }
}
