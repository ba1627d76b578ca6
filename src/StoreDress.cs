/*
 * Store entry for a dress that can be paid for with crystals, unlocked with a promo code, or
 * reached by first buying a crystal pack through in-app purchase. UpdateUI compares TotalCrystals
 * with the dress price to decide whether the crystal button or the IAP button shows. When crystals
 * fall short, ShowIAPBtn picks the smallest crystal pack that covers the gap and stores that gap
 * for OnBtnBuyIAPClick. After the pack is bought, the success callback runs the crystal purchase
 * again. Subscriptions to suit and crystal-total changes keep the entry current.
 */
#region

using CytaVan;
using CytaVan.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Draretec.Domain;

#endregion

public class StoreDress : MonoBehaviour
{

#pragma warning disable 649
	[SerializeField]
	private PurchasingBehaviour _purchaseIAP;
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UILabel _description;
	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private UILabel _localizationPriceKey;

	[SerializeField]
	private GameObject _buySection;
	[SerializeField]
	private GameObject _btnCrystalsBuy;
	[SerializeField]
	private UILabel _lblCrystalsBuy;
	[SerializeField]
	private GameObject _btnIAPBuy;
	[SerializeField]
	private UILabel _lblIAPPrice;
	[SerializeField]
	private UILabel _lblIAPCrystals;
	[SerializeField]
	private UILabel _unlockItemName;

	[SerializeField]
	private GameObject _unlockedSection;
	[SerializeField]
	private UISwitcher _enableSlider;

	[SerializeField]
	private GameObject _defaultSection;
	[SerializeField]
	private GameObject _promoCodeSection;
	[SerializeField]
	private UIInput _promocodeInput;
#pragma warning restore 649

	private Dress _dress;
	private bool _isEnabled = false;
	/// <summary>
	/// The crystal shortfall last passed to ShowIAPBtn. OnBtnBuyIAPClick uses it to buy the same
	/// tier the label showed.
	/// </summary>
	private int _lackingCrystals;
	/// <summary>
	/// Set once a crystal purchase fell short and the IAP button was offered, then reported to
	/// analytics when the dress is bought.
	/// </summary>
	private bool _isShowInAppForRegalDress;

	private void OnEnable()
	{
		GameStatisticNew.Instance.OnSuitChanged += OnSuitChangedEvent;
		// Crystal total changes re-run UpdateUI, so the buttons switch as soon as the balance
		// crosses the price.
		GameStatisticNew.Instance.OnTotalCrystalsChanged += OnTotalCrystalsChangedEvent;
	}

	private void OnDisable()
	{
		GameStatisticNew.Instance.OnSuitChanged -= OnSuitChangedEvent;
		GameStatisticNew.Instance.OnTotalCrystalsChanged -= OnTotalCrystalsChangedEvent;
	}

    public void Init(Dress dress)
    {
		_dress = dress;
        _name.text = Localization.Instance.GetValueByKey(dress.Name);
        _description.text = Localization.Instance.GetValueByKey(dress.Description);
		_unlockItemName.text = Localization.Instance.GetValueByKey(dress.Name);
		_sprite.spriteName = dress.SpriteName;
	    if (dress.LocalizationPriceKey != null)
	    {
	        _localizationPriceKey.text = PurchaseContext.Instance.GetFormattedPrice(dress.LocalizationPriceKey);
	    }
		_isEnabled = GameStatisticNew.Instance.Player.SelectedSuit == dress.Type;
		// A dress with a promo code shows only the promo entry section, and one without a code
		// shows only the default section.
		_defaultSection.SetActive(string.IsNullOrEmpty(dress.PromoCode));
		_promoCodeSection.SetActive(!string.IsNullOrEmpty(dress.PromoCode));
		_lblCrystalsBuy.text = _dress.PriceInCrystals.ToString();
        
		UpdateUI();
        // Runs after UpdateUI and overrides it, so right after Init the crystal button shows even
        // when funds are short. The IAP button appears on the next UpdateUI or a failed crystal
        // purchase.
        ShowCrystalPriceBtn();
    }

	private void UpdateUI()
	{
		// The two buttons are complementary: the IAP button shows below the price, the crystal
		// button at or above it.
		_btnIAPBuy.SetActive(GameStatisticNew.Instance.TotalCrystals < _dress.PriceInCrystals);
		_btnCrystalsBuy.SetActive(GameStatisticNew.Instance.TotalCrystals >= _dress.PriceInCrystals);

		if (GameStatisticNew.Instance.TotalCrystals < _dress.PriceInCrystals)
		{
			// An unlocked dress skips the pack lookup, so _lackingCrystals keeps its previous
			// value.
			if (!_dress.IsUnlocked)
			{
				ShowIAPBtn(_dress.PriceInCrystals - GameStatisticNew.Instance.TotalCrystals);
			}
		}
		
		_buySection.SetActive(!GameStatisticNew.Instance.IsSuitUnlocked(_dress.Type));
		_unlockedSection.SetActive(GameStatisticNew.Instance.IsSuitUnlocked(_dress.Type));
		_enableSlider.SetStartState(_isEnabled);
	}

    private void ShowCrystalPriceBtn()
    {
        _btnIAPBuy.SetActive(false);
        _btnCrystalsBuy.SetActive(true);
    }

    private void OnSuitChangedEvent(Player.PSuit suit)
    {
        _isEnabled = suit == _dress.Type;
        UpdateUI();
    }

	private void OnTotalCrystalsChangedEvent()
	{
		UpdateUI();
	}

    private void ShowIAPBtn(int lackingCrystals)
    {
        _btnIAPBuy.SetActive(true);
        _btnCrystalsBuy.SetActive(false);
        _lackingCrystals = lackingCrystals;

        // The thresholds are checked in rising order, so the first pack large enough wins. A
        // shortfall of 1200 fails the 500 check and picks the 1500 pack.
        if (lackingCrystals <= 500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.500crystals");
            _lblIAPCrystals.text = "500";
            return;
        }

        if (lackingCrystals <= 1500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.1500crystals");
            _lblIAPCrystals.text = "1500";
            return;
        }
        
        if (lackingCrystals <= 2500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.2500crystals");
            _lblIAPCrystals.text = "2500";
            return;
        }

		if (lackingCrystals <= 4500)
		{
			_lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.4500crystals.android");
			_lblIAPCrystals.text = "4500";
			return;
		}

	    if (lackingCrystals <= 10000)
	    {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.10000crystals");
	        _lblIAPCrystals.text = "10000";
	        return;
	    }

		if (lackingCrystals <= 30000)
		{
			_lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.30000crystals");
			_lblIAPCrystals.text = "30000";
			return;
		}

		if (lackingCrystals <= 50000)
		{
			_lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.50000crystals");
			_lblIAPCrystals.text = "50000";
			return;
		}

		if (lackingCrystals <= 100000)
		{
			_lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.100000crystals");
			_lblIAPCrystals.text = "100000";
			return;
		}

        // Shortfalls above 100000 match no pack and end up here instead of setting any labels.
        UpdateUI();
    }

    public void OnBtnBuyCrystalsClick()
    {
	    var gst = GameStatisticNew.Instance;
	    // The funds check counts this separate balance together with TotalCrystals, but the
	    // shortfall passed to ShowIAPBtn uses TotalCrystals alone.
	    var honestlyCrystals = GameStatisticNew.Instance.GetHonestlyCrystals();
		if (GameStatisticNew.Instance.TotalCrystals + honestlyCrystals < _dress.PriceInCrystals)
		{
			ShowIAPBtn(_dress.PriceInCrystals - GameStatisticNew.Instance.TotalCrystals);
		    _isShowInAppForRegalDress = true;
			return;
		}

	    // TotalCrystals is spent first, and any negative remainder is taken from the separate
	    // balance. With 300 total, 500 in the other balance and a price of 600, the total drops to
	    // -300, the other balance becomes 200, and the total is reset to 0.
	    gst.TotalCrystals -= _dress.PriceInCrystals;
	    if (gst.TotalCrystals < 0)
	    {
		    honestlyCrystals += gst.TotalCrystals;
		    gst.TotalCrystals = 0;
			GameStatisticNew.Instance.SetHonestlyCrystals(honestlyCrystals);
	    }

		_dress.IsUnlocked = true;
		_isEnabled = true;
        // The purchase unlocks the suit, selects it, records it in GameStatisticNew and StoreData,
        // and sends the analytics event.
        PlayerPrefs.SetInt("firstShowroomLaunch", 1);
		GameStatisticNew.Instance.BuySuit(_dress.Type);
		GameStatisticNew.Instance.SelectSuit(_dress.Type);
		StoreData.Instance.BuyCostume(_dress.Type);
        GameAnalytics.Instance.TrackBuyRegalDress(_isShowInAppForRegalDress);
        UpdateUI();
    }

	public void OnEnableSliderClick()
	{
		_isEnabled = !_isEnabled;
		GameStatisticNew.Instance.SelectSuit(_isEnabled ? _dress.Type : Player.PSuit.MainDress);
        UpdateUI();
	}

	public void OnBtnSubmitPromoCodeClick()
	{
		Debug.Log("Entered value: " + _promocodeInput.value.ToLower());
		// The match ignores case because both sides are lowercased.
		if (_promocodeInput.value.ToLower() == _dress.PromoCode.ToLower())
		{
			GameStatisticNew.Instance.BuySuit(_dress.Type);
			GameStatisticNew.Instance.SelectSuit(_dress.Type);
			StoreData.Instance.BuyCostume(_dress.Type);
            GameAnalytics.Instance.TrackBuyRegalDress(_isShowInAppForRegalDress);
            UpdateUI();
		}
		else
		{
			var wrongPromo = Resources.Load("StoreWrongPromoCode", typeof(GameObject)) as GameObject;
			// The wrong-code prefab is created under the transform three levels up, and its scale
			// is reset to one afterwards.
			var uiTrainingStoreWrongPromo = (GameObject)GameObjectUtils.Instantiate(wrongPromo, transform.parent.parent.parent, Vector3.zero, Vector3.zero);
			uiTrainingStoreWrongPromo.transform.localScale = Vector3.one;          
		}
	}

    public void OnBtnBuyIAPClick()
    {
        // These tiers mirror ShowIAPBtn, so the pack bought matches the price and amount that were
        // shown.
        if (_lackingCrystals <= 500)
        {
            _purchaseIAP.Buy500Crystalls(OnPurchasingCrystalsSuccess);
            return;
        }

        if (_lackingCrystals <= 1500)
        {
            _purchaseIAP.Buy1500Crystalls(OnPurchasingCrystalsSuccess);
            return;
        }

        if (_lackingCrystals <= 2500)
        {
            _purchaseIAP.Buy2500Crystalls(OnPurchasingCrystalsSuccess);
            return;
        }

	    if (_lackingCrystals <= 4500)
	    {
		    _purchaseIAP.Buy4500Crystalls(OnPurchasingCrystalsSuccess);
		    return;
	    }

		if (_lackingCrystals <= 10000)
		{
			_purchaseIAP.Buy10000Crystalls(OnPurchasingCrystalsSuccess);
			return;
		}

		if (_lackingCrystals <= 30000)
		{
			_purchaseIAP.Buy30000Crystalls(OnPurchasingCrystalsSuccess);
			return;
		}

		if (_lackingCrystals <= 50000)
		{
			_purchaseIAP.Buy50000Crystalls(OnPurchasingCrystalsSuccess);
			return;
		}

		if (_lackingCrystals <= 100000)
		{
			_purchaseIAP.Buy100000Crystalls(OnPurchasingCrystalsSuccess);
		}
    }

    private void OnPurchasingCrystalsSuccess()
    {
        // After a pack is bought, the dress purchase is attempted again with the new balance. If
        // it is still short, the IAP button is offered again.
        OnBtnBuyCrystalsClick();
    }

}
