/*
 * Drives the settings panel. On enable it resets which sub-menu is shown, registers as an observer
 * of the shared GameSetting, matches the sound manager's mute state to the stored volumes, and
 * pushes the stored values into the sound, music and record toggle controllers. Click handlers
 * write new values into GameSetting and mute or unmute the sound manager, but they never touch the
 * buttons. The buttons are refreshed only in OnObjectChanged, which re-reads all three settings.
 * OnDisable removes the click handlers and the observer registration, so enable and disable must
 * stay paired.
 */
using UnityEngine;

using CytaVan.Core;
using CytaVan.UI;

using BloomixQuest.App;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.InAppPurchases;
using CytaVan.Utils;
using CytaVan.Domain.Observer;
using CytaVan.Domain;

namespace BloomixQuest.UI.Settings
{
	public class SettingsPanelView : UIView , IObserver
	{
		[SerializeField] 
		private GameObject _credits;
		[SerializeField] 
		private GameObject _defaultMenu;
		[SerializeField] 
		private GameObject _withReplayKitMenu;
		[SerializeField]
		private GameObject _otherApps;

		[SerializeField]
		private GameObject _languagesMenu;

		[SerializeField]
		private SoundToggleButtonController[] soundController;
		[SerializeField]
		private SoundToggleButtonController[] musicController;
		[SerializeField]
		private ReplayKitToggleButtonController replayKitController;


		void OnEnable()
		{					
			// Every enable starts from the same layout: credits, the record menu and languages
			// hidden, the default menu and other apps shown.
			_credits.SetActive (false);
			_defaultMenu.SetActive (true);
			_withReplayKitMenu.SetActive (false);

			_languagesMenu.SetActive (false);

			_otherApps.SetActive (true);

			// Added here and removed in OnDisable, so the panel only follows GameSetting while it
			// is enabled.
			MonoSingleton<AppController>.Instance.Model.GameSetting.AddObserver(this);

			// A volume counts as on only when it is above 0.2. SoundToggleButtonView and the click
			// handlers use the same threshold, so changing it in one place would let the label and
			// the mute state disagree. For example, 0.57 is on, while 0.2 exactly is off.
			if(MonoSingleton<AppController>.Instance.Model.GameSetting.SoundFxVolume > 0.2f)
				SoundManager.MuteSFX(false);
			else
				SoundManager.MuteSFX(true);

			if(MonoSingleton<AppController>.Instance.Model.GameSetting.MusicVolume > 0.2f)
				SoundManager.MuteMusic(false);
			else
				SoundManager.MuteMusic(true);

			// Each button in the array gets the current value and the same click handler.
			// OnDisable removes these handlers, so re-enabling the panel does not stack duplicate
			// subscriptions.
			for(int i=0; i< soundController.Length; i ++) {
				soundController [i].ApplyModel (MonoSingleton<AppController>.Instance.Model.GameSetting.SoundFxVolume);
				soundController [i].OnBtnClicked += this.OnBtnSoundClicked;
			}

			for(int i=0; i< musicController.Length; i ++) {
				musicController [i].ApplyModel (MonoSingleton<AppController>.Instance.Model.GameSetting.MusicVolume);
				musicController [i].OnBtnClicked += this.OnBtnMusicClicked;
			}

			// The record button gets the bool EnableRecord; its controller ignores any non-bool
			// model.
			replayKitController.ApplyModel (MonoSingleton<AppController>.Instance.Model.GameSetting.EnableRecord);
			replayKitController.OnBtnClicked += this.OnBtnReplayKitClick;
		}

		void OnDisable()
		{
			for(int i=0; i< soundController.Length; i ++) {
				soundController [i].OnBtnClicked -= this.OnBtnSoundClicked;
			}

			for(int i=0; i< musicController.Length; i ++) {
				musicController [i].OnBtnClicked -= this.OnBtnMusicClicked;
			}

			replayKitController.OnBtnClicked -= this.OnBtnReplayKitClick;

			// The IsAlive check keeps a disable during teardown from reaching the AppController
			// singleton once it is gone.
			if(MonoSingleton<AppController>.IsAlive)
				MonoSingleton<AppController>.Instance.Model.GameSetting.RemoveObserver(this);
		}


		/// <summary>
		/// The observable argument is not used. Every notification re-applies sound, music and
		/// record values from GameSetting, which is how a value written by a click handler reaches
		/// the buttons.
		/// </summary>
		public void OnObjectChanged( object observable )
		{

			for(int i=0; i< soundController.Length; i ++) {
				soundController [i].ApplyModel (MonoSingleton<AppController>.Instance.Model.GameSetting.SoundFxVolume);
			}

			for(int i=0; i< musicController.Length; i ++) {
				musicController [i].ApplyModel (MonoSingleton<AppController>.Instance.Model.GameSetting.MusicVolume);
			}

			replayKitController.ApplyModel (MonoSingleton<AppController>.Instance.Model.GameSetting.EnableRecord);
		}

		#region Widgets handlers
		private void OnBtnBack()
		{			
			CytaVan.Core.DonDestroyMonoSingleton<WindowManager>.Instance.BackAction();
		}
		private void OnBtnTutorial()
		{
			SceneLoader.LoadScene<ch_01_lvl_00>(true);
		}

		private void OnBtnGameCenter()
		{
			DonDestroyMonoSingleton<GameServiceContext>.Instance.ShowGameCenterViewController (GameServiceViewControllerState.Achievements, GameServiceLeaderboardTimeScope.AllTime, string.Empty);
		}

		private void OnBtnContactUs()
		{
			Debug.Log ("SettingsPanelview::OnBtnContactUs 1");
			string messageSubject = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey ("email_subject", "email_subject", true);
			string messageTemplate = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey ("email_template", "email_template", true);

			// Line breaks become <br/> tags before the placeholders are filled, so text inserted
			// below is not converted.
			messageTemplate = messageTemplate.Replace ("\n", "<br/>");

			// Takes the first two letters of the locale in upper case; for example, a locale of
			// "en_US" gives "EN". The locale must have at least two characters, or Substring
			// throws.
			string languageCode = DonDestroyMonoSingleton<Localization>.Instance.Locale.Substring(0,2).ToUpper();
			int productVersionCode = 251;

			// Any {0} to {3} placeholders in the localized subject receive the app name, the
			// version, the language code and productVersionCode, in that order.
			messageSubject = string.Format(messageSubject, BloomixQuest.Configuration.AppConfiguration.Name, BloomixQuest.Configuration.AppConfiguration.Version, languageCode, productVersionCode);

			System.TimeZone zone = System.TimeZone.CurrentTimeZone;
			System.TimeSpan offset = zone.GetUtcOffset(System.DateTime.Now);
			// Only the whole hours of the local offset are appended; for example, an offset of
			// 5:30 appends 5.
			string time = System.DateTime.Now.ToString() + " UTC+" + offset.Hours;

			Debug.Log ("SettingsPanelview::OnBtnContactUs 2");
			// Any {0} to {3} placeholders in the template receive the device model, the operating
			// system, the system language and the time string.
			messageTemplate = string.Format(messageTemplate, SystemInfo.deviceModel, SystemInfo.operatingSystem, Application.systemLanguage, time);
			Debug.Log ("SettingsPanelview::OnBtnContactUs 3");
			PlatformUtil.ETShowMailComposer("support@studio.example", messageSubject, messageTemplate);
		}


		private void OnBtnRestore()
		{
			DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.RestorePurchases ();
		}
		/// <summary>
		/// Credits replace the main menus and nothing here switches them back. OnEnable restores
		/// the default menu the next time the panel opens.
		/// </summary>
		private void OnBtnAuthors()
		{
			_defaultMenu.SetActive (false);
			_withReplayKitMenu.SetActive (false);
			_otherApps.SetActive (false);

			_credits.SetActive (true);
		}

		#endregion

		/// <summary>
		/// Toggles the value against the 0.2 threshold. Anything above it goes to 0 and is muted;
		/// anything at or below it is restored to 0.57 and unmuted.
		/// </summary>
		private void OnBtnSoundClicked() 
		{
			if(MonoSingleton<AppController>.Instance.Model.GameSetting.SoundFxVolume > 0.2f) {
				MonoSingleton<AppController>.Instance.Model.GameSetting.SoundFxVolume = 0;
				SoundManager.MuteSFX(true);
			} else {
				MonoSingleton<AppController>.Instance.Model.GameSetting.SoundFxVolume = 0.57f;
				SoundManager.MuteSFX(false);
			}
		}

		/// <summary>
		/// Works like the sound toggle, except that music is restored to 0.5.
		/// </summary>
		private void OnBtnMusicClicked() 
		{
			if(MonoSingleton<AppController>.Instance.Model.GameSetting.MusicVolume > 0.2f) {
				MonoSingleton<AppController>.Instance.Model.GameSetting.MusicVolume = 0;
				SoundManager.MuteMusic(true);
			} else {
				MonoSingleton<AppController>.Instance.Model.GameSetting.MusicVolume = 0.5f;
				SoundManager.MuteMusic(false);
			}
		}


		/// <summary>
		/// Only flips the stored flag; the record button's label follows through OnObjectChanged.
		/// </summary>
		private void OnBtnReplayKitClick() 
		{
			MonoSingleton<AppController>.Instance.Model.GameSetting.EnableRecord = 
				!MonoSingleton<AppController>.Instance.Model.GameSetting.EnableRecord;
		}

		/// <summary>
		/// Shows the language sub-menu in place of the main menus. As with credits, OnEnable hides
		/// it again the next time the panel opens.
		/// </summary>
		private void OnBtnLanguageClick() {
			_defaultMenu.SetActive (false);
			_withReplayKitMenu.SetActive (false);
			_otherApps.SetActive (false);

			_languagesMenu.SetActive (true);
		}
	}
}
