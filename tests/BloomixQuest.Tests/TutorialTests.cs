using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Game.Tutorial;
using BloomixQuest.Host;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// The tutorial level (ch_01_lvl_00) reached on a fresh start, on the host's tutorial track:
	/// checkpoints with their steps (swipe left, swipe right, jump, slide, tap, flight, puzzle),
	/// the obstacles behind them and the completion trigger.
	/// </summary>
	public class TutorialTests : GameTests
	{
		private static TextMesh Tip
		{
			get { return Hud.View.PanelGameTutorial.View.TipLabel; }
		}

		/// <summary>
		/// A fresh start, then the start panel's tap.
		/// </summary>
		private static TestGame StartTutorial()
		{
			var game = new TestGame().Start(200);
			Assert.Equal("ch_01_lvl_00", SceneManager.GetActiveScene().name);
			Assert.True(TutorialManager.IsTutorial);
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			return game;
		}

		/// <summary>
		/// Runs until the runner stands at a step's tip (stopped, the tip shown) and checks the tip.
		/// </summary>
		private static void AtTip(string text, int frames = 70)
		{
			Engine.Step(frames);
			Assert.True(Tip.gameObject.activeSelf);
			Assert.Equal(text, Tip.text);
			Assert.Equal(0f, Player.View.PlayerSplineAnimator.Speed);
		}

		/// <summary>
		/// Runs until the puzzle is open, then drags its piece along its spline as the puzzle camera
		/// shows it.
		/// </summary>
		private static void SolveThePuzzle(TestGame game)
		{
			for (int i = 0; i < 300 && Object.FindObjectOfType<Puzzle>() == null; i++)
				Engine.Step(1);
			Camera camera = Hud.View.PuzzleCamera;
			Vector3 a = camera.WorldToScreenPoint(SceneTable.PuzzlePieceFrom), b = camera.WorldToScreenPoint(SceneTable.PuzzlePieceTo);
			game.Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", a.x, a.y, b.x, b.y));
			Assert.Null(Object.FindObjectOfType<Puzzle>());
			Assert.NotNull(Object.FindObjectOfType<PuzzleFireBall>());
		}

		[Fact]
		public void EachStepShowsItsTipAndWaitsForItsGesture_TheLastStepCompletesTheTutorial_TheNextStartGoesToMainScene()
		{
			string data;
			using (var game = StartTutorial())
			{
				data = game.Data;
				int gold = Model.Wallet.Gold;
				// The swipe tips block taps; the tap tip lets them through.
				var input = CommonFacade.Instance.View.InputController;
				string[] tips = { "Swipe left to change lane", "Swipe right to change lane", "Swipe up to jump", "Swipe down to slide" };
				string[] swipes = { "left", "right", "up", "down" };
				for (int i = 0; i < tips.Length; i++)
				{
					AtTip(tips[i], i == 0 ? 60 : 70);
					Assert.True(input.TapBlocked);
					game.Game.Run("swipe " + swipes[i]);
				}
				AtTip("Tap to continue");
				Assert.False(input.TapBlocked);
				game.Game.Run("touch");
				AtTip("The bar is full: tap to fly!", 500);
				Assert.Equal(100, Hud.Model.HonestlyCrystalsCollected);
				game.Game.Run("tap CampaignHUDController.OnBtnFlyClick");
				Assert.True(Player.Model.IsFlight);
				Assert.False(Tip.gameObject.activeSelf);
				// The flight step lets go of the double tap, so a later flight cannot hide later tips.
				Assert.Null(Hud.DoubleTap);
				// The puzzle opens; unsolved, the runner meets the wall and goes back to the puzzle's
				// checkpoint at no cost. Solved, its fire ball breaks the wall and the run goes on.
				Engine.Step(60);
				Assert.True(Player.Model.IsPuzzleMode);
				// Its pointing hand shows the drag, and hides once the puzzle is solved.
				GameObject hand = Hud.View.PanelGameTutorial.View.PointerHand;
				Assert.True(hand.activeSelf);
				Assert.Equal("Puzzle", hand.GetComponent<Animation>().clip.name);
				Engine.Step(60);
				Assert.True(TutorialManager.Instance.CollideCount > 0);
				Assert.True(Player.transform.position.z < SceneTable.TutorialSteps[6] + 12f);
				Assert.Equal(100, Hud.Model.HonestlyCrystalsCollected);
				SolveThePuzzle(game);
				Assert.False(hand.activeSelf);
				Engine.Step(500);

				Assert.True(Hud.Model.IsGameFinished);
				Assert.False(TutorialManager.IsTutorial);
				Assert.Equal(1, PlayerPrefs.GetInt(typeof(ch_01_lvl_00).Name));
				Assert.True(Hud.View.PanelGameFinish.gameObject.activeSelf);
				Assert.Equal(gold + 100, Model.Wallet.Gold);
				Levels.AssertNoExceptions(game);
			}
			using (var game = new TestGame(data).Start(200))
			{
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				// The tutorial's own level is recorded, not the endless level of the same order.
				Assert.Equal(LevelStatus.Completed, Model.GetLevelItem(typeof(ch_01_lvl_00)).Status);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(EndlessLevel01)).Status);
			}
		}

		[Fact]
		public void AtATip_OtherGesturesDoNothing_TheAskedGestureRunsOnToTheNextStep()
		{
			using (var game = StartTutorial())
			{
				AtTip("Swipe left to change lane", 60);
				game.Game.Run("swipe right");
				game.Game.Run("swipe up");
				game.Game.Run("swipe down");
				game.Game.Run("touch");
				AtTip("Swipe left to change lane", 30);
				Assert.Equal(1, Player.Model.CurrentPlayerTrackOnRoadPart);
				Assert.False(Player.Model.IsJump);

				game.Game.Run("swipe left");
				Assert.False(Tip.gameObject.activeSelf);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				Assert.Equal(0, Player.Model.CurrentPlayerTrackOnRoadPart);
				AtTip("Swipe right to change lane");
				Assert.Equal(0, TutorialManager.Instance.CollideCount);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ACrash_SendsTheRunnerBackToTheCheckpointWithItsTipAgain_AndCostsNoCrystals()
		{
			using (var game = StartTutorial())
			{
				AtTip("Swipe left to change lane", 60);
				Hud.Model.HonestlyCrystalsCollected = 10;
				int gold = Model.Wallet.Gold;
				// Past the tip every swipe is allowed again: back into the obstacle's lane.
				game.Game.Run("swipe left");
				Engine.Step(5);
				game.Game.Run("swipe right");
				Engine.Step(40);

				Assert.Equal(1, TutorialManager.Instance.CollideCount);
				AtTip("Swipe left to change lane", 40);
				Assert.InRange(Player.transform.position.z, SceneTable.TutorialSteps[0] - 1.5f, SceneTable.TutorialSteps[0]);
				Assert.False(TutorialManager.Instance.isBack);
				Assert.Equal(10, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(gold, Model.Wallet.Gold);
				Assert.Equal(0, CommonFacade.Instance.Controller.ObstaclesCrashCount);

				// The step is asked again, and passes.
				game.Game.Run("swipe left");
				AtTip("Swipe right to change lane");
				Assert.Equal(1, TutorialManager.Instance.CollideCount);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void SettingsReplayTutorialLoadsItAgain_ItsStepsRunAsOnTheFirstStart_LeavingItEndsTutorialMode()
		{
			string data;
			// A fresh start loads the tutorial once; the replay below is its second load.
			using (var game = new TestGame().Start(200))
			{
				data = game.Data;
				PlayerPrefs.SetInt(typeof(ch_01_lvl_00).Name, 1);
			}
			using (var game = new TestGame(data).Start(200))
			{
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				var holder = new GameObject("SettingsPanel holder");
				holder.SetActive(false);
				var settings = SceneTable.Add(holder, "SettingsPanel", typeof(SettingsPanelView)).GetComponent<SettingsPanelView>();
				Engine.Wire(holder);
				holder.SetActive(true);
				typeof(SettingsPanelView).GetMethod("OnBtnTutorial", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(settings, null);
				Engine.Step(200);
				Assert.Equal("ch_01_lvl_00", SceneManager.GetActiveScene().name);
				Assert.True(TutorialManager.IsTutorial);
				// (What the settings panel logs outside the menu is not this test's.)
				int from = game.Output.ToString().Length;

				// A crash on the replay costs no run either.
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				AtTip("Swipe left to change lane", 60);
				game.Game.Run("swipe left");
				Engine.Step(5);
				game.Game.Run("swipe right");
				Engine.Step(40);
				AtTip("Swipe left to change lane", 40);
				Assert.Equal(1, TutorialManager.Instance.CollideCount);
				// The replay's steps set its own HUD's collide speed to 0, as on the first load.
				Assert.Equal(0f, Hud.CollideSpeed);

				Levels.AssertNoExceptions(game, from);
				SceneLoader.LoadScene<MainSceneController>(true);
				Engine.Step(200);
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				Assert.False(TutorialManager.IsTutorial);
			}
		}
	}
}
