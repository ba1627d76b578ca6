/*
 * Runs the in-game shop's tabs and restores the player's equipment when the shop closes. Tab
 * handling matches the main shop: the view's tab event selects a ShopTabController from _tabs by
 * exact runtime type, the previous tab is hidden, and the new tab receives the ShopModel. The
 * appearance tab opens first. On disable the controller also hides all tabs and re-applies the
 * mission setting's transformation, suit or bike to the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;
using CytaVan.Core;

namespace BloomixQuest.UI.Shops
{
  public class ShopInGameController : UIController<ShopInGameView>
  {
    [SerializeField]
    private List<ShopTabController> _tabs;

    private ShopTabController _currentTab;

    public ShopInGameController()
      : base()
    {
    }

    protected override void _OnEnable()
    {
      base._OnEnable();

      View.OnTabEvent += OnTab;

      // GetTab yields null for an empty _tabs list, and the following line would then throw.
      _currentTab = GetTab(typeof(AppearanceTabController));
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
      // Re-applies only the item that matches the player's current state, taken from
      // MissionSetting, so the player shows the stored choice; other states are left untouched. A
      // PlayerBuilder must exist in the scene.
      PlayerBuilder player = FindObjectOfType<PlayerBuilder>();
      switch(player.PlayerState)
      {
        case PlayerBuilder.CurrentPlayerState.InFlight: player.SetTransformation(MonoSingleton<AppController>.Instance.Model.MissionSetting.Transformation.Type);break;
        case PlayerBuilder.CurrentPlayerState.InSuit: player.SetSuit(MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type);break;
        case PlayerBuilder.CurrentPlayerState.OnBike: player.SetBike(MonoSingleton<AppController>.Instance.Model.MissionSetting.Bike.Type);break;
      }
    }

    protected override void OnCreate()
    {
      base.OnCreate();
    }

    public bool OnTab(Type tabType)
    {
      // False means the tab is already open, and the view then undoes the toggle's flip.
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
      // A type not found in the list falls back to the first tab.
      return _tabs[0];
    }

    protected override void OnReleaseResource()
    {
      base.OnReleaseResource();
    }
  }
}
