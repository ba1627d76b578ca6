/*
 * Fills a shop entry for a suit, transformation or bike and handles its buttons. OnApplyModel
 * stores the model and sends it by type to a Configure method. That method looks up the item's
 * config for the current character and writes the localized title and description into both the
 * main and shadow labels. It then shows either the bought state (activate or already active) or
 * one purchase button, sets the icon and writes the prices. The button handlers read the stored
 * model to buy with crystals or through the store, unlock with a promo code, or make the item
 * current in MissionSetting; _promoCode is filled during configuration and read when the promo
 * popup opens.
 */
using System;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.InAppPurchases;
using BloomixQuest.UI.Popup;
using UnityEngine;


namespace BloomixQuest.UI.Shops {
    public class AppearanceItemView : UIView {
        [SerializeField]
        tk2dSprite _iconAppearance;
        [SerializeField]
        TextMesh _lblTitle;
        [SerializeField]
        TextMesh _lblShadowTitle;
        [SerializeField]
        TextMesh _lblDescription;
        [SerializeField]
        TextMesh _lblShadowDescription;
        /// <summary>
        /// Each crystal price label is paired by index with a shadow label, so
        /// _lblShadowPriceCrystals needs at least as many entries as this array.
        /// </summary>
        [SerializeField]
        TextMesh[] _lblPriceCrystals;
        [SerializeField]
        TextMesh[] _lblShadowPriceCrystals;
        /// <summary>
        /// Both price loops are bounded by _lblPriceCrystals.Length, so this array and its shadow
        /// array need at least that many entries too.
        /// </summary>
        [SerializeField]
        TextMesh[] _lblPriceMoney;
        [SerializeField]
        TextMesh[] _lblShadowPriceMoney;
        /// <summary>
        /// Hidden once the item is bought; the activate and already-active markers take its place.
        /// </summary>
        [SerializeField]
        GameObject _purchase;
        [SerializeField]
        GameObject _activate;
        [SerializeField]
        GameObject _alreadyActivate;
        [SerializeField]
        GameObject _btnBuyByMoney;
        [SerializeField]
        GameObject _btnBuyByCrystals;
        [SerializeField]
        GameObject _btnBuyBySubscriptions;
        [SerializeField]
        GameObject _btnBuyByCrystalsAndPromoCode;
        [SerializeField]
        GameObject _btnBuyByMoneyAndPromoCode;
        /// <summary>
        /// Button handlers cast this back to its item type and act on it; OnSubmitPromoCode changes
        /// IsBought on this same object.
        /// </summary>
        private object _model;
        /// <summary>
        /// Set only when an item that is not yet bought has a promo code in its config; OnPromoBtn
        /// passes it to the promo popup.
        /// </summary>
        private string _promoCode;

        /// <summary>
        /// The type checks run one after another, so a model that matches none of the three types
        /// is stored but leaves the labels and buttons as they were.
        /// </summary>
        protected override void OnApplyModel (object model) {
            base.OnApplyModel (model);
            _model = model;
            if (_model is SuitItem) {
                ConfigureForSuit (_model as SuitItem);
            }
            if (_model is TransformItem) {
                ConfigureForTransformation (_model as TransformItem);
            }
            if (_model is BikeItem) {
                ConfigureForBike (_model as BikeItem);
            }
        }

        /// <summary>
        /// The config lookup uses both the suit type and the current character's type, so the same
        /// suit can show different text, icon and price for each character.
        /// </summary>
        private void ConfigureForSuit (SuitItem item) {
            // Every purchase button starts hidden, so at most one is switched on below.
            _btnBuyByCrystalsAndPromoCode.SetActive (false);
            _btnBuyByMoneyAndPromoCode.SetActive (false);

            _btnBuyByMoney.SetActive (false);
            _btnBuyBySubscriptions.SetActive (false);
            _btnBuyByCrystals.SetActive (false);

            SuitConfig suitConfiguration = MonoSingleton<GameConfiguration>.Instance.SuitsConfigManager.GetSuitConfiguration (item.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblTitle, suitConfiguration.title);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblShadowTitle, suitConfiguration.title);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblDescription, suitConfiguration.description);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblShadowDescription, suitConfiguration.description);

            // A bought suit shows no purchase controls: _alreadyActivate if it is the suit in
            // MissionSetting, otherwise _activate.
            if (item.IsBought) {
                _purchase.SetActive (false);
                _activate.SetActive (false);
                _alreadyActivate.SetActive (true);

                if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type != item.Type) {
                    _activate.SetActive (true);
                    _alreadyActivate.SetActive (false);
                }
            }
            else {
			    // Button choice for a suit not yet bought. No promo code and no productId shows
			    // the crystals button; no promo code with a productId shows the money button; a
			    // promo code shows the crystals-with-promo button, swapped for the
			    // money-with-promo button when a productId is also set.
			    if (string.IsNullOrEmpty (suitConfiguration.properties.promoCode)) {
				    if (string.IsNullOrEmpty (suitConfiguration.properties.productId)) {
					    _btnBuyByCrystals.SetActive (true);
				    }
				    else {
					    _btnBuyByMoney.SetActive (true);
				    }
			    }
			    else {

				    _btnBuyByMoneyAndPromoCode.SetActive (false);
				    _btnBuyByCrystalsAndPromoCode.SetActive (true);

				    if (!string.IsNullOrEmpty (suitConfiguration.properties.productId)) {
					    _btnBuyByMoneyAndPromoCode.SetActive (true);
					    _btnBuyByCrystalsAndPromoCode.SetActive (false);
				    }

				    _promoCode = suitConfiguration.properties.promoCode;
			    }
            }

            _iconAppearance.SetSprite (suitConfiguration.uiIcon);

            // Store prices are requested only when there is a productId; the formatted price goes
            // into both the money label and its shadow at each index.
            if (!string.IsNullOrEmpty (suitConfiguration.properties.productId)) {
                for (int i = 0; i < _lblPriceCrystals.Length; i++) {
                    TextMesh mesh = _lblPriceMoney [i];
                    string pr = DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetFormattedPrice (string.Format ("{0}", suitConfiguration.properties.productId));
                    _lblShadowPriceMoney [i].text = pr;
                    mesh.text = pr;
                }
            }

            // The crystal price is written for every item, bought or not and whether or not it
            // also sells for money; for example, a price of 250 puts "250" in every crystal label
            // and its shadow.
            for (int i = 0; i < _lblPriceCrystals.Length; i++) {
                TextMesh mesh = _lblPriceCrystals [i];
                string pr = suitConfiguration.properties.price.ToString ();
                _lblShadowPriceCrystals [i].text = pr;
                mesh.text = pr;
            }
        }

        /// <summary>
        /// Follows the same steps as ConfigureForSuit using the transform config, but it does not
        /// first hide the five purchase buttons, so only buttons switched on here change state.
        /// </summary>
        private void ConfigureForTransformation (TransformItem item) {
            TransformConfig config = MonoSingleton<GameConfiguration>.Instance.TransformsConfigManager.GetTransformConfiguration (item.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblTitle, config.title);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblShadowTitle, config.title);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblDescription, config.description);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblShadowDescription, config.description);

            if (item.IsBought) {
                _purchase.SetActive (false);
                _activate.SetActive (false);
                _alreadyActivate.SetActive (true);

                // Compared with MissionSetting.Transformation, so _alreadyActivate shows only for
                // the transformation currently chosen.
                if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Transformation.Type != item.Type) {
                    _activate.SetActive (true);
                    _alreadyActivate.SetActive (false);
                }
            }
            else {
                if (string.IsNullOrEmpty (config.properties.promoCode)) {
                    if (string.IsNullOrEmpty (config.properties.productId)) {
                        _btnBuyByCrystals.SetActive (true);
                    }
                    else {
                        _btnBuyByMoney.SetActive (true);
                    }
                }
                else {

                    _btnBuyByMoneyAndPromoCode.SetActive (false);
                    _btnBuyByCrystalsAndPromoCode.SetActive (true);

                    if (!string.IsNullOrEmpty (config.properties.productId)) {
                        _btnBuyByMoneyAndPromoCode.SetActive (true);
                        _btnBuyByCrystalsAndPromoCode.SetActive (false);
                    }

                    _promoCode = config.properties.promoCode;
                }
            }


            _iconAppearance.SetSprite (config.uiIcon);

            if (!string.IsNullOrEmpty (config.properties.productId)) {
                for (int i = 0; i < _lblPriceCrystals.Length; i++) {
                    TextMesh mesh = _lblPriceMoney [i];
                    string pr = DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetFormattedPrice (string.Format ("{0}", config.properties.productId));
                    _lblShadowPriceMoney [i].text = pr;
                    mesh.text = pr;
                }
            }

            for (int i = 0; i < _lblPriceCrystals.Length; i++) {
                TextMesh mesh = _lblPriceCrystals [i];
                string pr = config.properties.price.ToString ();
                _lblShadowPriceCrystals [i].text = pr;
                mesh.text = pr;
            }
        }

        /// <summary>
        /// Follows the same steps as ConfigureForTransformation using the bike config, and also
        /// leaves the purchase buttons unhidden at the start.
        /// </summary>
        private void ConfigureForBike(BikeItem item) {
            BikeConfig config = MonoSingleton<GameConfiguration>.Instance.BikesConfigManager.GetBikeConfiguration(item.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);

            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblTitle, config.title);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblShadowTitle, config.title);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblDescription, config.description);
            DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblShadowDescription, config.description);

            if (item.IsBought) {
                _purchase.SetActive(false);
                _activate.SetActive(false);
                _alreadyActivate.SetActive(true);

                // Compared with MissionSetting.Bike, the bike currently chosen.
                if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type != item.Type) {
                    _activate.SetActive(true);
                    _alreadyActivate.SetActive(false);
                }
            }
            else {
                if (string.IsNullOrEmpty(config.properties.promoCode)) {
                    if (string.IsNullOrEmpty(config.properties.productId)) {
                        _btnBuyByCrystals.SetActive(true);
                    }
                    else {
                        _btnBuyByMoney.SetActive(true);
                    }
                }
                else {

                    _btnBuyByMoneyAndPromoCode.SetActive(false);
                    _btnBuyByCrystalsAndPromoCode.SetActive(true);

                    if (!string.IsNullOrEmpty(config.properties.productId)) {
                        _btnBuyByMoneyAndPromoCode.SetActive(true);
                        _btnBuyByCrystalsAndPromoCode.SetActive(false);
                    }

                    _promoCode = config.properties.promoCode;
                }
            }


            _iconAppearance.SetSprite(config.uiIcon);

            if (!string.IsNullOrEmpty(config.properties.productId)) {
                for (int i = 0; i < _lblPriceCrystals.Length; i++) {
                    TextMesh mesh = _lblPriceMoney[i];
                    string pr = DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetFormattedPrice(string.Format("{0}", config.properties.productId));
                    _lblShadowPriceMoney[i].text = pr;
                    mesh.text = pr;
                }
            }

            for (int i = 0; i < _lblPriceCrystals.Length; i++) {
                TextMesh mesh = _lblPriceCrystals[i];
                string pr = config.properties.price.ToString();
                _lblShadowPriceCrystals[i].text = pr;
                mesh.text = pr;
            }
        }

        /// <summary>
        /// The config is looked up again from the stored model and the current character, so the
        /// purchase path follows the config at click time.
        /// </summary>
        private void OnBuyBtn () {
            if (_model is SuitItem) {
                SuitItem temp = _model as SuitItem;
                SuitConfig config = MonoSingleton<GameConfiguration>.Instance.SuitsConfigManager.GetSuitConfiguration (temp.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);
                // No productId means a crystal purchase through ShopModel; a productId goes
                // straight to PurchaseProduct on BloomixQuestPurchaseContext.
                if (string.IsNullOrEmpty (config.properties.productId)) {
                    if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanBuySuit (temp)) {
                        MonoSingleton<AppController>.Instance.Model.ShopModel.OnBuySuit (temp);
                    }
                    else {
                        // When CanBuySuit fails, the refill popup opens. After each successful
                        // refill purchase the callback checks CanBuySuit again and, only once it
                        // passes, closes the popup and buys the suit captured in temp.
                        PopupRefillCrystalsView popupRefill = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView> ();
                        popupRefill.successPurchaseCallback += (productId) => {
                            if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanBuySuit (temp)) {
                                popupRefill.Close ();
                                MonoSingleton<AppController>.Instance.Model.ShopModel.OnBuySuit (temp);
                            }
                        };
                        popupRefill.Show (_model, false, false);
                    }
                }
                else {
                    DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.PurchaseProduct(config.properties.productId);
                }
            }

            // Same flow for a transformation, using CanBuyTransform and OnBuyTransform.
            if (_model is TransformItem) {
                TransformItem temp = _model as TransformItem;
                TransformConfig config = MonoSingleton<GameConfiguration>.Instance.TransformsConfigManager.GetTransformConfiguration (temp.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);
                if (string.IsNullOrEmpty (config.properties.productId)) {
                    if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanBuyTransform (temp)) {
                        MonoSingleton<AppController>.Instance.Model.ShopModel.OnBuyTransform (temp);
                    }
                    else {
                        PopupRefillCrystalsView popupRefill = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView> ();
                        popupRefill.successPurchaseCallback += (productId) => {
                            if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanBuyTransform (temp)) {
                                popupRefill.Close ();
                                MonoSingleton<AppController>.Instance.Model.ShopModel.OnBuyTransform (temp);
                            }
                        };
                        popupRefill.Show (_model, false, false);
                    }
                }
                else {
                    DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.PurchaseProduct(config.properties.productId);
                }

            }

            // Same flow for a bike, using CanBuyBike and OnBuyBike.
            if (_model is BikeItem) {
                BikeItem temp = _model as BikeItem;
                BikeConfig config = MonoSingleton<GameConfiguration>.Instance.BikesConfigManager.GetBikeConfiguration(temp.Type, MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type);
                if (string.IsNullOrEmpty(config.properties.productId)) {
                    if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanBuyBike(temp)) {
                        MonoSingleton<AppController>.Instance.Model.ShopModel.OnBuyBike(temp);
                    }
                    else {
                        PopupRefillCrystalsView popupRefill = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
                        popupRefill.successPurchaseCallback += (productId) => {
                            if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanBuyBike(temp)) {
                                popupRefill.Close();
                                MonoSingleton<AppController>.Instance.Model.ShopModel.OnBuyBike(temp);
                            }
                        };
                        popupRefill.Show(_model, false, false);
                    }
                }
                else {
                    DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.PurchaseProduct(config.properties.productId);
                }

            }
        }

        /// <summary>
        /// Callback that OnPromoBtn gives to the promo popup; it only marks the stored item as
        /// bought and does not reconfigure this view or change MissionSetting.
        /// </summary>
        private void OnSubmitPromoCode () {
            if (_model is SuitItem) {
                (_model as SuitItem).IsBought = true;
            }

            if (_model is TransformItem) {
                (_model as TransformItem).IsBought = true;
            }

            if (_model is BikeItem) {
                (_model as BikeItem).IsBought = true;
            }
        }

        /// <summary>
        /// Replaces the matching suit, transformation or bike property of MissionSetting with the
        /// stored item object.
        /// </summary>
        private void OnActivateBtn () {
            if (_model is SuitItem) {
                MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit = _model as SuitItem;
            }

            if (_model is TransformItem) {
                MonoSingleton<AppController>.Instance.Model.MissionSetting.Transformation = _model as TransformItem;
            }

            if (_model is BikeItem) {
                MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike = _model as BikeItem;
            }
        }

        /// <summary>
        /// Opens the promo code popup with the code read from the config during configuration, and
        /// OnSubmitPromoCode as its callback.
        /// </summary>
        private void OnPromoBtn () {
            DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupEnterPromoCodeView> ().Show (_promoCode, OnSubmitPromoCode);
        }
    }
}
