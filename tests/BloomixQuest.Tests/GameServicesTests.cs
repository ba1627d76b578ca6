/*
 * Tests sign-in, achievements, the endless leaderboard, gift requests and Facebook sharing by
 * reading what PlayGamesPlatform and FB record: achievement progress, reported scores, the last UI
 * shown and the shares posted. LocalServer puts the game's internet check online for the tests
 * that need a signed-in player; tests that start without it check what happens while signed out.
 * AddToScene, AcceptGifts, FinishLevel and FinishEndless drive the game code the way a scene, the
 * Play Games plug-in or a finished run would.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BloomixQuest.App;
using BloomixQuest.Host;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.Endless;
using BloomixQuest.UI.Settings;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace BloomixQuest.Tests
{
	public class GameServicesTests
	{
		/// <summary>
		/// The key that a reported endless score must carry in ReportedScores.
		/// </summary>
		private const string Leaderboard = "YOUR_LEADERBOARD_ID";

		/// <summary>
		/// A loopback server that answers every request, named by BQ_NETWORK_SERVER while it runs,
		/// so the game's internet check is online.
		/// </summary>
		private sealed class LocalServer : IDisposable
		{
			private readonly HttpListener _listener = new HttpListener();

			public LocalServer()
			{
				// Binding port 0 lets the OS pick a free port; the probe is stopped so the
				// HttpListener can take that port.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				string url = "http://127.0.0.1:" + port + "/";
				_listener.Prefixes.Add(url);
				_listener.Start();
				// A background thread, so it does not keep the test process alive after the
				// listener closes.
				new Thread(Serve) { IsBackground = true }.Start();
				// Set only once the listener is running, so the game never sees a URL nobody
				// answers.
				Environment.SetEnvironmentVariable("BQ_NETWORK_SERVER", url);
			}

			private void Serve()
			{
				// GetContext throws once Dispose closes the listener; the empty catch ends the
				// loop quietly.
				try
				{
					while (true)
					{
						HttpListenerContext context = _listener.GetContext();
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
				// The variable is cleared first, so tests that come after see the game offline
				// again.
				Environment.SetEnvironmentVariable("BQ_NETWORK_SERVER", null);
				_listener.Close();
			}
		}

		private static int Gold
		{
			get { return AppController.Instance.Model.Wallet.Gold; }
		}

		/// <summary>
		/// Adds a component to the running scene the way a scene file holds it: references wired
		/// before it wakes.
		/// </summary>
		private static T AddToScene<T>() where T : Component
		{
			var holder = new GameObject(typeof(T).Name + " holder");
			// The holder stays inactive while the component is added and wired, so the component's
			// Awake only runs at SetActive(true), with its references set.
			holder.SetActive(false);
			GameObject child = SceneTable.Add(holder, typeof(T).Name, typeof(T));
			Engine.Wire(holder);
			holder.SetActive(true);
			return child.GetComponent<T>();
		}

		// What a button wired to that handler does.
		// What the Play Games plug-in does when the player accepts gift requests.
		private static void AcceptGifts(params string[] payloads)
		{
			// The plug-in's callback is a private delegate field on the strategy; it is read by
			// reflection and called as the plug-in would call it.
			var strategy = GameServiceContext.Instance.GetComponent<GooglePlayStrategy>();
			var accepted = (Action<List<GPGameRequest>>)typeof(GooglePlayStrategy)
				.GetField("OnGameRequestAccepted", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(strategy);
			var requests = new List<GPGameRequest>();
			foreach (string payload in payloads)
				requests.Add(new GPGameRequest("request-" + requests.Count, GPGameRequestType.TYPE_GIFT, payload));
			accepted(requests);
		}

		/// <summary>
		/// A started game that plays ch_01_lvl_01 from the map to its finish panel.
		/// </summary>
		private static TestGame FinishLevel()
		{
			var game = new TestGame().Start(120);
			Levels.Enter(typeof(ch_01_lvl_01));
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			// 400 frames carry the run from the start tap to the finish panel, which the assert
			// checks.
			Engine.Step(400);
			Assert.True(GameTests.Hud.View.PanelGameFinish.gameObject.activeSelf);
			return game;
		}

		private static void FinishEndless(float score)
		{
			var model = new EndlessRunnerModel();
			model.Me.Score.Value = score;
			// Applying a model to the finish view is what stores the best score and reports it to
			// the leaderboard.
			AddToScene<EndlessPanelFinishView>().ApplyModel(model);
		}

		[Fact]
		public void TheAppSignsInAboutASecondAfterStart()
		{
			using (new LocalServer())
			using (var game = new TestGame().Start(20))
			{
				// 20 frames after start the player is not signed in yet; 20 frames more and the
				// player is.
				Assert.False(GameServiceContext.Instance.IsPlayerAuthenticated());
				Engine.Step(20);
				Assert.True(GameServiceContext.Instance.IsPlayerAuthenticated());
				Assert.Equal(PlayGamesPlatform.LocalPlayerName, GameServiceContext.Instance.PlayerAlias);
			}
		}

		[Fact]
		public void SettingsGameCenterButtonOpensTheAchievementsUi()
		{
			using (var game = new TestGame().Start(60))
			{
				Handlers.Tap(AddToScene<SettingsPanelView>(), "OnBtnGameCenter");
				// The settings button leads to the Play Games achievements screen.
				Assert.Equal("achievements", PlayGamesPlatform.LastUiShown);
			}
		}

		[Fact]
		public void StartingChapterOneAndBeatingAPursuitReportTheirAchievements()
		{
			using (new LocalServer())
			using (var game = new TestGame().Start(60))
			{
				SceneLoader.LoadScene<ch_01_lvl_01>();
				Engine.Step(2);
				// What the HUD does on the start tap.
				AchievmentsManager.CheckLevelStartedAchievment(AppController.Instance.GetCurrentGameLevel().Scene);
				SceneLoader.LoadScene<ch_01_lvl_04>();
				Engine.Step(2);
				// What the HUD does when the level is finished.
				AchievmentsManager.CheckBossDefeatedAchievment(AppController.Instance.GetCurrentGameLevel().Scene);

				Assert.Equal(100, PlayGamesPlatform.AchievementProgress["ACHIEVEMENT_ID_CHAPTER_1_STARTED"]);
				Assert.Equal(100, PlayGamesPlatform.AchievementProgress["ACHIEVEMENT_ID_BOSS_CH01_LVL04"]);
				// Only the two achievements above were reported, and nothing else.
				Assert.Equal(2, PlayGamesPlatform.AchievementProgress.Count);
			}
		}

		[Fact]
		public void EndlessNewBestScoreIsReportedToItsLeaderboard()
		{
			using (new LocalServer())
			using (var game = new TestGame().Start(60))
			{
				FinishEndless(1234.9f);
				// The score 1234.9 is reported and stored as 1234, with the fraction dropped.
				Assert.Equal(new KeyValuePair<string, long>(Leaderboard, 1234), Assert.Single(PlayGamesPlatform.ReportedScores));
				Assert.Equal(1234, PlayerPrefs.GetInt("previous_best"));
			}
		}

		[Fact]
		public void AcceptedGiftRequestAddsItsPayloadToTheWallet()
		{
			string data;
			int expected;
			using (var game = new TestGame().Start(1))
			{
				// The data folder is kept so that the second game, started on it, shows whether
				// the gift was saved.
				data = game.Data;
				expected = Gold + 250;
				AcceptGifts("250");
				Assert.Equal(expected, Gold);
			}
			using (var game = new TestGame(data).Start(1))
				Assert.Equal(expected, Gold);
		}

		[Fact]
		public void FinishPanelShareButtonPostsTheLocalizedTextToTheFeed_FacebookConsoleCommandsAnswer()
		{
			using (new LocalServer())
			using (var game = FinishLevel())
			{
				game.Game.Run("tap ShareButtons.OnBtnShareClick");
				FacebookShare share = Assert.Single(FB.Shares);
				Assert.Equal("feed", share.Kind);
				Assert.Equal("Bloomix Quest", share.Title);
				Assert.Equal("Join me on this magical run!", share.Description);
				// The host's console command must reach the game and be echoed to the output.
				game.Game.Run("console SendBrag");
				Assert.Contains("console: Call SendBrag", game.Output.ToString());
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void Achievements_NothingIsReportedWhileSignedOut()
		{
			using (var game = new TestGame().Start(60))
			{
				// No LocalServer here, so the player stays signed out and neither check reports.
				AchievmentsManager.CheckLevelStartedAchievment(typeof(ch_01_lvl_01));
				AchievmentsManager.CheckBossDefeatedAchievment(typeof(ch_01_lvl_09));
				Assert.Empty(PlayGamesPlatform.AchievementProgress);
			}
		}

		[Fact]
		public void Achievements_OnlyAChaptersFirstLevelAndTheBossLevelsReport()
		{
			using (new LocalServer())
			using (var game = new TestGame().Start(60))
			{
				// ch_01_lvl_02 does not open a chapter and ch_01_lvl_03 is not a boss level, so
				// neither reports.
				AchievmentsManager.CheckLevelStartedAchievment(typeof(ch_01_lvl_02));
				AchievmentsManager.CheckBossDefeatedAchievment(typeof(ch_01_lvl_03));
				Assert.Empty(PlayGamesPlatform.AchievementProgress);

				AchievmentsManager.CheckLevelStartedAchievment(typeof(ch_02_lvl_01));
				AchievmentsManager.CheckBossDefeatedAchievment(typeof(ch_01_lvl_09));
				Assert.Equal(new[] { "ACHIEVEMENT_ID_CHAPTER_2_STARTED", "ACHIEVEMENT_ID_BOSS_CH01_LVL09" },
					PlayGamesPlatform.AchievementProgress.Keys);
			}
		}

		[Fact]
		public void EndlessScore_OnlyAStrictlyHigherScoreIsReported()
		{
			using (new LocalServer())
			using (var game = new TestGame().Start(60))
			{
				// 500 is reported; 500 again and 300 are not higher than the best; 501 is.
				FinishEndless(500);
				FinishEndless(500);
				FinishEndless(300);
				FinishEndless(501);
				Assert.Equal(new long[] { 500, 501 }, PlayGamesPlatform.ReportedScores.ConvertAll(s => s.Value));
			}
		}

		[Fact]
		public void Gifts_APayloadThatIsNotANumberAddsNothing()
		{
			using (var game = new TestGame().Start(1))
			{
				int before = Gold;
				// Only "100" parses as a number; "lots" and the empty payload change nothing.
				AcceptGifts("100", "lots", "");
				Assert.Equal(before + 100, Gold);
			}
		}

		[Fact]
		public void Share_CancelledLogInPostsNothing_TheNextTapPostsOnce()
		{
			using (new LocalServer())
			using (var game = FinishLevel())
			{
				// A cancelled log-in posts nothing, and a later successful tap posts exactly one
				// share, with no leftover post from the cancelled one.
				FB.TestAnswerCancelled = true;
				game.Game.Run("tap ShareButtons.OnBtnShareClick");
				Assert.Empty(FB.Shares);

				FB.TestAnswerCancelled = false;
				game.Game.Run("tap ShareButtons.OnBtnShareClick");
				Assert.Single(FB.Shares);
			}
		}
	}
}
