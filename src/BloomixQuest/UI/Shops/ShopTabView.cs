/*
 * Base view for shop tabs. It owns the scroll area, the list of spawned item objects and the item
 * spacing. Each time the area scrolls, it reports the item nearest the scroll position through
 * OnItemScrolledEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Shops
{
  public class ShopTabView : UIView
  {
    [SerializeField]
    protected tk2dUIScrollableArea scrollableArea;

    [SerializeField]
    protected List<GameObject> _items = new List<GameObject>();

    [SerializeField]
    protected float itemSize = 4.53f;

    public ShopTabView()
      : base()
    {
    }

    public event Action<int> OnItemScrolledEvent;

    protected override void OnStart()
    {
        base.OnStart();
        scrollableArea.OnScroll += OnScroll;
    }

    protected override void OnReleaseResource()
    {
      base.OnReleaseResource();
      scrollableArea.OnScroll -= OnScroll;
    }

    protected void OnScroll(tk2dUIScrollableArea scrollArea)
    {
      if (OnItemScrolledEvent != null)
          OnItemScrolledEvent(GetCurrentItemIndex());
    }

    /// <summary>
    /// These navigation hooks are empty here and are meant to be overridden.
    /// </summary>
    public virtual void SetArrowBtnState(int index)
	{
	}

	public virtual void GoTo(int index)
    {
    }

    public virtual void GoToNext()
    {
    }

    public virtual void GoToPrev()
    {
    }

    protected virtual int GetCurrentItemIndex()
    {
      // Rounds the horizontal content offset to the nearest item. With itemSize 4.53 and x = -7,
      // (7 + 2.265) / 4.53 ≈ 2.05, which truncates to 2. The result is then clamped to the item
      // range.
      return Mathf.Clamp((int)((-scrollableArea.contentContainer.transform.localPosition.x + itemSize / 2) / itemSize), 0, _items.Count-1);
    }
  }
}
