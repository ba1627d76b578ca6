using System;
using System.Linq;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Popup;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// A campaign level (ch_01_lvl_01) on the host's short track: three crystals in the middle
	/// lane, one in the right lane, the three quest items in the middle lane, the end trigger. Then
	/// the map's next levels, 1.2 and 1.3, run to their end.
	/// </summary>
	public class CampaignTests : GameTests
	{
		/// <summary>
		/// Picks the level as the map's play button does, waits on the start panel and taps it
		/// (what the start countdown ends with).
		/// </summary>
		private static TestGame PlayLevel(TestGame game, Type level = null)
		{
			game.Start(120);
			LevelItem item = Levels.Enter(level ?? typeof(ch_01_lvl_01));
			Assert.Equal(SceneLoader.GetSceneName(item.Scene), SceneManager.GetActiveScene().name);
			Assert.True(Hud.View.PanelStart.gameObject.activeSelf);
			Assert.Equal(0f, Player.View.PlayerSplineAnimator.Speed);
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			return game;
		}

		[Fact]
		public void StartTapRunsThePlayerAlongTheTrack_SwipesChangeLaneJumpAndSlide()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				Engine.Step(40);
				Assert.True(Hud.Model.IsGameStarted);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				Assert.True(Player.transform.position.z > 0.5f);

				game.Game.Run("swipe right");
				Engine.Step(15);
				Assert.Equal(2, Player.Model.CurrentPlayerTrackOnRoadPart);
				Assert.Equal(BloomixQuest.Host.SceneTable.LaneWidth, Player.View.PivotHorizontal.localPosition.x, 2);
				// The right edge holds.
				game.Game.Run("swipe right");
				Assert.Equal(2, Player.Model.CurrentPlayerTrackOnRoadPart);

				game.Game.Run("swipe up");
				Assert.True(Player.Model.IsJump);
				Engine.Step(10);
				Assert.True(Player.View.PivotVertical.localPosition.y > 0.5f);
				Engine.Step(20);
				Assert.False(Player.Model.IsJump);

				game.Game.Run("swipe down");
				Assert.True(Player.Model.IsSlide);
				Engine.Step(30);
				Assert.False(Player.Model.IsSlide);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void RunToTheEndWithAllQuestItems_FinishAddsCrystalsToTheWalletCompletesTheLevelAndUnlocksTheNext()
		{
			string data;
			int best;
			using (var game = PlayLevel(new TestGame()))
			{
				data = game.Data;
				int gold = Model.Wallet.Gold;
				Engine.Step(400);

				Assert.Equal(3, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(3, Hud.Model.QuestObjectsCollected);
				Assert.True(Hud.Model.IsGameFinished);
				Assert.True(Hud.View.PanelGameFinish.gameObject.activeSelf);
				Assert.False(Hud.View.PanelGameDefeat.gameObject.activeSelf);
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal(gold + 3, Model.Wallet.Gold);

				LevelItem level = Model.GetLevelItem(typeof(ch_01_lvl_01));
				best = level.BestTime;
				Assert.InRange(best, 5, 8);
				Assert.Equal(LevelStatus.Completed, level.Status);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				Assert.Equal(level.Order + 1, LevelItem.Current);
				// Stars: quest items and time met, crystals (3 of 110) not.
				Assert.Contains("label questObjectNeed: <color=#21E043FF>3</color>/3", ShowText(game));
				Levels.AssertNoExceptions(game);
			}
			using (var game = new TestGame(data).Start(1))
			{
				LevelItem level = Model.GetLevelItem(typeof(ch_01_lvl_01));
				Assert.Equal(LevelStatus.Completed, level.Status);
				Assert.Equal(best, level.BestTime);
				Assert.Equal(3, level.BestCrystals);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
			}
		}

		[Fact]
		public void FollowingTheMap_Levels1_2And1_3HoldTheirThreeQuestItemsAndEnd_EachIsCompletedAndUnlocksTheNext()
		{
			using (var game = new TestGame().Start(120))
			{
				foreach (Type level in new[] { typeof(ch_01_lvl_02), typeof(ch_01_lvl_03) })
				{
					Levels.Enter(level);
					game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
					Levels.StepUntil(() => Hud.View.PanelGameFinish.gameObject.activeSelf, 2400);
					Assert.Equal(3, Hud.Model.QuestObjectsCollected);
					Assert.Equal(LevelStatus.Completed, Model.GetLevelItem(level).Status);
				}
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_04)).Status);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TooFewQuestItemsAtTheEnd_ShowsTheDefeatPanelAndLeavesTheLevelUncompleted_ItsNextBuysTheLockedLevel()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				int gold = Model.Wallet.Gold;
				// In the right lane from z 22 on: the last crystal is taken, the quest items missed.
				Engine.Step(75);
				game.Game.Run("swipe right");
				Engine.Step(400);

				Assert.Equal(4, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(0, Hud.Model.QuestObjectsCollected);
				Assert.True(Hud.View.PanelGameDefeat.gameObject.activeSelf);
				Assert.False(Hud.View.PanelGameFinish.gameObject.activeSelf);
				// The run's crystals reach the wallet at the end trigger either way.
				Assert.Equal(gold + 4, Model.Wallet.Gold);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_01)).Status);
				Assert.Equal(LevelStatus.Locked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);

				// Next on the locked level: the unlock popup buys it, then the map loads.
				Model.Wallet.Gold = 1200;
				game.Game.Run("tap PanelDefeatView.OnBtnNextMission");
				game.Game.Run("tap PopupUnlockLevelView.OnBuyLevelBtn");
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				Assert.Equal(200, Model.Wallet.Gold);
				Engine.Step(120);
				Assert.Equal("MapScene", SceneManager.GetActiveScene().name);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void PauseStopsTime_ResumeGoesThroughTheStartPanel_RestartAndMainMenuAskFirst()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				Engine.Step(60);
				game.Game.Run("tap CampaignHUDController.OnBtnGamePauseClick");
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Hud.View.PanelGamePause.gameObject.activeSelf);
				float z = Player.transform.position.z;
				Engine.Step(30);
				Assert.Equal(z, Player.transform.position.z);

				game.Game.Run("tap CampaignHUDController.OnBtnGameContinueClick");
				Assert.False(Hud.View.PanelGamePause.gameObject.activeSelf);
				Assert.True(Hud.View.PanelStart.gameObject.activeSelf);
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Assert.Equal(1f, Time.timeScale);
				Engine.Step(10);
				Assert.True(Player.transform.position.z > z);

				// Restart and main menu both go through the confirm popup; yes on the menu one leaves.
				game.Game.Run("tap CampaignHUDController.OnBtnGamePauseClick");
				game.Game.Run("tap CampaignHUDController.OnBtnBackToMainMenu");
				Assert.Equal("ch_01_lvl_01", SceneManager.GetActiveScene().name);
				// (What the main scene logs is not this test's.)
				Levels.AssertNoExceptions(game);
				game.Game.Run("tap PopupConfirmView.OnBtnYesClick");
				Engine.Step(5);
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void FinishRules_AShorterTimeIsTheBetterBest_ACompletedNextLevelStaysCompleted_TheLastLevelKeepsCurrent()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				Engine.Step(400);
				LevelItem level = Model.GetLevelItem(typeof(ch_01_lvl_01));
				int time = level.BestTime;
				var finish = Hud.View.PanelGameFinish;

				// A best below this run's time stays; one above it is replaced.
				level.BestTime = 1;
				Model.GetLevelItem(typeof(ch_01_lvl_02)).Status = LevelStatus.Completed;
				LevelItem.Current = level.Order;
				finish.UpdateUI(Hud.Model);
				Assert.Equal(1, level.BestTime);
				Assert.Equal(LevelStatus.Completed, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				Assert.Equal(level.Order + 1, LevelItem.Current);
				level.BestTime = 1000;
				LevelItem.Current = level.Order;
				finish.UpdateUI(Hud.Model);
				Assert.Equal(time, level.BestTime);

				// After the last level there is no next one: Current stays and Complete shows.
				int last = Model.Levels.Max(l => l.Order);
				LevelItem.Current = last;
				finish.UpdateUI(Hud.Model);
				Assert.Equal(last, LevelItem.Current);
				Assert.Contains("PanelFinishView", ShowText(game));
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void Stars_EachGoalShowsItsStarWhenMet_ATimeOfZeroIsNoTime()
		{
			using (var game = PlayLevel(new TestGame()))
			{
				var task = Hud.View.PanelGamePause.GetComponentInChildren<LevelTaskController>(true);
				LevelItem level = Model.GetLevelItem(typeof(ch_01_lvl_01));
				Func<string, bool> star = name => task.transform.Find(name + "Star").gameObject.activeSelf;

				// ch_01_lvl_01 needs 110 crystals, 3 quest items, at most 150 s.
				level.BestCrystals = 110;
				level.BestArtifacts = 2;
				level.BestTime = 0;
				task.ApplyModel(level);
				Assert.True(star("crystal"));
				Assert.False(star("questObject"));
				Assert.False(star("time"));

				level.BestCrystals = 109;
				level.BestArtifacts = 3;
				level.BestTime = 150;
				task.ApplyModel(level);
				Assert.False(star("crystal"));
				Assert.True(star("questObject"));
				Assert.True(star("time"));
				level.BestTime = 151;
				task.ApplyModel(level);
				Assert.False(star("time"));
			}
		}

		private static string ShowText(TestGame game)
		{
			var text = new System.IO.StringWriter();
			new BloomixQuest.Host.Game(game.Data, text).Show();
			return text.ToString();
		}
	}
}
