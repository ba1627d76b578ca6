using System;
using System.Collections.Generic;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game.BossBattle;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.UI.Popup;
using BloomixQuest.WeeklyMissions;
using CytaVan.Core;
using CytaVan.Domain.Observer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = BloomixQuest.UI.Game.BossBattle.BossBattleModel.State;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// The chapter 1 boss (ch_01_lvl_09) in the host's arena: three nodes round the Prickle
	/// Monster, the player on node 0, the seal over the boss.
	/// </summary>
	public class BossTests : GameTests
	{
		private static BossBattleController Battle
		{
			get { return BossBattleFacade.Instance.Controller; }
		}

		/// <summary>
		/// Picks the level as the map's play button does, lets the opening cut scene run and taps
		/// the start panel.
		/// </summary>
		private static TestGame PlayBoss(int gold, Type level = null)
		{
			var game = new TestGame().Start(120);
			Model.Wallet.Gold = gold;
			LevelItem item = Model.GetLevelItem(level ?? typeof(ch_01_lvl_09));
			Model.MissionSetting.Mission = item.Scene;
			LevelItem.Current = item.Order;
			LevelItem.Last = item.Order;
			SceneLoader.LoadScene(item.Scene, true);
			Engine.Step(270);
			Assert.Equal(item.Scene.Name, SceneManager.GetActiveScene().name);
			Assert.Equal(State.None, Battle.Model.CurrentState);
			game.Game.Run("tap PanelStartController.OnBtnStartGameClick");
			Assert.Equal(State.Play, Battle.Model.CurrentState);
			return game;
		}

		/// <summary>
		/// Runs frames until the condition holds, tapping the attack button once in each seal's
		/// tap window when tap is set.
		/// </summary>
		private static void RunUntil(TestGame game, Func<bool> done, float seconds, bool tap = true)
		{
			bool tapped = false;
			for (int i = 0; i < seconds * 30 && !done(); i++)
			{
				Engine.Step(1);
				AnimationState appear = Battle.View.BossSeal.GetComponent<Animation>()["bs_appear"];
				bool open = Battle.View.BossSeal.gameObject.activeSelf && appear.enabled && appear.time > BloomixQuest.Host.SceneTable.SealCheckStart + 0.05f;
				if (open && !tapped && tap)
					game.Game.Run("tap PanelInGameController.OnBossBattlePlayerAttack");
				tapped = open;
			}
			Assert.True(done());
		}

		[Fact]
		public void BattleWon_CrystalsGoToTheWalletTheLevelIsCompletedTheNextUnlockedAndTheMonsterCounted()
		{
			string data;
			int gold = 0, crystals = 0;
			using (var game = PlayBoss(500))
			{
				data = game.Data;
				var hp = new List<int> { Battle.View.Boss.HP };
				RunUntil(game, () =>
				{
					if (Battle.View.Boss.HP != hp[hp.Count - 1])
						hp.Add(Battle.View.Boss.HP);
					if (Battle.Model.CurrentState != State.Completed)
					{
						gold = Model.Wallet.Gold;
						crystals = Battle.Model.HonestlyCrystalsCollected;
					}
					return Battle.Model.CurrentState == State.Completed;
				}, 300);

				// Each rest: four seals, weak, medium, strong, strong; the boss's bullets cost
				// crystals, then gold.
				Assert.Equal(new[] { 400, 390, 370, 330, 290 }, hp.GetRange(0, 5));
				Assert.True(Battle.Model.TotalCrystalsLost > 0);
				Assert.Equal(gold + crystals, Model.Wallet.Gold);
				// The win cut scene (2 s), then the finish panel 2 s later.
				Engine.Step(150);
				Assert.True(Battle.View.HUDView.PanelGameFinish.gameObject.activeSelf);
				Assert.Equal(LevelStatus.Completed, Model.GetLevelItem(typeof(ch_01_lvl_09)).Status);
				Assert.Equal("ch_01_lvl_09", MissionData.Load().monsterName);
				Levels.AssertNoExceptions(game);
			}
			using (var game = new TestGame(data).Start(1))
			{
				Assert.Equal(gold + crystals, Model.Wallet.Gold);
				Assert.Equal(LevelStatus.Completed, Model.GetLevelItem(typeof(ch_01_lvl_09)).Status);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_02_lvl_01)).Status);
			}
		}

		[Fact]
		public void Defeat_AWalletBelowZeroShowsTheContinueChoice_RestartReloadsTheLevel()
		{
			using (var game = PlayBoss(0))
			{
				// The first bullet that reaches the player costs 5 with no crystals and no gold.
				RunUntil(game, () => Battle.Model.CurrentState == State.Defeated, 20, false);
				Assert.Equal(-5, Model.Wallet.Gold);
				Engine.Step(160);
				Assert.True(Battle.View.HUDView.PanelGameDefeat.gameObject.activeSelf);

				// Continue needs gold; the restart confirmed clears the debt and reloads the level.
				game.Game.Run("tap PanelDefeatController.OnContinue");
				Assert.Equal(State.Defeated, Battle.Model.CurrentState);
				game.Game.Run("tap PanelDefeatController.OnGameRestart");
				game.Game.Run("tap PopupConfirmView.OnBtnYesClick");
				Engine.Step(120);
				Assert.Equal(0, Model.Wallet.Gold);
				Assert.Equal(2, game.Output.ToString().Split("scene loaded: ch_01_lvl_09").Length - 1);
				Assert.Equal(State.None, Battle.Model.CurrentState);
				Levels.AssertNoExceptions(game);
			}
		}

		[Theory]
		[InlineData(typeof(ch_02_lvl_07), typeof(BBRedWillow))]
		[InlineData(typeof(ch_02_lvl_09), typeof(BBRookieWitch))]
		[InlineData(typeof(ch_03_lvl_06), typeof(BBFireHydra))]
		[InlineData(typeof(ch_04_lvl_09), typeof(BBBigBoiler))]
		public void LaterBosses_ARestOfSealsTakesTheirHP_TheLastHitWins(Type level, Type boss)
		{
			using (var game = PlayBoss(500, level))
			{
				Assert.IsType(boss, Battle.View.Boss);
				RunUntil(game, () => Battle.Model.CurrentState == State.Rest, 30);
				RunUntil(game, () => Battle.Model.CurrentState == State.Play, 10);
				Assert.Equal(290, Battle.View.Boss.HP);

				// The last hit wins; the boss's win cut scene hands over to the finish panel.
				Battle.View.Boss.HP = 10;
				RunUntil(game, () => Battle.Model.CurrentState == State.Completed, 40);
				Engine.Step(150);
				Assert.True(Battle.View.HUDView.PanelGameFinish.gameObject.activeSelf);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void FireHydra_BelowSixtyPercentItSinksWithTheNodesAtTheNextAttackPhase_DeadHeadsFireNoMore_TheCentreOneFiresInEachAttack()
		{
			using (var game = PlayBoss(500, typeof(ch_03_lvl_06)))
			{
				var hydra = (BBFireHydra)Battle.View.Boss;
				float hydraY = hydra.transform.position.y, nodeY = Battle.View.MovingManager.GetCurrentNode().Node.position.y;
				RunUntil(game, () => Battle.Model.CurrentState == State.Rest, 30);
				hydra.HP = 250;
				RunUntil(game, () => Battle.Model.CurrentState == State.Play, 10);
				Assert.Equal(140, hydra.HP);
				Assert.True(hydra.IsFireHydraLow);
				Assert.True(Battle.Model.IsInputBlocked);
				RunUntil(game, () => !Battle.Model.IsInputBlocked, 5, false);
				Assert.Equal(hydraY - 39f, hydra.transform.position.y, 2);
				Assert.Equal(nodeY - 35f, Battle.View.MovingManager.GetCurrentNode().Node.position.y, 2);
				Assert.Equal(nodeY - 35f, Battle.View.Player.transform.position.y, 2);

				// At 35 percent the heads past 80, 60 and 40 (back left, back right, right) fire no
				// more; the left one and the centre one still do.
				var heads = hydra.BossObject.GetComponent<FireHydraAnimationHandler>();
				int bullets = GameObject.FindGameObjectsWithTag("bullet").Length;
				heads.OnBackLeftHeadAttackEvent();
				heads.OnBackRightHeadAttackEvent();
				heads.OnRightHeadAttackEvent();
				Assert.Equal(bullets, GameObject.FindGameObjectsWithTag("bullet").Length);
				heads.OnLeftHeadAttackEvent();
				heads.OnCentralHeadAttackEvent();
				Assert.Equal(bullets + 2, GameObject.FindGameObjectsWithTag("bullet").Length);

				// Below 20 percent only the centre head lives: Attack_1 still fires it, so the
				// attack ends and the battle rests.
				hydra.HP = 70;
				hydra.CheckAliveHeads(17);
				hydra.BossObject.GetComponent<Animator>().SetTrigger("Attack1");
				Engine.Step(30);
				Assert.Single(GameObject.FindGameObjectsWithTag("bullet"));
				RunUntil(game, () => Battle.Model.CurrentState == State.Rest, 30, false);
				Levels.AssertNoExceptions(game);
			}
		}

		[Fact]
		public void ContinueAfterDefeatNeedsGold_ThenPlayResumesWithoutPaying()
		{
			using (var game = PlayBoss(0))
			{
				RunUntil(game, () => Battle.Model.CurrentState == State.Defeated, 20, false);
				Engine.Step(160);
				Model.Wallet.Gold = 0;
				game.Game.Run("tap BossBattleController.OnContinueAfterDefeat");
				Assert.Equal(State.Defeated, Battle.Model.CurrentState);

				Model.Wallet.Gold = 1;
				game.Game.Run("tap PanelDefeatController.OnContinue");
				Assert.Equal(State.Play, Battle.Model.CurrentState);
				Assert.False(Battle.View.HUDView.PanelGameDefeat.gameObject.activeSelf);
				Assert.Equal(1, Model.Wallet.Gold);
			}
		}

		[Fact]
		public void HitsTakeCrystalsFirstThenGold()
		{
			using (var game = PlayBoss(100))
			{
				Battle.Model.HonestlyCrystalsCollected = 3;
				RunUntil(game, () => Battle.Model.TotalCrystalsLost > 0, 20, false);
				Assert.Equal(0, Battle.Model.HonestlyCrystalsCollected);
				Assert.Equal(98, Model.Wallet.Gold);
			}
		}

		[Fact]
		public void ATapBeforeTheSealOpensEndsTheRestWithoutDamage()
		{
			using (var game = PlayBoss(500))
			{
				RunUntil(game, () => Battle.Model.CurrentState == State.Rest, 30, false);
				game.Game.Run("tap PanelInGameController.OnBossBattlePlayerAttack");
				Engine.Step(30);
				Assert.Equal(State.Play, Battle.Model.CurrentState);
				Assert.Equal(400, Battle.View.Boss.HP);

				// The attack loop from before the rest ends: one attack in the next 10 s, not two.
				int attacks = 0;
				Engine.LogMessage += (type, message) => { if (message.Contains("Simple boss attack")) attacks++; };
				Engine.Step(300);
				Assert.Equal(1, attacks);
			}
		}

		[Fact]
		public void PuzzleState_ATapWhenTheRingsTurnGreenDealsTheSuperAttack_AnEarlyTapFails()
		{
			using (var game = PlayBoss(500))
			{
				// Nothing in the game's code enters the Puzzle state; it is set here.
				Battle.Model.CurrentState = State.Puzzle;
				var puzzle = UnityEngine.Object.FindObjectOfType<BossPuzzle>();
				Assert.NotNull(puzzle);
				Engine.Step(75);
				Assert.True(puzzle.IsNeedToTap);
				game.Game.Run("tap BossPuzzle.ObPuzzleButtonTap");
				Engine.Step(90);
				Assert.Equal(360, Battle.View.Boss.HP);
				Assert.Equal(State.MiniGameStarted, Battle.Model.CurrentState);
			}
			using (var game = PlayBoss(500))
			{
				Battle.Model.CurrentState = State.Puzzle;
				Engine.Step(30);
				game.Game.Run("tap BossPuzzle.ObPuzzleButtonTap");
				Engine.Step(90);
				Assert.Equal(400, Battle.View.Boss.HP);
				Assert.Equal(State.MiniGameStarted, Battle.Model.CurrentState);
			}
		}

		private sealed class StateLog : IObserver
		{
			public readonly List<State> Seen = new List<State>();

			public void OnObjectChanged(object observable)
			{
				Seen.Add(((BossBattleModel)observable).CurrentState);
			}
		}

		[Fact]
		public void ModelStates_StartIsSeenThenBecomesPlay_TheSameStateIsNotNotifiedAgain()
		{
			var model = new BossBattleModel();
			var log = new StateLog();
			model.AddObserver(log);

			model.CurrentState = State.Start;
			Assert.Equal(State.Play, model.CurrentState);
			Assert.Equal(State.None, model.PreviousState);
			model.CurrentState = State.Play;
			model.CurrentState = State.Rest;
			Assert.Equal(State.Play, model.PreviousState);
			model.CurrentState = State.Rest;
			model.CurrentState = State.Defeated;
			Assert.Equal(State.Rest, model.PreviousState);
			Assert.Equal(new[] { State.Start, State.Rest, State.Defeated }, log.Seen);

			// Counters notify too; a crystal debt may go below zero.
			model.HonestlyCrystalsCollected = -5;
			Assert.Equal(4, log.Seen.Count);
		}
	}
}
