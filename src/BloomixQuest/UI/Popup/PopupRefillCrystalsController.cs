/*
 * Controller for the crystal refill popup; it hides its object on start, and the view drives the
 * rest.
 */
using UnityEngine;
using BloomixQuest.Domain.Shops;
using CytaVan.UI;
using Facebook.Unity;
using BloomixQuest.Domain.App;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.UI.Game;

namespace BloomixQuest.UI.Popup
{
    public class PopupRefillCrystalsController : UIController<PopupRefillCrystalsView>
    {
        public PopupRefillCrystalsController()
        {
        }

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The popup stays hidden until something activates it.
            gameObject.SetActive(false);
        }

        protected override void _OnEnable()
        {
            base._OnEnable();
        }
    }
}
