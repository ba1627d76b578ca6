/*
 * Level unlock popup. On enable it fills the price and message texts with a fixed 1000, and
 * ApplyModel stores the level item. The buy button either buys the level at once or opens the
 * crystal refill popup and buys once a purchase makes the level affordable. successUnlock runs
 * after a purchase and is then cleared.
 */
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Game.UI;
using System;
using BloomixQuest.App;
using BloomixQuest.UI.MapMenu;
using CytaVan.Core;
using BloomixQuest.InAppPurchases;
using BloomixQuest.Domain.Shops;


namespace BloomixQuest.UI.Popup
{
    public class PopupUnlockLevelView : PopupView
    {
		[SerializeField]
		private TextMesh _priceForLevelUnlock;
		[SerializeField]
		private TextMesh _shadowPriceForLevelUnlock;
		[SerializeField]
		private TextMesh _messageLevelUnlock;
		[SerializeField]
		private TextMesh _shadowMessageLevelUnlock;

		public Action successUnlock;
		private LevelItem _levelItem;

		public PopupUnlockLevelView()
		{
		}

        protected override void OnEnable()
        {
            base.OnEnable();
            // Each text and its shadow get the same value, and the message pattern gets 1000 as
            // its first format argument.
            _shadowPriceForLevelUnlock.text = _priceForLevelUnlock.text = "1000";
			_shadowMessageLevelUnlock.text =
				_messageLevelUnlock.text = string.Format(Localization.Instance.GetValueByKey("popup_level_locked_text"), 1000);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnApplyModel(object model)
        {
			if (model is LevelItem)
			{
				// Models that are not a LevelItem are ignored and the previous item is kept.
				_levelItem = model as LevelItem;
			}
        }

		private void OnBuyLevelBtn()
		{
			var shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
			// The popup closes before either branch, so it is hidden while the refill popup is
			// open.
			Close();
			if (shopModel.CanBuyLevel(_levelItem))
			{
				BuyLevel();
			}
			else
			{
				PopupRefillCrystalsView refillPopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
				// Added before Show so the refill popup hooks it on enable; it rechecks
				// affordability after each successful purchase and does nothing while the level
				// still cannot be bought.
				refillPopup.successPurchaseCallback += (string productId) =>
				{
					if (shopModel.CanBuyLevel(_levelItem))
					{
						refillPopup.Close();
						BuyLevel();
					}
				};
				refillPopup.Show(null, false, false);
			}
		}

		private void BuyLevel()
		{
			var shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
			shopModel.OnBuyLevel(_levelItem);
			if (successUnlock != null)
			{
				successUnlock();
			}
			// Cleared after use, so a later unlock needs a new callback.
			successUnlock = null;
		}

		private void OnBtnClose()
		{
			Close();
		}

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public override void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
