/*
 * Keeps one power-up item view in sync with its model. It observes that PowerUpItem and redraws
 * the view each time the item reports a change. ApplyModel swaps the observed item, and
 * OnReleaseResource detaches from it.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Shops
{
  public class MagicItemController : CytaVan.UI.UIController<MagicItemView>, IObserver
  {
    private PowerUpItem _model;

    public MagicItemController()
      : base()
    {
    }

    protected override void _OnEnable()
    {
      base._OnEnable();
      MonoSingleton<AppController>.Instance.Model.MissionSetting.AddObserver(this);
    }

    public void OnObjectChanged(object observable)
    {
      if (observable is PowerUpItem)
        View.ApplyModel((observable as PowerUpItem));
    }

    public void ApplyModel(PowerUpItem item)
    {
      // Detaches from the previous item first, so only the current one can trigger redraws. The
      // item passed in must not be null.
      if (_model != null)
        _model.RemoveObserver(this);
      _model = item;
      _model.AddObserver(this);
      View.ApplyModel(_model);
    }

    protected override void OnReleaseResource()
    {
      base.OnReleaseResource();
      if (_model != null)
        _model.RemoveObserver(this);
    }
  }
}
