/*
 * Draws one power-up upgrade card and handles its upgrade button. OnApplyModel looks up the
 * power-up's configuration by type. It then chooses between the max badge and the next level's
 * price, fills the localized title, description and current-level text, lights the earned upgrade
 * points and sets the icon. The upgrade handler either spends crystals through the shop model or
 * opens the crystal refill popup and retries after a purchase.
 */
using System;
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Configuration;
using BloomixQuest.UI.Popup;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Shops
{
  public class MagicItemView : UIView
  {
    [SerializeField]
    private GameObject _btnUpgrade;

    [SerializeField]
    private GameObject _btnMax;

    [SerializeField]
    private tk2dSprite _icon;

    [SerializeField]
    private TextMesh _lblTitle;

    [SerializeField]
    private TextMesh _lblShadowTitle;

    [SerializeField]
    private TextMesh _lblDescription;

    [SerializeField]
    private TextMesh _lblShadowDescription;

    [SerializeField]
    private TextMesh _lblInfo;

    [SerializeField]
    private TextMesh _lblShadowInfo;

    [SerializeField]
    private TextMesh _lblPrice;

    [SerializeField]
    private TextMesh _lblShadowPrice;

    private PowerUpItem _powerUp;

    [SerializeField]
    private tk2dUIToggleButton[] _upgradePoints;

    [SerializeField]
    private string _keySuffixHack = string.Empty;

    public MagicItemView() : base()
    {
    }

    protected override void OnApplyModel(object model)
    {
      base.OnApplyModel(model);
      if (model is PowerUpItem)
      {
        _powerUp = model as PowerUpItem;
        PowerUpConfig cfg = MonoSingleton<GameConfiguration>.Instance.PowerUpsConfigManager.GetPowerUpConfiguration(_powerUp.Type);

        // Levels are zero-based, so with 5 configured levels, level 4 is the last one and shows
        // the max badge instead of a price.
        if (_powerUp.Level >= cfg.levels.Count - 1)
        {
          _btnUpgrade.gameObject.SetActive(false);
          _btnMax.gameObject.SetActive(true);
        }
        else
        {
          // The price shown is for the next level: level 2 of 5 reads the price of levels[3]. The
          // clamp keeps the index inside the list.
          int nextLvl = Mathf.Clamp((_powerUp.Level + 1),0, cfg.levels.Count - 1);
           string priceMark = cfg.levels[nextLvl].price.ToString();
           _lblPrice.text = priceMark;
           _lblShadowPrice.text = priceMark;
        }
        // The title and description keys get _keySuffixHack appended, so a serialized suffix picks
        // a different key for each view instance.
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblTitle, cfg.title + _keySuffixHack, string.Empty);
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblShadowTitle, cfg.title + _keySuffixHack , string.Empty);
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblDescription, cfg.description + _keySuffixHack, string.Empty);
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblShadowDescription, cfg.description + _keySuffixHack, string.Empty);
        // The current-level text indexes levels by Level directly, so Level must be below the
        // configured level count.
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblInfo, cfg.levels[_powerUp.Level].levelDescription, string.Empty);
        DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh(_lblShadowInfo, cfg.levels[_powerUp.Level].levelDescription, string.Empty);

        // Turns on one point for each gained level, capped by the number of point toggles; level 3
        // with 5 points lights indices 0 to 2.
        for(int i = 0; i < _powerUp.Level && i < _upgradePoints.Length; i++)
        {
          _upgradePoints[i].IsOn = true;
        }
        _icon.SetSprite(cfg.uiIcon);
      }
    }

    private void OnBtnUpgrade()
    {
      // The shop model decides affordability; the view only chooses between upgrading now and
      // asking for crystals.
      if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanUpgradePowerUp(_powerUp))
        MonoSingleton<AppController>.Instance.Model.ShopModel.OnUpgradePowerUp(_powerUp);
      else
      {
        PopupRefillCrystalsView popupRefillCrystalls = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
        // After a successful crystal purchase, the callback checks affordability again. Only if
        // the upgrade is now possible does it close the popup and apply the upgrade; otherwise the
        // popup stays open.
        popupRefillCrystalls.successPurchaseCallback += (productId) =>
        {
          if (MonoSingleton<AppController>.Instance.Model.ShopModel.CanUpgradePowerUp(_powerUp))
          {
            popupRefillCrystalls.Close();
            MonoSingleton<AppController>.Instance.Model.ShopModel.OnUpgradePowerUp(_powerUp);
          }
        };
        DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>().Show(_powerUp, false, false);
      }
    }
  }
}
