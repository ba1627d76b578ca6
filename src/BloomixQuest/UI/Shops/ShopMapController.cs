/*
 * Main shop variant that runs after the base OnStart has hidden it. It opens its view through the
 * window manager and shows itself only when the scene controller's exact type is
 * EndlessEquipSceneController.
 */
using System;
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;
using CytaVan.Core;
using BloomixQuest.Scene;

namespace BloomixQuest.UI.Shops
{
  public class ShopMapController : ShopGameController
  {
    public ShopMapController()
      : base()
    {
    }

    protected override void OnStart()
    {
      base.OnStart();
      Type type = FindObjectOfType<BloomixQuestSceneController>().GetType();

      if (type == typeof(EndlessEquipSceneController))
      {
        DonDestroyMonoSingleton<WindowManager>.Instance.OpenWindow(View);
        base.gameObject.SetActive(true);
      }
    }

  }
}
