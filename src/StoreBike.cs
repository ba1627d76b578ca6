/*
 * Store entry for one bike, which can be bought through an in-app purchase and then toggled on or
 * off as the selected bike. Init fills the labels and reads the current selection. UpdateUI takes
 * the unlocked state from GameStatisticNew, not from the bike object. The OnBikeChanged
 * subscription keeps the toggle in step when another entry changes the selection.
 */
#region

using CytaVan;
using CytaVan.Core;
using Draretec.Domain;
using UnityEngine;

#endregion

public class StoreBike : MonoBehaviour {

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

	private Bike _bike;
	/// <summary>
	/// True when this entry's bike is the player's selected bike. UpdateUI pushes it to the slider.
	/// </summary>
	private bool _isEnabled = false;

    private void OnEnable()
    {
        // The event is subscribed while the object is enabled and unsubscribed in OnDisable, so
        // disabled entries get no selection updates.
        GameStatisticNew.Instance.OnBikeChanged += OnBikeChangedEvent;
    }

    private void OnDisable()
    {
        GameStatisticNew.Instance.OnBikeChanged -= OnBikeChangedEvent;
    }

    public void Init(Bike bike)
    {
		_bike = bike;
        _name.text = Localization.Instance.GetValueByKey(bike.Name);
        _description.text = Localization.Instance.GetValueByKey(bike.Description);
		_sprite.spriteName = bike.SpriteName;
		// The price label shows the formatted store price for the key, not the key itself.
		_localizationPriceKey.text = PurchaseContext.Instance.GetFormattedPrice(bike.LocalizationPriceKey);
		_isEnabled = GameStatisticNew.Instance.Player.SelectedBike == bike.Type;
		UpdateUI();
    }

	private void UpdateUI()
	{
		// Exactly one of the buy and unlocked sections is active, based on GameStatisticNew rather
		// than _bike.IsUnlocked.
		_buySection.SetActive(!GameStatisticNew.Instance.IsBikeUnlocked(_bike.Type));
		_unlockedSection.SetActive(GameStatisticNew.Instance.IsBikeUnlocked(_bike.Type));
		_enableSlider.SetStartState(_isEnabled);
	}

	public void OnBuy()
	{
		if (!string.IsNullOrEmpty(_bike.ProductId))
		{
            PurchaseContext.Instance.PurchaseProduct(_bike.ProductId, OnSuccessPurchase);
		}
		else
		{
            Debug.LogWarning("Product ID of bike " + gameObject.name + " is empty");
		}
	}

	public void OnEnableSliderClick()
	{
		_isEnabled = !_isEnabled;
		// Switching the toggle off does not clear the selection. It falls back to the Scooter
		// bike.
		GameStatisticNew.Instance.SelectBike(_isEnabled ? _bike.Type : Player.PBike.Scooter);
        UpdateUI();
	}
	
	private void OnSuccessPurchase()
	{
		// A successful purchase unlocks and selects the bike at once and records the purchase in
		// StoreData.
		_bike.IsUnlocked = true;
		_isEnabled = true;
		GameStatisticNew.Instance.SelectBike(_bike.Type);
		StoreData.Instance.BuyBike(_bike.Type);
		UpdateUI();
	}

    private void OnBikeChangedEvent(Player.PBike bike)
    {
        _isEnabled = bike == _bike.Type;
        UpdateUI();
    }
}
