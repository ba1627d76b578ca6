/*
 * Tests endless mode through three helpers that build on one another. OpenEquip writes a save
 * file, starts the game, sets the wallet and mission and loads the equip scene; PlayEndless then
 * starts EndlessLevel01 from there, and Crash rides into the first obstacle until the continue
 * popup shows. Each fact owns its TestGame in a using block, moves time on with Engine.Step and
 * checks the HUD model, the rider, the popups, the wallet and PlayerPrefs. The static properties
 * look their objects up again on every read, so they follow restarts and scene loads.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Game;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game.Endless;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using CytaVan.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// Endless mode on the host's EndlessLevel01: the first track (no pick-ups) hands on to chunks
	/// of 60 m, each with three crystals in the middle lane and an obstacle in the left lane, and
	/// each spawning the next one ahead.
	/// </summary>
	public class EndlessTests : GameTests
	{
		/// <summary>
		/// Hides GameTests.Hud, which finds the campaign HUD; the endless level has an
		/// EndlessHUDController instead.
		/// </summary>
		private static new EndlessHUDController Hud
		{
			// Looked up on each read, so after a restart or a scene load it returns the new
			// instance, or null if none exists.
			get { return Object.FindObjectOfType<EndlessHUDController>(); }
		}

		private static PlayerSplineAnimator Rider
		{
			// The rider's speed and distance live on the spline animator of the player's view, not
			// on the controller.
			get { return Object.FindObjectOfType<PlayerController>().View.PlayerSplineAnimator; }
		}

		private static PopupContinueEndlessView ContinuePopup
		{
			get { return PopupManager.Instance.GetRegisteredPopup<PopupContinueEndlessView>(); }
		}

		// What a button wired to that handler does.
		private static void Tap(object target, string handler, params object[] args)
		{
			Handlers.Tap(target, handler, args);
			// One frame lets whatever the handler started show in the scene before the caller
			// checks it.
			Engine.Step(1);
		}

		/// <summary>
		/// A started game past the tutorial, then what the main menu's Endless button does.
		/// </summary>
		private static TestGame OpenEquip(TestGame game, int gold = 0)
		{
			// Written before game.Start so that the started game sees this value when it starts.
			File.WriteAllText(game.DataFile("PlayerPrefs.txt"), "ch_01_lvl_00\ti\t1\n");
			game.Start(120);
			// Gold and mission are set before the equip scene loads, so that the scene reads these
			// values.
			Model.Wallet.Gold = gold;
			Model.MissionSetting.Mission = typeof(EndlessLevel01);
			SceneLoader.LoadScene(typeof(EndlessEquipSceneController), true, false, false);
			// 60 frames for the scene load; the assert below fails if the equip scene is not
			// active by then.
			Engine.Step(60);
			Assert.Equal("EndlessEquipScene", SceneManager.GetActiveScene().name);
			return game;
		}

		/// <summary>
		/// The equip scene's start button, then the level's start tap.
		/// </summary>
		private static TestGame PlayEndless(TestGame game, int gold = 0)
		{
			OpenEquip(game, gold);
			game.Game.Run("tap ShopMapView.OnBtnStartGameClick");
			Engine.Step(120);
			Assert.Equal("EndlessLevel01", SceneManager.GetActiveScene().name);
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			return game;
		}

		/// <summary>
		/// Plays into the first chunk's obstacle (left lane, 100 m) and waits for the continue popup.
		/// </summary>
		private static TestGame Crash(TestGame game, int gold = 0)
		{
			PlayEndless(game, gold);
			game.Game.Run("swipe left");
			// At 30 frames a second (the tests take 300 steps for 10 s), 380 frames at 9 m/s cover
			// about 114 m, past the obstacle at 100 m.
			Engine.Step(380);
			Assert.True(ContinuePopup.gameObject.activeSelf);
			return game;
		}

		// The wallet as saved in Wallet.cfg.
		private static int SavedGold
		{
			// Read back from the saved file rather than the live model, so a check on it proves
			// the wallet was written.
			get { return Wallet.Deserialize().Gold; }
		}

		[Fact]
		public void EndlessButtonOpensTheEquipShop_TheBikeIsChosenThere_StartLoadsEndlessLevel01()
		{
			using (var game = OpenEquip(new TestGame()))
			{
				var shop = Object.FindObjectOfType<ShopMapController>();
				Assert.True(shop.gameObject.activeSelf);
				// The appearance handler takes the toggle button that was tapped, so one from the
				// scene is passed in.
				Tap(shop.View, "OnBtnAppearanceClick", Object.FindObjectOfType<tk2dUIToggleButton>());
				// Matches each item view's private _model against the shop's WindRider item by
				// reference; Single throws unless exactly one view matches.
				var windRider = Object.FindObjectsOfType<AppearanceItemView>()
					.Single(item => typeof(AppearanceItemView).GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item) == Model.ShopModel.GetBikeItemByType(BikeType.WindRider));
				Tap(windRider, "OnActivateBtn");
				Assert.Equal(BikeType.WindRider, Model.MissionSetting.Bike.Type);

				game.Game.Run("tap ShopMapView.OnBtnStartGameClick");
				Engine.Step(120);
				Assert.Equal("EndlessLevel01", SceneManager.GetActiveScene().name);
				Assert.True(Hud.gameObject.activeInHierarchy);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void RunStartsAt9_ScoreIsDistancePlusTenPerCrystal_ChunksKeepSpawningAhead()
		{
			using (var game = PlayEndless(new TestGame()))
			{
				Engine.Step(2);
				// Two frames after the start tap the rider already runs at the base speed of 9.
				Assert.Equal(9f, Rider.Speed);
				// 10 s: past the first track (60 m) into the first chunk and its three crystals.
				Engine.Step(300);
				Assert.Equal(3, Hud.Model.CrystalsCollected);
				// Three crystals at 10 each add 30 to the distance ridden.
				AssertNear(Rider.GetPassedDistance() + 30f, Hud.Model.Me.Score.Value);
				// 30 s more: speed 10 after 15 s, 11 after 30 s; chunks after chunks.
				Engine.Step(900);
				Assert.Equal(11f, Rider.Speed);
				// 40 s at 9 m/s or more puts the rider well beyond 350 m.
				Assert.True(Rider.transform.position.z > 350f);
				AssertNear(Hud.Model.CrystalsCollected * 10 + Rider.GetPassedDistance(), Hud.Model.Me.Score.Value);
				// The first three chunks are new; later ones come back from the pool with their
				// picked crystals still hidden (nothing shows them again).
				Assert.Equal(9, Hud.Model.CrystalsCollected);
				// Only the two newest chunks stay out of the pool.
				Assert.Equal(2, EndlessRunnerBehaviour.Instance().allTrackDescriptions.Count);
				// The score label as the host prints it must match the model's formatted score.
				Assert.Contains("label topPanelScore: " + Hud.Model.Me.Score.FormattedValue, Show(game));
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void CrashShowsTheContinuePopupWithItsCountdown_ContinueChargesThePriceAndResumes()
		{
			using (var game = Crash(new TestGame(), 1000))
			{
				// The popup freezes the game; continuing sets the time scale back to 1.
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal(1, Hud.Model.Collides);
				// The first crash costs 100, so a wallet of 1000 keeps 900 after continuing.
				Assert.Equal("100", GameObjectLabel("priceForContinue"));
				// The countdown label is read as an integer; 45 frames (1.5 s) later it must have
				// dropped.
				int left = int.Parse(GameObjectLabel("countdown"));
				Assert.InRange(left, 3, 4);
				Engine.Step(45);
				Assert.True(int.Parse(GameObjectLabel("countdown")) < left);

				game.Game.Run("tap PopupContinueEndlessView.OnBtnContinueByCrystalsClick");
				Assert.Equal(900, Model.Wallet.Gold);
				Assert.Equal(900, SavedGold);
				Assert.False(ContinuePopup.gameObject.activeSelf);
				Assert.Equal(1f, Time.timeScale);
				float z = Rider.transform.position.z;
				Engine.Step(30);
				// 30 frames at 9 m/s or more move the rider about 9 m, so more than 5 m shows the
				// run has resumed.
				Assert.True(Rider.transform.position.z > z + 5f);
				Assert.False(Hud.View.EndlessPanelGameFinish.gameObject.activeSelf);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void CrashWithTooFewCrystals_ContinueOpensTheRefillPopup()
		{
			// 50 is below the first price of 100, so continuing cannot be paid.
			using (var game = Crash(new TestGame(), 50))
			{
				game.Game.Run("tap PopupContinueEndlessView.OnBtnContinueByCrystalsClick");
				Assert.True(PopupManager.Instance.GetRegisteredPopup<PopupRefillCrystalsView>().gameObject.activeSelf);
				Assert.Equal(50, Model.Wallet.Gold);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ClosingTheRefillPopupUnpaid_RestartsTheContinueCountdown_ItsEndShowsTheResults()
		{
			using (var game = Crash(new TestGame(), 50))
			{
				game.Game.Run("tap PopupContinueEndlessView.OnBtnContinueByCrystalsClick");
				// The refill popup stays open for 200 frames before it is closed unpaid.
				Engine.Step(200);
				game.Game.Run("tap PopupRefillCrystalsView.OnBtnClose");
				Engine.Step(100);
				// 100 frames after the close the popup is still up, so its countdown started over
				// instead of timing out.
				Assert.True(ContinuePopup.gameObject.activeSelf);
				Engine.Step(60);
				Assert.False(ContinuePopup.gameObject.activeSelf);
				Assert.True(Hud.View.EndlessPanelGameFinish.gameObject.activeSelf);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void CountdownTimeout_ShowsTheResultsAndStoresTheNewBestScore()
		{
			using (var game = Crash(new TestGame()))
			{
				// The cast drops the fraction, just as the stored best is compared as an int.
				int score = (int)Hud.Model.Me.Score.Value;
				// 160 frames (about 5.3 s) is longer than the countdown, which starts at 3 or 4.
				Engine.Step(160);
				Assert.False(ContinuePopup.gameObject.activeSelf);
				Assert.True(Hud.View.EndlessPanelGameFinish.gameObject.activeSelf);
				Assert.Equal(score, PlayerPrefs.GetInt("previous_best"));
				Assert.Contains("label best: " + score, Show(game));
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void RestartAndReturnToTheMenu_AddTheRunCrystalsToTheWallet()
		{
			// Wallet 40: the first run's 3 crystals make 43 on restart, and the second run's 3
			// make 46 on return to the menu.
			using (var game = PlayEndless(new TestGame(), 40))
			{
				Engine.Step(300);
				Assert.Equal(3, Hud.Model.CrystalsCollected);
				Hud.OnBtnPauseGame();
				Hud.OnBtnGameRestart();
				game.Game.Run("tap PopupConfirmView.OnBtnYesClick");
				Engine.Step(60);
				Assert.Equal(43, Model.Wallet.Gold);
				Assert.Equal("EndlessLevel01", SceneManager.GetActiveScene().name);
				// The restart clears the run's crystal count once they are added to the wallet.
				Assert.Equal(0, Hud.Model.CrystalsCollected);

				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Engine.Step(300);
				game.Game.Run("tap EndlessHUDController.OnBtnPauseGame");
				// The pause header's main-menu button.
				game.Game.Run("tap PauseHudView.OnBtnMainMenuClick");
				game.Game.Run("tap PopupConfirmView.OnBtnYesClick");
				Engine.Step(120);
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				// 46 rather than 49: the second run's crystals are added once, and the first run's
				// are not added again.
				Assert.Equal(46, Model.Wallet.Gold);
				Assert.Equal(46, SavedGold);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ReturnToMenuButton_LoadsTheMainMenu_AndAddsTheRunCrystalsOnce()
		{
			using (var game = PlayEndless(new TestGame(), 40))
			{
				Engine.Step(300);
				game.Game.Run("tap EndlessHUDController.OnBtnReturnToMenu");
				game.Game.Run("tap PopupConfirmView.OnBtnYesClick");
				Engine.Step(120);
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				// 40 plus the run's 3, counted once even though both the button and the confirm
				// pass through the HUD.
				Assert.Equal(43, Model.Wallet.Gold);
			}
		}

		[Fact]
		public void SpeedRule_WindRiderRisesEvery8sUpTo26AndDoublesTheScore()
		{
			using (var game = new TestGame())
			{
				OpenEquip(game);
				// Sets the bike straight on the mission, in place of the shop taps the first fact
				// already covers.
				Model.MissionSetting.Bike = Model.ShopModel.GetBikeItemByType(BikeType.WindRider);
				game.Game.Run("tap ShopMapView.OnBtnStartGameClick");
				Engine.Step(120);
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Engine.Step(9 * 30);
				// After 9 s the speed has risen once from 9, so it rises every 8 s.
				Assert.Equal(10f, Rider.Speed);
				AssertNear(2 * (Rider.GetPassedDistance() + Hud.Model.CrystalsCollected * 10), Hud.Model.Me.Score.Value);
				Hud.View.EndlessPanelInGame.gameObject.SetActive(false);
				// Far past 17 steps of 8 s, the speed holds at the cap.
				Rider.Speed = 24f;
				Engine.Step(30 * 30);
				Assert.Equal(26f, Rider.Speed);
			}
		}

		[Fact]
		public void ContinuePriceRule_TheFirstCrashCostsTheFirstPrice_PastTheLastPriceItHolds()
		{
			using (var game = Crash(new TestGame()))
			{
				var model = Hud.Model;
				Assert.Equal("100", GameObjectLabel("priceForContinue"));
				// An index three past the end of the price list must fall back to the last price.
				model.Collides = model.CollidePrices.Length + 3;
				// Re-applying the model redraws the popup's price label with the changed crash
				// count.
				ContinuePopup.ApplyModel(model);
				Assert.Equal("5000", GameObjectLabel("priceForContinue"));
			}
		}

		[Fact]
		public void BestScoreRule_ALowerScoreKeepsThePreviousBest()
		{
			using (var game = Crash(new TestGame()))
			{
				// Set before the countdown ends, so the finish panel compares the run's score
				// against this higher value.
				PlayerPrefs.SetInt("previous_best", 100000);
				Engine.Step(160);
				Assert.True(Hud.View.EndlessPanelGameFinish.gameObject.activeSelf);
				Assert.Equal(100000, PlayerPrefs.GetInt("previous_best"));
			}
		}

		// The score is taken in the HUD's update, within a frame's ride of the rider's distance.
		private static void AssertNear(float expected, float actual)
		{
			// A tolerance of 1 either side.
			Assert.InRange(actual, expected - 1f, expected + 1f);
		}

		private static string GameObjectLabel(string name)
		{
			// GameObject.Find only finds active objects, so a missing or hidden label throws here.
			return GameObject.Find(name).GetComponent<TextMesh>().text;
		}

		private static string Show(TestGame game)
		{
			// Only the text added after this length is returned, so earlier output from the game
			// cannot satisfy the caller's Contains.
			int start = game.Output.ToString().Length;
			game.Game.Show();
			return game.Output.ToString().Substring(start);
		}
	}
}
