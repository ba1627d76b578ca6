/*
 * Builds the crystal pack list for the shop tab from a fixed list of eight store product ids and
 * ignores the model it is given. Each id becomes an InAppItem with a title key from
 * titlesForInapp, the crystal amount reported by BloomixQuestPurchaseContext, and the id itself.
 * The finished list is passed to the base tab controller.
 */
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Domain.Observer;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Shops;
using UnityEngine;
using BloomixQuest.InAppPurchases;

namespace BloomixQuest.UI.Shops {
    public class CrystalsTabController : ShopTabController {
        /// <summary>
        /// Maps each product id to its title key; the Android-suffixed id uses the same key as the
        /// plain 4500 id, so both show the same title.
        /// </summary>
        Dictionary<string, string> titlesForInapp = new Dictionary<string, string>() {
                    { "com.cytavan.draretec.500crystals", "com.cytavan.draretec.500crystals" },
                    { "com.cytavan.draretec.1500crystals", "com.cytavan.draretec.1500crystals" },
                    { "com.cytavan.draretec.2500crystals", "com.cytavan.draretec.2500crystals" },
                    { "com.cytavan.draretec.4500crystals", "com.cytavan.draretec.4500crystals" },
                    { "com.cytavan.draretec.4500crystals.android", "com.cytavan.draretec.4500crystals" },
                    { "com.cytavan.draretec.10000crystals", "com.cytavan.draretec.10000crystals" },
                    { "com.cytavan.draretec.30000crystals", "com.cytavan.draretec.30000crystals" },
                    { "com.cytavan.draretec.50000crystals", "com.cytavan.draretec.50000crystals" },
                    { "com.cytavan.draretec.100000crystals", "com.cytavan.draretec.100000crystals" },
        };

        List<InAppItem> _inappItems = new List<InAppItem> ();
        private int _currentTabId = -1;

        protected override void _OnEnable () {
            base._OnEnable ();
        }

        /// <summary>
        /// The previous list is cleared first, so repeated calls do not stack duplicate entries.
        /// </summary>
        public override void ApplyModel (object model) {
            _inappItems.Clear ();

            int i = 0;
            bool bought = false;

            // Only the Android-suffixed form of the 4500 pack is in this list, so its id is the
            // one priced and passed to the items.
            List<string> productsList = new List<string> ()
                { "com.cytavan.draretec.500crystals",
                "com.cytavan.draretec.1500crystals",
                "com.cytavan.draretec.2500crystals",
                "com.cytavan.draretec.4500crystals.android",
                "com.cytavan.draretec.10000crystals",
                "com.cytavan.draretec.30000crystals",
                "com.cytavan.draretec.50000crystals",
                "com.cytavan.draretec.100000crystals" };

            for (int j = 0; j < productsList.Count; j++) {
                string pr = productsList [j];
                // Every item gets the same position value i (0) and bought flag (false).
                _inappItems.Add (new InAppItem (GetTitleForInapp(pr),
                                                DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetGoldForInApp (pr).ToString(),
                                                pr,
                                                i,
                                                bought
                                                ));
            }

            base.ApplyModel (_inappItems);
        }

        /// <summary>
        /// An id missing from the dictionary falls back to "errorKey: " followed by the id, which
        /// then becomes the item's title.
        /// </summary>
        private string GetTitleForInapp(string inApp)
        {
            if (titlesForInapp.ContainsKey(inApp)) {
                return titlesForInapp[inApp];
            } else {
                return "errorKey: " + inApp;
            }
        }
    }
}
