/*
 * Backs the info panel. When it is enabled, it logs the screen and asks the SDK binding to show
 * rich media. Its click handlers restore purchases, build a localized support mail, swap in the
 * authors panel, or open social and studio pages. Several handlers act only after an internet
 * check, and a failed check shows a localized alert. Close hands the panel back to the menu
 * controller and the popup stack. Iniztialize prepares the other-apps controller.
 */
using System;
using UnityEngine;

namespace CytaVan
{
	using CytaVan.Core;
	using CytaVan.Utils;

	public class PanelInfoBehaviour : MonoBehaviour, IClosable 
	{
		[SerializeField]
		private UIPanel _panelAuthors;

		[SerializeField]
		private OtherAppsController _otherAppsController;

		public OtherAppsController OtherAppsController 
		{
			get
			{
				return _otherAppsController;
			}
		}

		/// <summary>
		/// Recipient handed to the mail composer in OnBtnContactUsClick.
		/// </summary>
		private const string  MailAdress = "support@studio.example";

		void OnEnable()
		{
			global::GameAnalytics.LogScreen("Info");
			CytaVanSdkBinding.Instance.AMRichMediaShow("Info");
		}

		#region IClosable

		/// <summary>
		/// Hides the panel through the menu controller before popping it off the popup stack, then
		/// reports the main menu as the current analytics screen.
		/// </summary>
		public void Close()
		{
			MenuFacade.Instance.MenuController.SetInfoPanelActive(false);
			PopupManager.Instance.RemoveCurrentPopup();
			global::GameAnalytics.LogScreen("MainMenu");
		}
		#endregion

		#region Clickable

		public void OnBtnRestorePurchasesClick()
		{
			// Restoring runs only in the success callback. The screen log after this call sits
			// outside both callbacks, so it is recorded whatever the check reports.
			NetworkService.CheckInternetConnection(() =>
			{
				PurchaseContext.Instance.RestorePurchases();
			}, (errorMsg) =>
			{
	            AndroidMessage.Create(
	                Localization.Instance.GetValueByKey("alert_internet_error_title"),
	                Localization.Instance.GetValueByKey("alert_internet_error_body"));
	        });
	        global::GameAnalytics.LogScreen("RestorePurchases");
	    }

		public void OnBtnContactUsClick()
		{
			String email_subject = Localization.Instance.GetValueByKey("email_subject");
			String email_template = Localization.Instance.GetValueByKey("email_template");
			
			// Newlines in the localized template are replaced with HTML line-break tags before the
			// template is filled.
			email_template = email_template.Replace("\n", "<br/>");
			
			// The localized subject is a format string: placeholder 0 gets the app name, 1 the
			// bundle version, 2 the current locale and 3 the fixed number 251.
			email_subject = String.Format(email_subject, ApplicationConfiguration.applicationName, ApplicationConfiguration.applicationBundleVersion, Localization.Instance.Locale, 251);
			
			TimeZone localZone = TimeZone.CurrentTimeZone;
			TimeSpan currentOffset = localZone.GetUtcOffset(DateTime.Now);
			// Only the hours part of the offset is kept, so for a +5:30 zone the suffix reads "
			// UTC+5".
			string currentTimeStr = DateTime.Now.ToString() + " UTC+" + currentOffset.Hours;
			
			// Body placeholders 0 to 3 receive the device model, operating system, system language
			// and the local time string built above.
			email_template = String.Format(email_template,  SystemInfo.deviceModel, SystemInfo.operatingSystem, Application.systemLanguage, currentTimeStr);
			SocialManager.ETShowMailComposer(MailAdress, email_subject, email_template);
	        global::GameAnalytics.LogScreen("ContactUs");
	    }

		public void OnBtnAuthorsClick()
		{
			// Swaps this panel for the authors panel and registers the authors behaviour as the
			// current popup, so the next close acts on it.
			_panelAuthors.gameObject.SetActive(true);
			gameObject.SetActive(false);
			PopupManager.Instance.SetCurrentPopup(_panelAuthors.GetComponent<PanelAuthorsBehaviour>());
		}

		public void OnBtnFacebookClick()
		{
			MonoLog.Log(MonoLog.Channel.Menu, "OnBtnFacebookClick clicked");
			// Opens the page and then also asks the social manager to post a fixed message, with
			// no internet check first.
			Application.OpenURL("http://rate.studio.example/apple/bloomix/social/facebook");
			SocialManager.SNPostToFacebook("test.com", "Wow! Game about Galtelor!", "https://fbcdn-profile-a.akamaihd.net/hprofile-ak-prn1/t1/p160x160/1606942_469770753145474_1980230368_a.png");
		}

		public void OnBtnTwitterClick()
		{
			MonoLog.Log(MonoLog.Channel.Menu, "OnBtnTwitterClick clicked");
			Application.OpenURL("http://rate.studio.example/apple/bloomix/social/twitter");
			SocialManager.SNPostToTwitter("test.com", "Wow! Game about Galtelor!", "https://fbcdn-profile-a.akamaihd.net/hprofile-ak-prn1/t1/p160x160/1606942_469770753145474_1980230368_a.png");
		}

		public void OnBtnVKClick()
		{
			MonoLog.Log(MonoLog.Channel.Menu, "OnBtnVKClick clicked");

			NetworkService.CheckInternetConnection(() =>
			{
			}, (errorMsg) =>
			{
	            AndroidMessage.Create(
	                Localization.Instance.GetValueByKey("alert_internet_error_title"),
	                Localization.Instance.GetValueByKey("alert_internet_error_body"));
	        });
		}

		public void OnBtnAMLogoClick()
		{
			// The studio site opens only when the connection check succeeds, while the analytics
			// log below runs regardless.
			NetworkService.CheckInternetConnection(() =>
			{
				string url = "http://studio.example/";
				SocialManager.ETOpenURL(url);
			}, (errorMsg) =>
			{
	            AndroidMessage.Create(
	                Localization.Instance.GetValueByKey("alert_internet_error_title"),
	                Localization.Instance.GetValueByKey("alert_internet_error_body"));
	        });
	        global::GameAnalytics.LogScreen("CytaVanSite");
	    }

		#endregion

		/// <summary>
		/// Deactivates the other-apps controller's object before calling its Initialize.
		/// </summary>
		public void Iniztialize()
		{
			_otherAppsController.gameObject.SetActive(false);
			_otherAppsController.Initialize();
		}
	}
}
