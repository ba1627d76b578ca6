/*
 * Singleton front end for in-app purchases. Awake adds a Google market strategy component,
 * subscribes to its success notification and initializes it. Purchase, restore, price, country and
 * busy-state calls are then forwarded to it. On a reported success, statistics are reloaded and a
 * profit event is logged. The product id is then mapped to a crystal amount, a chapter unlock, or
 * a bike, suit or transformation.
 */
using System;
using CytaVan;
using CytaVan.Core;
using UnityEngine;

public class PurchaseContext : CytaVan.MonoSingleton<PurchaseContext>
{
    /// <summary>
    /// UpdateSuccessPurchase switches on these exact strings. The crystal amount granted is written
    /// in each case and is not parsed from the id.
    /// </summary>
    public const string kProductCrystals500 = "com.cytavan.draretec.500crystals";
    public const string kProductCrystals1500 = "com.cytavan.draretec.1500crystals";
    public const string kProductCrystals2500 = "com.cytavan.draretec.2500crystals";
    public const string kProductCrystals4500 = "com.cytavan.draretec.4500crystals.android";
    public const string kProductCrystals10000 = "com.cytavan.draretec.10000crystals";
    public const string kProductCrystals30000 = "com.cytavan.draretec.30000crystals";
    public const string kProductCrystals50000 = "com.cytavan.draretec.50000crystals";
    public const string kProductCrystals100000 = "com.cytavan.draretec.100000crystals";

    public const string kProductUnlockBloomix = "com.cytavan.draretec.transform";
    public const string kProductUnlockMythix = "com.cytavan.draretec.mythix";

    public const string kProductUnlockActionSuit = "com.cytavan.draretec.actionsuit";

    public const string kProductUnlockBikerSuit = "com.cytavan.draretec.bikersuit";

    public const string kProductUnlockBikeWindRider = "com.cytavan.draretec.windrider";

    public const string kProductUnlockChapter1 = "com.cytavan.draretec.chapter1";
    public const string kProductUnlockChapter2 = "com.cytavan.draretec.chapter2";
    public const string kProductUnlockChapter3 = "com.cytavan.draretec.chapter3";

    /// <summary>
    /// All public methods call through this field, so they rely on Awake having run first.
    /// </summary>
    private IPurchaseService _strategy;

    private void Awake()
    {
        _strategy = gameObject.AddComponent<GoogleMarketStrategy_ANP>();
        Init ();
    }
        
    public void Init()
    {
		// Each call to Init adds the success handler once more.
		_strategy.OnUpdateSuccessPurchase += UpdateSuccessPurchase;
        _strategy.Init();
    }
    
    public void PurchaseProduct(string productId, Action OnSuccess = null, Action OnFail = null, Action OnCancel = null)
    {
		// Authentication is only requested. The purchase continues in the same call without
		// waiting for it.
		if (!EndlessContext.Instance.IsPlayerAuthenticated ())
		{
			EndlessContext.Instance.AuthenticateLocalPlayer ();
		} 
		// The analytics event records the attempt, before any result is known.
		GameAnalytics.Instance.TrackBuyInApp(productId);
        _strategy.PurchaseProduct(productId, OnSuccess, OnFail, OnCancel);
    }
    
    public void RestorePurchases()
    {
        _strategy.RestorePurchases();
    }
    
    /// <summary>
    /// A non-empty store price is cached in PlayerPrefs under the product id. The cached value is
    /// returned if present, otherwise the localized text for the id.
    /// </summary>
    public string GetFormattedPrice(string productID)
    {
        string locPrice = Localization.Instance.GetValueByKey (productID);
        string price = _strategy.GetFormattedPrice(productID);
        if(!string.IsNullOrEmpty(price))
        {
            PlayerPrefs.SetString(productID, price);
        }
        if(!PlayerPrefs.HasKey(productID))
        {
            locPrice = Localization.Instance.GetValueByKey (productID);
        }
        else
        {
            locPrice = PlayerPrefs.GetString(productID);
        }
        // A cached value containing the product-id prefix is deleted and replaced with the
        // localized text.
        if(locPrice.Contains("com.cytavan"))
        {
            PlayerPrefs.DeleteKey(productID);
            locPrice = Localization.Instance.GetValueByKey (productID);
        }
        return locPrice;
    }
    
    public string GetCountryCode()
    {
        return _strategy.GetCountryCode();
    }
    
    public bool IsPurchasing()
    {
        return _strategy.IsPurchasing;
    }

    /// <summary>
    /// Runs when the strategy reports a successful purchase. The two statistics reloads happen
    /// before any reward is granted.
    /// </summary>
    private void UpdateSuccessPurchase(string productId)
    {
		GameStatisticNew.Instance.LoadPlayerSkillsStatistic();
		GameStatisticNew.Instance.LoadStoreStatistic();
		// The event's value is always 0, and the product id is its label.
		GoogleAnalyticsV4.LogEventV4 ("PROFIT", "in_app", productId, 0);
        // An unknown id reaches default and grants nothing beyond the reloads and the log.
        switch (productId)
        {
            case kProductCrystals500:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(500);
                break;

            case kProductCrystals1500:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(1500);
                break;

            case kProductCrystals2500:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(2500);
                break;

            case kProductCrystals4500:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(4500);
                break;

            case kProductCrystals10000:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(10000);
                break;

            case kProductCrystals30000:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(30000);
                break;

            case kProductCrystals50000:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(50000);
                break;

            case kProductCrystals100000:
                PurchasingBehaviour.Instance.CallPurchaseCoinsSuccessEvent(100000);
                break;

            case kProductUnlockChapter1:
            {
                GameStatisticNew.Instance.UnlockChapter(1);

                // The chapter panels are refreshed only when a MenuFacade instance exists.
                if (MenuFacade.Instance != null)
                {
                    MenuFacade.Instance.View.PanelChooseLevelBehaviour.UpdateUI();
                    MenuFacade.Instance.View.PanelMainMenuBehaviour.UpdateUI();
                }
            }
                break;

            case kProductUnlockChapter2:
            {
                GameStatisticNew.Instance.UnlockChapter(2);

                if (MenuFacade.Instance != null)
                {
                    MenuFacade.Instance.View.PanelChooseLevelBehaviour.UpdateUI();
                    MenuFacade.Instance.View.PanelMainMenuBehaviour.UpdateUI();
                }
            }
                break;

            case kProductUnlockChapter3:
            {
                GameStatisticNew.Instance.UnlockChapter(3);

                if (MenuFacade.Instance != null)
                {
                    MenuFacade.Instance.View.PanelChooseLevelBehaviour.UpdateUI();
                    MenuFacade.Instance.View.PanelMainMenuBehaviour.UpdateUI();
                }
            }
                break;

            case kProductUnlockBikeWindRider:
                {
                    // Bike ownership is written to both the statistics and the store data, and
                    // each purchase below does the same.
                    GameStatisticNew.Instance.BuyBike(Player.PBike.WindRider);
                    StoreData.Instance.BuyBike(Player.PBike.WindRider);
                }
                break;

            case kProductUnlockActionSuit:
				{
					GameStatisticNew.Instance.BuySuit(Player.PSuit.ActionSuit);
					StoreData.Instance.BuyDress(Player.PSuit.ActionSuit);
				}
                break;

			case kProductUnlockBikerSuit:
				{
					// The biker suit product grants PSuit.MotoSuit.
					GameStatisticNew.Instance.BuySuit(Player.PSuit.MotoSuit);
					StoreData.Instance.BuyDress(Player.PSuit.MotoSuit);
				}
				break;

			case kProductUnlockBloomix:
				{
					GameStatisticNew.Instance.BuyTransformation(Player.PTransformation.Bloomix);
					StoreData.Instance.BuyTransformation(Player.PTransformation.Bloomix);
				}
                break;

            case kProductUnlockMythix:
				{
					GameStatisticNew.Instance.BuyTransformation(Player.PTransformation.Mythix);
					StoreData.Instance.BuyTransformation(Player.PTransformation.Mythix);
				}
                break;

            default:
                break;
        }
    }
}
