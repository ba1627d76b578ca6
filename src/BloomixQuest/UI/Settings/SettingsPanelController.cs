/*
 * Controller for the settings panel, which it hides on start; its other overrides only call the
 * base versions.
 */
using CytaVan.UI;
using CytaVan.Core;

namespace BloomixQuest.UI.Settings
{
    public class SettingsPanelController : UIController<SettingsPanelView>
    {
        public SettingsPanelController()
        {
        }

        protected override void _OnEnable()
        {
            base._OnEnable();
        }

        protected override void OnStart()
        {
            // The panel starts hidden until something activates it.
            gameObject.SetActive(false);
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
        }
    }
}
