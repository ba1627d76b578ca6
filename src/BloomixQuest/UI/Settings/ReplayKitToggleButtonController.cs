/*
 * Forwards clicks from its ReplayKitToggleButtonView to anyone subscribed to OnBtnClicked, and
 * passes only bool models on to the view. The view subscription is added on enable and removed on
 * disable, so a disabled controller forwards nothing.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.App;
using CytaVan.Core;

namespace BloomixQuest.UI.Settings
{
	public class ReplayKitToggleButtonController : UIController<ReplayKitToggleButtonView> 
	{
		public Action OnBtnClicked;

		protected override void _OnEnable ()
		{
			base._OnEnable ();

			View.OnBtnClickEvent += OnBtnClickAction;
		}

		protected override void _OnDisable ()
		{
			base._OnDisable ();

			View.OnBtnClickEvent -= OnBtnClickAction;
		}

		public void ApplyModel(object model) 
		{
			// A model that is not a bool is ignored, and the view keeps its previous look.
			if (model is bool) {
				View.ApplyModel (model);
			}
		}

		private void OnBtnClickAction() 
		{
			if (OnBtnClicked != null) {
				OnBtnClicked ();
			}
		}
	}
}
