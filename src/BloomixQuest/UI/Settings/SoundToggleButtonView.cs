/*
 * Shows an on/off volume toggle from a float model. Above 0.2 it uses the green sprite and the
 * localized btn_on text. Otherwise it uses the grey sprite and btn_off. The title and its shadow
 * always get the same string.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using CytaVan.Core;

namespace BloomixQuest.UI.Settings
{
	public class SoundToggleButtonView : UIView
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

			if (model is float) {
				float val = (float)model;

				// Uses the same 0.2 threshold as SettingsPanelView; for example, 0.5 shows on,
				// while 0 or 0.2 shows off.
				if (val > 0.2f) {
					_btnSprite.SetSprite ("base_btn_green");

					var str = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey ("btn_on");

					_btnShadowTitle.text = str;
					_btnTitle.text = str;
				} else {
					_btnSprite.SetSprite ("base_btn_grey");

					var str = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey ("btn_off");

					_btnShadowTitle.text = str;
					_btnTitle.text = str;
				}
			} 
		}

		/// <summary>
		/// Raises OnBtnClickEvent only when something is subscribed, such as
		/// SoundToggleButtonController while it is enabled.
		/// </summary>
		private void OnBtnClick() 
		{
			if (OnBtnClickEvent != null) {
				OnBtnClickEvent ();
			}
		}
	}
}
