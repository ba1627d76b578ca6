using System;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Game;
using BloomixQuest.Scene;
using UnityEngine;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// Set-ups and checks the level tests share: entering a level as the map does, running the
	/// player on, and the output free of exceptions.
	/// </summary>
	internal static class Levels
	{
		/// <summary>
		/// Picks the level as the map's play button does (the mission, the current and the last
		/// played level), loads its scene and runs 120 frames.
		/// </summary>
		public static LevelItem Enter(Type level)
		{
			AppModel model = AppController.Instance.Model;
			LevelItem item = model.GetLevelItem(level);
			model.MissionSetting.Mission = item.Scene;
			LevelItem.Current = item.Order;
			LevelItem.Last = item.Order;
			SceneLoader.LoadScene(item.Scene, true);
			Engine.Step(120);
			return item;
		}

		/// <summary>
		/// Runs frames (at most this many) until the player reaches z.
		/// </summary>
		public static void RunTo(float z, int frames)
		{
			for (int i = 0; i < frames && GameTests.Player.transform.position.z < z; i++)
				Engine.Step(1);
			Assert.True(GameTests.Player.transform.position.z >= z);
		}

		/// <summary>
		/// Runs frames until the condition holds (at most this many).
		/// </summary>
		public static void StepUntil(Func<bool> condition, int frames = 300)
		{
			for (int i = 0; i < frames && !condition(); i++)
				Engine.Step(1);
			Assert.True(condition());
		}

		/// <summary>
		/// Taps every half second, once the pursuit monster's battle has begun, until it is beaten.
		/// </summary>
		public static void BeatMonster(TestGame game)
		{
			var monster = UnityEngine.Object.FindObjectOfType<PursuitMonsterMecanim>();
			StepUntil(() => monster.isBattle, 600);
			for (int i = 0; i < 120 && !monster.isBattleEnd; i++)
			{
				Engine.Step(15);
				game.Game.Run("touch");
			}
			Assert.True(monster.isBattleEnd);
		}

		/// <summary>
		/// Nothing the game printed (from this position on) is an exception.
		/// </summary>
		public static void AssertNoExceptions(TestGame game, int from = 0)
		{
			Assert.DoesNotContain("exception:", game.Output.ToString().Substring(from));
		}
	}
}
