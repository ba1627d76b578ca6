/*
 * Popup view that raises refill, restart and resume events from its button clicks and deactivates
 * itself on close.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using BloomixQuest.Domain.Game.UI;

namespace BloomixQuest.UI.Popup
{
	public class PopupRefillToResumeView : PopupView
	{
		[SerializeField]
		private GameObject _offerContainer;
		[SerializeField]
		private GameObject _resultContainer;

		public event Action OnBtnRefillEvent;
		public event Action OnBtnRestartEvent;
		public event Action OnBtnResumeEvent;

		public PopupRefillToResumeView()
		{
		}

		private void OnBtnRefillClick()
		{
			// A click is dropped when nothing is subscribed, which is the case while the
			// controller is disabled.
			if (OnBtnRefillEvent != null)
			{
				OnBtnRefillEvent();
			}
		}

		private void OnBtnRestartClick()
		{
			if (OnBtnRestartEvent != null)
			{
				OnBtnRestartEvent();
			}
		}

		private void OnBtnResumeClick()
		{
			if (OnBtnResumeEvent != null)
			{
				OnBtnResumeEvent();
			}
		}

		public override void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
