/*
 * Language list item: a click sets its locale. Its chosen marker shows whether the current locale
 * equals this item's key, refreshed on enable and on every language change while enabled.
 */
using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;

namespace BloomixQuest.UI.Settings
{
    public class LanguageItemView : UIView
    {
		[SerializeField]
		private GameObject chosenMarker;

		[SerializeField]
		private string localeKey = string.Empty;

        private void OnEnable()
        {
			// The marker is hidden first and shown again only on an exact match of the locale
			// strings.
			this.chosenMarker.SetActive(false);
            
			if (Localization.Instance.Locale == localeKey)
			{
				this.chosenMarker.SetActive(true);
			}
            
			// Subscribed only while enabled; changes made while disabled are caught by the check
			// above on the next enable.
			Localization.Instance.languageChangedAction += LanguageChanged;
            
        }

		private void OnDisable()
		{
			Localization.Instance.languageChangedAction -= LanguageChanged;
		}

		private void LanguageChanged()
		{
			this.chosenMarker.SetActive(false);
            
			if (Localization.Instance.Locale == localeKey)
			{
				this.chosenMarker.SetActive(true);
			}
		}
        
        private void OnItemClick()
        {
			Localization.Instance.SetLanguage(this.localeKey);
        }
    }
}
