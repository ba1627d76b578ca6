/*
 * Lays out shop appearance items as clones of one AppearanceItemController template, placed along
 * itemsDirection inside the base tab's scrollable area. Left and right arrow buttons step through
 * the items with a short tween. Each suit, transform or bike entry gets its own clone bound to
 * that item. The clones are kept in _items and destroyed when the view is disabled. Arrow
 * visibility follows the current index, and after each tween the scroll area is re-enabled and
 * OnScroll is called.
 */
using UnityEngine;
using CytaVan.UI;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace BloomixQuest.UI.Shops
{
	public class AppearanceTabView : ShopTabView
	{
		[SerializeField] 
		private AppearanceItemController _item;
		
		[SerializeField] 
		private tk2dButton _leftArrow;
		[SerializeField] 
		private tk2dButton _rightArrow;

		/// <summary>
		/// The direction of one slot step; each item sits at itemsDirection * index * itemSize.
		/// </summary>
		[SerializeField]
		private Vector3 itemsDirection = new Vector3(1, 0, 0);

		void OnEnable()
		{
			// The arrows are optional. Without both, no arrow handlers are hooked, and OnDisable
			// and SetArrowBtnState leave the arrows alone.
			if(_leftArrow == null || _rightArrow == null)
			{
				return;
			}

			_leftArrow.ButtonPressedEvent += ArrowLeftPressedEvent;
			_rightArrow.ButtonPressedEvent += ArrowRightPressedEvent;
		}

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);
			
			if(model is List<object>)
			{
				List<object>list = model as List<object>;

				for(int i = 0; i < list.Count; i++)
				{
					// Each matching entry clones the template, parents the clone to the content
					// container, places and rescales it, records it in _items for later
					// destruction, and binds it to its item.
					if(list[i] is SuitItem)
					{
						GameObject itemInstance = (GameObject)Instantiate(_item.gameObject);

						itemInstance.transform.parent = scrollableArea.contentContainer.transform;
						// Position uses the list index. With itemSize 2 and the default direction,
						// the entry at index 3 sits at (6, 0, 0). An entry of another type leaves
						// its slot empty.
						itemInstance.transform.localPosition = itemsDirection * i * itemSize;
						// Scale is reset to one after reparenting, so the container's scale does
						// not carry over into the clone.
						itemInstance.transform.localScale = Vector3.one;
						
						_items.Add(itemInstance);
						
						itemInstance.GetComponent<AppearanceItemController>().ApplyModel(list[i] as SuitItem);
					}

					if(list[i] is TransformItem)
					{
						GameObject itemInstance = (GameObject)Instantiate(_item.gameObject);
						
						itemInstance.transform.parent = scrollableArea.contentContainer.transform;
						itemInstance.transform.localPosition = itemsDirection * i * itemSize;
						itemInstance.transform.localScale = Vector3.one;
						
						_items.Add(itemInstance);

						itemInstance.GetComponent<AppearanceItemController>().ApplyModel(list[i] as TransformItem);
					}
					if(list[i] is BikeItem)
					{
						GameObject itemInstance = (GameObject)Instantiate(_item.gameObject);
						
						itemInstance.transform.parent = scrollableArea.contentContainer.transform;
						itemInstance.transform.localPosition = itemsDirection * i * itemSize;
						itemInstance.transform.localScale = Vector3.one;
						
						_items.Add(itemInstance);
						
						itemInstance.GetComponent<AppearanceItemController>().ApplyModel(list[i] as BikeItem);
					}
				}
				GoTo(0);
				// The content length spans from the first slot to the last. For example, 4 entries
				// with itemSize 2 give 6.
				scrollableArea.ContentLength = (list.Count - 1) * itemSize;
			}
		}

		private void ClearItems()
		{
			for(int i = 0; i < _items.Count; i++)
			{
				Destroy(_items[i]);
			}
			_items.Clear();
		}

		void OnDisable()
		{
			// Clones are destroyed on every disable, so the list has to be applied again after the
			// view is re-enabled.
			ClearItems();
			
			if(_leftArrow == null || _rightArrow == null)
			{
				return;
			}

			_leftArrow.ButtonPressedEvent -= ArrowLeftPressedEvent;
			_rightArrow.ButtonPressedEvent -= ArrowRightPressedEvent;
			
			// Both arrows are hidden on disable; SetArrowBtnState shows them again as the index
			// requires.
			_leftArrow.gameObject.SetActive(false);
			_rightArrow.gameObject.SetActive(false);
		}

		public override void SetArrowBtnState (int index)
		{
			if(_leftArrow == null || _rightArrow == null)
			{
				return;
			}

			// The left arrow shows after the first item and the right arrow before the last. With
			// 4 items, index 0 shows only the right arrow and index 3 only the left. With zero or
			// one item, both stay hidden.
			_leftArrow.gameObject.SetActive(index > 0);
			_rightArrow.gameObject.SetActive(index < _items.Count - 1);
		}

		#region ArrowPressedHandlers
		private void ArrowLeftPressedEvent(tk2dButton source)
		{
			GoToPrev();
		}


		private void ArrowRightPressedEvent(tk2dButton source)
		{
			GoToNext();
		}

		#endregion

		#region Popup Manipulation
		public override void GoToPrev()
		{
			base.GoToPrev ();
			// Scroll input is off during the 0.3 s tween so dragging cannot move the content while
			// it animates. OnComplete turns it back on.
			scrollableArea.enabled = false;
			
			// Moves the content right by one itemSize to bring the previous item into view, using
			// Vector3.right whatever itemsDirection is.
			HOTween.To (scrollableArea.contentContainer.transform, 0.3f, new TweenParms ()
			            .Prop ("localPosition", scrollableArea.contentContainer.transform.localPosition + Vector3.right * itemSize)
			            .OnComplete (delegate() {
				scrollableArea.enabled = true;
				OnScroll(null);
			})
			            );
		}

		public override void GoToNext()
		{
			base.GoToNext ();
			scrollableArea.enabled = false;
			
			// Moves the content left by one itemSize to bring the next item into view, again along
			// the x axis only.
			HOTween.To (scrollableArea.contentContainer.transform, 0.3f, new TweenParms ()
			            .Prop ("localPosition", scrollableArea.contentContainer.transform.localPosition + Vector3.left * itemSize)
			            .OnComplete (delegate() {
				scrollableArea.enabled = true;
				OnScroll(null);
			})
			            );
		}

		public override void GoTo (int index)
		{
		}
		#endregion
	}

}
