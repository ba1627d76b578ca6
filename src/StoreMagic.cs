/*
 * Runs one store entry for an upgradeable skill. Init fills the name, description and icon from a
 * Magic, then UpdateUI reads the player's stored level for that skill type, clamps it, marks
 * progress pips and shows either the next price or the fully-upgraded section. OnBtnUpgradeClick
 * spends crystals and raises the level; if the balance is short, ShowIAPBtn swaps in an in-app
 * crystal pack sized to the shortfall. A successful pack purchase calls OnBtnUpgradeClick again,
 * and while the component is enabled every change of the crystal total redraws the entry through
 * UpdateUI.
 */
using System;

using CytaVan;
using CytaVan.Core;
using UnityEngine;
using Draretec.Domain;

public class StoreMagic : MonoBehaviour
{
    /// <summary>
    /// Cap on the shown level: UpdateUI clamps the stored level to it and switches to the
    /// fully-upgraded section once it is reached.
    /// </summary>
    public const int MAX_LEVEL_POWERUP = 5;

    [SerializeField]
    private PurchasingBehaviour _purchaseIAP;

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _description;
    [SerializeField]
    private UISprite _sprite;

    [SerializeField] private GameObject _upgradeSection;
    [SerializeField] private GameObject _fullUpgradedSection;

    [SerializeField] private GameObject _btnCrystalsBuy;
    [SerializeField] private UILabel _lblCrystalsBuy;

    [SerializeField] private GameObject _btnIAPBuy;
    [SerializeField] private UILabel _lblIAPPrice;
    [SerializeField] private UILabel _lblIAPCrystals;

    [SerializeField] private UISprite[] _progressPoints;

    [SerializeField] private UILabel _nxtLvlDescription;

    private Magic _magic;
    /// <summary>
    /// Cached by UpdateUI and used as an index into Prices and LevelDescriptions, so the price at
    /// index n is what the upgrade from level n costs.
    /// </summary>
    private int _skillLevel;

    /// <summary>
    /// Crystals still missing for the next level; OnBtnBuyIAPClick uses it to pick which pack to
    /// buy.
    /// </summary>
    private int _lackingCrystals;

    public Magic Magic
    {
        get { return this._magic; }
    }

#region MonoBehaviour

    /// <summary>
    /// The handler is removed again in OnDisable, so only enabled entries redraw on crystal
    /// changes.
    /// </summary>
    private void OnEnable()
    {
        GameStatisticNew.Instance.OnTotalCrystalsChanged += OnTotalCrystalsChangedEvent;
    }

    private void OnDisable()
    {
        GameStatisticNew.Instance.OnTotalCrystalsChanged -= OnTotalCrystalsChangedEvent;
    }

#endregion

    public void Init(Magic magic)
    {
        this._magic = magic;

        this._name.text = Localization.Instance.GetValueByKey(this._magic.Name);
        this._description.text
            = Localization.Instance.GetValueByKey(this._magic.Description);
        this._sprite.spriteName = this._magic.SpriteName;

        this.UpdateUI();

        ShowCrystalsBtn();
    }

    private void ShowCrystalsBtn()
    {
        _lblCrystalsBuy.text = _magic.Prices[_skillLevel].ToString();
        _btnIAPBuy.SetActive(false);
        _btnCrystalsBuy.SetActive(true);
    }

    private void UpdateUI()
    {
        var gameStatistic = GameStatisticNew.Instance;

        var skill = "empty";
        switch (_magic.Type) {
            case SkillType.Magnet:
                _skillLevel = gameStatistic.CurrentPlayerSkills.MagnetLevel;
                skill = "Magnet";
                break;
            case SkillType.Shield:
                _skillLevel = gameStatistic.CurrentPlayerSkills.ShieldLevel;
                skill = "Shield";
                break;
            case SkillType.TimeWarp:
                _skillLevel = gameStatistic.CurrentPlayerSkills.TimeWarpLevel;
                skill = "TimeWarp";
                break;
            case SkillType.CrystalEnhancement:
                _skillLevel = gameStatistic.CurrentPlayerSkills.CrystalEnhancementLevel;
                skill = "CrystalEnhacement";
                break;
            case SkillType.Flight:
                _skillLevel = gameStatistic.CurrentPlayerSkills.FlightLevel;
                skill = "Flight";
                break;
            default:
                Debug.LogError("This will never happen :) Only if you have old StoreData.txt in your cache");
                break;
        }

        // A stored level of 7 becomes 5 here, so any level of 5 or more reaches the fully-upgraded
        // branch below.
        _skillLevel = Mathf.Min(MAX_LEVEL_POWERUP, _skillLevel);
        for (int i = 0; i < Mathf.Min(_skillLevel, _progressPoints.Length, MAX_LEVEL_POWERUP); i++)
        {
            _progressPoints[i].spriteName = "powerup-level-full";
        }

        // Out-of-range lookups fall back to sentinels instead of throwing. For example, with five
        // prices and level 5, Prices.Count <= 5 gives skillPrice -999 and the error is logged.
        var levelDescription = _magic.LevelDescriptions.Count <= _skillLevel ? "#error#" :
            _magic.LevelDescriptions[_skillLevel];

        var skillPrice = _magic.Prices.Count <= _skillLevel ? -999 : _magic.Prices[_skillLevel];

        if (levelDescription == "#error#" || skillPrice == -999)
        {
            Debug.LogError("StoreMagic::UpdateUI levelDescription " + levelDescription +
                                " skillPrice " + skillPrice + " for skill " + skill + " level "+ _skillLevel);
        }

        // Maxed skills hide the upgrade controls and return before any price or button handling.
        if (_skillLevel >= MAX_LEVEL_POWERUP)
        {
            _upgradeSection.SetActive(false);
            _fullUpgradedSection.SetActive(true);
            _nxtLvlDescription.text = Localization.Instance.GetValueByKey(levelDescription);
            return;
        }

        // When short, only the shortfall is recorded and the buttons keep their state. Example:
        // price 1200 and balance 800 give _lackingCrystals 400.
        if (gameStatistic.TotalCrystals < skillPrice)
        {
            _lackingCrystals
                = skillPrice - GameStatisticNew.Instance.TotalCrystals;
        }
        else
        {
            _btnIAPBuy.SetActive(false);
            _btnCrystalsBuy.SetActive(true);
        }

        _lblCrystalsBuy.text = skillPrice.ToString();
        _nxtLvlDescription.text = Localization.Instance.GetValueByKey(levelDescription);
    }

    public void OnBtnUpgradeClick()
    {
        var gameStatistic = GameStatisticNew.Instance;

        // This second crystal count also counts toward the price and absorbs any overdraft of the
        // main total below.
        int honestlyBastards = GameStatisticNew.Instance.GetHonestlyCrystals();

        // Affordability adds both counts, while the shortfall uses TotalCrystals alone. Example:
        // price 1000, total 300, second count 200: 500 < 1000, so _lackingCrystals is 700 and the
        // 1500 pack is offered.
        if (gameStatistic.TotalCrystals + honestlyBastards < _magic.Prices[_skillLevel])
        {
            _lackingCrystals
                = _magic.Prices[_skillLevel] - GameStatisticNew.Instance.TotalCrystals;
            ShowIAPBtn(_lackingCrystals);
            return;
        }

        // Post-increment keeps the level from before the upgrade, which is what analytics
        // receives.
        int currentLevel = -1;

        switch (_magic.Type) {
            case SkillType.Magnet:
                currentLevel = gameStatistic.CurrentPlayerSkills.MagnetLevel++;
                break;
            case SkillType.Shield:
                currentLevel = gameStatistic.CurrentPlayerSkills.ShieldLevel++;
                break;
            case SkillType.TimeWarp:
                currentLevel = gameStatistic.CurrentPlayerSkills.TimeWarpLevel++;
                break;
            case SkillType.CrystalEnhancement:
                currentLevel = gameStatistic.CurrentPlayerSkills.CrystalEnhancementLevel++;
                break;
            case SkillType.Flight:
                currentLevel = gameStatistic.CurrentPlayerSkills.FlightLevel++;
                break;
        }

        // The price uses the _skillLevel cached by the last UpdateUI, taken before the increment
        // above.
        gameStatistic.TotalCrystals -= _magic.Prices[_skillLevel];
        // An overdraft is moved onto the second count and the total is set to zero. Example: total
        // 300, second count 800, price 1000: total becomes -700, then the second count becomes 100
        // and the total 0.
        if ((int)gameStatistic.TotalCrystals < 0)
        {
            honestlyBastards += (int)gameStatistic.TotalCrystals;

            gameStatistic.TotalCrystals = 0;
            GameStatisticNew.Instance.SetHonestlyCrystals(honestlyBastards);
        }
        gameStatistic.UpdatePlayerSkill(_magic.Type);

        MonoSingleton<GameAnalytics>.Instance.TrackPowerUpgrade(_magic.Type, currentLevel);

        // The null check lets the store run without LevelSettings; a bonus is activated only
        // outside the lobby.
        if (LevelSettings.Instance != null)
        {
            BonusController bonusController = null;
            if (LevelSettings.Instance.CurrentLevelType != LevelType.Lobby)
            {
                bonusController = CommonFacade.Instance.View.PlayerController.View.BonusController;
            }

            if (bonusController != null)
            {
                bonusController.ActivateBonus(_magic.Type);
            }
        }
    }

    /// <summary>
    /// Offers the smallest pack that covers the shortfall and shows its localized price. Example:
    /// 2600 lacking skips 2500 and offers 4500. Above 100000 no pack fits, so the entry is redrawn
    /// by UpdateUI instead.
    /// </summary>
    public void ShowIAPBtn(int lackingCrystals)
    {
        _btnIAPBuy.SetActive(true);
        _btnCrystalsBuy.SetActive(false);

        if (lackingCrystals <= 500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.500crystals");
            _lblIAPCrystals.text = "500";
        }
        else if (lackingCrystals <= 1500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.1500crystals");
            _lblIAPCrystals.text = "1500";
        }
        else if (lackingCrystals <= 2500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.2500crystals");
            _lblIAPCrystals.text = "2500";
        }
        else if (lackingCrystals <= 4500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.4500crystals.android");
            _lblIAPCrystals.text = "4500";
        }
        else if (lackingCrystals <= 10000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.10000crystals");
            _lblIAPCrystals.text = "10000";
        }
        else if (lackingCrystals <= 30000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.30000crystals");
            _lblIAPCrystals.text = "30000";
        }
        else if (lackingCrystals <= 50000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.50000crystals");
            _lblIAPCrystals.text = "50000";
        }
        else if (lackingCrystals <= 100000) {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.100000crystals");
            _lblIAPCrystals.text = "100000";
        }
        else {
            UpdateUI();
        }
    }

    /// <summary>
    ///     Позваляет покупать кристаллы 
    /// </summary>
    public void OnBtnBuyIAPClick()
    {
        // Thresholds match ShowIAPBtn, so the pack bought is the one whose price was shown there;
        // above 100000 nothing is bought.
        if (_lackingCrystals <= 500)
        {
            _purchaseIAP.Buy500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 1500)
        {
            _purchaseIAP.Buy1500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 2500)
        {
            _purchaseIAP.Buy2500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 4500)
        {
            _purchaseIAP.Buy4500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 10000)
        {
            _purchaseIAP.Buy10000Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 30000)
        {
            _purchaseIAP.Buy30000Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 50000)
        {
            _purchaseIAP.Buy50000Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_lackingCrystals <= 100000) {
            _purchaseIAP.Buy100000Crystalls(OnPurchasingCrystalsSuccess);
        }
    }

    

    /// <summary>
    /// Runs the full upgrade check again, so if the balance is still short the in-app offer is
    /// shown again.
    /// </summary>
    private void OnPurchasingCrystalsSuccess()
    {
        this.OnBtnUpgradeClick();
    }

    private void OnTotalCrystalsChangedEvent()
    {
        this.UpdateUI();
    }
}
