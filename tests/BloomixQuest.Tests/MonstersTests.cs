using System;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using CytaVan;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Track = BloomixQuest.Host.SceneTable;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// A campaign level (ch_01_lvl_03) with the other hazards and the monsters on the host's
	/// track: see SceneTable.Monsters for where each stands. The middle lane is free; each test
	/// swipes into the lane of its hazard shortly before it.
	/// </summary>
	public class MonstersTests : GameTests
	{
		private static int Crashes
		{
			get { return CommonFacade.Instance.Controller.ObstaclesCrashCount; }
		}

		private static float Speed
		{
			get { return Player.View.PlayerSplineAnimator.Speed; }
		}

		/// <summary>
		/// The named object's component, the object active or not.
		/// </summary>
		private static T Find<T>(string name) where T : Component
		{
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				Transform found = t.name == name ? t : t.Find(name);
				if (found != null && found.GetComponent<T>() != null)
					return found.GetComponent<T>();
			}
			return null;
		}

		/// <summary>
		/// Picks the level as the map's play button does, with this wallet, and taps the start panel.
		/// </summary>
		private static TestGame PlayLevel(int gold = 100)
		{
			var game = new TestGame().Start(120);
			Model.Wallet.Gold = gold;
			Levels.Enter(typeof(ch_01_lvl_03));
			Assert.Equal("ch_01_lvl_03", SceneManager.GetActiveScene().name);
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			return game;
		}

		/// <summary>
		/// Runs frames until the player reaches z.
		/// </summary>
		private static void RunTo(float z)
		{
			Levels.RunTo(z, 3000);
		}

		/// <summary>
		/// Runs to z, then swipes into the lane to the left or right.
		/// </summary>
		private static void SwipeAt(TestGame game, float z, string direction)
		{
			RunTo(z);
			game.Game.Run("swipe " + direction);
			Engine.Step(10);
		}

		[Fact]
		public void AnImpassableObjectCostsTheCrashPenaltyFromTheRunTotal_WithoutCountingACrash()
		{
			using (var game = PlayLevel())
			{
				SwipeAt(game, 1f, "left");
				RunTo(Track.ImpassableZ - 2.5f);
				Assert.Equal(10, Hud.Model.HonestlyCrystalsCollected);
				Levels.StepUntil(() => Player.Model.IsInvulnerable);
				// The first crash penalty of ch_01_lvl_03 is 5; the crash count stays at 0.
				Assert.Equal(5, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(100, Model.Wallet.Gold);
				Assert.Equal(0, Crashes);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheInsectSpitsACocoonOnTheTrack_TouchingItHalvesTheSpeedFor5Seconds()
		{
			using (var game = PlayLevel())
			{
				var cocon = Find<Transform>("CoconHolder").Find("Cocon");
				Assert.False(cocon.gameObject.activeInHierarchy);
				SwipeAt(game, Track.InsectZ - 6f, "right");
				RunTo(Track.InsectZ + 1f);
				Assert.True(cocon.gameObject.activeInHierarchy);
				Levels.StepUntil(() => Speed < 9f);
				Engine.Step(15);
				Assert.Equal(4.5f, Speed, 1);
				Assert.True(Player.View.Builder.EPoison.gameObject.activeSelf);
				// 5 s after the touch, the speed comes back over 0.4 s.
				Engine.Step(120);
				Assert.Equal(4.5f, Speed, 1);
				Engine.Step(30);
				Assert.Equal(9f, Speed);
				Assert.Equal(0, Crashes);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheRoadBlazerMovesThePlayerOffItsLaneToAnAllowedOne()
		{
			using (var game = PlayLevel())
			{
				SwipeAt(game, Track.RoadBlazerZ - 15f, "left");
				Assert.Equal(0, Player.Model.CurrentPlayerTrackOnRoadPart);
				RunTo(Track.RoadBlazerZ + 1f);
				Engine.Step(15);
				// Either allowed lane, 1 or 2, is picked, and the pivot slides to it.
				int lane = Player.Model.CurrentPlayerTrackOnRoadPart;
				Assert.InRange(lane, 1, 2);
				Assert.Equal((lane - 1) * Track.LaneWidth, Player.View.PivotHorizontal.position.x, 1);
				Assert.Equal(0, Crashes);
				// There she keeps to that lane: a swipe to the right is refused.
				game.Game.Run("swipe right");
				Engine.Step(15);
				Assert.Equal(lane, Player.Model.CurrentPlayerTrackOnRoadPart);
				// Run again and again from the blazed lane, it picks both allowed lanes, each one alone.
				var blazer = Find<ActionRoadBlazer>("RoadBlazer");
				var picked = new System.Collections.Generic.HashSet<int>();
				for (int i = 0; i < 40; i++)
				{
					Player.Model.CurrentPlayerTrackOnRoadPart = 0;
					blazer.ActionLogic();
					picked.Add(Player.Model.CurrentPlayerTrackOnRoadPart);
					Assert.Equal(Player.Model.CurrentPlayerTrackOnRoadPart, Player.Model.MaxRightPlayerTrackOnRoadPart);
				}
				Assert.Equal(2, picked.Count);
				// Past the road restriction all three lanes are free again.
				lane = Player.Model.CurrentPlayerTrackOnRoadPart;
				RunTo(Track.RoadRestrictionZ + 1f);
				game.Game.Run("swipe left");
				Engine.Step(15);
				Assert.Equal(lane - 1, Player.Model.CurrentPlayerTrackOnRoadPart);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ThePortalGateHidesThePlayer_DrivesHerBackItsDistance_ThenLetsHerOutAndRunOn()
		{
			using (var game = PlayLevel())
			{
				SwipeAt(game, Track.PortalZ - 30f, "right");
				RunTo(Track.PortalZ - 1f);
				Levels.StepUntil(() => CommonFacade.Instance.View.InputController.SwipeBlocked);
				float z = Player.transform.position.z;
				Engine.Step(30);
				Assert.True(Player.transform.position.z < z - 5f);
				Levels.StepUntil(() => Speed == 0f && Player.transform.position.z < z - 15f);
				Assert.InRange(Player.transform.position.z, z - Track.PortalDistance - 1f, z - Track.PortalDistance + 1f);
				Assert.True(Find<Transform>("PortalOut").gameObject.activeSelf);
				Levels.StepUntil(() => !CommonFacade.Instance.View.InputController.SwipeBlocked);
				// Out of the portal: the run goes on (from the middle lane, past the portal).
				game.Game.Run("swipe left");
				Engine.Step(30);
				Assert.Equal(9f, Speed);
				RunTo(Track.PortalZ + 3f);
				Assert.Equal(0, Crashes);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheMastiffRunsAtItsFirstTrigger_AttacksAtTheSecondInSlowMotion_AndItsBiteCostsTheCrashPenalty()
		{
			using (var game = PlayLevel())
			{
				var mastiff = Find<MastiffController>("Mastiff");
				var container = Find<Transform>("MastiffContainer");
				float from = container.position.z;
				SwipeAt(game, Track.MastiffRunZ - 10f, "right");
				RunTo(Track.MastiffRunZ + 1f);
				Engine.Step(60);
				Assert.True(container.position.z < from);

				RunTo(Track.MastiffAttackZ + 0.5f);
				Assert.Equal(0.5f, Time.timeScale);
				Levels.StepUntil(() => Crashes == 1);
				Assert.Equal(1f, Time.timeScale);
				// The run total is 0, so the wallet pays the first penalty (5).
				Assert.Equal(95, Model.Wallet.Gold);
				Assert.True(Find<Transform>("Whirl").gameObject.activeSelf);
				Assert.True(Player.Model.IsInvulnerable);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheSpitMonsterAppearsFromItsPortalAndSpits_ItsProjectileReachingThePlayerCostsTheCrashPenalty()
		{
			using (var game = PlayLevel())
			{
				SwipeAt(game, Track.SpitZ - 10f, "right");
				RunTo(Track.SpitZ + 0.5f);
				Levels.StepUntil(() => UnityEngine.Object.FindObjectsOfType<ActionCollideWithAttack>().Length == 2);
				Levels.StepUntil(() => Crashes == 1);
				Assert.Equal(95, Model.Wallet.Gold);
				Assert.True(Player.Model.IsInvulnerable);
				// The projectile ends its flight and is gone.
				Engine.Step(150);
				Assert.Single(UnityEngine.Object.FindObjectsOfType<ActionCollideWithAttack>());
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void RoadEnemiesRunDownTheLaneAtTheirTrigger_OneReachingThePlayerStopsAndTakes20Crystals()
		{
			using (var game = PlayLevel())
			{
				var runner = Find<RoadEnemies>("RoadEnemy");
				Assert.False(runner.gameObject.activeSelf);
				SwipeAt(game, Track.RunnersZ - 10f, "left");
				RunTo(Track.RunnersZ + 0.5f);
				Assert.True(runner.gameObject.activeSelf);
				Levels.StepUntil(() => Player.Model.IsInvulnerable);
				Assert.Equal(80, Model.Wallet.Gold);
				Assert.Equal(0, Crashes);
				Assert.True(runner.GetComponent<Animation>()["getDamage"].enabled);
				Assert.Equal("Collide", runner.GetComponent<Animator>().CurrentState);
				Assert.False(runner.GetComponent<Collider>().enabled);
				float z = runner.transform.position.z;
				Engine.Step(30);
				Assert.Equal(z, runner.transform.position.z);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheRollingObjectRollsDownTheLaneAtItsTrigger_AndIsAnObstacle()
		{
			using (var game = PlayLevel())
			{
				var ball = Find<Transform>("Ball");
				SwipeAt(game, Track.RollingZ - 10f, "right");
				RunTo(Track.RollingZ + 0.5f);
				Assert.False(ball.gameObject.activeSelf);
				Engine.Step(10);
				Assert.True(ball.gameObject.activeSelf);
				Levels.StepUntil(() => Crashes == 1);
				Assert.True(ball.position.z < Track.RollingFromZ);
				Assert.Equal(95, Model.Wallet.Gold);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheElectricBarrierSwitchesWhileThePlayerIsFar_TheMoveItAsksForPassesIt()
		{
			using (var game = PlayLevel())
			{
				var barrier = Find<ActionCollideWithObsctacle>("ElectricBarrier");
				Assert.True(barrier.CanBeSlidedUnder);
				Assert.False(barrier.CanBeJumpedOver);
				Levels.StepUntil(() => barrier.CanBeJumpedOver, 200);
				Assert.False(barrier.CanBeSlidedUnder);
				Assert.Equal(0f, barrier.transform.position.y, 1);

				SwipeAt(game, Track.BarrierZ - 15f, "left");
				RunTo(Track.BarrierZ - 3f);
				bool jump = barrier.CanBeJumpedOver;
				game.Game.Run(jump ? "swipe up" : "swipe down");
				RunTo(Track.BarrierZ + 2f);
				Assert.Equal(jump, barrier.CanBeJumpedOver);
				Assert.Equal(0, Crashes);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void MonstersWaitFrozenBesideTheTrack_TheirTriggerMakesThemAppearFromTheirPortals()
		{
			using (var game = PlayLevel())
			{
				var scarablatta = Find<ScarablattaController>("Scarablatta");
				var brute = Find<BruteMonsterController>("Brute");
				var statue = Find<StatueController>("Statue");
				var monster = Find<MonsterAI>("MonsterAI");
				Assert.Equal(0f, scarablatta.GetComponent<Animator>().speed);
				Assert.Equal(0f, brute.GetComponent<Animator>().speed);
				float from = scarablatta.transform.position.z;

				RunTo(Track.MonstersZ + 0.5f);
				Assert.Equal(1f, scarablatta.GetComponent<Animator>().speed);
				Assert.Equal(1f, brute.GetComponent<Animator>().speed);
				Assert.Equal("attack", statue.GetComponent<Animator>().CurrentState);
				Assert.True(monster.GetComponent<Animation>()["appearing"].enabled);
				Assert.True(Find<ParticleSystem>("Portal").gameObject.activeInHierarchy);

				// Out of their portals (which close), the scarablatta runs at the player, the
				// monster stings.
				Engine.Step(40);
				Assert.False(scarablatta.GetComponentInChildren<ParticleSystem>().isPlaying);
				Assert.False(brute.GetComponentInChildren<ParticleSystem>().isPlaying);
				Assert.True(scarablatta.transform.position.z < from);
				Assert.True(monster.GetComponent<Animation>()["attack_sting"].enabled);
				Assert.Equal(0, Crashes);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void APooledChunkStartsItsCrossingObstacleOnSpawn_OnDespawnItsMonsterIsResetAndTheObstacleRewound()
		{
			using (var game = PlayLevel())
			{
				// Spawned ahead of the player from its pool, as pooled track pieces are.
				Transform chunk = GameUtils.SpawnItem(Track.MonsterChunk, "ObjectsPool", new Vector3(0, 0, 20f), Quaternion.identity);
				Transform crosser = chunk.Find("Crosser");
				Transform cocon = chunk.Find("CoconHolder").Find("Cocon");
				ParticleSystem smoke = cocon.Find("Smoke").GetComponent<ParticleSystem>();
				Engine.Step(30);
				Assert.Equal(-Track.LaneWidth + 1f, crosser.position.x, 1);

				RunTo(20.5f);
				Engine.Step(30);
				Assert.Equal(Vector3.one, cocon.localScale);
				Assert.True(smoke.isPlaying);

				GameUtils.DeSpawnItem(Track.MonsterChunk, "ObjectsPool", chunk, 0f);
				Assert.Equal(Vector3.zero, cocon.localScale);
				Assert.False(smoke.isPlaying);
				Assert.Equal(-Track.LaneWidth, crosser.position.x, 1);

				// The same chunk comes back with its monster frozen and its obstacle crossing anew.
				Assert.Same(chunk, GameUtils.SpawnItem(Track.MonsterChunk, "ObjectsPool", new Vector3(0, 0, 60f), Quaternion.identity));
				Assert.Equal(0f, chunk.Find("Insect").GetComponent<Animator>().speed);
				Engine.Step(30);
				Assert.Equal(-Track.LaneWidth + 1f, crosser.position.x, 1);
				Levels.AssertNoExceptions(game);
			}
		}
	}
}
