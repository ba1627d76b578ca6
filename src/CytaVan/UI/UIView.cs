/*
 * Base for UI views that forwards Unity's Start and OnDestroy messages and the public ApplyModel
 * call to overridable hooks, so subclasses override OnStart, OnReleaseResource and OnApplyModel
 * instead of the messages.
 */
using UnityEngine;

namespace CytaVan.UI
{
	public class UIView : MonoBehaviour
	{
        #region <<LifeCycle>>
        
        protected virtual void OnStart()
        {

        }

		void Start ()
		{
            OnStart();
        }

        protected virtual void OnReleaseResource()
        {

        }

        void OnDestroy()
        {
            OnReleaseResource();
        }
			
        #endregion

        protected virtual void OnApplyModel(object model)
        {

        }

        public void ApplyModel(object model)
        {
            OnApplyModel(model);
        }
	}
}
