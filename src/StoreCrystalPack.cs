/*
 * Store entry for a crystal pack. Init fills the description, sprite and formatted price and keeps
 * the product ID. OnBuy starts the purchase with no success callback, so this entry never changes
 * its own display after a purchase.
 */
#region

using CytaVan;
using CytaVan.Core;
using Draretec.Domain;
using UnityEngine;

#endregion

public class StoreCrystalPack : MonoBehaviour {

#pragma warning disable 649
	[SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _description;
    [SerializeField]
    private UISprite _sprite;
	[SerializeField]
	private UILabel _localizationPriceKey;
#pragma warning restore 649

	private string _productId;
	
    public void Init(CrystalPack pack)
    {
		_description.text = Localization.Instance.GetValueByKey(pack.Description);
		_sprite.spriteName = pack.SpriteName;
	    // This one 4500-crystal price key is replaced by its ".android" key, and the pack object
	    // keeps the change.
	    if (pack.LocalizationPriceKey == "com.cytavan.draretec.4500crystals")
	    {
	        pack.LocalizationPriceKey = "com.cytavan.draretec.4500crystals.android";
	    }
        _localizationPriceKey.text = PurchaseContext.Instance.GetFormattedPrice(pack.LocalizationPriceKey);
		_productId = pack.ProductId;
    }

	public void OnBuy()
	{
		if (!string.IsNullOrEmpty(_productId))
		{
            PurchaseContext.Instance.PurchaseProduct(_productId);
		}
		else
		{
            Debug.LogWarning("Product ID of crystal pack " + gameObject.name + " is empty");
		}
	}
}
