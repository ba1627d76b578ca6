/*
 * Runs tab switching for the main shop window. When enabled, it listens to the view's tab event
 * and opens the characters tab with the current ShopModel. Each tab request hides the active tab,
 * finds the matching controller in _tabs by exact runtime type, shows it and applies the same
 * ShopModel. Disabling unsubscribes and hides every tab.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;
using BloomixQuest.Scene;

namespace BloomixQuest.UI.Shops
{
  public class ShopGameController : UIController<ShopGameView>
  {
    [SerializeField]
    private List<ShopTabController> _tabs;

    private ShopTabController _currentTab;

    public ShopGameController() : base() 
    {
    }

    protected override void _OnEnable()
    {
      base._OnEnable();

      View.OnTabEvent += OnTab;
      // GetTab returns null when _tabs is empty, and the next line then throws.
      _currentTab = GetTab(typeof(CharactersTabController));
      _currentTab.gameObject.SetActive(true);
      _currentTab.ApplyModel(MonoSingleton<AppController>.Instance.Model.ShopModel);

    }

    protected override void _OnDisable()
    {
      base._OnDisable();

      View.OnTabEvent-= OnTab;
      foreach(ShopTabController tab in _tabs)
      {
        tab.gameObject.SetActive(false);
      }
    }

    protected override void OnStart()
    {
      // Starts hidden; ShopMapController re-activates it in its own OnStart, but only for one
      // scene type.
      base.gameObject.SetActive(false);
    }

    public bool OnTab(Type tabType)
    {
      // Returning false tells the view that the requested tab is already open, so the view undoes
      // the clicked toggle's flip.
      if((_currentTab != null) && (_currentTab.GetType() == tabType)){
        return false;
      }
      if(_currentTab != null)
      {
        _currentTab.gameObject.SetActive(false);
      }
      _currentTab = GetTab(tabType);
      ShopModel shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;

      if (_currentTab != null)
      {
        _currentTab.gameObject.SetActive(true);
        _currentTab.ApplyModel(shopModel);
      }
      else
      {
        Debug.LogWarning("Shop: tab is null");
      }
      return true;
    }


    private ShopTabController GetTab(Type tabType)
    {
        if (_tabs == null || _tabs.Count == 0)
        {
            Debug.LogWarning("Shop: Can't find tab: tabs is null or empty");
            return null;
        }

      foreach(ShopTabController tab in _tabs)
      {
        if(tab.GetType() == tabType)
        {
          return tab;
        }
      }
      // A type that is not found falls back to the first configured tab instead of null.
      return _tabs[0];
    }

    protected override void OnReleaseResource()
    {
      base.OnReleaseResource();
    }
  }
}
