/*
 * Drives the game from its main menu and checks that windows, settings, language, the daily
 * lottery, the rate prompt and store links behave, and that choices survive a restart. Each test
 * builds a TestGame, usually through StartMenu, which writes saved prefs before starting so the
 * menu is reached and, when a future date is given, the lottery stays quiet. Restart tests keep
 * the first game's Data string and pass it to a second StartMenu, which then writes no prefs of
 * its own. The rate-prompt tests start through StartOnline with a LocalServer so the game's
 * internet check gets a real HTTP answer from this machine.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BloomixQuest.App;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.UI.MainMenu;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Settings;
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	public class MainMenuTests
	{
		/// <summary>
		/// Read from the controller singleton on every access, so after a restart it reflects the
		/// newly started game's model.
		/// </summary>
		private static BloomixQuest.Domain.App.Wallet Wallet
		{
			get { return AppController.Instance.Model.Wallet; }
		}

		/// <summary>
		/// A start with the tutorial done reaches the main menu. nextDailyBonusDate, when given, is
		/// written first (null: the lottery has never been drawn).
		/// </summary>
		private static TestGame StartMenu(string data = null, string nextDailyBonusDate = null)
		{
			var game = new TestGame(data);
			// Prefs are written only for a fresh start; with saved data the prefs come from that
			// data.
			if (data == null)
			{
				// One tab-separated key, type tag and value per line; this entry is what lets the
				// start skip the tutorial and land on the main menu.
				string prefs = "ch_01_lvl_00\ti\t1\n";
				if (nextDailyBonusDate != null)
					prefs += "nextDailyBonusDate\ts\t" + nextDailyBonusDate + "\n";
				File.WriteAllText(game.DataFile("PlayerPrefs.txt"), prefs);
			}
			// Runs 120 frames so the menu scene has loaded before the scene check below.
			game.Start(120);
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			return game;
		}

		private static string Tomorrow
		{
			// Uses DateTime.ToString with the current culture, the same form the lottery tests
			// compare the stored date against; a start given this date does not pay the lottery.
			get { return DateTime.Today.AddDays(1).ToString(); }
		}

		private static string Label(string name)
		{
			// Throws if no object of that name exists or it has no TextMesh, so a missing label
			// fails the test.
			return GameObject.Find(name).GetComponent<TextMesh>().text;
		}

		[Fact]
		public void MainMenuOpensWindowsThroughTheWindowStackAndPlayReachesTheMap()
		{
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				Assert.IsType<MainMenuView>(WindowManager.Instance.CurrentWindow);
				Assert.Equal("Part 1", Label("ribbon"));

				game.Game.Tap("MainMenuView.OnBtnSettings");
				Assert.IsType<SettingsPanelView>(WindowManager.Instance.CurrentWindow);
				// The settings window replaces the menu rather than stacking on it, so no
				// MainMenuView exists while settings are open.
				Assert.False(UnityEngine.Object.FindObjectOfType<MainMenuView>());
				game.Game.Tap("SettingsPanelView.OnBtnBack");
				Assert.IsType<MainMenuView>(WindowManager.Instance.CurrentWindow);
				// Checks that the menu returned by Back is active, not only current on the window
				// stack.
				Assert.True(WindowManager.Instance.CurrentWindow.gameObject.activeSelf);

				game.Game.Tap("MainMenuView.OnBtnWeeklyMissions");
				Assert.Equal("Mission goals", Label("hudTitle"));
				game.Game.Tap("MenuHudView.OnBtnBack");
				Assert.IsType<MainMenuView>(WindowManager.Instance.CurrentWindow);

				game.Game.Tap("MainMenuView.OnBtnPlay");
				// Scene loading takes frames, so 60 are stepped before the scene name is checked.
				Engine.Step(60);
				Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void SoundToggleIsSavedAppliedAndShownAfterARestart()
		{
			string data;
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				// Kept for the second start below, which restores this game's saved files.
				data = game.Data;
				game.Game.Tap("MainMenuView.OnBtnSettings");
				Assert.Equal("On", Label("soundTitle"));

				game.Game.Tap("SoundToggleButtonView.OnBtnClick");
				Assert.Equal("Off", Label("soundTitle"));
				Assert.Equal("On", Label("musicTitle"));
				Assert.True(SoundManager.IsSFXMuted());
				// Muting is saved at once as a zero SoundFxVolume in GameSettings.cfg, before the
				// game is disposed.
				Assert.Contains("\"SoundFxVolume\":0.0", File.ReadAllText(game.DataFile("GameSettings.cfg")));
			}
			using (var game = StartMenu(data))
			{
				game.Game.Tap("MainMenuView.OnBtnSettings");
				Assert.Equal("Off", Label("soundTitle"));
				Assert.True(SoundManager.IsSFXMuted());
				Assert.Equal(0f, AppController.Instance.Model.GameSetting.SoundFxVolume);
				// Music stays at its default, so the toggle touches only the effects volume.
				Assert.Equal(GameSetting.DEFAULT_MUSIC_VOLUME, AppController.Instance.Model.GameSetting.MusicVolume);
			}
		}

		[Fact]
		public void ChosenLanguageRelabelsTheMenuAndIsKeptForTheNextStart()
		{
			string data;
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				data = game.Data;
				game.Game.Tap("MainMenuView.OnBtnSettings");
				game.Game.Tap("SettingsPanelView.OnBtnLanguageClick");
				// Each language row marks the current choice with a chosen_<locale> object;
				// English is chosen on a fresh start.
				Assert.True(GameObject.Find("chosen_en_US"));
				Assert.False(GameObject.Find("chosen_ru_RU"));

				// The first item is Russian.
				game.Game.Tap("LanguageItemView.OnItemClick");
				Assert.Equal("ru_RU", Localization.Instance.Locale);
				Assert.True(GameObject.Find("chosen_ru_RU"));
				Assert.False(GameObject.Find("chosen_en_US"));

				game.Game.Tap("SettingsPanelView.OnBtnBack");
				// Going back relabels the existing menu in Russian without a restart.
				Assert.Equal("Магазин", Label("storeCaption"));
				Assert.Equal("Часть 1", Label("ribbon"));
			}
			using (var game = StartMenu(data))
			{
				// The locale is read back from the saved data on the next start.
				Assert.Equal("ru_RU", Localization.Instance.Locale);
				Assert.Equal("Бесконечная гонка", Label("endlessCaption"));
			}
		}

		[Fact]
		public void SettingsButtonsReachRecordingMailCreditsTutorialAndTheServices()
		{
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				game.Game.Tap("MainMenuView.OnBtnSettings");

				// Recording starts enabled (the defaults test checks this), so one tap turns it
				// off and saves the change.
				game.Game.Tap("ReplayKitToggleButtonView.OnBtnClick");
				Assert.False(AppController.Instance.Model.GameSetting.EnableRecord);
				Assert.Contains("\"EnableRecord\":false", File.ReadAllText(game.DataFile("GameSettings.cfg")));

				// Counting first lets the check find exactly the mail this tap sent, whatever
				// earlier tests added to the shared list.
				int mails = AndroidSocialGate.SentMails.Count;
				game.Game.Tap("SettingsPanelView.OnBtnContactUs");
				Assert.Equal(mails + 1, AndroidSocialGate.SentMails.Count);
				AndroidMail mail = AndroidSocialGate.SentMails[mails];
				Assert.Equal("support@studio.example", mail.Recipients);
				Assert.StartsWith(BloomixQuest.Configuration.AppConfiguration.Name + " " + BloomixQuest.Configuration.AppConfiguration.Version + " feedback (EN, 251)", mail.Subject);
				Assert.Contains("<br/>Device: ", mail.Body);

				game.Game.Tap("SettingsPanelView.OnBtnGameCenter");
				// The services button opens the achievements screen, which the platform class
				// records as the last UI shown.
				Assert.Equal("achievements", GooglePlayGames.PlayGamesPlatform.LastUiShown);

				game.Game.Tap("SettingsPanelView.OnBtnAuthors");
				Assert.True(GameObject.Find("credits"));
				// Credits replace the default menu inside the settings panel.
				Assert.False(GameObject.Find("defaultMenu"));

				game.Game.Tap("SettingsPanelView.OnBtnTutorial");
				// The tutorial button loads the ch_01_lvl_00 scene, which needs frames to finish
				// loading.
				Engine.Step(60);
				Assert.Equal("ch_01_lvl_00", SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void DailyLotteryPaysOnceADayIntoTheWalletAndRevealsTheReward()
		{
			string data;
			int gold;
			// No date is written, so the lottery is due and pays during this start, before any
			// tap.
			using (var game = StartMenu())
			{
				data = game.Data;
				gold = Wallet.Gold;
				// A fresh wallet holds 0 (the not-due cases below still show 0), so the balance
				// equals the single reward paid.
				Assert.True(gold > 0);
				Assert.Contains(gold, PopupDailyLotteryController.DailyRewards);
				// The next date moves to tomorrow as soon as the reward is paid.
				Assert.Equal(Tomorrow, PlayerPrefs.GetString("nextDailyBonusDate"));
				// The menu waits behind the popup; a chest reveals the reward already paid.
				Assert.False(UnityEngine.Object.FindObjectOfType<MainMenuView>());
				game.Game.Tap("PopupDailyLotteryView.OnBtnPressedEvent");
				Assert.Equal("You won " + gold + " crystals!", Label("reward"));
				// Tapping a chest hides the chest row and shows the reward text.
				Assert.False(GameObject.Find("chests"));
				Engine.Step(60);
				// The gold label counts up over frames, hence the 60 steps before comparing it
				// with the balance.
				Assert.Equal(gold.ToString(), Label("gold"));

				// Back closes the popup and brings the menu back.
				Engine.PressKey(KeyCode.Escape);
				// One frame lets the close take effect before the lookups.
				Engine.Step(1);
				Assert.False(UnityEngine.Object.FindObjectOfType<PopupDailyLotteryView>());
				Assert.True(UnityEngine.Object.FindObjectOfType<MainMenuView>());
			}
			using (var game = StartMenu(data))
			{
				// The saved date is tomorrow, so the second start pays nothing more and shows the
				// menu at once.
				Assert.Equal(gold, Wallet.Gold);
				Assert.False(UnityEngine.Object.FindObjectOfType<PopupDailyLotteryView>());
				Assert.True(UnityEngine.Object.FindObjectOfType<MainMenuView>());
			}
		}

		[Fact]
		public void DailyLotteryIsDueOnceTheStoredDateIsReached_NotBefore_NorWithAnUnreadableDate()
		{
			// A stored date equal to today counts as reached.
			string today = DateTime.Today.ToString();
			using (StartMenu(nextDailyBonusDate: today))
			{
				Assert.Contains(Wallet.Gold, PopupDailyLotteryController.DailyRewards);
				Assert.Equal(Tomorrow, PlayerPrefs.GetString("nextDailyBonusDate"));
			}
			// A past date also pays, and the next date becomes tomorrow, not a week on from the
			// old one.
			string lastWeek = DateTime.Today.AddDays(-7).ToString();
			using (StartMenu(nextDailyBonusDate: lastWeek))
			{
				Assert.Contains(Wallet.Gold, PopupDailyLotteryController.DailyRewards);
				Assert.Equal(Tomorrow, PlayerPrefs.GetString("nextDailyBonusDate"));
			}
			using (StartMenu(nextDailyBonusDate: Tomorrow))
			{
				Assert.Equal(0, Wallet.Gold);
				Assert.False(UnityEngine.Object.FindObjectOfType<PopupDailyLotteryView>());
			}
			// A date that cannot be parsed neither pays nor is overwritten.
			using (StartMenu(nextDailyBonusDate: "someday"))
			{
				Assert.Equal(0, Wallet.Gold);
				Assert.Equal("someday", PlayerPrefs.GetString("nextDailyBonusDate"));
			}
		}

		[Fact]
		public void SettingsStartAtTheDefaults_VolumesAreClampedAndSavedOnlyWhenTheyChange_SoundOnRestoresTheFixedLevel()
		{
			string data;
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				data = game.Data;
				GameSetting setting = AppController.Instance.Model.GameSetting;
				Assert.Equal(GameSetting.DEFAULT_SFX_VOLUME, setting.SoundFxVolume);
				Assert.True(setting.EnableRecord);
				// No settings file is written while nothing has changed.
				Assert.False(File.Exists(game.DataFile("GameSettings.cfg")));

				// Assigning the value the setting already holds writes no file.
				setting.MusicVolume = GameSetting.DEFAULT_MUSIC_VOLUME;
				Assert.False(File.Exists(game.DataFile("GameSettings.cfg")));
				// Volumes above 1 are clamped: 1.4 reads back as 1.
				setting.MusicVolume = 1.4f;
				Assert.Equal(1f, setting.MusicVolume);
				setting.SoundFxVolume = 0.2f;

				// 0.2 counts as off; switching on gives the fixed level, not the one before.
				game.Game.Tap("MainMenuView.OnBtnSettings");
				Assert.Equal("Off", Label("soundTitle"));
				Assert.True(SoundManager.IsSFXMuted());
				game.Game.Tap("SoundToggleButtonView.OnBtnClick");
				Assert.Equal(GameSetting.DEFAULT_SFX_VOLUME, setting.SoundFxVolume);
				Assert.Equal("On", Label("soundTitle"));
			}
			using (StartMenu(data))
			{
				// The clamped music volume and the restored effects volume were both saved and
				// read back.
				Assert.Equal(1f, AppController.Instance.Model.GameSetting.MusicVolume);
				Assert.Equal(GameSetting.DEFAULT_SFX_VOLUME, AppController.Instance.Model.GameSetting.SoundFxVolume);
			}
		}

		/// <summary>
		/// A start whose internet check is answered by a server on this machine (null: offline).
		/// The check runs from the start, as the game-service sign-in starts it on a first start;
		/// the menu reads its last answer.
		/// </summary>
		private static TestGame StartOnline(string prefs, string server)
		{
			var game = new TestGame();
			// The tutorial is marked done and the lottery is not due, then the caller's prefs,
			// such as LaunchCount and Rated, are appended.
			File.WriteAllText(game.DataFile("PlayerPrefs.txt"), "ch_01_lvl_00\ti\t1\nnextDailyBonusDate\ts\t" + Tomorrow + "\n" + prefs);
			// Set only around the start and cleared in finally, so a failed assertion cannot leave
			// it set for later tests.
			Environment.SetEnvironmentVariable("BQ_NETWORK_SERVER", server);
			try
			{
				// Starting with zero frames lets the check's state be read before any frame has
				// run.
				game.Start(0);
				// Not online before its first check, one frame on.
				Assert.False(CheckInternetService.Instance.IsInternetAvailable);
				// 120 frames give the check time to get the server's answer and the menu time to
				// read it.
				Engine.Step(120);
			}
			finally
			{
				Environment.SetEnvironmentVariable("BQ_NETWORK_SERVER", null);
			}
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			return game;
		}

		[Fact]
		public void RateMeShowsOnTheFifthLaunchWhenOnlineAndKeepsTheChoice()
		{
			using (var server = new LocalServer())
			{
				// Shown is a static list shared across tests, so the checks compare against its
				// size before this start.
				int shown = AndroidRateUsPopUp.Shown.Count;
				// A stored LaunchCount of 4 makes this the fifth launch, past the threshold of 4.
				using (var game = StartOnline("LaunchCount\ti\t4\n", server.Url))
				{
					Assert.Equal(shown + 1, AndroidRateUsPopUp.Shown.Count);
					Assert.Equal("Rate us", AndroidRateUsPopUp.Last.Title);
					Assert.Equal("Rate now", AndroidRateUsPopUp.Last.YesButton);

					AndroidRateUsPopUp.Last.Answer(AndroidDialogResult.RATED);
					// Rating stores Rated as 2, resets LaunchCount to 0 and opens the popup's
					// store URL.
					Assert.Equal(2, PlayerPrefs.GetInt("Rated"));
					Assert.Equal(0, PlayerPrefs.GetInt("LaunchCount"));
					Assert.Contains(AndroidRateUsPopUp.Last.Url, Engine.OpenedUrls);
				}
			}
		}

		[Fact]
		public void RateMeWaitsForMoreThanFourLaunches_NoEarlierRating_AndAnOnlineCheck()
		{
			using (var server = new LocalServer())
			{
				int shown = AndroidRateUsPopUp.Shown.Count;
				// With 3 stored, this is only the fourth launch.
				using (StartOnline("LaunchCount\ti\t3\n", server.Url))
					Assert.Equal(shown, AndroidRateUsPopUp.Shown.Count);
				// Rated 2 blocks the prompt whatever the count.
				using (StartOnline("LaunchCount\ti\t9\nRated\ti\t2\n", server.Url))
					Assert.Equal(shown, AndroidRateUsPopUp.Shown.Count);
				// Without a server the check fails, and the prompt needs a successful check.
				using (StartOnline("LaunchCount\ti\t9\n", null))
					Assert.Equal(shown, AndroidRateUsPopUp.Shown.Count);
				// "Remind me later" (Rated 0) asks again once the count passes 4 again.
				using (var game = StartOnline("LaunchCount\ti\t9\nRated\ti\t0\n", server.Url))
				{
					Assert.Equal(shown + 1, AndroidRateUsPopUp.Shown.Count);
					AndroidRateUsPopUp.Last.Answer(AndroidDialogResult.REMIND);
					// Remind keeps Rated at 0 but resets the count, so the prompt waits for the
					// count to pass 4 again.
					Assert.Equal(0, PlayerPrefs.GetInt("Rated"));
					Assert.Equal(0, PlayerPrefs.GetInt("LaunchCount"));
				}
			}
		}

		[Fact]
		public void WalletTapOpensTheRefillPopup()
		{
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				Assert.False(UnityEngine.Object.FindObjectOfType<PopupRefillCrystalsView>());
				game.Game.Tap("WalletView.OnOpenIAPBtn");
				Assert.True(UnityEngine.Object.FindObjectOfType<PopupRefillCrystalsView>());

				// The label follows the wallet, counting up over a few frames.
				Wallet.Gold += 500;
				Engine.Step(60);
				Assert.Equal(Wallet.Gold.ToString(), Label("gold"));
			}
		}

		[Fact]
		public void OtherAppOpensItsStorePage()
		{
			using (var game = StartMenu(nextDailyBonusDate: Tomorrow))
			{
				game.Game.Tap("MainMenuView.OnBtnSettings");
				game.Game.Tap("AppItemView.OnItemClick");
				// Checks the last opened URL, since earlier taps or tests may have opened others.
				Assert.Equal("https://play.example/store/apps/details?id=com.example.other", Engine.OpenedUrls[Engine.OpenedUrls.Count - 1]);
			}
		}

		/// <summary>
		/// A minimal HTTP server on a free loopback port that answers each request with status 200,
		/// enough for the internet check to succeed.
		/// </summary>
		private sealed class LocalServer : IDisposable
		{
			private readonly HttpListener _listener = new HttpListener();
			public readonly string Url;

			public LocalServer()
			{
				// Port 0 makes the system pick a free port; the probe is stopped so HttpListener
				// can listen on that port.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				// HttpListener prefixes must end with a slash, which Url does.
				_listener.Prefixes.Add(Url);
				_listener.Start();
				// Answered off the test's thread, which waits for the answer.
				Task.Run(Serve);
			}

			private async Task Serve()
			{
				try
				{
					// Loops until Dispose closes the listener, which makes GetContextAsync throw;
					// the empty catch then ends the loop quietly.
					while (true)
					{
						HttpListenerContext context = await _listener.GetContextAsync();
						context.Response.StatusCode = 200;
						context.Response.Close();
					}
				}
				catch (Exception)
				{
				}
			}

			public void Dispose()
			{
				// Closing the listener also ends Serve through the exception its pending wait then
				// raises.
				_listener.Close();
			}
		}
	}
}
