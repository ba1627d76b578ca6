/*
 * Forwards an on/off state to its TabIconView, calling ApplyModel only when the value changes;
 * since the state starts false, a first assignment of false sends nothing.
 */
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using UnityEngine;

namespace BloomixQuest.UI
{
    public class TabIconController : UIController<TabIconView>
    {
        private bool _isActive;

        public bool Active
        {
            set 
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    View.ApplyModel(_isActive);
                }
            }
        }
    }
}
