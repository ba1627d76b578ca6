/*
 * Each time the object is enabled, only the share button is visible; clicking it calls FeedShare
 * on the persistent controller singleton.
 */
using UnityEngine;
using BloomixQuest.App;
using CytaVan.Core.Facebook;
using CytaVan.Core;

namespace BloomixQuest.UI.Game
{
    public class ShareButtons : MonoBehaviour
    {
        [SerializeField]
        private tk2dButton _shareButton;

        [SerializeField]
        private tk2dButton _replayKitButton;

        /// <summary>
        /// This runs on every enable, so the replay-kit button is hidden again even if something
        /// else showed it.
        /// </summary>
        void OnEnable()
        {
            _replayKitButton.gameObject.SetActive(false);
            _shareButton.gameObject.SetActive(true);
            
        }

        void OnBtnShareClick()
        {
            DonDestroyMonoSingleton<FacebookController>.Instance.FeedShare();
        }

        void OnBtnReplayClick()
        {
           
        }
    }
}
