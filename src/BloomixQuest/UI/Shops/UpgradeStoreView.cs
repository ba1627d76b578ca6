/*
 * Offers the remaining power-up upgrades as one discounted purchase. Given a ShopModel, it checks
 * whether every power-up is at its last configured level. If not, it shows the shop tab and
 * buy-all button and prices the remaining levels; otherwise it hides itself. UpdatePanelView
 * refreshes the panel after purchases. The buy-all handler raises OnBuyAllEvent with the
 * discounted total for a listener to act on.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.Domain.Shops;
using BloomixQuest.Configuration;
using BloomixQuest.App;
using UnityEngine;

namespace BloomixQuest.UI.Shops
{
    public class UpgradeStoreView : UIView
    {
        [SerializeField]
        private ShopTabController _magicShopController;

        [SerializeField]
        private GameObject _buyAllBtnObj;

        [SerializeField]
        private GameObject _allBoughtObj;
        

        [SerializeField]
        private tk2dSlicedSprite _resumeBtnSprite;

        [SerializeField]
        private TextMesh _allPriceLabel;

        [SerializeField]
        private TextMesh _allPriceShadowLabel;

        [SerializeField]
        private TextMesh _allPriceWithDiscountLabel;

        [SerializeField]
        private TextMesh _allPriceWithDiscountShadowLabel;

        private int _totalPriceWithDiscount = 0;
        /// <summary>
        /// This is the percentage of the full price that is charged, so 50 halves the total.
        /// </summary>
        private float _discountAmount = 50f;

        public event Action<int> OnBuyAllEvent;

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            if (model is ShopModel)
            {
                if (!IsAllMagicUpgraded())
                {
                    _magicShopController.gameObject.SetActive(true);
                    _magicShopController.ApplyModel(model);
                    _buyAllBtnObj.SetActive(true);
                    CalculatePriceDiscount();
                }
                else
                {
                    if (_resumeBtnSprite != null)
                    {
                        _resumeBtnSprite.SetSprite("base_btn_green");
                    }
                    // With nothing left to buy the whole view is hidden, so the shop tab never
                    // receives the model.
                    gameObject.SetActive(false);
                }
            }
        }

        public void UpdatePanelView()
        {
            if (IsAllMagicUpgraded())
            {
                _buyAllBtnObj.SetActive(false);
                _allBoughtObj.SetActive(true);

                if (_resumeBtnSprite != null)
                {
                    _resumeBtnSprite.SetSprite("base_btn_green");
                }
            }
            else
            {
                CalculatePriceDiscount();
            }
        }

        private void CalculatePriceDiscount()
        {
            var shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
            float totalPrice = 0;
            foreach (PowerUpItem item in shopModel.PowerUps)
            {
                List<PowerUpLevels> levels = MonoSingleton<GameConfiguration>.Instance.PowerUpsConfigManager.GetPowerUpConfiguration(item.Type).levels;
                // The loop starts after the current level and sums only levels not yet owned, so a
                // power-up already at the last index adds nothing.
                for (int i = (int)item.Level + 1; i < levels.Count; i++)
                {
                    totalPrice += levels[i].price;
                }
            }

            // For example, remaining prices 200 and 300 sum to 500, and 500 / 100 * 50 gives 250.
            // The cast truncates, so a total of 333 yields 166.
            _totalPriceWithDiscount = (int)(totalPrice / 100 * _discountAmount);
            _allPriceLabel.text = _allPriceShadowLabel.text= totalPrice.ToString();
            _allPriceWithDiscountLabel.text= _allPriceWithDiscountShadowLabel.text= _totalPriceWithDiscount.ToString();
        }

        private bool IsAllMagicUpgraded()
        {
            var shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
            var result = true;
            foreach (PowerUpItem item in shopModel.PowerUps)
            {
                // An item counts as maxed once its level reaches the last index, levels.Count - 1;
                // an empty PowerUps list reports everything upgraded.
                if ((int)item.Level < MonoSingleton<GameConfiguration>.Instance.PowerUpsConfigManager.GetPowerUpConfiguration(item.Type).levels.Count - 1)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        private void OnBuyAllBtn()
        {
            // This passes the figure from the latest CalculatePriceDiscount, which is 0 if that
            // has not run yet.
            if (OnBuyAllEvent != null)
            {
                OnBuyAllEvent(_totalPriceWithDiscount);
            }
        }
    }
}
