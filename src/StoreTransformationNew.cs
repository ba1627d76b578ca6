/*
 * Runs one store entry for a transformation. Init fills the labels and localized price, records
 * whether this transformation is owned and selected, and UpdateUI shows either the buy section or
 * the unlocked section with its on/off switch. A store purchase through PurchaseContext and a
 * matching promo code both end in OnSuccessPurchase, which unlocks and selects it. The switch
 * toggles between this transformation and Serenix, and while the entry is enabled each selection
 * change from GameStatisticNew updates _isEnabled.
 */
using UnityEngine;
using Player;
using CytaVan;
using CytaVan.Core;
using Draretec.Domain;

public class StoreTransformationNew : MonoBehaviour {

    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _unlockedName;
    [SerializeField] private UILabel _description;
    [SerializeField] private UISprite _sprite;

    [SerializeField] private UILabel _localizationPriceKey;

    //sections
    [SerializeField] private GameObject _buySection;
    [SerializeField] private GameObject _unlockedSection;

    [SerializeField] private UISwitcher _enableSlider;
    
    [SerializeField] private UIInput _promocodeInput;

    private Transformation _transformation;
    /// <summary>
    /// Holds only the switch state; ownership is read from GameStatisticNew in UpdateUI.
    /// </summary>
    private bool _isEnabled;

    #region MonoBehaviour

    private void OnEnable() {
        GameStatisticNew.Instance.OnTransformationChanged += OnTransformationChangedEvent;
    }

    private void OnDisable() {
        GameStatisticNew.Instance.OnTransformationChanged -= OnTransformationChangedEvent; ;
    }

    #endregion

    public void Init(Transformation transformation) {
        _transformation = transformation;
        _name.text = Localization.Instance.GetValueByKey(transformation.Name);
        _unlockedName.text = Localization.Instance.GetValueByKey(transformation.Name);
        _description.text = Localization.Instance.GetValueByKey(transformation.Description);
        _sprite.spriteName = transformation.SpriteName;
        _localizationPriceKey.text = PurchaseContext.Instance.GetFormattedPrice(transformation.LocalizationPriceKey);

        var player = GameStatisticNew.Instance.Player;
        // Needs both ownership and selection, so an owned but unselected transformation starts
        // with the switch off.
        _isEnabled = (player.AvailableTransformations.Contains(transformation.Type) &&
                     player.SelectedTransformation == transformation.Type)?(true):(false);

        UpdateUI();
    }

    private void UpdateUI() {
        _buySection.SetActive(!GameStatisticNew.Instance.IsTransformationUnlocked(_transformation.Type));
        _unlockedSection.SetActive(GameStatisticNew.Instance.IsTransformationUnlocked(_transformation.Type  ));
        _enableSlider.SetStartState(_isEnabled);
    }

	public void OnBuy() {
	    if (!string.IsNullOrEmpty(_transformation.ProductId)) {
	        PurchaseContext.Instance.PurchaseProduct(_transformation.ProductId, OnSuccessPurchase);
	    }
	    else {
            Debug.LogWarning("Product ID of transformation "+gameObject.name+" is empty");
	    }
	}

    private void OnSuccessPurchase() {
        // The unlock and selection are recorded before UpdateUI reads the unlock state.
        _transformation.IsUnlocked = true;
        _isEnabled = true;

        PlayerPrefs.SetInt("firstShowroomLaunch",1);
        GameStatisticNew.Instance.SelectTransformation(_transformation.Type);
        StoreData.Instance.BuyTransformation(_transformation.Type);
        UpdateUI();
    }

    public void OnEnableSliderClick() {
        _isEnabled = !_isEnabled;
        // Switching off selects Serenix rather than leaving nothing selected.
        GameStatisticNew.Instance.SelectTransformation(_isEnabled ? _transformation.Type : PTransformation.Serenix);
        UpdateUI();
    }

    public void OnBtnSubmitPromoCodeClick() {
        Debug.Log("Entered value: "+_promocodeInput.value.ToLower());
        // Case is ignored on both sides; a mismatch loads the wrong-code prefab under the
        // great-grandparent at unit scale.
        if (_promocodeInput.value.ToLower() == _transformation.PromoCode.ToLower()) {
            // unlock transform

            GameStatisticNew.Instance.BuyTransformation(_transformation.Type);
            this.OnSuccessPurchase();
        }
        else {
            GameObject prefab = Resources.Load("StoreWrongPromoCode", typeof(GameObject)) as GameObject;
            GameObject obj = GameObjectUtils.Instantiate(prefab, transform.parent.parent.parent);

            obj.transform.localScale = Vector3.one;
        }
    }

    private void OnTransformationChangedEvent(PTransformation transformation) {

        _isEnabled = transformation == _transformation.Type;
        this.UpdateUI();
    }
}
