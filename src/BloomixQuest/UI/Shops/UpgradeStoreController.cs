/*
 * Shows the upgrade store and keeps it current. While enabled, it observes the ShopModel and
 * refreshes the panel on any change. It handles the view's buy-all request by asking the shop
 * model to fully upgrade power-ups for the given total price.
 */
using CytaVan.Core;
using BloomixQuest.App;
using CytaVan.Domain.Observer;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;
using BloomixQuest.UI.Popup;
using BloomixQuest.Configuration;

namespace BloomixQuest.UI.Shops
{
  public class UpgradeStoreController : UIController<UpgradeStoreView>, IObserver
  {
    public UpgradeStoreController()
      : base()
    {
    }

    protected override void _OnEnable()
    {
      base._OnEnable();
      View.OnBuyAllEvent += BuyAllUpgrades;
      ShopModel model = MonoSingleton<AppController>.Instance.Model.ShopModel;
      model.AddObserver(this);
        View.ApplyModel(model);
    }

    protected override void _OnDisable()
    {
      base._OnDisable();
      // Both subscriptions are undone here, so a disabled store receives no model changes or
      // buy-all events.
      View.OnBuyAllEvent -= BuyAllUpgrades;
      MonoSingleton<AppController>.Instance.Model.ShopModel.RemoveObserver(this);
    }

    public void OnObjectChanged(object observable)
    {
      if (observable is ShopModel)
        View.UpdatePanelView();
    }

    private void BuyAllUpgrades(int totalPrice)
    {
      ShopModel shopModel = MonoSingleton<AppController>.Instance.Model.ShopModel;
      // When the shop model reports failure, the crystal refill popup opens with no item attached.
      if (!shopModel.OnFullyUpgradePowerUps(totalPrice))
        DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>().Show(null, false, false);
    }
  }
}
