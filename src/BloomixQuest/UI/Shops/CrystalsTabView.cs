/*
 * Builds the crystal tab's vertical list. For each InAppItem it clones the item prefab under the
 * scroll area's content container, stacks the clone downward, records it in the shared _items list
 * and hands it its model. The clones live until the view is disabled; then they are destroyed and
 * the list is emptied, so each enable starts with no items.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;
using CytaVan.Core;
using BloomixQuest.App;

namespace BloomixQuest.UI.Shops
{
    public class CrystalsTabView: ShopTabView
    {
        [SerializeField]
        private CrystalsItemController _item;

        public CrystalsTabView()
            : base()
        {
        }

        void OnEnable()
        {
            // Item spacing for this tab is set on every enable, so it overrides any serialized
            // itemSize.
            itemSize = 4.82f;
        }

        protected override void OnApplyModel(object model)
        {
            base.OnApplyModel(model);
            if (model is List<InAppItem>)
            {
                List<InAppItem> itemList = model as List<InAppItem>;
                for (int i = 0; i < itemList.Count; i++)
                {
                    GameObject item = MonoBehaviour.Instantiate(_item.gameObject) as GameObject;
                    item.transform.parent = scrollableArea.contentContainer.transform;
                    // Items stack downward; for example, index 2 lands at y = -(2 × 4.82) = -9.64.
                    item.transform.localPosition = new Vector3(0, (i * itemSize) * -1, 0);
                    item.transform.localScale = Vector3.one;
                    _items.Add(item);

                    item.GetComponent<CrystalsItemController>().ApplyModel(itemList[i]);
                }
            }
            // The content length spans from the first item's origin to the last, so three items
            // give 2 × 4.82 = 9.64.
            scrollableArea.ContentLength = (_items.Count - 1) * itemSize;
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
