/*
 * Base for the app-wide purchase singleton that routes store calls to a purchase strategy and
 * applies completed purchases. On creation it attaches the Google Market strategy, listens for its
 * success event and initializes it. Purchases, restores, price and country queries are forwarded
 * to that strategy, while a success event is matched against the catalogue in InApps and runs the
 * entry's grant callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using CytaVan.Utils;
using UnityEngine;

namespace CytaVan.InAppPurchases
{
    [AppSingleton]
    public abstract class PurchaseContext<T> : DonDestroyMonoSingleton<T>, IPurchaseContext where T : PurchaseContext<T>
    {
        protected PurchaseService _strategy;

        public System.Action<string> onSuccessPurchaseProduct;

        public GameObject GameObject
        {
            get { return this.gameObject; }
        }

        protected override void OnCreate()
        {
            _strategy = PurchaseService.Create<GoogleMarketStrategy_ANP>(this);
            // The handler is attached before Initialize, so success events raised while the
            // strategy starts up are not missed.
            _strategy.OnUpdateSuccessPurchase += UpdateSuccessPurchase;
            _strategy.Initialize();
        }

        protected abstract List<InAppPurchase> GetInApps();

        public List<string> GetProductsIds(InAppMarket market)
        {
            // Collects the ProductID of every entry in InApps.ALL_INAPPS, in that list's order.
            return BloomixQuest.InAppPurchases.InApps.ALL_INAPPS.Select(obj => obj.ProductID).ToList();
        }

        public void PurchaseProduct(string productId, System.Action OnSuccess = null, System.Action OnFail = null, System.Action OnCancel = null)
        {
            // Starts player sign-in when needed but does not wait for it; the purchase request is
            // sent straight after either way.
            if ( ! DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated() )
            {
                DonDestroyMonoSingleton<GameServiceContext>.Instance.AuthenticateLocalPlayer();
            }
            _strategy.PurchaseProduct(productId, OnSuccess, OnFail, OnCancel);

        }

        public void RestorePurchases()
        {
            _strategy.RestorePurchases();
        }

        /// <summary>
        /// Caches the strategy's price under the product ID and prefers the cached value over
        /// localization. E.g. if the strategy returns empty but an earlier call stored a price,
        /// that stored price is returned. A value still containing the product-ID prefix counts as
        /// no price, so it is dropped and the localized text is used.
        /// </summary>
        public string GetFormattedPrice(string productID)
        {
            string price = Localization.Instance.GetValueByKey(productID);
            string lastPriceSetting = _strategy.GetFormattedPrice(productID);

            if (!string.IsNullOrEmpty(lastPriceSetting))
            {
                PlayerPrefs.SetString(productID, lastPriceSetting);
            }

            if (!PlayerPrefsSystem.HasKey(productID))
            {
                price = Localization.Instance.GetValueByKey(productID);
            }
            else
            {
                price = PlayerPrefs.GetString(productID);
            }

            if (price.Contains("com.cytavan"))
            {
                PlayerPrefs.DeleteKey(productID);
                price = Localization.Instance.GetValueByKey(productID);
            }

            return price;
        }

        public string GetCountryCode()
        {
            return _strategy.countryCode;
        }

        public bool IsPurchasing()
        {
            return _strategy.isPurchasing;
        }

        /// <summary>
        /// Unknown product IDs, including the subscription constants, match nothing, so no grant
        /// runs and no event fires.
        /// </summary>
        void UpdateSuccessPurchase(string productId, int validThru)
        {
            var inApp = BloomixQuest.InAppPurchases.InApps.ALL_INAPPS.Find(obj => obj.ProductID == productId);
            if (inApp != null)
            {
                inApp.OnSuccessBuy(validThru);

                if (onSuccessPurchaseProduct != null)
                {
                    onSuccessPurchaseProduct.Invoke(productId);
                }
            }
        }
    }
}
