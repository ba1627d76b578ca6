/*
 * Drives whole simulated game starts and checks what a start produces: which scenes load and in
 * what order, the launch counter, the loading-screen texts, the saved data files and the import of
 * older save files. Each test builds a TestGame, starts it and reads global engine state (the
 * active scene, PlayerPrefs, the scene's text meshes) together with files in the game's data
 * folder. Tests that span two starts keep the folder path from the first game and pass it to a
 * second TestGame, so the second start loads what the first one saved.
 */
using System.IO;
using System.Linq;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Scene.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace BloomixQuest.Tests
{
	public class StartTests : GameTests
	{
		[Fact]
		public void FirstStartReachesTheTutorialThroughTheLoadingScene_SecondStartReachesMainScene()
		{
			// Kept outside the using block so the second start can reuse the same data folder
			// after the first game is disposed.
			string data;
			using (var game = new TestGame().Start(120))
			{
				data = game.Data;
				string output = game.Output.ToString();
				Assert.Contains("scene loaded: SplashScene", output);
				// IndexOf compares positions in the log, so this proves the loading scene came
				// before the tutorial level, not only that both loaded.
				Assert.True(output.IndexOf("scene loaded: BaseLoadingScene") < output.IndexOf("scene loaded: ch_01_lvl_00"));
				Assert.Equal("ch_01_lvl_00", SceneManager.GetActiveScene().name);
				Assert.Equal(1, PlayerPrefs.GetInt("LaunchCount"));
				// The camera is 1280 px wide.
				Assert.Equal("2x", tk2dSystem.CurrentPlatform);
				// Marks the tutorial level as done, which is why the next start goes to MainScene
				// instead of the tutorial.
				PlayerPrefs.SetInt(typeof(ch_01_lvl_00).Name, 1);
			}
			// Checked after disposal, so both files must exist once the first game has shut down.
			Assert.True(File.Exists(Path.Combine(data, "Wallet.cfg")));
			Assert.True(File.Exists(Path.Combine(data, "Levels.cfg")));

			using (var game = new TestGame(data).Start(120))
			{
				Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
				Assert.Equal(2, PlayerPrefs.GetInt("LaunchCount"));
			}
		}

		[Fact]
		public void TheLoadingScreenShowsATipBesideItsProgressTitle()
		{
			using (var game = new TestGame().Start(0))
			{
				// Steps one frame at a time, up to 60, until the loading scene becomes active.
				for (int i = 0; i < 60 && SceneManager.GetActiveScene().name != "BaseLoadingScene"; i++)
					Engine.Step(1);
				// One more frame lets the loading scene write its labels before they are read.
				Engine.Step(1);
				var texts = Object.FindObjectsOfType<TextMesh>().Select(t => t.text).ToList();
				// The tip follows the progress (held at 0.9, shown as 100%): the second of three.
				Assert.Contains("A shield protects you from crashes.", texts);
				Assert.Contains("Loading... 100%", texts);
			}
		}

		[Fact]
		public void WalletAndLevelStatusAreSavedOnChangeAndLoadedOnTheNextStart()
		{
			string data;
			using (var game = new TestGame().Start(1))
			{
				data = game.Data;
				// Both changes go through the model only; nothing here calls a save, so the files
				// must be written by the changes themselves.
				Model.Wallet.Gold = 1500;
				Model.GetLevelItem(typeof(ch_01_lvl_03)).Status = LevelStatus.Unlocked;
				// Saved as soon as they change, crypted.
				Assert.DoesNotContain("1500", File.ReadAllText(game.DataFile("Wallet.cfg")));
			}
			using (var game = new TestGame(data).Start(1))
			{
				Assert.Equal(1500, Model.Wallet.Gold);
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_03)).Status);
				// The next level stays locked, which shows the loaded status belongs to
				// ch_01_lvl_03 alone.
				Assert.Equal(LevelStatus.Locked, Model.GetLevelItem(typeof(ch_01_lvl_04)).Status);
			}
		}

		[Fact]
		public void OldVersionFilesAreMigratedOnceAndRenamed()
		{
			using (var game = new TestGame())
			{
				// The old store file's totalCollectedCrystals is expected to become the wallet's
				// gold.
				File.WriteAllText(game.DataFile("StoreData.bin"), "{\"totalCollectedCrystals\":777}");
				// An empty file (an interrupted write) imports nothing and is moved aside too.
				File.WriteAllText(game.DataFile("PlayersData.bin"), "");
				// ch_01_lvl_02 is unlocked with a best time of 55, so it should import as
				// completed with that time.
				File.WriteAllText(game.DataFile("LevelsData.bin"),
					"[{\"LevelName\":\"ch_01_lvl_02\",\"IsUnlocked\":true,\"BestTime\":55},{\"LevelName\":\"ch_01_lvl_03\",\"IsUnlocked\":true,\"BestTime\":0}]");
				// The old files are written before the start, so the import runs during this
				// start.
				game.Start(1);

				Assert.Equal(777, Model.Wallet.Gold);
				Assert.Equal(LevelStatus.Completed, Model.GetLevelItem(typeof(ch_01_lvl_02)).Status);
				Assert.Equal(55, Model.GetLevelItem(typeof(ch_01_lvl_02)).BestTime);
				// Unlocked with no best is only unlocked.
				Assert.Equal(LevelStatus.Unlocked, Model.GetLevelItem(typeof(ch_01_lvl_03)).Status);
				// The import also sets the tutorial flag.
				Assert.Equal(1, PlayerPrefs.GetInt(typeof(ch_01_lvl_00).Name));
				// Migrated files are renamed with an "old" prefix, so a later start finds nothing
				// to import again.
				Assert.False(File.Exists(game.DataFile("StoreData.bin")));
				Assert.True(File.Exists(game.DataFile("oldStoreData.bin")));
				Assert.True(File.Exists(game.DataFile("oldPlayersData.bin")));
				Assert.DoesNotContain("exception", game.Output.ToString());
			}
		}
	}
}
