/*
 * Ties a popup's Unity lifecycle to PopupManager: Awake registers it and then runs OnCreate,
 * enabling and disabling report show and close, and destruction unregisters it through UIView's
 * OnReleaseResource.
 */
using UnityEngine;
using UnityEngine.UI;
using CytaVan.Core;

namespace CytaVan.UI
{
    public abstract class PopupView : UIView
    {
        /// <summary>
        /// You must override this method for be certain what happened when PopupView was sent "close" signal
        /// </summary>
        public abstract void Close();

        #region <<LifeCycle>>

        protected virtual void OnCreate()
        {
        }

        void Awake()
        {
            PopupManager.Instance.RegisterPopup(this);

            OnCreate();
        }

        protected virtual void OnEnable()
	    {
            PopupManager.Instance.OnShowPopup(this);
	    }

        protected virtual void OnDisable()
        {
            // IsAlive is checked on disable and release because these run during teardown, when
            // the manager may already be gone.
            if (PopupManager.IsAlive)
                PopupManager.Instance.OnClosePopup(this);
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            if (PopupManager.IsAlive)
                PopupManager.Instance.UnRegisterPopup(this);
        }

        #endregion        
    }

}
