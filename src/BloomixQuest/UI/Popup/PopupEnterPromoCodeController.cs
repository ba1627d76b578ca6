/*
 * Controller for the promo code popup; it adds nothing to the base UIController behavior.
 */
using CytaVan.UI;
using CytaVan.Core;
using System.Security.Cryptography;
using UnityEngine;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Popup
{
	public class PopupEnterPromoCodeController : UIController<PopupEnterPromoCodeView>
	{
		public PopupEnterPromoCodeController()
		{
		}
	}
}
