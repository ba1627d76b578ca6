/*
 * A confirmation popup for buying one showroom object. Init registers with PopupManager, shows the
 * object's name, sprite and text, and picks a button: Regal suits show a crystal price, and
 * everything else shows a store purchase. When the crystal balance is short, ShowIAPBtn stores the
 * shortfall in _crystals and offers the smallest crystal pack that covers it. BuyLackingCrystals
 * then buys that same pack. Each successful store purchase grants and selects the suit or
 * transformation after a short delay, then hides the popup.
 */
using CytaVan;
using CytaVan.Core;
using UnityEngine;
using System.Collections;

public class ShowroomConfirm : MonoBehaviour, IClosable
{
    [SerializeField]
    private PurchasingBehaviour _purchaseIAP;

    [SerializeField]
    private UILabel _itemName;
    [SerializeField]
    private UISprite _itemSprite;
    [SerializeField]
    private UILabel _suggestedText;

    [SerializeField]
    private GameObject _btnBuy;
    [SerializeField]
    private UILabel _btnBuyItemPrice;

    [SerializeField]
    private GameObject _btnIAPBuy;
    [SerializeField]
    private UILabel _lblIAPPrice;
    [SerializeField]
    private UILabel _lblIAPCrystals;

    public bool IsOpen { get; private set; }

    private ShowroomController _controller;
    private Draretec.Domain.ShowroomObject _obj;

    /// <summary>
    /// The shortfall set by ShowIAPBtn. BuyLackingCrystals reads it, so the shortfall must be
    /// computed first; at its default of 0 the 500 pack is chosen.
    /// </summary>
    private int _crystals;

    public void Init(Draretec.Domain.ShowroomObject obj, ShowroomController controller)
    {
        PopupManager.Instance.SetCurrentPopup(this);

        gameObject.SetActive(true);

        _controller = controller;
        _obj = obj;
        IsOpen = true;

        _itemName.text = Localization.Instance.GetValueByKey(obj.Name);
        _itemSprite.spriteName = obj.SpriteName;
        _suggestedText.text = Localization.Instance.GetValueByKey(obj.SuggestText);

        // The store-purchase layout is the default; only Regal suits switch to the crystal button
        // below.
        _btnIAPBuy.SetActive(true);
        _btnBuy.SetActive(false);

        // Without a product id, the price label keeps whatever text it last showed.
        if (obj.ProductId != null)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice(obj.ProductId);
        }


        if (obj.Suit == Player.PSuit.Regal)
        {
            _btnIAPBuy.SetActive(false);
            _btnBuy.SetActive(true);
            _btnBuyItemPrice.text = obj.CrystalPrice.ToString();
        }

        GameAnalytics.LogScreen("ShowRoomConfirm_" + obj.Name);
    }

    public void OnBtnCloseClick()
    {
        _controller.Hide();
        IsOpen = false;
        gameObject.SetActive(false);

        GameAnalytics.LogScreen("MainMenu");
    }

    /// <summary>
    /// The popup-manager close path: it pops this popup from the manager, then hides the popup the
    /// same way as the close button.
    /// </summary>
    public void Close()
    {
        PopupManager.Instance.RemoveCurrentPopup();
        OnBtnCloseClick();
    }

    public void OnBtnBuyClick()
    {

        // With too few crystals nothing is bought; the popup switches to offering a crystal pack
        // instead.
        if (GameStatisticNew.Instance.TotalCrystals < _obj.CrystalPrice)
        {
            ShowIAPBtn(_obj);
            return;
        }


        GameStatisticNew.Instance.TotalCrystals -= _obj.CrystalPrice;

        // Suit is checked before transformation, so an object with both only grants the suit here.
        if (_obj.Suit != Player.PSuit.None)
        {
            GameStatisticNew.Instance.BuySuit(_obj.Suit);
            GameStatisticNew.Instance.SelectSuit(_obj.Suit);
            StoreData.Instance.BuyDress(_obj.Suit);
            OnBtnCloseClick();
        }
        else if (_obj.Transformation != Player.PTransformation.None)
        {
            GameStatisticNew.Instance.BuyTransformation(_obj.Transformation);
            GameStatisticNew.Instance.SelectTransformation(_obj.Transformation);
            StoreData.Instance.BuyTransformation(_obj.Transformation);
            OnBtnCloseClick();
        }
    }

    private void ShowIAPBtn(Draretec.Domain.ShowroomObject obj)
    {
        _btnIAPBuy.SetActive(true);
        _btnBuy.SetActive(false);

        // A price of 1200 with 900 crystals gives 300, which selects the 500 pack.
        _crystals = obj.CrystalPrice - (int)GameStatisticNew.Instance.TotalCrystals;

        // The thresholds rise, so the first match is the smallest pack at least as big as the
        // shortfall. A shortfall above 100000 leaves the labels unchanged.
        if (_crystals <= 500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.500crystals");
            _lblIAPCrystals.text = "500";
            return;
        }

        if (_crystals <= 1500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.1500crystals");
            _lblIAPCrystals.text = "1500";
            return;
        }

        if (_crystals <= 2500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.2500crystals");
            _lblIAPCrystals.text = "2500";
            return;
        }

        if (_crystals <= 4500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.4500crystals.android");
            _lblIAPCrystals.text = "4500";
            return;
        }

        if (_crystals <= 10000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.10000crystals");
            _lblIAPCrystals.text = "10000";
            return;
        }

        if (_crystals <= 30000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.30000crystals");
            _lblIAPCrystals.text = "30000";
            return;
        }

        if (_crystals <= 50000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.50000crystals");
            _lblIAPCrystals.text = "50000";
            return;
        }

        if (_crystals <= 100000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.100000crystals");
            _lblIAPCrystals.text = "100000";
            return;
        }
    }

    public void OnBtnIAPClick()
    {
        // Non-Regal objects are bought as their own store product; Regal suits go through crystal
        // packs.
        if (_obj.Suit != Player.PSuit.Regal)
        {
            PurchaseContext.Instance.PurchaseProduct(_obj.ProductId, OnSuccessPurchase, null, null);
        }
        else
        {
            BuyLackingCrystals();
        }
    }

    public void OnBtnIAPCrystalsClick()
    {
    }

    private void OnSuccessPurchase()
    {
        // Runs as a coroutine so the grant and close happen half a second after the purchase
        // callback.
        StartCoroutine(CloseConfirmPopup());
    }

    private IEnumerator CloseConfirmPopup()
    {
        yield return new WaitForSeconds(.5f);

        // Suit and transformation blocks are separate, so an object with both gets both. Yield
        // return null only waits a frame; it does not end the coroutine.
        if (_obj.Suit != Player.PSuit.None)
        {
            GameStatisticNew.Instance.BuySuit(_obj.Suit);
            GameStatisticNew.Instance.SelectSuit(_obj.Suit);
            StoreData.Instance.BuyCostume(_obj.Suit);

            OnBtnCloseClick();
            yield return null;
        }

        if (_obj.Transformation != Player.PTransformation.None)
        {
            GameStatisticNew.Instance.BuyTransformation(_obj.Transformation);
            GameStatisticNew.Instance.SelectTransformation(_obj.Transformation);
            StoreData.Instance.BuyTransformation(_obj.Transformation);

            OnBtnCloseClick();
            yield return null;
        }
    }


    public void BuyLackingCrystals()
    {
        // The same thresholds as ShowIAPBtn, so the pack bought matches the price and count the
        // labels showed.
        if (_crystals <= 500)
        {
            _purchaseIAP.Buy500Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 1500)
        {
            _purchaseIAP.Buy1500Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 2500)
        {
            _purchaseIAP.Buy2500Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 4500)
        {
            _purchaseIAP.Buy4500Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 10000)
        {
            _purchaseIAP.Buy10000Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 30000)
        {
            _purchaseIAP.Buy30000Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 50000)
        {
            _purchaseIAP.Buy50000Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }

        if (_crystals <= 100000)
        {
            _purchaseIAP.Buy100000Crystalls(OnPurchasingCrystalsSuccess);

            return;
        }


    }


    /// <summary>
    /// Crystal-pack success takes the same delayed grant-and-close path as a direct product
    /// purchase.
    /// </summary>
    private void OnPurchasingCrystalsSuccess()
    {
        OnSuccessPurchase();
        return;
    }


}
