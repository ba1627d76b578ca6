/*
 * Store entry for one costume, which is bought through an in-app purchase and then toggled as the
 * selected suit. The shape matches the bike entry: Init fills the labels and works out whether the
 * costume is the selected suit, and UpdateUI shows the buy or unlocked section from
 * GameStatisticNew. The OnSuitChanged subscription keeps the toggle in step with the other suit
 * entries.
 */
#region

using CytaVan;
using CytaVan.Core;
using Draretec.Domain;
using UnityEngine;

#endregion

public class StoreCostume : MonoBehaviour {

	#pragma warning disable 649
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
	private GameObject _unlockedSection;
	[SerializeField]
	private UISwitcher _enableSlider; 
	#pragma warning restore 649

	private Costume _costume;
	private bool _isEnabled = false;

    private void OnEnable()
    {
        GameStatisticNew.Instance.OnSuitChanged += OnSuitChangedEvent;
    }

    private void OnDisable()
    {
        GameStatisticNew.Instance.OnSuitChanged -= OnSuitChangedEvent;
    }

    public void Init(Costume costume)
    {
		_costume = costume;
        _name.text = Localization.Instance.GetValueByKey(costume.Name);
        _description.text = Localization.Instance.GetValueByKey(costume.Description);
		_sprite.spriteName = costume.SpriteName;
	    // Costumes without a price key keep the label's existing text instead of being formatted.
	    if (costume.LocalizationPriceKey != null)
	    {
	        _localizationPriceKey.text = PurchaseContext.Instance.GetFormattedPrice(costume.LocalizationPriceKey);
	    }
	    _isEnabled = GameStatisticNew.Instance.Player.SelectedSuit == costume.Type;
		UpdateUI();
    }

	private void UpdateUI()
	{
		// Unlocked status comes from GameStatisticNew rather than _costume.IsUnlocked.
		_buySection.SetActive(!GameStatisticNew.Instance.IsSuitUnlocked(_costume.Type));
		_unlockedSection.SetActive(GameStatisticNew.Instance.IsSuitUnlocked(_costume.Type));
		_enableSlider.SetStartState(_isEnabled);
	}
	
	public void OnBuy()
	{
		if (!string.IsNullOrEmpty(_costume.ProductId))
		{
            PurchaseContext.Instance.PurchaseProduct(_costume.ProductId, OnSuccessPurchase);
		}
		else
		{
            Debug.LogWarning("Product ID of costume " + gameObject.name + " is empty");
		}
	}

	public void OnEnableSliderClick()
	{
		_isEnabled = !_isEnabled;
		// Switching the toggle off falls back to the MainDress suit.
		GameStatisticNew.Instance.SelectSuit(_isEnabled ? _costume.Type : Player.PSuit.MainDress);
        UpdateUI();
	}
	
	private void OnSuccessPurchase()
	{
		_costume.IsUnlocked = true;
		_isEnabled = true;
        // Buying a costume also sets the firstShowroomLaunch preference to 1.
        PlayerPrefs.SetInt("firstShowroomLaunch", 1);
		GameStatisticNew.Instance.SelectSuit(_costume.Type);
		StoreData.Instance.BuyCostume(_costume.Type);
        UpdateUI();
	}

    private void OnSuitChangedEvent(Player.PSuit suit)
    {
        _isEnabled = suit == _costume.Type;
        UpdateUI();
    }
}
