/*
 * Controller for the level unlock popup; it only hides the popup on start, and the view handles
 * the purchase flow.
 */
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.App;
using CytaVan.Core;
using BloomixQuest.InAppPurchases;
using BloomixQuest.Domain.Shops;
using BloomixQuest.Domain.Game;
using BloomixQuest.Domain.App;

namespace BloomixQuest.UI.Popup
{
	public class PopupUnlockLevelController : UIController<PopupUnlockLevelView>
	{
		public PopupUnlockLevelController()
		{
		}

		protected override void OnStart()
		{
			base.OnStart();
			gameObject.SetActive(false);
		}
	}
}
