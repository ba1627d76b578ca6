/*
 * Draws one purchasable crystal pack and starts its purchase. OnApplyModel reads an InAppItem and
 * uses its Currency value three ways: as the key for the store-formatted price, as the key into
 * the icon table, and later as the product id passed to the purchase context when the buy handler
 * runs. Each text pair gets the same value, so the shadow label matches the main one.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;
using CytaVan.Core;
using BloomixQuest.InAppPurchases;

namespace BloomixQuest.UI.Shops
{
  public class CrystalsItemView : UIView
  {
    [SerializeField]
    private tk2dSprite _iconChest;

    [SerializeField]
    private TextMesh _lblPrice;

    [SerializeField]
    private TextMesh _lbbShadowPrice;

    [SerializeField]
    private TextMesh _lblCrystalCount;

    [SerializeField]
    private TextMesh _lblShadowCrystalCount;

    private InAppItem _inappItem;
    /// <summary>
    /// Maps product id strings to chest sprite names, and several ids share one sprite. An id
    /// missing from this table makes the indexer at the icon step throw KeyNotFoundException.
    /// </summary>
    Dictionary<string, string> iconsForInapp = new Dictionary<string, string>() {
        {"com.cytavan.draretec.500crystals", "icon_chest_500"},
        {"com.cytavan.draretec.1500crystals", "icon_chest_500"},
        {"com.cytavan.draretec.2500crystals", "icon_chest_2500"},
        {"com.cytavan.draretec.4500crystals", "icon_chest_4500"},
        {"com.cytavan.draretec.4500crystals.android", "icon_chest_4500"},
        {"com.cytavan.draretec.10000crystals", "icon_chest_4500"},
        {"com.cytavan.draretec.30000crystals", "icon_chest_30000"},
        {"com.cytavan.draretec.50000crystals", "icon_chest_50000"},
        {"com.cytavan.draretec.100000crystals", "icon_chest_100000"},
    };

    public CrystalsItemView()
      : base()
    {
    }
    

    protected override void OnApplyModel(object model)
    {
      base.OnApplyModel(model);
      if (model is InAppItem)
      {
        // The item is kept so that OnBtnBuyCrystalPack buys the same product later; it is null
        // until a model is applied.
        _inappItem = model as InAppItem;
         string priceMark = string.Format("{0}", _inappItem.Currency);
         // The crystal count label is a localization key built from Gold; for example, Gold 2500
         // gives crystal_pack_2500.
         string crystalsPileCount = "crystal_pack_" + _inappItem.Gold;
         
         string price = DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetFormattedPrice(priceMark);
         _lblPrice.text = price;
         _lbbShadowPrice.text = price;
        DonDestroyMonoSingleton<Localization>.Instance.ConfigTextMesh(_lbbShadowPrice);
        DonDestroyMonoSingleton<Localization>.Instance.ConfigTextMesh(_lblPrice);

        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblShadowCrystalCount, crystalsPileCount, string.Empty);
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblCrystalCount, crystalsPileCount, string.Empty);
				
				_iconChest.SetSprite(iconsForInapp[_inappItem.Currency]);
			}
		}

    private void OnBtnBuyCrystalPack()
    {
			// Buys the product of the last applied model, identified by its Currency value.
			DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.PurchaseProduct(_inappItem.Currency);
    }
  }
}
