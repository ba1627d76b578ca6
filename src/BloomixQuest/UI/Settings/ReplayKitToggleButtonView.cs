/*
 * Shows the record toggle state from a bool model. True selects the carroty sprite and the
 * localized btn_onrecord text. False selects the grey sprite and btn_record. The title and its
 * shadow copy always get the same string.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using CytaVan.Core;

namespace BloomixQuest.UI.Settings
{
	public class ReplayKitToggleButtonView : UIView
	{
		public Action OnBtnClickEvent;

		[SerializeField]
		private tk2dSlicedSprite _btnSprite;
		
		[SerializeField]
		private TextMesh _btnTitle;

		[SerializeField]
		private TextMesh _btnShadowTitle;


		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);

			if (model is bool) {
				bool val = (bool)model;

				if (val) {
					_btnSprite.SetSprite ("base_btn_carroty");

					var str = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey ("btn_onrecord");

					_btnShadowTitle.text = str;
					_btnTitle.text = str;
				} else {
					_btnSprite.SetSprite ("base_btn_grey");

					var str = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey ("btn_record");

					_btnShadowTitle.text = str;
					_btnTitle.text = str;
				}
			} 
		}

		/// <summary>
		/// Raises OnBtnClickEvent only when something is subscribed, such as
		/// ReplayKitToggleButtonController while it is enabled.
		/// </summary>
		private void OnBtnClick() 
		{
			if (OnBtnClickEvent != null) {
				OnBtnClickEvent ();
			}
		}
	}
}
