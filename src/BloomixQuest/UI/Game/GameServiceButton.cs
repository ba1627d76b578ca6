/*
 * Sets up a service button when it starts: the icon sprite gets its name from SpriteNamesHelper,
 * _gameCenterText is hidden and _playServiceText is shown.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.App;
using CytaVan.Core.Facebook;
using BloomixQuest.UI.Utils;


namespace BloomixQuest.UI.Game
{
    public class GameServiceButton : MonoBehaviour
    {

        [SerializeField]
        private tk2dBaseSprite _gameCenterIcon;

        [SerializeField]
        private TextMesh _gameCenterText;

        [SerializeField]
        private TextMesh _playServiceText;

        void Start()
        {
            _gameCenterIcon.SetSprite(SpriteNamesHelper.GetGameCenterIcon());
            
            // Both labels are optional and a missing one is skipped, but _gameCenterIcon has no
            // such check, so it must be assigned.
            if (_gameCenterText != null)
            {
                _gameCenterText.gameObject.SetActive(false);
            }

            if (_playServiceText != null)
            {
                _playServiceText.gameObject.SetActive(true);
            }
        }
    }
}
