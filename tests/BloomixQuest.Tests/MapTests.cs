/*
 * Exercises the level map: how saved level states and bests appear as tile frames and stars, how
 * tapping a tile leads to goals, shop and the level, how locked levels and chapters are bought,
 * and how the camera moves between chapters. Tests start a TestGame, change the model through a
 * setup action or CompleteLevel, then load the map so the tiles are built from that state. Taps go
 * through Call, which invokes a handler and steps one frame. Frames and stars are read from
 * TextMesh objects named after the scene and the part.
 */
using System.Linq;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.MapMenu;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// Model, used unqualified below, comes from GameTests.
	/// </summary>
	public class MapTests : GameTests
	{
		/// <summary>
		/// Starts a game (past the tutorial start), lets the test set the saved model, then loads
		/// the map as the main menu's Play button does.
		/// </summary>
		private static TestGame StartAtMap(System.Action setup = null)
		{
			var game = new TestGame().Start(120);
			// setup runs after the game has started and before the map loads, so the tiles are
			// built from the state it leaves.
			if (setup != null)
				setup();
			SceneLoader.LoadScene<MapSceneController>(true);
			// 120 frames let the map scene load and its tiles build.
			Engine.Step(120);
			Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
			return game;
		}

		private static void Call(object target, string method)
		{
			// The extra frame lets windows the handler opens or closes appear before the next
			// lookup.
			Handlers.Tap(target, method);
			Engine.Step(1);
		}

		private static T Active<T>() where T : Object
		{
			// Returns null when no active object of that type exists, which the tests use to check
			// that a window closed.
			return Object.FindObjectOfType<T>();
		}

		private static LevelItemView Tile(string scene)
		{
			// Single throws unless exactly one placeholder has that level name; the tile view sits
			// among its children.
			return Object.FindObjectsOfType<LevelItemPlaceHolderView>().Single(p => p.LevelName == scene).GetComponentInChildren<LevelItemView>();
		}

		/// <summary>
		/// The frame and goal stars that are on for a tile, as `show` prints them.
		/// </summary>
		private static string Shown(string scene, string part)
		{
			// Joins the texts of every TextMesh named after the scene and part, with commas; an
			// empty string means none is on, as for a locked tile's stars.
			return string.Join(",", Object.FindObjectsOfType<TextMesh>().Where(t => t.gameObject.name == scene + " " + part).Select(t => t.text));
		}

		private static void CompleteLevel(System.Type scene, int crystals, int artifacts, int time)
		{
			// Sets all three bests and marks the level completed; the stars come from how these
			// bests compare with the level's goals.
			LevelItem level = Model.GetLevelItem(scene);
			level.BestCrystals = crystals;
			level.BestArtifacts = artifacts;
			level.BestTime = time;
			level.Status = LevelStatus.Completed;
		}

		[Fact]
		public void MapShowsTheSavedLevelStatesAndStars_ChapterButtonsMoveTheCamera()
		{
			string data;
			using (var game = new TestGame().Start(120))
			{
				data = game.Data;
				CompleteLevel(typeof(ch_01_lvl_01), 120, 3, 140);
				CompleteLevel(typeof(ch_01_lvl_02), 10, 3, 200);
				// Changes made while this first game runs are saved in its data, which the second
				// start is given.
				Model.GetLevelItem(typeof(ch_01_lvl_03)).Status = LevelStatus.Unlocked;
			}
			// The next start reads Levels.cfg.
			using (var game = new TestGame(data).Start(120))
			{
				SceneLoader.LoadScene<MapSceneController>(true);
				Engine.Step(120);

				Assert.Equal("finished", Shown("ch_01_lvl_01", "frame"));
				// For ch_01_lvl_01, 120 crystals, 3 artifacts and 140 s all meet the goals of 110,
				// 3 and 150 s.
				Assert.StartsWith("crystals,artifacts", Shown("ch_01_lvl_01", "star"));
				Assert.Equal("finished", Shown("ch_01_lvl_02", "frame"));
				// For ch_01_lvl_02 (goals 120 crystals, 3 artifacts, 150 s) only the 3 artifacts
				// earn a star; 10 crystals and 200 s fall short.
				Assert.StartsWith("artifacts", Shown("ch_01_lvl_02", "star"));
				Assert.Equal("open", Shown("ch_01_lvl_03", "frame"));
				// The locked level right after the open ch_01_lvl_03 is buyable; the one after it
				// stays locked.
				Assert.Equal("buyable", Shown("ch_01_lvl_04", "frame"));
				Assert.Equal("locked", Shown("ch_01_lvl_05", "frame"));
				Assert.Equal("", Shown("ch_01_lvl_05", "star"));

				var camera = Active<MapCamera>();
				Call(Active<MapSceneController>(), "OnBtnMoveToDarkForestClick");
				Engine.Step(150);
				// After the chapter button and 150 frames the camera's x equals that of the first
				// tile of chapter 2.
				Assert.Equal(Tile("ch_02_lvl_01").transform.position.x, camera.transform.position.x);
			}
		}

		[Fact]
		public void TappingAnOpenLevelShowsItsGoals_NextAndStartLoadThatLevel()
		{
			using (var game = StartAtMap(() => CompleteLevel(typeof(ch_01_lvl_01), 100, 3, 140)))
			{
				Call(Tile("ch_01_lvl_01"), "OnClickLevel");

				var goals = Active<MissionGoalsView>();
				Assert.NotNull(goals);
				// The best of 100 crystals is shown against the goal of 110.
				Assert.Equal("<color=#A15D78FF>100</color>/110", goals.GetComponentsInChildren<TextMesh>().Single(t => t.name == "goal crystals").text);
				// Once the first level is completed, the goals screen allows notifications.
				Assert.Equal(1, PlayerPrefs.GetInt("NotificationAllow"));

				Call(goals, "OnBtnNextClick");
				// Next records the chosen level as the mission before the shop opens.
				Assert.Equal(typeof(ch_01_lvl_01), Model.MissionSetting.Mission);
				var shop = Active<ShopMapView>();
				Assert.NotNull(shop);
				Assert.Null(Active<MissionGoalsView>());
				// Its characters tab scrolls to the first character and shows it in the showroom.
				Engine.Step(30);
				// Fails if any exception was logged while the shop scrolled its characters tab.
				Levels.AssertNoExceptions(game);

				Call(shop, "OnBtnStartGameClick");
				Engine.Step(60);
				Assert.Equal("ch_01_lvl_01", SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void BuyingALockedLevelUnlocksItForCrystals_WithTooFewTheRefillPopupOpens()
		{
			string data;
			// 1200 crystals, enough for the unlock price.
			using (var game = StartAtMap(() => Model.Wallet.Gold = 1200))
			{
				data = game.Data;
				Call(Tile("ch_01_lvl_02"), "OnClickLevel");
				var popup = Active<PopupUnlockLevelView>();
				Assert.NotNull(popup);

				Call(popup, "OnBuyLevelBtn");
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				// 1200 minus 1000 leaves 200, so unlocking costs 1000 crystals.
				Assert.Equal(200, Model.Wallet.Gold);
				// The bought level goes on to its goals.
				Assert.NotNull(Active<MissionGoalsView>());
			}
			// Levels.cfg and Wallet.cfg were saved.
			using (var game = new TestGame(data).Start(1))
			{
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				Assert.Equal(200, Model.Wallet.Gold);
			}

			// 999 is one short of the 1000 price.
			using (var game = StartAtMap(() => Model.Wallet.Gold = 999))
			{
				Call(Tile("ch_01_lvl_02"), "OnClickLevel");
				Call(Active<PopupUnlockLevelView>(), "OnBuyLevelBtn");
				// A failed purchase changes neither the level nor the wallet, and no goals screen
				// follows.
				Assert.Equal(LevelStatus.Locked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				Assert.Equal(999, Model.Wallet.Gold);
				Assert.NotNull(Active<PopupRefillCrystalsView>());
				Assert.Null(Active<MissionGoalsView>());
			}
		}

		[Fact]
		public void AClosedUnlockOfferLeavesNoHandler_ThePurchaseAfterItShowsItsOwnLevelOnly()
		{
			using (var game = StartAtMap(() => Model.Wallet.Gold = 1000))
			{
				// Closing this offer must leave no handler behind that would also fire on the next
				// purchase.
				Call(Tile("ch_01_lvl_05"), "OnClickLevel");
				Call(Active<PopupUnlockLevelView>(), "OnBtnClose");
				Call(Tile("ch_01_lvl_03"), "OnClickLevel");
				Call(Active<PopupUnlockLevelView>(), "OnBuyLevelBtn");

				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_03)).Status);
				// The goals shown are those of ch_01_lvl_03 (0 of 130 crystals), not the closed
				// offer's level.
				Assert.Equal("<color=#A15D78FF>0</color>/130", Active<MissionGoalsView>().GetComponentsInChildren<TextMesh>().Single(t => t.name == "goal crystals").text);
				Assert.Equal(LevelStatus.Locked, Model.GetLevelItem(typeof(ch_01_lvl_05)).Status);
				Assert.Equal("locked", Shown("ch_01_lvl_05", "frame"));
			}
		}

		[Fact]
		public void ChapterPurchaseAnsweredUnpaidLeavesTheChapterLocked()
		{
			using (var game = StartAtMap())
			{
				// 300 frames let the camera reach chapter 3, whose unlock button is checked below.
				Call(Active<MapSceneController>(), "OnBtnMoveToDominoClick");
				Engine.Step(300);
				var mapView = Active<MapMenuView>();
				var unlockButton = mapView.transform.Find("UnlockChapterButton").gameObject;
				Assert.True(unlockButton.activeSelf);

				// The purchase is answered as canceled, which the game logs as "User canceled".
				Call(mapView, "OnUnlockChapter");
				Assert.False(Model.ShopModel.isChapterUnlocked(3));
				Assert.Equal(LevelStatus.Locked, Model.GetLevelItem(typeof(ch_03_lvl_01)).Status);
				Assert.True(unlockButton.activeSelf);
				Assert.Contains("User canceled", game.Output.ToString());
			}
		}

		[Fact]
		public void StarsShowTheBestsThatMeetTheLevelGoals()
		{
			// ch_01_lvl_01 needs 110 crystals, 3 artifacts, at most 150 s; ch_01_lvl_02 120, 3, 150.
			using (var game = StartAtMap(() =>
			{
				// 110 crystals and 150 s meet goals of 110 and 150 s, so both limits are
				// inclusive; 2 artifacts fall short of 3.
				CompleteLevel(typeof(ch_01_lvl_01), 110, 2, 150);
				// 119 crystals and 151 s each miss by one, so only the artifacts earn a star.
				CompleteLevel(typeof(ch_01_lvl_02), 119, 3, 151);
			}))
			{
				Assert.Equal("crystals,time", Shown("ch_01_lvl_01", "star"));
				Assert.Equal("artifacts", Shown("ch_01_lvl_02", "star"));
			}
		}

		[Fact]
		public void OnlyTheLockedLevelAfterAnOpenOneIsBuyable_BuyingMovesTheOfferOn()
		{
			using (var game = StartAtMap(() => Model.Wallet.Gold = 1000))
			{
				Assert.Equal("open", Shown("ch_01_lvl_01", "frame"));
				Assert.Equal("buyable", Shown("ch_01_lvl_02", "frame"));
				Assert.Equal("locked", Shown("ch_01_lvl_03", "frame"));

				Call(Tile("ch_01_lvl_02"), "OnClickLevel");
				Call(Active<PopupUnlockLevelView>(), "OnBuyLevelBtn");
				Assert.Equal("open", Shown("ch_01_lvl_02", "frame"));
				Assert.Equal("buyable", Shown("ch_01_lvl_03", "frame"));
				// The 1000 price leaves 1000 crystals at 0.
				Assert.Equal(0, Model.Wallet.Gold);

				// While the goals cover the map, tiles ignore taps.
				Call(Tile("ch_01_lvl_03"), "OnClickLevel");
				Assert.Null(Active<PopupUnlockLevelView>());
			}
		}

		[Fact]
		public void ChapterUnlockIsOfferedOnlyWhileOneOfItsLevelsIsLocked()
		{
			using (var game = StartAtMap(() =>
			{
				// Unlocks every level of chapter 2 before the map loads.
				foreach (LevelItem level in Model.Levels.Where(l => l.ChapterOrder == 2))
					level.Status = LevelStatus.Unlocked;
			}))
			{
				var unlockButton = Active<MapMenuView>().transform.Find("UnlockChapterButton").gameObject;
				Call(Active<MapSceneController>(), "OnBtnMoveToDarkForestClick");
				Engine.Step(300);
				// With no locked level left in chapter 2, the unlock button is hidden there.
				Assert.False(unlockButton.activeSelf);

				Call(Active<MapSceneController>(), "OnBtnMoveToDominoClick");
				Engine.Step(300);
				// Chapter 3 still has locked levels, so the button shows again.
				Assert.True(unlockButton.activeSelf);
			}
		}
	}
}
