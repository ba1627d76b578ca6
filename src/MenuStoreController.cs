/*
 * Drives the main menu store popup: it holds the current section, asks the view to show, animate
 * and fill it, and records screens for analytics. Awake creates the model before anything reads
 * IsOpen. Show registers this object as the current popup with PopupManager, and Close removes it,
 * notifies the menu controller and hides. The arrow handlers step _current through the model's
 * section list, wrapping around at both ends.
 */
using System;
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;
using Draretec.Domain;


public class MenuStoreController : MonoBehaviour, IClosable
{
    [SerializeField]
    MenuStoreView _view;

    MenuStoreModel _model;

    /// <summary>
    /// Starts on Magic and is kept across Show and Hide, so reopening returns to the last section
    /// viewed.
    /// </summary>
    StoreSection _current = StoreSection.Magic;

    public bool IsOpen
    {
        get
        {
            return _model.IsOpen;
        }
    }

    void Awake()
    {
        _model = new MenuStoreModel();
        _view.UpdateUI(_current);
    }

    public void Show()
    {
        _view.Show();

        _view.StartArrowsTween();
        _view.UpdateUI(_current);
        _model.IsOpen = true;
        MonoSingleton<PopupManager>.Instance.SetCurrentPopup(this);
        GameAnalytics.LogScreen("MainStore_" + GetNameForTab(_current));
    }

    public void Hide()
    {
        _view.Hide();

        _view.StopArrowsTween();
        _model.IsOpen = false;
        GameAnalytics.LogScreen("MainMenu");
    }

    public void OnLeftArrowClick()
    {
        MonoSingleton<GameAnalytics>.Instance.TrackTapOnSwitchShopBtnInMain(0);

        // At the first section the index becomes -1, which throws and is caught to wrap to the
        // last: from Magic, 0 - 1 fails and gives Chapters.
        try
        {
            _current = _model.Sections[_model.Sections.IndexOf(_current) - 1];
        }
        catch
        {
            _current = _model.Sections[_model.Sections.Count - 1];
        }
        GameAnalytics.LogScreen("MainStore_" + GetNameForTab(_current));
        _view.UpdateUI(_current);
    }

    public void OnRightArrowClick()
    {
        MonoSingleton<GameAnalytics>.Instance.TrackTapOnSwitchShopBtnInMain(1);
        
        try
        {
            // Past the last section the index equals Count and throws, so Chapters wraps to Magic.
            _current = _model.Sections[_model.Sections.IndexOf(_current) + 1];
        }
        catch
        {
            _current = _model.Sections[0];
        }

        GameAnalytics.LogScreen("MainStore_" + GetNameForTab(_current));
        _view.UpdateUI(_current);
    }

    public void Close()
    {
        MonoSingleton<PopupManager>.Instance.RemoveCurrentPopup();
        MenuFacade.Instance.MenuController.OnBtnHideStoreClick();
        Hide();
    }

    /// <summary>
    /// Sections without a case yield "Unknown" in the logged screen name.
    /// </summary>
    private string GetNameForTab(StoreSection storeSection)
    {
        string sectionName = "Unknown";
        switch(storeSection)
        {
            case StoreSection.Chapters:
                sectionName = "Chapters";
                break;
            case StoreSection.Clothing:
                sectionName = "Clothing";
                break;
            case StoreSection.Crystals:
                sectionName = "Crystals";
                break;
            case StoreSection.Magic:
                sectionName = "Magic";
                break;
        }
        return sectionName;
    }
}
