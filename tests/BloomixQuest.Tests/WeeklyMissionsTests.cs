/*
 * Tests weekly missions from end to end: the panel that lists the current three missions, the
 * counters that gameplay events feed, the completion popup, the one-time gold reward, the
 * seven-day rotation to a new group of missions, and each mission type's completion check. Most
 * tests start a game with the tutorial flag already set and build a reduced MainScene holding only
 * the menu HUD and the weekly-missions part. StartMainScene stores that scene's root in a static
 * field that OpenPanel and the other helpers read later, so StartMainScene must run first.
 * Progress is checked through the singleton manager, the wallet, PlayerPrefs, MissionData.Load and
 * the CurrentMission.cfg file. The last two tests call the static mission checks directly with a
 * hand-built MissionData and parameter dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BloomixQuest.App;
using BloomixQuest.Host;
using BloomixQuest.Scene;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.WeeklyMissions;
using BloomixQuest.WeeklyMissions;
using CytaVan.Core;
using CytaVan.Levels;
using CytaVan.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	public class WeeklyMissionsTests
	{
		/// <summary>
		/// Goes through the singleton on every read, so each test sees the manager of the game that
		/// is currently running.
		/// </summary>
		private static WeeklyMissionsManager Manager
		{
			get { return WeeklyMissionsManager.Instance; }
		}

		/// <summary>
		/// A second start (tutorial done) reaches MainScene; here the main scene holds the menu HUD
		/// and the weekly-missions part only.
		/// </summary>
		private static TestGame StartMainScene()
		{
			var game = new TestGame();
			// Writes the tutorial-done flag into the PlayerPrefs file before the start, so this
			// first start already goes past the tutorial to MainScene.
			File.WriteAllText(game.DataFile("PlayerPrefs.txt"), "ch_01_lvl_00\ti\t1\n");
			game.Start(0);
			// Registered after the start but before the 120 steps, so the scene builder below is
			// the one used when MainScene loads.
			Engine.RegisterScene("MainScene", () =>
			{
				new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
				var root = _root = new GameObject("MainScene", typeof(MainSceneController));
				SceneTable.Add(root, "MenuHud", typeof(MenuHudController), typeof(MenuHudView));
				// The weekly-missions part is added through a non-public static method found by
				// reflection, called with the scene root as its only argument.
				typeof(SceneTable).GetMethod("AddWeeklyMissions", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { root });
				// Wired only after all parts are added, so the HUD and the missions panel are
				// connected in one pass.
				Engine.Wire(root);
			});
			Engine.Step(120);
			Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
			return game;
		}

		/// <summary>
		/// Set by StartMainScene and read by OpenPanel; it keeps the last built scene's root
		/// between calls.
		/// </summary>
		private static GameObject _root;

		private static PanelWeeklyMissionsView OpenPanel()
		{
			// What MainMenuView.OnBtnWeeklyMissions does.
			var panel = _root.GetComponentInChildren<PanelWeeklyMissionsController>(true);
			WindowManager.Instance.OpenWindow(panel.View);
			// Two frames let the window manager show the panel before its labels are read.
			Engine.Step(2);
			return panel.View;
		}

		private static string Label(string name)
		{
			return GameObject.Find(name).GetComponent<TextMesh>().text;
		}

		private static PopupWeeklyMissionsCompletedView Popup
		{
			// Looked up from the popup manager each time, so the same popup object is checked
			// before and after it closes.
			get { return PopupManager.Instance.GetRegisteredPopup<PopupWeeklyMissionsCompletedView>(); }
		}

		[Fact]
		public void OpeningThePanelShowsThreeGeneratedMissionsAndTheTimeLeft()
		{
			using (var game = StartMainScene())
			{
				OpenPanel();
				Assert.Equal("Collect 300 crystals", Label("Description1"));
				Assert.Equal("Ride 1000 meters in the endless race", Label("Description2"));
				Assert.Equal("Defeat Scarablatta Queen", Label("Description3"));
				Assert.Equal("500", Label("Reward3"));
				// Seven days from the start, less the frames run.
				Assert.StartsWith("167:59:", Label("timer"));
				Assert.True(File.Exists(game.DataFile("CurrentMission.cfg")));
				// The first week starts with group number 0.
				Assert.Equal(0, PlayerPrefs.GetInt("weeklyMissionGroupNumber"));
			}
		}

		[Fact]
		public void CrystalsPickedUpCompleteTheMission_PopupShowsOnceAndRewardIsPaidOnce()
		{
			string data;
			int gold;
			using (var game = StartMainScene())
			{
				data = game.Data;
				// Today's daily lottery counts as drawn, so the next start's main menu pays nothing.
				PlayerPrefs.SetString("nextDailyBonusDate", DateTime.Today.AddDays(1).ToString());
				gold = AppController.Instance.Model.Wallet.Gold;
				// 299 pick-ups stay below the 300 the mission asks for, so neither the popup nor
				// the reward may appear yet.
				for (int i = 0; i < 299; i++)
					Manager.CystalPickUp();
				Assert.False(Popup.gameObject.activeSelf);
				Assert.Equal(gold, AppController.Instance.Model.Wallet.Gold);

				// The 300th pick-up completes the mission: the popup opens and 300 gold is paid at
				// once.
				Manager.CystalPickUp();
				Assert.True(Popup.gameObject.activeSelf);
				Assert.Equal("Collect 300 crystals", Label("missionDescription"));
				Assert.Equal(gold + 300, AppController.Instance.Model.Wallet.Gold);
				Assert.Equal(300, MissionData.Load().crystalPickUpCount);
				// The completion flag is saved into the mission file, which is what blocks a
				// second payment later.
				Assert.Contains("alreadyCompleted", File.ReadAllText(game.DataFile("CurrentMission.cfg")));

				// The popup closes itself after 3 seconds; more pick-ups neither show it nor pay again.
				Engine.Step(300);
				Assert.False(Popup.gameObject.activeSelf);
				// A pick-up after completion must not reopen the popup or pay again.
				Manager.CystalPickUp();
				Assert.False(Popup.gameObject.activeSelf);
				Assert.Equal(gold + 300, AppController.Instance.Model.Wallet.Gold);
				// Holds the expected balance for the second start.
				gold += 300;

				OpenPanel();
				// A completed item shows its Completed mark instead of its Start button.
				Assert.True(GameObject.Find("WeeklyMission1").transform.Find("Completed").gameObject.activeSelf);
				Assert.False(GameObject.Find("WeeklyMission1").transform.Find("Start").gameObject.activeSelf);
			}
			using (var game = new TestGame(data).Start(120))
			{
				// Paid into Wallet.cfg, and not again on the next start.
				Assert.Equal(gold, AppController.Instance.Model.Wallet.Gold);
				// Rechecking progress on the new start finds the saved completion flag and pays
				// nothing more.
				Manager.UpdateMissionsProgress();
				Assert.Equal(gold, AppController.Instance.Model.Wallet.Gold);
			}
		}

		[Fact]
		public void ACrystalPickedUpInALevelCompletesTheCrystalMission_ThePopupShowsAndItIsPaid()
		{
			using (var game = new TestGame().Start(120))
			{
				Levels.Enter(typeof(BloomixQuest.Scene.Game.ch_01_lvl_01));
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				// Brings the counter to 299 before play, so the level's first crystal is the
				// 300th.
				for (int i = 0; i < 299; i++)
					Manager.CystalPickUp();
				int gold = AppController.Instance.Model.Wallet.Gold;
				// The level's first crystal stands at z 10.
				Levels.RunTo(11f, 100);
				Assert.True(Popup.gameObject.activeSelf);
				Assert.Equal(gold + 300, AppController.Instance.Model.Wallet.Gold);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void RidingTheDistanceCompletesTheDistanceMission()
		{
			using (var game = StartMainScene())
			{
				int gold = AppController.Instance.Model.Wallet.Gold;
				// 999 meters is one short of the 1000 the mission asks for, so nothing is paid
				// yet.
				Manager.UpdatePassedDistance(999);
				Assert.Equal(gold, AppController.Instance.Model.Wallet.Gold);
				// Reaching 1000 pays 400 and flags only the distance mission (id 1); the crystal
				// mission (id 0) stays open.
				Manager.UpdatePassedDistance(1000);
				Assert.Equal(gold + 400, AppController.Instance.Model.Wallet.Gold);
				Assert.True(Manager.GetCurrentMissionDescById(1).specifyParameters.ContainsKey("alreadyCompleted"));
				Assert.False(Manager.GetCurrentMissionDescById(0).specifyParameters.ContainsKey("alreadyCompleted"));
			}
		}

		[Fact]
		public void AfterSevenDaysANewSetIsGenerated_ThenCrashesAdvanceTheCrashMission()
		{
			using (var game = StartMainScene())
			{
				OpenPanel();
				// Within the first week a new generation keeps group 0, whose first mission is
				// week_1_01.
				Manager.GenerateNewMissions(true);
				Assert.Equal("week_1_01", Manager.GetCurrentMissionDescById(0).GetMissionDescription());

				// Six days back is still inside the week, so the group number stays 0.
				PlayerPrefs.SetString("weeklyMissionStartDate", DateTime.Now.AddDays(-6).ToBinary().ToString());
				// The main menu asks for a new set each time it is enabled.
				Manager.GenerateNewMissions(true);
				Assert.Equal(0, PlayerPrefs.GetInt("weeklyMissionGroupNumber"));
				// Seven days back ends the week: the group moves from 0 to 3 and the week count
				// becomes 2.
				PlayerPrefs.SetString("weeklyMissionStartDate", DateTime.Now.AddDays(-7).ToBinary().ToString());
				Manager.GenerateNewMissions(true);
				Assert.Equal(3, PlayerPrefs.GetInt("weeklyMissionGroupNumber"));
				Assert.Equal("week_2_01", Manager.GetCurrentMissionDescById(0).GetMissionDescription());
				Assert.Equal(2, Manager.GetMissionWeek());
				// The new set is saved to the mission file at once.
				Assert.Contains("week_2_02", File.ReadAllText(game.DataFile("CurrentMission.cfg")));

				int gold = AppController.Instance.Model.Wallet.Gold;
				// Twenty crashes complete the crash mission of the week-two set, which pays 300.
				for (int i = 0; i < 20; i++)
					Manager.Crash();
				Assert.Equal(gold + 300, AppController.Instance.Model.Wallet.Gold);
				Assert.Equal(20, MissionData.Load().crashesCount);

				// The last group of three (9 of 12) is offered too.
				PlayerPrefs.SetInt("weeklyMissionGroupNumber", 6);
				PlayerPrefs.SetString("weeklyMissionStartDate", DateTime.Now.AddDays(-7).ToBinary().ToString());
				Manager.GenerateNewMissions(true);
				Assert.Equal("week_4_01", Manager.GetCurrentMissionDescById(0).GetMissionDescription());
			}
		}

		[Fact]
		public void AMissionFileLostWithinTheWeek_IsGeneratedAgainOnTheNextStart()
		{
			string data;
			using (var game = StartMainScene())
				data = game.Data;
			// The file is removed while the week's start date is still current.
			File.Delete(Path.Combine(data, "CurrentMission.cfg"));
			using (var game = new TestGame(data).Start(120))
				Assert.NotNull(Manager.GetCurrentMissionDescById(2));
		}

		[Fact]
		public void ACrashAndTheShieldAndMagnetPickUpsInPlay_AreCountedForTheirMissions()
		{
			using (var game = new TestGame().Start(120))
			{
				Levels.Enter(typeof(BloomixQuest.Scene.Game.ch_01_lvl_02));
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				// The middle lane: an obstacle, the shield (which takes the next hit), the magnet.
				Levels.RunTo(SceneTable.MagnetZ + 1f, 2000);
				MissionData data = MissionData.Load();
				Assert.Equal(1, data.crashesCount);
				Assert.Equal(1, data.pickUpShieldCount);
				Assert.Equal(1, data.pickUpMagnetCount);
			}
		}

		[Fact]
		public void AMissionItemsPlayButtonLoadsItsLevel()
		{
			using (var game = StartMainScene())
			{
				OpenPanel();
				var items = UnityEngine.Object.FindObjectsOfType<WeeklyMissionItemView>();
				Assert.Equal(3, items.Length);
				// The play button's handler is private, so it is found by reflection and invoked
				// on each item view.
				var click = typeof(WeeklyMissionItemView).GetMethod("OnStartWeeklyMissionClick", BindingFlags.Instance | BindingFlags.NonPublic);

				// The monster mission's level ch_01_lvl_04 is still locked: nothing loads.
				click.Invoke(GameObject.Find("WeeklyMission3").GetComponent<WeeklyMissionItemView>(), null);
				// Sixty frames give a level load time to start; the scene staying MainScene shows
				// that none did.
				Engine.Step(60);
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

				// The crystal mission names no level: the first chapter level.
				click.Invoke(GameObject.Find("WeeklyMission1").GetComponent<WeeklyMissionItemView>(), null);
				Engine.Step(120);
				Assert.Equal("ch_01_lvl_01", SceneManager.GetActiveScene().name);
			}
		}

		[Theory]
		[InlineData("PickUpCrystalMission", "crystalPickUpCount")]
		[InlineData("PickUpMagnetMission", "magnetPickUpCount")]
		[InlineData("PickUpShieldMission", "shieldPickUpCount")]
		[InlineData("PickUpPendantFrgmentMission", "pendantPickUpCount")]
		[InlineData("CrashMission", "crashCount")]
		[InlineData("RideDistanceMission", "rideDistance")]
		public void EachCountMissionIsCompleteOnceItsCounterReachesTheThreshold(string check, string key)
		{
			// A fresh MissionData starts every counter at 0.
			var data = new MissionData();
			// The threshold is passed as a boxed long of 3 under the key each mission reads.
			var parameters = new Dictionary<string, object> { { key, 3L } };
			// Resolves the mission class by name in the CytaVan.Levels namespace from the assembly
			// that holds CrashMission, and calls its static IsMissionComplete with the data and
			// parameters.
			Func<bool> isComplete = () => (bool)typeof(CrashMission).Assembly.GetType("CytaVan.Levels." + check)
				.GetMethod("IsMissionComplete").Invoke(null, new object[] { data, parameters });

			// All six counters rise together, so each mission sees its own counter go 0, 1, 2 (not
			// complete) and then 3 (complete).
			for (int i = 0; i < 3; i++)
			{
				Assert.False(isComplete());
				data.crystalPickUpCount++;
				data.pickUpMagnetCount++;
				data.pickUpShieldCount++;
				data.questItemPickUp++;
				data.crashesCount++;
				data.passedDistance++;
			}
			Assert.True(isComplete());
		}

		[Fact]
		public void BeatMonsterMissionNeedsTheExactLevelName()
		{
			// The beaten monster's level differs from the mission's level, so the mission is not
			// complete until the names match exactly.
			var data = new MissionData { monsterName = "ch_01_lvl_03" };
			var parameters = new Dictionary<string, object> { { "levelName", "ch_01_lvl_04" } };
			Assert.False(BeatMonsterMission.IsMissionComplete(data, parameters));
			data.monsterName = "ch_01_lvl_04";
			Assert.True(BeatMonsterMission.IsMissionComplete(data, parameters));
		}
	}
}
