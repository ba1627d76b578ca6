/*
 * Ties a map level item model to its view and keeps two static references shared by all level
 * items: the selected one and the last played one. Applying a model moves the observer
 * registration from the old model to the new one. It then marks this controller as selected or
 * last played when the model's order matches LevelItem.Current or LevelItem.Last. A click in the
 * view selects this item, writes its order back to LevelItem.Current and raises the static
 * selection callback. Change notifications from the model refresh the view and the cached status.
 */
using System;
using BloomixQuest.UI.MapMenu;
using CytaVan.Core;
using UnityEngine;
using BloomixQuest.Domain.Game.UI;
using CytaVan.Domain.Observer;

namespace BloomixQuest.UI.MapMenu
{
    public class LevelItemController : CytaVan.UI.UIController<LevelItemView>, CytaVan.Domain.Observer.IObserver
    {
        /// <summary>
        /// Because it is static, one subscriber hears selections from every level item.
        /// </summary>
        public static Action<LevelItemController> OnSelectlevelItem;

        private static LevelItemController _selectedLevel;

        private static LevelItemController _lastPlayedLevel;

        private LevelItem _model;

        private LevelStatus currentStatus;

        /// <returns>The selected level.</returns>
        public static LevelItemController SelectedLevel
        {
            get
            {
                return _selectedLevel;
            }
            set
            {
                SelectLevelItem(value);
            }
        }

        /// <returns>The last played level.</returns>
        public static LevelItemController LastPlayedLevel
        {
            get
            {
                return _lastPlayedLevel;
            }
            protected set
            {
                SetLastLevel(value);
            }
        }

        public LevelItem Model
        {
            get
            {
                return this._model;
            }
        }

        #region IObserver implementation

        public void OnObjectChanged(object observable)
        {
            // Only notifications about this controller's own model refresh the view and the cached
            // status.
            if ((observable as LevelItem).Equals(this._model))
            {
                this.View.ApplyModel(this._model);
                this.currentStatus = _model.Status;
            }
        }

        #endregion

        protected override void _OnEnable()
        {
            // The click handler is added on enable and removed on disable, so a disabled item does
            // not react to clicks.
            this.View.OnClickLevelEvent += this.OnLevelItemSelected;
        }

        protected override void _OnDisable()
        {
            this.View.OnClickLevelEvent -= this.OnLevelItemSelected;
        }

        private void OnLevelItemSelected()
        {
            SelectLevelItem(this);
        }

        public void ApplyModel(LevelItem item)
        {
            // Unregisters from the previous model, so a controller that is given a new model is no
            // longer notified by the old one.
            if (this._model != null)
            {
                this._model.RemoveObserver(this);
            }
            this._model = item;
            this._model.AddObserver(this);
            if (this._model.Order == LevelItem.Current)
            {
                // The field is set directly rather than through SelectLevelItem, so
                // OnSelectlevelItem is not raised when applying a model restores the current
                // selection.
                _selectedLevel = this;
                LevelItem.Current = _selectedLevel.Model.Order;
            }
            this.currentStatus = _model.Status;
            if (this._model.Order == LevelItem.Last)
            {
                // SetLastLevel ignores the controller already stored, so reapplying the same model
                // does not write LevelItem.Last again.
                SetLastLevel(this);
            }

            this.View.ApplyModel(this._model);
        }

        protected override void OnReleaseResource()
        {
            // Removing the observer on release keeps the model from notifying a released
            // controller.
            if (this._model != null)
            {
                this._model.RemoveObserver(this);
            }
        }

        protected static void SelectLevelItem(LevelItemController item)
        {
            // A null item is ignored and leaves the current selection and LevelItem.Current
            // unchanged.
            if (item != null)
            {
                _selectedLevel = item;
                LevelItem.Current = _selectedLevel.Model.Order;


                if (OnSelectlevelItem != null)
                {
                    OnSelectlevelItem(item);
                }					
            }
        }

        protected static void SetLastLevel(LevelItemController item)
        {
            // Skips null and the item already stored; any other item replaces the last played
            // level and its order becomes LevelItem.Last.
            if (item != null && item != _lastPlayedLevel)
            {


                _lastPlayedLevel = item;
                LevelItem.Last = _lastPlayedLevel.Model.Order;
            }
        }

        public void HighlightStars()
        {
        }
    }
}
