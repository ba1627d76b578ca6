using System;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Pathes;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Popup;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Track = BloomixQuest.Host.SceneTable;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// A campaign level (ch_01_lvl_02) with hazards and pick-ups on the host's track: see
	/// SceneTable.Hazards for where each stands.
	/// </summary>
	public class HazardsTests : GameTests
	{
		private static BonusController Bonuses
		{
			get { return Player.View.BonusController; }
		}

		private static BonusTimerController Timer
		{
			get { return Hud.View.PanelInGame.View.BonusTimer; }
		}

		/// <summary>
		/// Picks the level as the map's play button does, with this wallet, and taps the start panel
		/// (unless told not to).
		/// </summary>
		private static TestGame PlayLevel(TestGame game, int gold = 0, bool start = true)
		{
			game.Start(120);
			Model.Wallet.Gold = gold;
			Levels.Enter(typeof(ch_01_lvl_02));
			Assert.Equal("ch_01_lvl_02", SceneManager.GetActiveScene().name);
			if (start)
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			return game;
		}

		/// <summary>
		/// Runs frames until the player reaches z.
		/// </summary>
		private static void RunTo(float z)
		{
			Levels.RunTo(z, 2000);
		}

		[Fact]
		public void AnObstacleCostsTheConfiguredCrystalsFromTheRunTotal_TheShieldAbsorbsTheNextHit()
		{
			using (var game = PlayLevel(new TestGame(), 100))
			{
				RunTo(Track.ObstacleZ - 2.5f);
				Assert.Equal(7, Hud.Model.HonestlyCrystalsCollected);
				Levels.StepUntil(() => CommonFacade.Instance.Controller.ObstaclesCrashCount == 1);
				// The first crash costs 5 (ch_01_lvl_02: 5, 10, 15): the run total pays, the wallet not.
				Assert.Equal(2, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(100, Model.Wallet.Gold);
				Assert.True(Player.Model.IsInvulnerable);
				Assert.True(Player.View.PlayerSplineAnimator.Speed <= 0f);
				Engine.Step(45);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);

				RunTo(Track.ShieldZ + 1f);
				Assert.Equal(BonusController.BonusType.Shield, Bonuses.GetCurrentBonus());
				Assert.True(Timer.gameObject.activeSelf);
				int run = Hud.Model.HonestlyCrystalsCollected;
				RunTo(Track.ShieldedObstacleZ + 1f);
				Assert.Equal(BonusController.BonusType.None, Bonuses.GetCurrentBonus());
				Assert.False(Timer.gameObject.activeSelf);
				Assert.Equal(run, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(1, CommonFacade.Instance.Controller.ObstaclesCrashCount);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void MagnetTimeWarpAndEnhancement_ChangeWhatTheRunCollectsOrItsSpeedForTheirTime_ShownByTheTimer()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				// Magnet: the two crystals in the left lane come to the player in the middle lane.
				RunTo(Track.MagnetZ + 0.5f);
				Assert.Equal(BonusController.BonusType.Magnet, Bonuses.GetCurrentBonus());
				int run = Hud.Model.HonestlyCrystalsCollected;
				RunTo(Track.MagnetCrystalZ + 4f);
				Assert.Equal(run + 2, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(1, Player.Model.CurrentPlayerTrackOnRoadPart);
				// 5 s at level 0: the timer is about half full after 2.5 s, and off after 5.
				float timer = Timer.View.FillAmount;
				RunTo(Track.MagnetZ + 4.5f * 9f);
				Assert.True(Timer.gameObject.activeSelf);
				Assert.True(Timer.View.FillAmount < timer);
				Engine.Step(20);
				Assert.Equal(BonusController.BonusType.None, Bonuses.GetCurrentBonus());
				Assert.False(Timer.gameObject.activeSelf);

				// Time warp: the game runs at 0.7 for 5 s, then at 1 again.
				RunTo(Track.TimeWarpZ + 0.5f);
				Assert.Equal(BonusController.BonusType.TimeWarp, Bonuses.GetCurrentBonus());
				Assert.Equal(0.7f, Time.timeScale);
				float z = Player.transform.position.z;
				Engine.Step(30);
				Assert.Equal(0.7f * 9f, Player.transform.position.z - z, 1);
				Engine.Step(200);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(BonusController.BonusType.None, Bonuses.GetCurrentBonus());

				// Enhancement: each crystal is worth 5 while it lasts.
				RunTo(Track.EnhancementZ + 0.5f);
				Assert.Equal(BonusController.BonusType.CrystalEnhancement, Bonuses.GetCurrentBonus());
				run = Hud.Model.HonestlyCrystalsCollected;
				RunTo(Track.EnhancedCrystalZ + 3f);
				Assert.Equal(run + 10, Hud.Model.HonestlyCrystalsCollected);
				Engine.Step(150);
				Assert.Equal(BonusController.BonusType.None, Bonuses.GetCurrentBonus());
				Assert.False(Timer.gameObject.activeSelf);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void AFullFlightBarAndATapMakeThePlayerFly_SheFliesFasterOverAnObstacleUnharmedAndLands()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				Engine.Step(2);
				game.Game.Run("swipe right");
				// A hundred crystals fill the bar at TransformFlight level 0.
				RunTo(Track.FlightCrystalZ + Track.FlightCrystalCount * 0.3f);
				Assert.Equal(100, Hud.Model.HonestlyCrystalsCollected);
				Assert.True(Hud.flightBarValue >= 0.99f);

				game.Game.Run("tap CampaignHUDController.OnBtnFlyClick");
				Engine.Step(30);
				Assert.True(Player.Model.IsFlight);
				Assert.Equal(13.5f, Player.View.PlayerSplineAnimator.Speed);
				Assert.Equal(2f, Player.View.PivotVertical.localPosition.y, 1);
				Assert.True(Hud.flightBarValue < 1f);

				RunTo(Track.FlightObstacleZ + 1f);
				Assert.True(Player.Model.IsFlight);
				Assert.Equal(100, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(0, CommonFacade.Instance.Controller.ObstaclesCrashCount);

				// Four seconds of flight, then the landing and a run at 9 again.
				Engine.Step(120);
				Assert.False(Player.Model.IsFlight);
				Assert.Equal(0f, Player.View.PivotVertical.localPosition.y, 1);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				Assert.Equal(0f, Hud.flightBarValue, 2);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void APuzzleSlowsTheRunAndBlocksSwipes_ReachingTheWallUnsolvedFailsItAndCosts()
		{
			using (var game = PlayLevel(new TestGame(), 100))
			{
				RunTo(Track.PuzzleZ + 0.5f);
				Assert.True(Player.Model.IsPuzzleMode);
				Assert.Equal(7.2f, Player.View.PlayerSplineAnimator.Speed, 2);
				Assert.True(Hud.View.PuzzleCamera.enabled);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<Puzzle>());
				game.Game.Run("swipe left");
				Engine.Step(15);
				Assert.Equal(1, Player.Model.CurrentPlayerTrackOnRoadPart);

				int crashes = CommonFacade.Instance.Controller.ObstaclesCrashCount;
				int penalty = UnityEngine.Object.FindObjectOfType<GameController>().GetPanishmentByCrashNumber(crashes);
				int run = Hud.Model.HonestlyCrystalsCollected;
				Assert.True(run > penalty);
				Levels.StepUntil(() => !Player.Model.IsPuzzleMode);
				Assert.Equal(run - penalty, Hud.Model.HonestlyCrystalsCollected);
				Assert.True(Player.Model.IsInvulnerable);
				Assert.Equal(crashes, CommonFacade.Instance.Controller.ObstaclesCrashCount);
				Assert.Null(UnityEngine.Object.FindObjectOfType<Puzzle>());
				Assert.False(Hud.View.PuzzleCamera.enabled);
				game.Game.Run("swipe left");
				Assert.Equal(0, Player.Model.CurrentPlayerTrackOnRoadPart);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void APuzzleSolvedBreaksTheWall_AndTheRunGoesOn()
		{
			using (var game = PlayLevel(new TestGame(), 100))
			{
				RunTo(Track.PuzzleZ + 0.5f);
				Assert.True(Player.Model.IsPuzzleMode);
				int run = Hud.Model.HonestlyCrystalsCollected;
				int crashes = CommonFacade.Instance.Controller.ObstaclesCrashCount;
				// The piece dragged along its spline, as seen through the puzzle camera.
				Drag(game, Hud.View.PuzzleCamera, Track.PuzzlePieceFrom, Track.PuzzlePieceTo);
				Assert.Null(UnityEngine.Object.FindObjectOfType<Puzzle>());
				Assert.False(Hud.View.PuzzleCamera.enabled);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<PuzzleFireBall>());

				// The fire ball runs ahead and breaks the wall before the player gets there.
				Levels.StepUntil(() => !Player.Model.IsPuzzleMode);
				Assert.True(Player.transform.position.z < Track.PuzzleWallZ - 5f);
				Assert.Null(UnityEngine.Object.FindObjectOfType<PuzzleFireBall>());
				Assert.False(UnityEngine.Object.FindObjectOfType<PuzzleWall>().GetComponent<Collider>().enabled);
				Engine.Step(40);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				game.Game.Run("swipe left");
				Assert.Equal(0, Player.Model.CurrentPlayerTrackOnRoadPart);
				RunTo(Track.PuzzleWallZ + 2f);
				Assert.Equal(run, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(crashes, CommonFacade.Instance.Controller.ObstaclesCrashCount);
				Assert.False(Player.Model.IsInvulnerable);
				Levels.AssertNoExceptions(game);
			}
		}

		/// <summary>
		/// The host's drag between two world points as the camera shows them.
		/// </summary>
		private static void Drag(TestGame game, Camera camera, Vector3 from, Vector3 to)
		{
			Vector3 a = camera.WorldToScreenPoint(from), b = camera.WorldToScreenPoint(to);
			game.Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
		}

		[Fact]
		public void TheBonusRoadTakesThePlayerAfterTheRabbitThatSpawnsCrystals_ItsEndLeadsBackToTheMainRoad_AlsoWhenTheLevelIsPlayedAgain()
		{
			using (var game = PlayLevel(new TestGame(), 100))
			{
				for (int play = 0; play < 2; play++)
				{
					if (play > 0)
					{
						Levels.Enter(typeof(ch_01_lvl_02));
						game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
					}
					RunTo(Track.BonusRoadZ - 0.5f);
					float z = Player.transform.position.z;
					Levels.StepUntil(() => TrackManager.Instance().currentRoadIndex == 1);
					Assert.Equal(Track.BonusRoadX, Player.transform.position.x, 1);
					Assert.Equal(1, Player.Model.CurrentPlayerTrackOnRoadPart);
					Engine.Step(60);
					Assert.Contains(UnityEngine.Object.FindObjectsOfType<Crystal>(), c => c.transform.position.x > Track.BonusRoadX - 5f);

					// At the bonus road's end a fade back to where the player left the main road.
					Levels.StepUntil(() => Player.transform.position.z > Track.BonusRoadLength - 1.5f, 15 * 30);
					Levels.StepUntil(() => TrackManager.Instance().currentRoadIndex == 0, 20);
					Assert.Equal(0f, Player.transform.position.x, 1);
					Assert.InRange(Player.transform.position.z, z, z + 3f);
					Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Crystal>(), c => c.transform.position.x > Track.BonusRoadX - 5f);
					Engine.Step(60);
					Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				}
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ACrashPastTheRunTotalComesOffTheWallet_BelowZeroTheContinuePopupShows_WithCrystalsContinueResumes()
		{
			string data;
			using (var game = PlayLevel(new TestGame(), 3))
			{
				data = game.Data;
				// In the left lane before the first crystal: the run total is 0 at the obstacle.
				Engine.Step(2);
				game.Game.Run("swipe left");
				Levels.StepUntil(() => CommonFacade.Instance.Controller.ObstaclesCrashCount == 1);
				Assert.Equal(0, Hud.Model.HonestlyCrystalsCollected);
				// 3 - 5 is below 0: the run ends, the wallet is set to 0, the popup shows a second later.
				Assert.Equal(0, Model.Wallet.Gold);
				Assert.True(Hud.Model.IsGameFinished);
				Engine.Step(40);
				var popup = UnityEngine.Object.FindObjectOfType<PopupContinueView>();
				Assert.NotNull(popup);
				Assert.Equal(0f, Time.timeScale);

				// Continue opens the crystal shop; once the wallet holds more than 10 the success
				// popup replaces both, and its continue resumes through the start panel.
				game.Game.Run("tap PopupContinueView.OnBtnContinueByCrystalsClick");
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupRefillCrystalsView>());
				Model.Wallet.Gold = 20;
				Assert.Null(UnityEngine.Object.FindObjectOfType<PopupContinueView>());
				Assert.Null(UnityEngine.Object.FindObjectOfType<PopupRefillCrystalsView>());
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupContinueSuccessView>());
				game.Game.Run("tap PopupContinueSuccessView.OnBtnContinueClick");
				Assert.False(Hud.Model.IsGameFinished);
				Assert.True(Hud.View.PanelStart.gameObject.activeSelf);
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Assert.Equal(1f, Time.timeScale);
				float z = Player.transform.position.z;
				Engine.Step(30);
				Assert.True(Player.transform.position.z > z + 5f);
				Assert.Equal(20, Model.Wallet.Gold);
				Levels.AssertNoExceptions(game);
			}
			using (var game = new TestGame(data).Start(1))
				Assert.Equal(20, Model.Wallet.Gold);
		}

		[Fact]
		public void PenaltyRules_EachCrashTakesTheNextConfiguredAmount_TheLastRepeats_TheWalletPaysWhatTheRunCannot()
		{
			using (var game = PlayLevel(new TestGame(), 50))
			{
				var controller = UnityEngine.Object.FindObjectOfType<GameController>();
				Assert.Equal(5, controller.GetPanishmentByCrashNumber(0));
				Assert.Equal(10, controller.GetPanishmentByCrashNumber(1));
				Assert.Equal(15, controller.GetPanishmentByCrashNumber(2));
				Assert.Equal(15, controller.GetPanishmentByCrashNumber(7));

				Hud.Model.HonestlyCrystalsCollected = 3;
				Hud.DeductCrystals(10);
				Assert.Equal(0, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(43, Model.Wallet.Gold);
				Assert.False(Hud.Model.IsGameFinished);
				// Any deduction also empties the flight bar.
				Hud.flightBarValue = 0.5f;
				Hud.DeductCrystals(0);
				Assert.Equal(0f, Hud.flightBarValue);
			}
		}

		[Fact]
		public void PowerUpRules_DurationComesFromTheOwnedLevel_OneAtATime_TheShieldCountsHits()
		{
			// The player stands at the start (not tapped), so nothing on the track is reached.
			using (var game = PlayLevel(new TestGame(), start: false))
			{
				// Magnet level 1 lasts 7 s: on after 6 s, off after 7.
				Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level = 1;
				Bonuses.OnBonusMagnetCollected();
				Engine.Step(180);
				Assert.Equal(BonusController.BonusType.Magnet, Bonuses.GetCurrentBonus());
				// A new power-up replaces the active one.
				Bonuses.OnBonusShieldCollected();
				Assert.Equal(BonusController.BonusType.Shield, Bonuses.GetCurrentBonus());
				Engine.Step(60);
				Assert.Equal(BonusController.BonusType.Shield, Bonuses.GetCurrentBonus());

				// Shield level 2 takes 3 hits.
				Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).Level = 2;
				Bonuses.OnBonusShieldCollected();
				Bonuses.LostShield();
				Bonuses.LostShield();
				Assert.Equal(BonusController.BonusType.Shield, Bonuses.GetCurrentBonus());
				Bonuses.LostShield();
				Assert.Equal(BonusController.BonusType.None, Bonuses.GetCurrentBonus());

				// The timers of a replaced time warp and enhancement end nothing later.
				Bonuses.OnBonusTimeWarpCollected();
				Bonuses.OnBonusCrystalEnhancementCollected();
				Bonuses.OnBonusShieldCollected();
				Engine.Step(300);
				Assert.Equal(BonusController.BonusType.Shield, Bonuses.GetCurrentBonus());
				Assert.True(Timer.gameObject.activeSelf);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void FlightBarRules_EachCrystalAddsOneOverTheLevelPrice_BelowFullATapDoesNothing()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				Engine.Step(5);
				Assert.Equal(100, GameConfiguration.Instance.PowerUpsConfigManager.GetTransformationFlightCrystalPrice(0));
				Hud.OnCrystalCollected();
				Assert.Equal(0.01f, Hud.flightBarValue, 4);
				Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).Level = 1;
				Hud.OnCrystalCollected();
				Assert.Equal(0.01f + 1f / 90f, Hud.flightBarValue, 4);

				Hud.flightBarValue = 0.98f;
				Hud.OnBtnFlyClick();
				Assert.Equal(0.98f, Hud.flightBarValue, 4);
				Engine.Step(30);
				Assert.False(Player.Model.IsFlight);
				Levels.AssertNoExceptions(game);
			}
		}
	}
}
