using System;
using System.Linq;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game.Actions;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.WeeklyMissions;
using UnityEngine;
using Xunit;
using SceneTable = BloomixQuest.Host.SceneTable;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// A pursuit level (ch_01_lvl_04) on the host's track: the monster waits in the middle lane ahead
	/// of the start trigger, the battle trigger further on; the player stays in the middle lane.
	/// </summary>
	public class PursuitTests : GameTests
	{
		private static PursuitMonsterMecanim Monster
		{
			get { return UnityEngine.Object.FindObjectOfType<PursuitMonsterMecanim>(); }
		}

		private static float Hp
		{
			get { return Monster.GetComponent<Meter>().CurrentValue; }
		}

		/// <summary>
		/// Picks the level in the started game as the map's play button does with 500 crystals in
		/// the wallet and taps the start panel.
		/// </summary>
		private static TestGame PlayPursuit(TestGame game, CharacterType character = CharacterType.Bloom)
		{
			Model.MissionSetting.Character = Model.ShopModel.Characters.Single(c => c.Type == character);
			LevelItem item = Model.GetLevelItem(typeof(ch_01_lvl_04));
			Model.MissionSetting.Mission = item.Scene;
			LevelItem.Current = item.Order;
			Model.Wallet.Gold = 500;
			SceneLoader.LoadScene(item.Scene, true);
			Engine.Step(120);
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			return game;
		}

		private static void StepUntil(Func<bool> condition, int seconds)
		{
			Levels.StepUntil(condition, seconds * 30);
		}

		[Fact]
		public void StartTriggerSetsTheMonsterRunning_ItsBallsCostCrystals_TheBattleTriggerShowsTheBossBar()
		{
			using (var game = PlayPursuit(new TestGame().Start(120)))
			{
				var player = UnityEngine.Object.FindObjectOfType<BloomixQuest.Game.PlayerController>();
				var bossBar = Hud.View.BossHPFill.transform.parent.parent.gameObject;
				Engine.Step(5);
				Assert.Equal(SceneTable.MonsterZ, Monster.transform.position.z);
				Assert.False(bossBar.activeSelf);
				// A tap before the battle fires nothing.
				game.Game.Run("touch");
				Assert.False(Monster.isAttackPlayer);

				StepUntil(() => player.transform.position.z > SceneTable.StartPursuitZ + 1, 2);
				Engine.Step(30);
				Assert.True(Monster.transform.position.z > SceneTable.MonsterZ + 5);

				// The first ball in the player's lane costs the level's first penalty (5): the three
				// crystals of the run, then 2 from the wallet.
				StepUntil(() => CommonFacade.Instance.Controller.ObstaclesCrashCount == 1, 6);
				Assert.Equal(0, Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(498, Model.Wallet.Gold);

				StepUntil(() => Monster.isBattle, 6);
				Assert.True(bossBar.activeSelf);
				Assert.Equal(1f, Hud.View.BossHPFill.scale.x);
				Assert.Equal(100f, Hp);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TapsHitTheMonsterUntilItsHpIsZero_ThenTheMonsterCountsForTheWeekAndTheLevelIsCompleted()
		{
			// On the player's path, after a campaign level played to its end (its crystals' effects
			// spawned into a pool of the name the pursuit scene's own pool has); played as Stella:
			// her own fire balls fly.
			using (var game = new TestGame().Start(120))
			{
				Levels.Enter(typeof(ch_01_lvl_01));
				game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
				Levels.StepUntil(() => Hud.View.PanelGameFinish.gameObject.activeSelf, 600);
				PlayPursuit(game, CharacterType.Stella);
				StepUntil(() => Monster.isBattle, 10);
				Engine.Step(20);
				game.Game.Run("touch");
				StepUntil(() => Hp < 100f, 2);
				Assert.Equal(Hp / 100f, Hud.View.BossHPFill.scale.x, 3);

				Levels.BeatMonster(game);
				Assert.Equal(0f, Hp);
				Assert.Equal("ch_01_lvl_04", MissionData.Load().monsterName);
				// The cut scene after the chase.
				Engine.Step(2);
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<CutScene_1_4_end>());

				Engine.Step(120);
				Assert.True(Hud.Model.IsGameFinished);
				Assert.True(Hud.View.PanelGameFinish.gameObject.activeSelf);
				LevelItem level = Model.GetLevelItem(typeof(ch_01_lvl_04));
				Assert.Equal(LevelStatus.Completed, level.Status);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_05)).Status);
				Assert.Equal(level.Order + 1, LevelItem.Current);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void HitRules_EachBallCostsTheNextPenalty_NoneWhileInvulnerableAfterAHitOrAfterTheMonsterIsBeaten()
		{
			using (var game = PlayPursuit(new TestGame().Start(120)))
			{
				StepUntil(() => Monster.isBattle, 10);
				var ball = Monster.AttackMonsterBasic(0, Monster.attackMonsterEasy).GetComponent<ActionCollideWithAttack>();
				int crashes = CommonFacade.Instance.Controller.ObstaclesCrashCount;
				Hud.Model.HonestlyCrystalsCollected = 40;

				// ch_01_lvl_04's penalties: 5, 10, 15 ... by crash number.
				// A hit leaves the player invulnerable for a while: the next ball is free.
				var player = CommonFacade.Instance.View.PlayerController;
				player.Model.IsInvulnerable = false;
				ball.ActionLogic();
				Assert.True(player.Model.IsInvulnerable);
				ball.ActionLogic();
				player.Model.IsInvulnerable = false;
				ball.ActionLogic();
				Assert.Equal(40 - PenaltySum(crashes, 2), Hud.Model.HonestlyCrystalsCollected);
				Assert.Equal(crashes + 2, CommonFacade.Instance.Controller.ObstaclesCrashCount);

				int left = Hud.Model.HonestlyCrystalsCollected;
				player.Model.IsInvulnerable = false;
				Monster.Attacked(new Ray(), 100f);
				Assert.True(Monster.isBattleEnd);
				ball.ActionLogic();
				Assert.Equal(left, Hud.Model.HonestlyCrystalsCollected);
				Levels.AssertNoExceptions(game);
			}
		}

		private static int PenaltySum(int firstCrash, int count)
		{
			var game = UnityEngine.Object.FindObjectOfType<GameController>();
			int sum = 0;
			for (int i = 0; i < count; i++)
				sum += game.GetPanishmentByCrashNumber(firstCrash + i);
			return sum;
		}

		[Fact]
		public void HpRules_AHitTakesItsDamageOffTheBar_EveryThirdHitTheMonsterDefends_WhileDefendingTheBarStaysAndItCannotDie()
		{
			using (var game = PlayPursuit(new TestGame().Start(120)))
			{
				StepUntil(() => Monster.isBattle, 10);
				float[] damage = Monster.fireBall.damage;

				Monster.Attacked(new Ray(), damage[2]);
				Assert.Equal(100f - damage[2], Hp);
				Assert.Equal((100f - damage[2]) / 100f, Hud.View.BossHPFill.scale.x, 3);

				Monster.AfterAttack();
				Monster.AfterAttack();
				Assert.False(Monster.isDefend);
				Monster.AfterAttack();
				Assert.True(Monster.isDefend);
				float bar = Hud.View.BossHPFill.scale.x;
				Monster.Attacked(new Ray(), 100f);
				Assert.Equal(0f, Hp);
				Assert.Equal(bar, Hud.View.BossHPFill.scale.x);
				Assert.False(Monster.isBattleEnd);

				// The defence lasts timeDefend seconds and the run back to the default distance; the
				// next hit then finishes the monster.
				StepUntil(() => !Monster.isDefend, (int)(Monster.timeDefend + (Monster.distanceDefend - Monster.distanceDefault) / Monster.speedRate) + 1);
				Monster.Attacked(new Ray(), damage[0]);
				Assert.True(Monster.isBattleEnd);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void TheBallInHandChargesWhileHeld_ItsChargePicksTheDamageTier()
		{
			using (var game = PlayPursuit(new TestGame().Start(120)))
			{
				StepUntil(() => Monster.isBattle, 10);
				PursuitAttackBall ball = Monster.fireBall;
				float[] damage = ball.damage;

				// The charge rises 100 a second (30 frames) from 0 to 100 and falls back.
				ball.ResetEnergy();
				Assert.Equal(damage[0], ball.CheckDamage());
				Engine.Step(6);
				Assert.Equal(damage[1], ball.CheckDamage());
				Engine.Step(9);
				Assert.Equal(damage[2], ball.CheckDamage());
				Engine.Step(12);
				Assert.Equal(damage[3], ball.CheckDamage());
				Engine.Step(15);
				Assert.Equal(damage[2], ball.CheckDamage());
				Levels.AssertNoExceptions(game);
			}
		}
	}
}
