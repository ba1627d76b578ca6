/*
 * Tests the platform services of a started game: the push reminder scheduled on pause and
 * cancelled on resume, the analytics level name on each scene load, the internet check, bundle
 * download through the downloading scene, and the debug console. The network tests point
 * Engine.NetworkServer at a loopback LocalServer through CheckAgainst, or at a port with nothing
 * listening, then step frames so the check's answer arrives. FreePort supplies the port in both
 * cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using CytaVan;
using CytaVan.Core;
using CytaVan.Plugins;
using CytaVan.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	public class PlatformTests
	{
		/// <summary>
		/// Read anew at each access, so after resuming it shows the cancellation.
		/// </summary>
		private static IList<AndroidScheduledNotification> Scheduled
		{
			get { return SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.Scheduled; }
		}

		/// <summary>
		/// The reminder passes with any one of these messages, so the test does not depend on which
		/// text is picked.
		/// </summary>
		private static readonly string[] PushTexts =
		{
			"The fairies need your help!", "Your crystals are waiting!", "Come back and beat your best run!", "A new adventure awaits!"
		};

		[Fact]
		public void PausingWithNotificationsAllowedSchedulesTheOneDayReminder_ResumingCancelsIt()
		{
			using (var game = new TestGame().Start(120))
			{
				PlayerPrefs.SetInt("NotificationAllow", 1);
				var push = DonDestroyMonoSingleton<PushManager>.Instance;
				Assert.True(CytaVanSdkBinding.Instance.PushSessionStarted);

				// The pause takes effect only once a frame has run, so each pause change is
				// followed by a step.
				Engine.Pause(true);
				Engine.Step(1);
				// The worker runs once, so only the 1-day push is scheduled.
				var reminder = Assert.Single(Scheduled);
				Assert.Equal("Bloomix Quest", reminder.Title);
				Assert.Contains(reminder.Message, PushTexts);
				// 86400 s is one day; the lower bound allows up to 5 s to pass between scheduling
				// and this check.
				Assert.InRange(reminder.DelaySeconds, 86400 - 5, 86400);

				Engine.Pause(false);
				Engine.Step(1);
				Assert.Empty(Scheduled);
			}
		}

		[Fact]
		public void EachSceneLoadGivesAnalyticsItsLevel()
		{
			using (var game = new TestGame().Start(120))
			{
				// Right after start the analytics manager holds the name of the ch_01_lvl_00 type.
				Assert.Equal(typeof(ch_01_lvl_00).Name, DonDestroyMonoSingleton<AnalyticsManager>.Instance.currentLevel);
				Assert.True(KHD.FlurryAnalytics.Instance.IsSessionStarted);
				Assert.Equal("YOUR_APP_ID", AppsFlyer.AppId);

				SceneLoader.LoadScene(typeof(MapSceneController));
				// 60 frames let the map scene load and report its level.
				Engine.Step(60);
				Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
				Assert.Equal(typeof(MapSceneController).Name, DonDestroyMonoSingleton<AnalyticsManager>.Instance.currentLevel);
			}
		}

		[Fact]
		public void InternetCheckIsOnlineWhenTheSettingPointsAtALocalServer()
		{
			// The usings end in reverse order, so the game is disposed before the server closes.
			using (var server = new LocalServer())
			using (var game = new TestGame().Start(1))
			{
				var service = CheckAgainst(server);
				// A nonzero count shows the check really reached the loopback server.
				Assert.True(server.Requests > 0);

				bool? online = null;
				// No frame runs before the assert, so the success callback must come during this
				// call; a null here fails the assert.
				CheckInternetService.Instance.CheckInternet(() => online = true, error => online = false);
				Assert.True(online);
			}
		}

		[Fact]
		public void BundleDownloadGoesThroughTheDownloadingSceneToTheNextScene()
		{
			using (var game = new TestGame().Start(120))
			{
				DownloadManager.Instance.LoadBundlesWithDownloadScene(new[] { "base" }, typeof(MapSceneController));
				Engine.Step(60);
				string output = game.Output.ToString();
				Assert.Contains("scene loaded: DownloadingScene", output);
				// If the map scene never loaded, its index would be -1 and this comparison would
				// fail.
				Assert.True(output.IndexOf("scene loaded: DownloadingScene") < output.IndexOf("scene loaded: MapScene"));
				Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
				Assert.Equal(new List<string> { "base" }, DownloadManager.Instance.taskForDownloads);
			}
		}

		[Fact]
		public void TheDebugConsoleRunsARegisteredCommand()
		{
			using (var game = new TestGame().Start(1))
			{
				var manager = DownloadManager.Instance;
				var logs = new List<string>();
				// Keeps every logged message, so the console's printed result can be checked.
				Engine.LogMessage += (type, message) => logs.Add(message);

				Assert.Equal("CheckInternet", PribeZa.Debuger.Console.ExecuteCommand("checkInternet"));
				Assert.Contains("Connected to Internet: FALSE. Error Message No Internet Connection", logs);
				// The command gets its own name first and its arguments after it.
				Assert.Equal("showconnectionStatus set to true", PribeZa.Debuger.Console.ExecuteCommand("showInternetStatus 1"));
				Assert.Equal("Unknown command: nothing", PribeZa.Debuger.Console.ExecuteCommand("nothing"));
			}
		}

		[Fact]
		public void InternetCheckIsOfflineWithNothingListeningOrWithNoSetting()
		{
			using (var game = new TestGame().Start(1))
			{
				var service = CheckInternetService.Instance;
				// Nothing listens on a freshly freed port, so the request fails.
				Engine.NetworkServer = "http://127.0.0.1:" + FreePort();
				service.CheckInternet(null, null, true);
				bool? online = null;
				// Subscribed before any frame runs, so the pending check's loss still reaches this
				// handler.
				service.onInternetConnectionLost += () => online = false;
				Engine.Step(5);
				Assert.False(online);

				Engine.NetworkServer = null;
				// Reset so that false proves a second loss reported by the next check.
				online = null;
				// The next check starts after the 2 s interval.
				Engine.Step(90);
				Assert.False(online);
				Assert.False(service.IsInternetAvailable);
			}
		}

		[Fact]
		public void WithoutTheOsReachabilityTheCheckFailsAtOnce()
		{
			using (var server = new LocalServer())
			using (var game = new TestGame().Start(1))
			{
				var service = CheckAgainst(server);
				Application.internetReachability = NetworkReachability.NotReachable;
				string error = null;
				try
				{
					CheckInternetService.Instance.CheckInternet(null, e => error = e);
				}
				finally
				{
					// Restored in finally so later tests see a reachable network even if the check
					// throws.
					Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				}
				Assert.Equal("No Internet Connection", error);
			}
		}

		/// <summary>
		/// Points the network setting at the local server and checks again: the service (running
		/// from the splash scene on) uses the new setting from that check on, and is online.
		/// </summary>
		private static CheckInternetService CheckAgainst(LocalServer server)
		{
			Engine.NetworkServer = server.Url;
			var service = CheckInternetService.Instance;
			// Forces a check at once, and Step(5) gives the request time to complete.
			service.CheckInternet(null, null, true);
			Engine.Step(5);
			Assert.True(service.IsInternetAvailable);
			return service;
		}

		private static int FreePort()
		{
			// Port 0 lets the OS pick a free port; once stopped, that port is free again, though
			// another process could take it before it is reused.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// A loopback HTTP server answering 200 to every request.
		/// </summary>
		private sealed class LocalServer : IDisposable
		{
			private readonly HttpListener _listener = new HttpListener();
			public readonly string Url;
			public int Requests;

			public LocalServer()
			{
				// HttpListener prefixes must end in a slash.
				Url = "http://127.0.0.1:" + FreePort() + "/";
				_listener.Prefixes.Add(Url);
				_listener.Start();
				// Serve is not awaited: the constructor returns at its first await, and requests
				// are answered in the background.
				Serve();
			}

			private async void Serve()
			{
				try
				{
					while (true)
					{
						// Closing the listener makes this wait throw, and the empty catch then
						// ends the loop quietly.
						HttpListenerContext context = await _listener.GetContextAsync();
						Requests++;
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
				_listener.Close();
			}
		}
	}
}
