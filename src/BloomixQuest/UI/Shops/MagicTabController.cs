/*
 * Passes only the ShopModel's PowerUps list to the base tab logic and ignores any other model type
 * entirely.
 */
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Shops
{
  public class MagicTabController : ShopTabController
  {
    public MagicTabController()
      : base()
    {
    }

    public override void ApplyModel(object model)
    {
      if (model is ShopModel)
      {
        var items = (model as ShopModel).PowerUps;
        base.ApplyModel(items);
      }
    }

    protected override void _OnEnable()
    {
      base._OnEnable();
    }
  }
}
