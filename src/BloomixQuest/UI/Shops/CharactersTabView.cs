/*
 * Lays out the character shop as a horizontal strip: one copy of the item prefab per character,
 * spaced itemSize apart in the scroll container, with arrow buttons that step one item left or
 * right. Every move is a 0.3-second HOTween tween of the container. The scrollable area is
 * disabled while the tween runs, then re-enabled, and OnScroll(null) runs when it completes. The
 * clones and arrow subscriptions live from enable to disable, when the clones are destroyed.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Domain.Observer;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Shops;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace BloomixQuest.UI.Shops {
    public class CharactersTabView : ShopTabView {
        [SerializeField]
        private CharactersItemController _item;

        [SerializeField]
        private tk2dButton _leftArrow;
        [SerializeField]
        private tk2dButton _rightArrow;

        /// <summary>
        /// The arrows are subscribed on each enable and unsubscribed in OnDisable, so repeated
        /// enables do not add handlers twice.
        /// </summary>
        void OnEnable () {
            itemSize = 13.56f;
            _leftArrow.ButtonPressedEvent += ArrowLeftPressedEvent;
            _rightArrow.ButtonPressedEvent += ArrowRightPressedEvent;
        }

        protected override void OnApplyModel (object model) {
            base.OnApplyModel (model);
            if (model is List<CharacterItem>) {
                List<CharacterItem> items = model as List<CharacterItem>;

                // index ends at the last entry matching the current character, or stays 0 if none
                // matches.
                int index = 0;
                for(int i=0; i<items.Count; i++) {
                    if (items[i].Type == MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type) {
                        index = i;
                    }

                    GameObject item = (GameObject)GameObject.Instantiate (_item.gameObject);

                    item.transform.parent = scrollableArea.contentContainer.transform;
                    // With itemSize 13.56 the third item (i = 2) sits at x = 27.12.
                    item.transform.localPosition = new Vector3 (i * itemSize, 0, 0);
                    item.transform.localScale = Vector3.one;

                    _items.Add (item);

                    item.GetComponent<CharactersItemController> ().ApplyModel (items [i]);
                }
                GoTo (index);
            }

            // The length spans from the first item's position to the last one's; 3 items give 2 ×
            // 13.56 = 27.12. It is computed even when the model is not a character list, using
            // whatever _items holds.
            scrollableArea.ContentLength = (_items.Count - 1) * itemSize;
        }

        private void ClearItems(){
            for (int i = 0; i < _items.Count; i++){
                Destroy(_items[i]);
            }
            _items.Clear();
        }
        private void OnDisable () {
            ClearItems();
            _leftArrow.ButtonPressedEvent -= ArrowLeftPressedEvent;
            _rightArrow.ButtonPressedEvent -= ArrowRightPressedEvent;

            _leftArrow.gameObject.SetActive (false);
            _rightArrow.gameObject.SetActive (false);
        }

        /// <summary>
        /// The left arrow shows only when not on the first item and the right arrow only when not
        /// on the last; with 3 items, index 2 hides the right arrow.
        /// </summary>
        public override void SetArrowBtnState (int index) {
            _leftArrow.gameObject.SetActive (index > 0);
            _rightArrow.gameObject.SetActive (index < _items.Count - 1);
        }

        private void ArrowLeftPressedEvent (tk2dButton source) {
            GoToPrev ();
        }

        private void ArrowRightPressedEvent (tk2dButton source) {
            GoToNext ();
        }

        /// <summary>
        /// Shifts the container right by one itemSize from its current position, bringing the
        /// previous item into view.
        /// </summary>
        public override void GoToPrev () {
            base.GoToPrev ();

            scrollableArea.enabled = false;
            HOTween.To (scrollableArea.contentContainer.transform, 0.3f, new TweenParms ()
                .Prop("localPosition", scrollableArea.contentContainer.transform.localPosition + Vector3.right * itemSize)
                .OnComplete(delegate () {
                    scrollableArea.enabled = true;
                    OnScroll(null);
                })
            );
        }

        /// <summary>
        /// Shifts the container left by one itemSize from its current position, bringing the next
        /// item into view.
        /// </summary>
        public override void GoToNext () {
            base.GoToNext ();

            scrollableArea.enabled = false;
            HOTween.To (scrollableArea.contentContainer.transform, 0.3f, new TweenParms ()
                .Prop("localPosition", scrollableArea.contentContainer.transform.localPosition + Vector3.left * itemSize)
                .OnComplete(
				    delegate () {
						scrollableArea.enabled = true;
						OnScroll(null);
					}
				)
            );
        }

        /// <summary>
        /// The target is absolute: index 2 moves the container to x = -27.12, so item 2 at +27.12
        /// lands on the origin.
        /// </summary>
        public override void GoTo (int index) {
            base.GoTo (index);

            scrollableArea.enabled = false;
            HOTween.To (scrollableArea.contentContainer.transform, 0.3f, new TweenParms ()
                .Prop("localPosition", Vector3.left * itemSize * index)
                .OnComplete(delegate () {
                    scrollableArea.enabled = true;
                    OnScroll(null);
                })
            );
        }
    }
}
