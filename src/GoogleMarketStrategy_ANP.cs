/*
 * Drives Google Play in-app billing through a singleton purchase manager. Init registers the SKUs,
 * hooks the manager's static events and starts the store, and the setup callback then queries
 * product details and owned purchases. PurchaseProduct stores one success callback and starts a
 * purchase: consumable SKUs are consumed before success is reported, while other SKUs are reported
 * at once. UpdateSuccessPurchase reports every success, whether from a purchase, a consume or an
 * inventory restore. Shared flags track billing readiness, a running product query and a pending
 * restore, so that query results can show a restore message and price lookups can retry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoogleMarketStrategy_ANP : MonoBehaviour, IPurchaseService
{
	/// <summary>
	/// Raised with the SKU on every reported success, including non-consumables found again in the
	/// inventory query.
	/// </summary>
	public event Action<string> OnUpdateSuccessPurchase;

	public static string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	[SerializeField] string _countryCode = string.Empty;

	/// <summary>
	/// Static, so it is shared by every instance. It is set by a successful billing setup or
	/// product query, and RequestProductData does nothing while it is false.
	/// </summary>
	private static bool _isInited = false;

	private bool _isPurchasing = false;

	/// <summary>
	/// Holds the callback from the latest PurchaseProduct call and is cleared whenever IsPurchasing
	/// is set false.
	/// </summary>
	private Action _OnSuccess = null;
	
	private bool _isRestoringPurchase = false;

	/// <summary>
	/// Starts true so GetFormattedPrice reads the inventory right away. Only a failed query sets it
	/// false, which makes the next GetFormattedPrice call start a new query.
	/// </summary>
	bool _isProductListRecieved = true;

	private bool _isRequestProductInProgress = false;

	public bool IsPurchasing
	{
		get
		{
			return _isPurchasing;
		}
		private set
		{		
			_isPurchasing = value;
			
			// Clearing the callback here means a later success report, such as one from a restore,
			// cannot fire the callback of a purchase that has already ended.
			if(!_isPurchasing)
			{
				_OnSuccess = null;
			}
		}
	}

	void OnEnable()
	{
	}

	#region IPurchaseService
	
	public void Init()
	{
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.500crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.1500crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.2500crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.4500crystals.android");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.10000crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.30000crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.50000crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.100000crystals");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.transform");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.mythix");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.actionsuit");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.bikersuit");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.windrider");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.chapter1");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.chapter2");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("com.cytavan.draretec.chapter3");
		
		// These are static events. They are attached before LoadStore so the setup result reaches
		// OnBiilingSetupFinished, which then chains into the product query.
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBiilingSetupFinished;

		SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore(key);
		
		_isRestoringPurchase = false;
		
		// The country code arrives asynchronously. GetCountryCode returns the serialized value
		// until this callback runs.
		CytaVan.MonoSingleton<CytaVan.WWWUtils>.Instance.InitializeCountryCode(() =>
		                                                                                                        {
			_countryCode = CytaVan.MonoSingleton<CytaVan.WWWUtils>.Instance.CountryCode;
		});
	}
	
	public void PurchaseProduct(string productId, Action OnSuccess, Action OnFail = null, Action OnCancel = null)
	{
		// On a non-genuine build this returns before IsPurchasing or the callback is set and
		// before the manager is called, so none of the callers' callbacks ever run.
		if (Application.genuineCheckAvailable && !Application.genuine) 
		{
			GameAnalytics.LogEvent("HACKER", "hacker_detected", productId, 0);
			return;
		}
		
		IsPurchasing = true;
		_OnSuccess = OnSuccess;
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(productId);
	}

	public void RestorePurchases()
	{
		// With this flag set, the next successful inventory query shows a restored-count message
		// and then clears the flag.
		_isRestoringPurchase = true;
		// OnRetriveProductsFinised removes itself on its first call, so each subscription handles
		// exactly one query result.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
		RequestProductData();
	}
	
	public string GetFormattedPrice(string productID) 
	{
		// Returns the store's price string when the SKU has details, for example "1.99" for a
		// known SKU; otherwise it falls through to return the product ID itself.
		if(_isProductListRecieved)
		{
			GoogleProductTemplate gp = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.GetProductDetails(productID);
			
			if(gp != null)
			{
				return gp.price;
			}
		}
		else
		{
			// After a failed query this starts a new one, but the current call still returns the
			// product ID.
			RequestProductData();
		}

		return productID;
	}

	#endregion
	
	#region other
	
	public string GetCountryCode() {
		return _countryCode;
	}
	
	public void UpdateSuccessPurchase( string productId )
	{
		// The event fires before the stored callback. Both run for every success, including each
		// restored non-consumable.
		if( OnUpdateSuccessPurchase != null )
		{
			OnUpdateSuccessPurchase( productId );
		}
		
		if( _OnSuccess != null )
		{
			_OnSuccess();
		}
	}
	
	private void RequestProductData()
	{
		// A second request while one is running, or any request before setup succeeds, is dropped.
		// The in-progress flag is cleared only by the inventory success or failure handlers.
		if(_isRequestProductInProgress || !_isInited) return;
		
		_isRequestProductInProgress = true;

		MonoLog.Log ( MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::RequestProductData " );

		SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
	}

	void OnProductPurchased(BillingResult result) 
	{
		if(result.isSuccess) 
		{
			OnPurchaseSucceededEvent(result.purchase);
		} 
		else 
		{
			MonoLog.LogError(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnProductPurchased Failed " + result.response.ToString() + " " + result.message);
			OnPurchaseFailedEvent(result.message);
		}
	}
	
	private void OnPurchaseSucceededEvent(GooglePurchaseTemplate purchase) 
	{ 
		MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnPurchaseSucceededEvent  " + purchase);

		// The eight consumable SKUs are consumed first, and success is reported from
		// OnConsumePurchaseSucceededEvent. Any other SKU is reported here directly.
		switch(purchase.SKU)
		{
		case "com.cytavan.draretec.500crystals":
		case "com.cytavan.draretec.1500crystals":
		case "com.cytavan.draretec.2500crystals":
		case "com.cytavan.draretec.4500crystals.android":
		case "com.cytavan.draretec.10000crystals":
		case "com.cytavan.draretec.30000crystals":
		case "com.cytavan.draretec.50000crystals":
		case "com.cytavan.draretec.100000crystals":
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(purchase.SKU);
			break;
		default:
			UpdateSuccessPurchase( purchase.SKU );
			break;
		}

		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict["orderId"] = purchase.orderId;
		dict["packageName"] = purchase.packageName;
		dict["SKU"] = purchase.SKU;
		dict["developerPayload"] = purchase.developerPayload;
		dict["signature"] = purchase.signature;
		dict["token"] = purchase.token;

		GoogleProductTemplate google_product_tempate = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.GetProductDetails(purchase.SKU);
		if (google_product_tempate != null)
		{
			float amount = 0;
			// TryParse sets amount to 0 when the price string does not parse under the current
			// culture, for example when it carries a currency symbol, so analytics then log an
			// amount of 0.
			float.TryParse(google_product_tempate.price, out amount);
			GameAnalytics.LogInApp(purchase.orderId, purchase.packageName, purchase.SKU, amount, 1, "BuyServerSuccess", google_product_tempate.priceCurrencyCode);
			GoogleAnalyticsV4.LogTransactionV4(purchase.orderId, purchase.packageName, amount, 0, 0, google_product_tempate.priceCurrencyCode);
		}

		GameAnalytics.LogEvent("BuyServerSuccess", "already_validated_purchases", purchase.SKU, 0);
	}

	void OnPurchaseFailedEvent(String error)
	{
		MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnPurchaseFailedEvent  " + error);
		// Setting this false also drops the stored success callback.
		IsPurchasing = false;
	}

	void OnProductConsumed(BillingResult result) 
	{
		if(result.isSuccess) 
		{
			OnConsumePurchaseSucceededEvent(result.purchase);
		}
		else 
		{
			MonoLog.LogError(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnProductConsumed  Failed " + result.response.ToString()  + " " + result.message);
			OnConsumePurchaseFailedEvent(result.message);
		}
	}
	
	private void OnConsumePurchaseSucceededEvent(GooglePurchaseTemplate purchase) 
	{
		MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnConsumePurchaseSucceededEvent  " + purchase);

		UpdateSuccessPurchase( purchase.SKU );
		// Runs after UpdateSuccessPurchase so the stored callback fires before the setter clears
		// it.
		IsPurchasing = false;
	}

	void OnConsumePurchaseFailedEvent(String error)
	{
		MonoLog.LogError(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnConsumePurchaseFailedEvent  " + error);
		IsPurchasing = false;
	}

	
	void OnRetriveProductsFinised(BillingResult result) 
	{
		// Unsubscribing first keeps one subscription from handling later query results.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
		
		if(result.isSuccess) 
		{
			_isInited = true;
			OnQueryInventorySucceededEvent(SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.purchases);
		} 
		else 
		{
			MonoLog.LogError(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnRetriveProductsFinised  Failed " + result.response.ToString()  + " " + result.message);
			OnQueryInventoryFailedEvent(result.message);
		}
	}

	void OnBiilingSetupFinished(BillingResult result) 
	{
		if(result.isSuccess) 
		{
			// This must be set before RequestProductData, which returns early while billing is not
			// marked as initialized.
			_isInited = true;

			MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnBiilingSetupFinished ");
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
			RequestProductData();
		} 
		else 
		{
			MonoLog.LogError(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnBiilingSetupFinished  Failed " + result.response.ToString()  + " " + result.message);
		}
	}

	void OnQueryInventorySucceededEvent(List<GooglePurchaseTemplate> purchases) 
	{
		_isProductListRecieved = true;

		MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent  " + string.Format("total purchases: {0}", purchases.Count)) ;

		int restoredCount = 0;

		bool was_consumed = false;
		for(int i = 0; i < purchases.Count; i++) 
		{
			// Only entries whose state casts to 0 are processed; purchases in any other state are
			// skipped.
			if((int)purchases[i].state == 0	) // 0 - Purchased
			{
				switch(purchases[i].SKU)
				{
				case "com.cytavan.draretec.500crystals":
				case "com.cytavan.draretec.1500crystals":
				case "com.cytavan.draretec.2500crystals":
				case "com.cytavan.draretec.4500crystals.android":
				case "com.cytavan.draretec.10000crystals":
				case "com.cytavan.draretec.30000crystals":
				case "com.cytavan.draretec.50000crystals":
				case "com.cytavan.draretec.100000crystals":
					MonoLog.LogWarning(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent ConsumableSKU " + purchases[i].SKU + 
					                   " orderId: " + purchases[i].orderId + 
					                   " state: " + purchases[i].state + 
					                   " token: " + purchases[i].token + 
					                   " time: " + purchases[i].time + 
					                   " packageName: " + purchases[i].packageName + 
					                   " signature: " + purchases[i].signature);

					// At most one consumable is consumed per query. For example, with two crystal
					// packs and one chapter owned, the first pack is consumed, the second is only
					// logged, and the chapter is restored, so restoredCount ends at 1.
					if(was_consumed == false)
					{
						was_consumed = true;
						SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(purchases[i].SKU);
					}
					break;
				default:
					MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent Non ConsumableSKU " + purchases[i].SKU + 
					            " orderId: " + purchases[i].orderId + 
					            " state: " + purchases[i].state + 
					            " token: " + purchases[i].token + 
					            " time: " + purchases[i].time + 
					            " packageName: " + purchases[i].packageName + 
					            " signature: " + purchases[i].signature);
					// Only non-consumables count as restored. A consumed pack reports success
					// later, through OnProductConsumed.
					restoredCount++;
					UpdateSuccessPurchase( purchases[i].SKU );
					break;
				}
			}
		}

		MonoLog.Log(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnQueryInventorySucceededEvent Restored " + restoredCount);

		// The message only appears for a restore the user asked for, not for the automatic query
		// after setup.
		if(_isRestoringPurchase)
		{
			if(restoredCount == 0)
			{
				AndroidMessage.Create(string.Empty, CytaVan.MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("no_items_for_restored"));
			}
			else
			{
				string messageText = string.Format("{0} {1}", restoredCount, CytaVan.MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("items_restored"));
				AndroidMessage.Create(string.Empty, messageText);
			}

			_isRestoringPurchase = false;
		}
		// Clearing this lets the next RequestProductData call through.
		_isRequestProductInProgress = false;
	}
	
	void OnQueryInventoryFailedEvent(String error)
	{
		_isRestoringPurchase = false;
		MonoLog.LogError(MonoLog.Channel.Store, "GoogleMarketStrategy_ANP::OnQueryInventoryFailedEvent " + error);
		// Marks the list as missing so GetFormattedPrice retries the query on its next call.
		_isProductListRecieved = false;
		_isRequestProductInProgress = false;
	}

	#endregion
}
