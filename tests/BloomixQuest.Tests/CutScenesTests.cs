using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Game.CutScene;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.WeeklyMissions;
using UnityEngine;
using UnityEngine.SceneManagement;
using WellFired;
using Xunit;
using static BloomixQuest.Host.SceneTable;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// The opening cut scene of ch_01_lvl_07, a pursuit, on the host's track: the player stands in
	/// its trigger at the start, the trigger plays the sequence, the sequence's last event (FadeIn)
	/// hands camera and control back to the chase and the level waits for the start tap. The levels
	/// with no scene of their own play their kind's track and the cut scenes named for them.
	/// </summary>
	public class CutScenesTests : GameTests
	{
		private static Camera PlayerCamera
		{
			get { return GameObject.Find("Main Camera").GetComponent<Camera>(); }
		}

		private static USSequencer Sequence
		{
			get { return Object.FindObjectOfType<USSequencer>(); }
		}

		/// <summary>
		/// Picks the level as the map's play button does and loads it; the frames run until the
		/// sequence has played a second.
		/// </summary>
		private static TestGame EnterLevel(TestGame game)
		{
			game.Start(120);
			var model = AppController.Instance.Model;
			LevelItem item = model.GetLevelItem(typeof(ch_01_lvl_07));
			model.MissionSetting.Mission = item.Scene;
			LevelItem.Current = item.Order;
			LevelItem.Last = item.Order;
			SceneLoader.LoadScene(item.Scene, true);
			for (int i = 0; i < 200 && (Sequence == null || !Sequence.IsPlaying); i++)
				Engine.Step(1);
			Assert.Equal("ch_01_lvl_07", SceneManager.GetActiveScene().name);
			Engine.Step(30);
			return game;
		}

		/// <summary>
		/// The frames until the sequence's time reaches the given one, at the given speed.
		/// </summary>
		private static int FramesTo(float time, float speed = 1f)
		{
			return Mathf.CeilToInt((time - Sequence.RunningTime) / speed / Engine.FrameDelta);
		}

		[Fact]
		public void EnteringTheTriggerPlaysTheCutScene_AtItsEndCameraAndControlReturnAndTheRunGoesOn()
		{
			using (var game = EnterLevel(new TestGame()))
			{
				Assert.True(Sequence.IsPlaying);
				Assert.True(Hud.IsCutSceneWork);
				Assert.True(Hud.View.PanelCutScene.activeSelf);
				Assert.False(Hud.View.PanelStart.gameObject.activeSelf);
				Assert.NotNull(Object.FindObjectOfType<CutScene_1_7_0>());
				Assert.False(PlayerCamera.enabled);
				// Input is blocked: a swipe leaves the lane, the player stands.
				game.Game.Run("swipe right");
				Assert.Equal(1, Player.Model.CurrentPlayerTrackOnRoadPart);
				Assert.Equal(0f, Player.View.PlayerSplineAnimator.Speed);

				// The sequence's last event fades out; half a second later control returns.
				Engine.Step(FramesTo(CutSceneFadeIn + 0.6f));
				Assert.False(Hud.IsCutSceneWork);
				Assert.False(Hud.View.PanelCutScene.activeSelf);
				Assert.True(PlayerCamera.enabled);
				Assert.Null(Object.FindObjectOfType<CutScene_1_7_0>());
				Assert.Null(Sequence);
				Assert.True(Hud.View.PanelStart.gameObject.activeSelf);

				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Engine.Step(60);
				Assert.True(Hud.Model.IsGameStarted);
				Assert.Equal(9f, Player.View.PlayerSplineAnimator.Speed);
				Assert.True(Player.transform.position.z > 2f);
				game.Game.Run("swipe right");
				Engine.Step(15);
				Assert.Equal(2, Player.Model.CurrentPlayerTrackOnRoadPart);

				// The witch the cut scene handed over to is chased and beaten (the wallet pays for her
				// balls that hit); it counts for the week.
				Model.Wallet.Gold = 500;
				game.Game.Run("swipe left");
				Levels.BeatMonster(game);
				Assert.Equal("ch_01_lvl_07", MissionData.Load().monsterName);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ALevelWithNoSceneOfItsOwnPlaysItsKindsTrack_APursuitLevelsCutSceneRunsOnceThenTheLevelWaitsForTheStartTap()
		{
			using (var game = new TestGame().Start(120))
			{
				// ch_04_lvl_01: the campaign track under its own controller, which dresses the player.
				Levels.Enter(typeof(ch_04_lvl_01));
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Engine.Step(300);
				Assert.True(Hud.View.PanelGameFinish.gameObject.activeSelf);
				Assert.Equal(LevelStatus.Completed, AppController.Instance.Model.GetLevelItem(typeof(ch_04_lvl_01)).Status);

				foreach (var (level, cutScene) in new[] { (typeof(ch_02_lvl_05), typeof(CutScene_2_5_0)), (typeof(ch_03_lvl_03), typeof(CutScene_3_3_0)),
					(typeof(ch_04_lvl_03), typeof(CutScene_4_3_0)), (typeof(ch_04_lvl_06), typeof(CutScene_4_6_0)), (typeof(ch_02_lvl_02), typeof(CutScene_2_2_0)) })
				{
					Levels.Enter(level);
					Assert.NotNull(Object.FindObjectOfType(cutScene));
					// CutScene_4_6_0, an older class, keeps its flag in the level settings.
					Assert.True(Hud.IsCutSceneWork || LevelSettings.Instance.IsCutSceneWork);
					Assert.NotNull(Object.FindObjectOfType<PursuitMonsterMecanim>());
					Levels.StepUntil(() => Object.FindObjectOfType(cutScene) == null, 330);
					Assert.False(Hud.IsCutSceneWork || LevelSettings.Instance.IsCutSceneWork);
					Assert.True(Hud.View.PanelStart.gameObject.activeSelf);
				}
				// The last, ch_02_lvl_02, is played on: its monster is beaten with taps.
				Model.Wallet.Gold = 500;
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Levels.BeatMonster(game);
				Engine.Step(120);
				Assert.Equal(LevelStatus.Completed, AppController.Instance.Model.GetLevelItem(typeof(ch_02_lvl_02)).Status);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ATapSpeedsThePlaybackUpThreefold_TheCutSceneEndsSoonerAndTimeRunsNormallyAfter()
		{
			using (var game = EnterLevel(new TestGame()))
			{
				Assert.Equal(1f, Time.timeScale);
				game.Game.Run("touch");
				Assert.Equal(3f, Time.timeScale);
				float time = Sequence.RunningTime;
				Engine.Step(30);
				Assert.Equal(time + 3f, Sequence.RunningTime, 2);

				// The rest of the sequence and the half second of fade at three times the speed.
				Assert.True(Hud.IsCutSceneWork);
				Engine.Step(FramesTo(CutSceneFadeIn + 0.6f, 3f));
				Assert.False(Hud.IsCutSceneWork);
				Assert.True(PlayerCamera.enabled);
				Assert.Equal(1f, Time.timeScale);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void CutSceneRules_SlowMotionFollowsTheCurveTimesTheTap_TheRunSpeedHolds_StopRewindsTheSequence()
		{
			using (var game = EnterLevel(new TestGame()))
			{
				// With slow motion on, time runs at the curve's value, after a tap at three times
				// its value, as the curve goes on.
				var cutScene = Object.FindObjectOfType<CutScene_1_7_0>();
				cutScene.slowMotion = CutScene_1_7_0.SlowMotionType.enable;
				cutScene.slowMotionCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(1.5f, 0.5f), new Keyframe(2f, 1f), new Keyframe(100f, 1f));
				Engine.Step(1);
				Assert.Equal(0.5f, Time.timeScale, 3);
				game.Game.Run("touch");
				Assert.Equal(1.5f, Time.timeScale, 3);
				Engine.Step(90);
				Assert.Equal(3f, Time.timeScale, 3);

				// While the cut scene runs a speed set on the player is dropped.
				Player.View.PlayerSplineAnimator.Speed = 20f;
				Assert.Equal(0f, Player.View.PlayerSplineAnimator.Speed);

				// A stop action halts the sequence and rewinds it.
				var stop = new GameObject("StopCutScene", typeof(ActionPlayUSSequence)).GetComponent<ActionPlayUSSequence>();
				BloomixQuest.Host.SceneTable.Set(stop, "playSequenceMode", PlayUSSequence.STOP);
				BloomixQuest.Host.SceneTable.Set(stop, "cutScene", Sequence);
				stop.ActionLogic();
				Assert.False(Sequence.IsPlaying);
				Assert.Equal(0f, Sequence.RunningTime);
				Engine.Step(30);
				Assert.Equal(0f, Sequence.RunningTime);
				Assert.True(Hud.IsCutSceneWork);
				Levels.AssertNoExceptions(game);
			}
		}
	}
}
