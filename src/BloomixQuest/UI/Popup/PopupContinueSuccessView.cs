/*
 * Popup view that starts hidden and turns its continue and restart clicks into events for its
 * controller; closing just deactivates the object.
 */
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;

namespace BloomixQuest.UI.Popup
{
	public class PopupContinueSuccessView : PopupView
	{

        public event System.Action OnBtnRestartEvent;
        public event System.Action OnBtnContinueEvent;

		public PopupContinueSuccessView ()
		{
		}

        protected override void OnStart()
        {
            this.gameObject.SetActive(false);
        }

        public void OnBtnContinueClick()
        {
			// The null check lets a click pass silently when no controller is subscribed.
			if (OnBtnContinueEvent != null)
			{
				OnBtnContinueEvent();
			}
        }

        public void OnBtnGameRestartClick()
        {
           
			// Like continue, a restart click does nothing while no handler is attached.
			if (OnBtnRestartEvent != null)
			{
				OnBtnRestartEvent();
			}
        }

        public override void Close()
        {
            this.gameObject.SetActive(false);
        }
	}
}
