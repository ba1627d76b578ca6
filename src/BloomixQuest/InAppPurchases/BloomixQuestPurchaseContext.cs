/*
 * Game-specific purchase context that gives the shared base class the full in-app catalogue and
 * looks up gold amounts among the crystal products only, returning -1 when no id matches.
 */
using System.Collections.Generic;

using CytaVan.Core;
using CytaVan.InAppPurchases;

namespace BloomixQuest.InAppPurchases {
	[AppSingleton]
	public class BloomixQuestPurchaseContext : PurchaseContext<BloomixQuestPurchaseContext> {

		protected override List<InAppPurchase> GetInApps() {
			return InApps.ALL_INAPPS;
		}

		public int GetGoldForInApp(string productId) {
			List<InAppPurchase> list = InApps.CRYSTALS_INAPPS;
			for (int i = 0; i < list.Count; i++) {
				if (list[i].ProductID == productId) {
					return list[i].GoldValue;
				}
			}
			return -1;
		}
	}
}
