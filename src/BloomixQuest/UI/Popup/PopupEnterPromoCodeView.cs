/*
 * Promo code popup with two states: a default input and a retry input shown after a wrong code.
 * Show opens it with the expected code and a success callback. Submitting compares the text
 * exactly, and a match closes the popup before running the callback. Each enter button is enabled
 * and green only while its input has text.
 */
using System;
using CytaVan.UI;
using UnityEngine;
using CytaVan.Core;
using System.Security.Cryptography;
using BloomixQuest.Domain.Shops;

namespace BloomixQuest.UI.Popup
{
	public class PopupEnterPromoCodeView : PopupView
	{
		[SerializeField]
		private GameObject _defaultCodeContainer;
		[SerializeField]
		private GameObject _wrongCodeContainer;
		[SerializeField]
		private tk2dUITextInput_NativeTextMesh _defaultCodeLabel;
		[SerializeField]
		private tk2dUITextInput_NativeTextMesh _wrongCodeLabel;
		[SerializeField]
		private tk2dButton _defaultEnterBtn;
		[SerializeField]
		private tk2dButton _wrongEnterBtn;
		[SerializeField]
		private tk2dSlicedSprite _defaultEnterSprite;
		[SerializeField]
		private tk2dSlicedSprite _wrongEnterSprite;


		private string _correctCode;
		private Action successCallback;

		public PopupEnterPromoCodeView()
		{
		}

        protected override void OnStart()
		{
			base.gameObject.SetActive(false);

			// Text change handlers are attached once on start and removed in OnReleaseResource,
			// not on each enable.
			_defaultCodeLabel.OnTextChange += OnDefaultTextChanged;
			_wrongCodeLabel.OnTextChange += OnWrongTextChanged;
		}

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();
			_defaultCodeLabel.OnTextChange -= OnDefaultTextChanged;
			_wrongCodeLabel.OnTextChange -= OnWrongTextChanged;
        }

        private void OnBtnClose()
		{
			Close();
		}

        protected override void OnEnable()
        {
            base.OnEnable();
			// Each enable starts in the default state, even if the popup was closed in the retry
			// state.
			_defaultCodeContainer.SetActive(true);
			_wrongCodeContainer.SetActive(false);
        }

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		public override void Close()
		{
			// Clearing both texts and then refreshing both buttons leaves them disabled and grey
			// for the next opening.
			_defaultCodeLabel.Text = string.Empty;
			_wrongCodeLabel.Text = string.Empty;
			// The handlers read the fields directly, so null is enough as the argument.
			OnDefaultTextChanged(null);
			OnWrongTextChanged(null);
			base.gameObject.SetActive(false);
		}

		public void Show(string correctCode, Action callback)
		{
			base.gameObject.SetActive(true);

			_correctCode = correctCode;
			successCallback = callback;
		}

		private bool VerifyPromoCode(tk2dUITextInput_NativeTextMesh codeLabel)
		{
			string enteredCode = codeLabel.Text;
			// The input is cleared whether or not the code matches, and the comparison is exact
			// and case-sensitive.
			codeLabel.Text = string.Empty;
			return _correctCode == enteredCode;
		}

		private void OnSubmitBtnClick()
		{
			// Whichever input is active in the hierarchy tells which state the submit came from.
			if (_defaultCodeLabel.gameObject.activeInHierarchy)
			{
				if (VerifyPromoCode(_defaultCodeLabel))
				{
					// Close runs before the callback, so the callback sees the popup hidden and
					// cleared.
					Close();
					successCallback();
				}
				else
				{
					_defaultCodeContainer.SetActive(false);
					_wrongCodeContainer.SetActive(true);
				}
				OnDefaultTextChanged(null);
			}
			else
			{
				// In the retry state a wrong code keeps the retry state; only the text is cleared.
				if (VerifyPromoCode(_wrongCodeLabel))
				{
					Close();
					successCallback();
				}
				OnWrongTextChanged(null);
			}
		}

		private void OnDefaultTextChanged(tk2dUITextInput_NativeTextMesh input)
		{
			// Empty text gives a disabled button with the grey sprite; any text gives the green
			// one.
			bool btnActive = _defaultCodeLabel.Text != string.Empty;
			_defaultEnterBtn.enabled = btnActive;
			_defaultEnterSprite.SetSprite(btnActive ? "base_btn_green" : "base_btn_grey");
		}

		private void OnWrongTextChanged(tk2dUITextInput_NativeTextMesh input)
		{
			bool btnActive = _wrongCodeLabel.Text != string.Empty;
			_wrongEnterBtn.enabled = btnActive;
			_wrongEnterSprite.SetSprite(btnActive ? "base_btn_green" : "base_btn_grey");
		}

	}
}
