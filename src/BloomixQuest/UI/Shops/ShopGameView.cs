/*
 * Hosts the main shop's tab buttons and menu HUD. Each tab button handler sets whether the player
 * preview is shown, then raises OnTabEvent with the target tab controller type, and the subscribed
 * controller does the switching. The handlers are virtual, so the map variant can add background
 * changes.
 */
using System;
using CytaVan.UI;
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.Scene;

namespace BloomixQuest.UI.Shops
{
  public class ShopGameView : UIView
  {
    [SerializeField]
    private MenuHudController _menuHud;
    public ShopGameView()
      : base()
    {
    }

    public event Func<Type, bool> OnTabEvent;

    public MenuHudController MenuHud
    {
      get
      {
        return _menuHud;
      }
    }

    protected virtual void OnEnable()
    {
        // The HUD title is passed as a localization key on each enable.
        _menuHud.SetupMenuHUD("lbl_store_title");
    }
      protected virtual void OnDisable()
    {
          // The HUD is hidden on disable only when the active scene controller is a
          // MainSceneController; in other scenes it is left as it is.
          if (FindObjectOfType<BloomixQuestSceneController>() as MainSceneController)
          {
             _menuHud.HideMenuHUD();
          }
    }

    protected virtual void OnBtnCharactersClick(tk2dUIToggleButton toggle)
    {
        FindObjectOfType<MenuInterriorGUIView>().ShowPlayerPreview(true);

      // A false result means the tab was already active, so flipping IsOn undoes the click's
      // change and the button stays in its previous state.
      if (OnTabEvent != null && !OnTabEvent(typeof(CharactersTabController)))
        toggle.IsOn = !toggle.IsOn;
    }

    protected virtual void OnBtnAppearanceClick(tk2dUIToggleButton toggle)
    {
        FindObjectOfType<MenuInterriorGUIView>().ShowPlayerPreview(true);

      if (OnTabEvent != null && !OnTabEvent(typeof(AppearanceTabController)))
        toggle.IsOn = !toggle.IsOn;
    }

    protected virtual void OnBtnMagicClick(tk2dUIToggleButton toggle)
    {
        FindObjectOfType<MenuInterriorGUIView>().ShowPlayerPreview(false);
      if (OnTabEvent != null && !OnTabEvent(typeof(MagicTabController)))
            toggle.IsOn = !toggle.IsOn;
    }

    protected virtual void OnBtnCrystalsClick(tk2dUIToggleButton toggle)
    {
        FindObjectOfType<MenuInterriorGUIView>().ShowPlayerPreview(false);

      if (OnTabEvent != null && !OnTabEvent(typeof(CrystalsTabController)))
        toggle.IsOn = !toggle.IsOn;
    }
  }
}
