/*
 * Base controller for one shop tab. ApplyModel highlights the tab icon and passes the model to the
 * view, and scroll events from the view become item selections. The last selected index is
 * remembered, so a scroll that lands on the same index does nothing.
 */
using UnityEngine;
using CytaVan.UI;

namespace BloomixQuest.UI.Shops
{
  public class ShopTabController : CytaVan.UI.UIController<ShopTabView>
  {
      [SerializeField]
      protected TabIconController _tabIconController;
	  private int _lastSelectedItem = -1;
	  
    public ShopTabController()
      : base()
    {
    }

    protected override void OnCreate()
    {
      base.OnCreate();
      // Subscribed once on creation and removed on release, so the handler stays attached across
      // enable and disable cycles.
      View.OnItemScrolledEvent += View_OnItemScrolledEvent;
    }

    protected override void OnReleaseResource()
    {
      base.OnReleaseResource();
        View.OnItemScrolledEvent -= View_OnItemScrolledEvent;
    }

    protected override void _OnEnable()
    {
      base._OnEnable();
    }

    protected override void _OnDisable()
    {
        base._OnDisable();
        DeSelectTab();
	   // Reset to -1, which matches no index, so the first scroll after re-enabling always selects
	   // an item.
	   _lastSelectedItem = -1;
    }

    protected void SelectTab()
    {
        if (_tabIconController != null)
        {
            _tabIconController.Active = true;
        }
    }

    protected void DeSelectTab()
    {
        if (_tabIconController != null)
        {
            _tabIconController.Active = false;
        }
    }

    public virtual void ApplyModel(object model)
    {
        SelectTab();
        View.ApplyModel(model);
    }

    protected virtual void SelectItemByIndex(int index)
	{
		_lastSelectedItem = index;
		// Subclass views override SetArrowBtnState; the base view does nothing with it.
		View.SetArrowBtnState(index);
	}
	
    private void View_OnItemScrolledEvent(int index)
	{
		if (_lastSelectedItem != index)
			SelectItemByIndex(index);
	}
  }
}
