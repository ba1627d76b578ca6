/*
 * Raises OnTabEvent with the controller type for the appearance, magic or crystals tab when its
 * button is clicked. It undoes the toggle's flip when the handler returns false because that tab
 * is already open.
 */
using System;
using CytaVan.UI;
using UnityEngine;

namespace BloomixQuest.UI.Shops
{
  public class ShopInGameView : UIView
  {
    public ShopInGameView()
      : base()
    {
    }

    public event Func<Type, bool> OnTabEvent;

    private void OnBtnAppearanceClick(tk2dUIToggleButton toggle)
    {
      if (OnTabEvent != null && !OnTabEvent(typeof(AppearanceTabController)))
        toggle.IsOn = !toggle.IsOn;
    }

    private void OnBtnMagicClick(tk2dUIToggleButton toggle)
    {
      if (OnTabEvent != null && !OnTabEvent(typeof(MagicTabController)))
        toggle.IsOn = !toggle.IsOn;
    }

    private void OnBtnCrystalsClick(tk2dUIToggleButton toggle)
    {
      if (OnTabEvent != null && !OnTabEvent(typeof(CrystalsTabController)))
        toggle.IsOn = !toggle.IsOn;
    }
  }
}
