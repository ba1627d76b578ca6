/*
 * Map-scene shop view that adds two backgrounds and a start button. The appearance and characters
 * tabs use the horizontal background, and the crystals and magic tabs use the vertical one.
 * Disabling resets to horizontal, and enabling also shows the menu interior.
 */
using CytaVan.UI;
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;
using CytaVan.Core;
using BloomixQuest.Scene;

namespace BloomixQuest.UI.Shops
{
  public class ShopMapView : ShopGameView
  {
    [SerializeField]
    private GameObject _verticalBG;

    [SerializeField]
    private GameObject _horizontalBG;

    public ShopMapView()
      : base()
    {
    }
    protected override void OnEnable()
    {
      base.OnEnable();
        FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(true, true);
    }

    private void OnBtnStartGameClick()
    {
      // Loads the scene for the mission currently stored in MissionSetting.
      SceneLoader.LoadScene(MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission);
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      // Resetting here means the next opening starts with the horizontal background, which matches
      // the characters tab that the base controller opens.
      _verticalBG.SetActive(false);
      _horizontalBG.SetActive(true);
    }

    protected override void OnBtnAppearanceClick(tk2dUIToggleButton toggle)
    {
      base.OnBtnAppearanceClick(toggle);
        _verticalBG.SetActive(false);
        _horizontalBG.SetActive(true);
    }
    protected override void OnBtnCharactersClick(tk2dUIToggleButton toggle)
    {
      base.OnBtnCharactersClick(toggle);
        _verticalBG.SetActive(false);
        _horizontalBG.SetActive(true);
    }
    protected override void OnBtnCrystalsClick(tk2dUIToggleButton toggle)
    {
      base.OnBtnCrystalsClick(toggle);
        // The background swaps after the base handler runs, even when that handler reported the
        // tab as already open.
        _horizontalBG.SetActive(false);
        _verticalBG.SetActive(true);
    }
    protected override void OnBtnMagicClick(tk2dUIToggleButton toggle)
    {
      base.OnBtnMagicClick(toggle);
        _horizontalBG.SetActive(false);
        _verticalBG.SetActive(true);
    }
  }
}
