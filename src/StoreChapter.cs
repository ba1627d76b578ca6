/*
 * Store entry for one chapter, which is bought through an in-app purchase. The entry only switches
 * between a buy section and a success section. Unlike the bike and costume entries, it reads its
 * state from the Chapter object's IsUnlocked flag, which Init syncs from GameStatisticNew and a
 * successful purchase sets.
 */
#region

using CytaVan;
using CytaVan.Core;
using Draretec.Domain;
using UnityEngine;

#endregion

public class StoreChapter : MonoBehaviour {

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
    private GameObject _successSection;
#pragma warning restore 649

    private Chapter _chapter;

    public void Init(Chapter chapter)
    {
		_chapter = chapter;
		_description.text = Localization.Instance.GetValueByKey(chapter.Description);
		_sprite.spriteName = chapter.SpriteName;
	    // The sync only ever sets the flag to true. A chapter already marked unlocked stays
	    // unlocked even if GameStatisticNew says otherwise.
	    if (GameStatisticNew.Instance.IsChapterUnlocked(chapter.Number))
	    {
		    _chapter.IsUnlocked = true;
	    }
	    _localizationPriceKey.text = PurchaseContext.Instance.GetFormattedPrice(chapter.LocalizationPriceKey);
		UpdateUI();
    }

	private void UpdateUI()
	{
		// Exactly one of the two sections is active.
		_buySection.SetActive(!_chapter.IsUnlocked);
		_successSection.SetActive(_chapter.IsUnlocked);
	}

	public void OnBuy()
	{
		if (!string.IsNullOrEmpty(_chapter.ProductId))
		{
            PurchaseContext.Instance.PurchaseProduct(_chapter.ProductId, OnSuccessPurchase);
		}
		else
		{
		    Debug.LogWarning("Product ID of chapter " + gameObject.name + " is empty");
		}
	}
	
	private void OnSuccessPurchase()
	{
		// The purchase callback only updates the in-memory flag and the UI.
		_chapter.IsUnlocked = true;
		UpdateUI();
	}
}
