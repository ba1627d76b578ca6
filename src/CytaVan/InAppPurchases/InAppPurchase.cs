/*
 * Plain data record for one store product, holding its id, category, type, market, display and
 * price fields, and the callback run after a successful buy.
 */
using System;
using UnityEngine;

namespace CytaVan.InAppPurchases {
	public class InAppPurchase {
		public string ProductID;
		public string Description;
		public InAppCategory Category;
		
		/// <summary>
		/// -1 is the default when no amount is set; GetGoldForInApp also returns -1 for unknown
		/// ids.
		/// </summary>
		public int GoldValue = -1;
		public int GemsValue = -1;
		
		public string Price;
		public string FormattedPrice;
		public string CurrencyCode;
		public string CurrencySymbol;
		public string StoreSpriteName;

		public InAppType InAppType;
		public InAppMarket InAppMarket;
		
		public bool IsBestSeller;

		public int Sale;

		public string TitleLocalizationKey;
		
		public Action<int> OnSuccessBuy;
		/// <summary>
		/// Sets only these six fields; prices, amounts and display fields keep their defaults until
		/// they are assigned.
		/// </summary>
		public InAppPurchase(string productID, InAppType inAppType, InAppCategory category, InAppMarket inAppMarket, Action<int> onSuccessBuy, string titleLocalizationKey = "") {
			ProductID = productID;
			InAppType = inAppType;
			Category = category;
			InAppMarket = inAppMarket;
			TitleLocalizationKey = titleLocalizationKey;
			OnSuccessBuy = onSuccessBuy;
		}

		public enum InAppCategory {
			Crystals,
			Suits,
			Transforms,
			Bikes,
			Chapters
		}
	}
}
