/*
 * Builds the power-up tab. Each PowerUpItem gets a clone of the item prefab, placed along
 * itemsDirection in the scroll area's content container, tracked in _items and given its model.
 * Disabling the view destroys every clone and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Domain.Shops;
using BloomixQuest.Configuration;

namespace BloomixQuest.UI.Shops
{
  public class MagicTabView : ShopTabView
  {
    [SerializeField]
    private MagicItemController _item;

    [SerializeField]
    private Vector3 itemsDirection = new Vector3(1, 0, 0);

    public MagicTabView() : base()
    {
    }

    protected override void OnApplyModel(object model)
    {
      base.OnApplyModel(model);
      if (model is List<PowerUpItem>)
      {
        List<PowerUpItem> itemList = model as List<PowerUpItem>;
        for (int i = 0; i < itemList.Count; i++)
        {
          GameObject item = MonoBehaviour.Instantiate(_item.gameObject) as GameObject;
          item.transform.parent = scrollableArea.contentContainer.transform;
          // With the default direction (1,0,0) and itemSize 4.53, index 2 sits at x = 9.06.
          item.transform.localPosition = itemsDirection * i * itemSize;
          item.transform.localScale = Vector3.one;
          _items.Add(item);

          item.GetComponent<MagicItemController>().ApplyModel(itemList[i]);
        }
        // The length covers the first to the last item, and it is set only when the model is a
        // PowerUpItem list.
        scrollableArea.ContentLength = (itemList.Count - 1) * itemSize;
      }
    }

    private void ClearItems()
    {
      for (int i = 0; i < _items.Count; i++)
      {
        Destroy(_items[i]);
      }
      _items.Clear();
    }

    void OnDisable()
    {
      ClearItems();
    }
  }
}
