/*
 * Gift panel where the player picks how many crystals to send, in steps of hundreds and capped at
 * their total. Accept sends the gift request through EndlessContext. Crystals are deducted only
 * when its success event fires, after which the panel refreshes and closes. The event is
 * subscribed in OnEnable and removed in OnDisable.
 */
#region

using System;
using UnityEngine;
using CytaVan;
using CytaVan.Core;
using CodeStage.AntiCheat.ObscuredTypes;

#endregion

public class PanelGameGifts : MonoBehaviour, IClosable
{
    [SerializeField] private UILabel _crystalsLbl;
    [SerializeField] private UILabel _totalCrystals;
    [SerializeField] private Texture2D _giftIcon;

    private int _crystalCount;

    private void OnEnable()
    {
        UpdateUI();
        EndlessContext.Instance.OnGiftRequestSentSuccess += OnGiftRequestSentSuccessEvent;
    }

    private void OnDisable()
    {
        EndlessContext.Instance.OnGiftRequestSentSuccess -= OnGiftRequestSentSuccessEvent;
    }

    public void UpdateUI()
    {
        if (_crystalCount > GameStatisticNew.Instance.TotalCrystals)
        {
            _crystalCount = GameStatisticNew.Instance.TotalCrystals;
        }
        _crystalsLbl.text = _crystalCount.ToString();
        _totalCrystals.text = GameStatisticNew.Instance.TotalCrystals.ToString();
    }

    public void OnBtnLessClick()
    {
        // Steps down to the next lower hundred: 250 gives 150 * 0.01 = 1.5, rounded up to 2, so
        // 200; 300 gives 200; 0 gives -100, which is clamped to 0.
        _crystalCount = Convert.ToInt32(Math.Round(Math.Ceiling((_crystalCount - 100) * 0.01f), 1) * 100);
        if (_crystalCount < 0)
        {
            _crystalCount = 0;
        }
        _crystalsLbl.text = _crystalCount.ToString();
    }

    public void OnBtnMoreClick()
    {
        // When another 100 would pass the total, the total itself is taken; otherwise the sum is
        // cut to a whole hundred by integer division. For example, 250 becomes 300, but with a
        // total of 320 it becomes 320.
        if (GameStatisticNew.Instance.TotalCrystals < _crystalCount + 100)
        {
            _crystalCount = GameStatisticNew.Instance.TotalCrystals;
        }
        else
        {
            _crystalCount = ((_crystalCount + 100) / 100) * 100;
        }
        _crystalsLbl.text = _crystalCount.ToString();
    }

    public void OnBtnAcceptClick()
    {
        if (_crystalCount > 0)
        {
            EndlessContext.Instance.SendGiftRequest(GPGameRequestType.TYPE_GIFT, 14, _giftIcon, Localization.Instance.GetValueByKey("gift_massage_text"),
                                                    _crystalCount.ToString());
        }
    }

    private void OnGiftRequestSentSuccessEvent()
    {
        GameStatisticNew.Instance.TotalCrystals -= _crystalCount;
        UpdateUI();
        Close();
    }

    public void Close()
    {
        MenuFacade.Instance.View.ShowGameGiftPanel(false);
        PopupManager.Instance.RemoveCurrentPopup();
    }

    public void OnBtnMyGiftsClick()
    {
        EndlessContext.Instance.ShowGameGifts();
    }
}
