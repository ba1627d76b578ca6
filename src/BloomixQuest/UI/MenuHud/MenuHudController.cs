/*
 * Drives the menu HUD view: on creation it checks which scene controller is present and hides the
 * HUD in the main scene. Callers then show it with a localized title or hide it again.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Scene;

namespace BloomixQuest.UI.MenuHud
{
	public class MenuHudController : UIController<MenuHudView>
	{
        public MenuHudController()
        {
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // GetType returns the concrete class of whichever BloomixQuestSceneController-derived
            // object is found, so only an exact MainSceneController hides the HUD, not a subclass
            // of it.
            var currentSceneType =  FindObjectOfType<BloomixQuestSceneController>().GetType();
            if (currentSceneType == typeof(MainSceneController))
            {
                HideMenuHUD();
            }
        }

        protected override void _OnEnable()
        {
            base._OnEnable();
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
        }

        public void SetupMenuHUD(string headerKey = "")
        {
            View.EnableContainer(true);
            View.SetTitle(headerKey);
        }

		public void HideMenuHUD()
		{
			View.EnableContainer(false);
		}
	}
}
