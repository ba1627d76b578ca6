/*
 * Google Play billing service built on an Android plugin's purchase manager. Initialize registers
 * product ids and plugin event handlers, then connects; a successful billing setup requests
 * product details, and that result restores owned items and marks the price list as received.
 * Purchases flow through OnProductPurchased: consumables are consumed first and credited in
 * OnProductConsumed, while other types are credited at once, and each credit calls
 * UpdateSuccessPurchase and logs analytics. The purchasing, request-in-progress and restoring
 * flags are shared across these callbacks and reset in their handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Plugins;
using CytaVan.Utils;

namespace CytaVan.InAppPurchases {
	public class GoogleMarketStrategy_ANP : PurchaseService {
		/// <summary>
		/// Static, so it is shared by every instance; set by a successful billing setup or product
		/// retrieval, and checked before any product-details request.
		/// </summary>
		private static bool _isInitialized = false;
		
		private bool _isPurchasing;
		private Action _OnSuccess;

		private bool _isRestoringPurchase;
		private bool _isValidating;
		/// <summary>
		/// Blocks a second product-details request until the success or failure handler of the
		/// first one clears it.
		/// </summary>
		private bool _isRequestProductInProgress;
		/// <summary>
		/// Starts true, so prices are read from the plugin inventory until a failed query clears
		/// it; a later successful query sets it again.
		/// </summary>
		private bool _isProductListRecieved = true;
		
		public override bool isPurchasing {
			get {
				return _isPurchasing;
			}
			// Setting false drops the stored callback, so UpdateSuccessPurchase reaches it only
			// while this flag is still true.
			protected set {
				_isPurchasing = value;
				if (!_isPurchasing) {
					_OnSuccess = null;
				}
			}
		}
		
		public override void Initialize() {
			var ids = _context.GetProductsIds(InAppMarket.GoogleMarket);
			foreach (var id in ids) {
				AndroidInAppPurchaseManager.Client.AddProduct(id);
			}
			// Handlers are added on every call, so calling Initialize twice would deliver each
			// plugin event twice.
			AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
			AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
			AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingSetupFinished;
			AndroidInAppPurchaseManager.Client.Connect("YOUR_GOOGLE_PLAY_LICENSE_KEY");
			_isRestoringPurchase = false;

			WWWUtils.Instance.InitializeCountryCode(() => {
				countryCode = WWWUtils.Instance.CountryCode;
			});
		}
		
		public override void PurchaseProduct(string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null) {
			isPurchasing = true;
			_OnSuccess = OnSuccess;
			// The result arrives later through OnProductPurchased; OnFail and OnCancel are not
			// stored.
			AndroidInAppPurchaseManager.Client.Purchase(productId);
		}

		public override void RestorePurchases() {
			_isRestoringPurchase = true;
			// The handler removes itself when it fires; if a request is already running or billing
			// is not set up, RequestProductData returns without asking the store.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
			RequestProductData();
		}
		
		/// <summary>
		/// Returns the localized price from the plugin inventory, or the product id itself when
		/// details are missing or the list was not received, and in that last case also starts a
		/// new details request.
		/// </summary>
		public override string GetFormattedPrice(string productID) {
			if (_isProductListRecieved) {
				var info = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(productID);
				if (info != null) {
					return info.LocalizedPrice;
				}
			} else {
				RequestProductData();
			}

			return productID;
		}

		public override void UpdateSuccessPurchase(string productId, int validThru = -1) {
			RaiseUpdateSuccessPurchase(productId, validThru);
			if (_OnSuccess != null) {
				_OnSuccess();
			}
		}

		/// <summary>
		/// Lets only one request run at a time and none before billing setup; the query success or
		/// failure handler clears the in-progress flag.
		/// </summary>
		private void RequestProductData() {
			if (_isRequestProductInProgress || !_isInitialized) {
				return;
			}

			_isRequestProductInProgress = true;
			Debug.Log("GoogleMarketStrategy_ANP::RequestProductData ");
			
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
		}
		
		private void OnProductPurchased(BillingResult result) {
			if (result.isSuccess) {
				OnPurchaseSucceededEvent(result.purchase);
			} else {
				Debug.LogError("GoogleMarketStrategy_ANP::OnProductPurchased Failed " + result.response + " " + result.message);
				OnPurchaseFailedEvent(result.message);
			}
		}

		private void OnPurchaseSucceededEvent(GooglePurchaseTemplate purchase) {
			Debug.Log("GoogleMarketStrategy_ANP::OnPurchaseSucceededEvent  " + purchase);

			// A SKU missing from the game catalogue is neither consumed nor credited; the purchase
			// state is simply ended.
			var info = BloomixQuest.InAppPurchases.InApps.ALL_INAPPS.Find(obj => obj.ProductID == purchase.SKU);
			if (info != null) {
				// Price stays 0 and the currency code empty when product details are unavailable.
				float price = 0.0f;
				GoogleProductTemplate tpl = null;
				if (_isProductListRecieved && AndroidInAppPurchaseManager.Client.Inventory != null) {
					tpl = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
					if (tpl != null) {
						price = tpl.Price;
					}
				}

				// Consumables are credited only after the store confirms consumption in
				// OnProductConsumed; other types are credited right away.
				if (info.InAppType == InAppType.Consumable) {
					AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
				} else {
					UpdateSuccessPurchase(purchase.SKU);
					
					AnalyticsManager.LogInApp(purchase.OrderId, purchase.PackageName, purchase.SKU, price, 1, "BuyServerSuccess", (tpl != null) ? tpl.PriceCurrencyCode : string.Empty);
					AnalyticsManager.Instance.TrackPurchase("Purchase", purchase.SKU, "success");
				}
			}

			isPurchasing = false;
		}

		private void OnPurchaseFailedEvent(string error) {
			Debug.Log("GoogleMarketStrategy_ANP::OnPurchaseFailedEvent  " + error);
			isPurchasing = false;
		}

		private void OnProductConsumed(BillingResult result) {
			if (result.IsSuccess) {
				OnConsumePurchaseSucceededEvent(result.Purchase);
			} else {
				Debug.LogError("GoogleMarketStrategy_ANP::OnProductConsumed  Failed " + result.Response + " " + result.Message);
				OnConsumePurchaseFailedEvent(result.Message);
			}
		}

		
		private void OnConsumePurchaseSucceededEvent(GooglePurchaseTemplate purchase) {
			Debug.Log("GoogleMarketStrategy_ANP::OnConsumePurchaseSucceededEvent  " + purchase);
			float price = 0.0f;
			GoogleProductTemplate tpl = null;
			if (_isProductListRecieved && AndroidInAppPurchaseManager.Client.Inventory != null) {
				tpl = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
				if (tpl != null) {
					price = tpl.Price;
				}
			}

			UpdateSuccessPurchase(purchase.SKU);
			
			AnalyticsManager.LogInApp(purchase.OrderId, purchase.PackageName, purchase.SKU, price, 1, "BuyServerSuccess", (tpl != null) ? tpl.PriceCurrencyCode : string.Empty);
			AnalyticsManager.Instance.TrackPurchase("Purchase", purchase.SKU, "success");

			isPurchasing = false;
		}
		
		private void OnConsumePurchaseFailedEvent(string error) {
			Debug.LogError("GoogleMarketStrategy_ANP::OnConsumePurchaseFailedEvent  " + error);
			isPurchasing = false;
		}
		
		
		
		/// <summary>
		/// Unsubscribes first so each subscription handles exactly one retrieval result.
		/// </summary>
		private void OnRetriveProductsFinised(BillingResult result) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
			if (result.IsSuccess) {
				_isInitialized = true;
				OnQueryInventorySucceededEvent(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
			} else {
				Debug.LogError("GoogleMarketStrategy_ANP::OnRetriveProductsFinised  Failed " + result.Response + " " + result.Message);
				OnQueryInventoryFailedEvent(result.Message);
			}
		}

		private void OnBillingSetupFinished(BillingResult result) {
			if (result.IsSuccess) {
				_isInitialized = true;
				Debug.Log("GoogleMarketStrategy_ANP::OnBillingSetupFinished ");
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
				// Setup success immediately requests product details, which also replays owned
				// purchases through the inventory handler.
				RequestProductData();
			} else {
				Debug.LogError("GoogleMarketStrategy_ANP::OnBillingSetupFinished  Failed " + result.Response + " " + result.Message);
			}
		}
		
		private void OnQueryInventorySucceededEvent(List<GooglePurchaseTemplate> purchases) {
			_isProductListRecieved = true;
			Debug.Log("GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent  " + string.Format("total purchases: {0}", purchases.Count));
			
			var restored = 0;
			var isConsumed = false;
			// Only items in the Purchased state that are known to the catalogue are handled.
			foreach (var purchase in purchases) {
				if (purchase.State == GooglePurchaseState.Purchased) {
					var info = BloomixQuest.InAppPurchases.InApps.ALL_INAPPS.Find(obj => obj.ProductID == purchase.SKU);
					if (info != null) {
						var log = string.Format("SKU {0} orderId: {1} state: {2} token: {3} time: {4} packageName: {5} signature: {6}", purchase.SKU, purchase.OrderId, purchase.State, purchase.Token, purchase.Time, purchase.PackageName, purchase.Signature);
						if (info.InAppType == InAppType.Consumable) {
							// At most one consumable is consumed per query and the rest wait for a
							// later query; consumed items are credited through OnProductConsumed
							// and are not counted in restored.
							if (!isConsumed) {
								isConsumed = true;
								AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
							}
						} else {
							float price = 0.0f;
					GoogleProductTemplate tpl = null;
					if (_isProductListRecieved && AndroidInAppPurchaseManager.Client.Inventory != null) {
						tpl = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
						if (tpl != null) {
							price = tpl.Price;
						}
					}
					restored++;
					UpdateSuccessPurchase(purchase.SKU);

					AnalyticsManager.LogInApp(purchase.OrderId, purchase.PackageName, purchase.SKU, price, 1, "RestoredPurchase", (tpl != null) ? tpl.PriceCurrencyCode : string.Empty);
					AnalyticsManager.Instance.TrackPurchase("Purchase", purchase.SKU, "restore success");
						}
					}
				}
			}
			isPurchasing = false;
			Debug.Log("GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent Restored " + restored);
			// A message is shown only for a user-started restore; for example, two restored
			// non-consumables give "2 purchase(s)" followed by the default text "restored".
			if (_isRestoringPurchase) {
				if (restored == 0){
					AndroidMessage.Create(string.Empty, Localization.GetValue("no_items_for_restored", "Unable to restore any purchases"));
				} else {
					var text = string.Format("{0} {1}", restored, Localization.GetValue("items_restored", "purchase(s) restored"));
					AndroidMessage.Create(string.Empty, text);
				}
				_isRestoringPurchase = false;
			}
			
			_isRequestProductInProgress = false;
		}
		
		/// <summary>
		/// Clearing the list flag makes GetFormattedPrice return ids and request details again on
		/// its next call.
		/// </summary>
		private void OnQueryInventoryFailedEvent(string error) {
			_isRestoringPurchase = false;
			Debug.LogError("GoogleMarketStrategy_ANP::OnQueryInventoryFailedEvent " + error);
			_isProductListRecieved = false;
			_isRequestProductInProgress = false;
	}	
	}
}
