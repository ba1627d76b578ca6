/*
 * Acts as a single entry point over four statistic singletons: LevelsStatistic, PlayerStatistic,
 * StoreStatistic and PlayerSkillsStatistic. Load does its work only while isStatisticLoad is
 * false. It first migrates an older statistic file if one exists, and otherwise loads each
 * singleton in turn; Save and Reload call all four. Most level and player calls are passed
 * straight through, while the selection methods and the crystal setter also raise events.
 * GetSavedData and ApplySavedData carry level, skill and player data as byte arrays and leave the
 * store data out.
 */
using System;
using CytaVan.Utils;
using BloomixQuest.OldDataModel;
using IOSystem = CytaVan.Utils.IOSystem;
using Newtonsoft.Json;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace CytaVan.Core
{
    /// <summary>
    /// Singleton: the private constructor leaves Instance as the only way to reach it.
    /// </summary>
    public sealed class GameStatisticNew
    {
        private GameStatisticNew()
        {
        }

        private static readonly GameStatisticNew _instance = new GameStatisticNew();
        public static GameStatisticNew Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Load()
        {
            if (isStatisticLoad == true)
            {
                return;
            }
            // The flag is set before any work, so a later call returns at once, even after a
            // failed migration.
            isStatisticLoad = true;

            // A migration loads and saves each statistic itself, so the regular loads below are
            // skipped when one ran.
            if (UpgradeGameStatisticFromOldFile()) { return; }

            LevelsStatistic.Instance.Load();

            PlayerStatistic.Instance.Load();

            LoadStoreStatistic();

            LoadPlayerSkillsStatistic();
        }

        /// <summary>
        /// For levels, Reload clears the in-memory table and saves, which writes an empty level
        /// list to LevelsData.bin.
        /// </summary>
        public void Reload()
        {
            LevelsStatistic.Instance.Reload();

            PlayerStatistic.Instance.Reload();

            StoreStatistic.Instance.Reload();

            PlayerSkillsStatistic.Instance.Reload();
        }


        public void LoadStoreStatistic()
        {
            StoreStatistic.Instance.Load();
        }

        public void LoadPlayerSkillsStatistic()
        {
            PlayerSkillsStatistic.Instance.Load();
        }

        /// <summary>
        /// Writes all four statistics; the LevelsStatistic save also adds one to the current
        /// level's TotalCountPlaying.
        /// </summary>
        public void Save()
        {
            LevelsStatistic.Instance.Save();
            PlayerSkillsStatistic.Instance.Save();

            PlayerStatistic.Instance.Save();

            StoreStatistic.Instance.Save();
        }


        /// <summary>
        /// Public and static, so code outside this class can reset the once-only guard in Load to
        /// force a fresh load.
        /// </summary>
        public static bool isStatisticLoad = false;

        #region Upgrade from GameStatistic file

        /// <summary>
        /// Returns true when an older save file was found and consumed, and Load then does nothing
        /// more. GameStatistic.txt is checked first, and GameStatisticUpdated.bin only when the
        /// text file is absent.
        /// </summary>
        bool UpgradeGameStatisticFromOldFile()
        {
            string fileData = string.Empty;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("GameStatistic.txt")))
            {
                MonoLog.LogWarning(MonoLog.Channel.Statistic, "GameStatisticNew::UpgradeGameStatisticFromOldFile GameStatistic.txt ");

                try
                {
                    // The text file is read as plain ASCII JSON with no decoding step.
                    fileData = Encoding.ASCII.GetString(IOSystem.ReadBytes(Application.persistentDataPath, Path.GetFileName("GameStatistic.txt")));
                    OldGameStatisticModel gameStat = JsonConvert.DeserializeObject<OldGameStatisticModel>(fileData);

                    // Loading and then saving the levels rewrites LevelsData.bin in the current
                    // format; the old file's level list is not used.
                    LevelsStatistic.Instance.Load();
                    LevelsStatistic.Instance.Save();

                    StoreStatistic.Instance.Load();
                    // Sets the store value directly rather than through TotalCrystals, so
                    // OnTotalCrystalsChanged is not raised here.
                    StoreStatistic.Instance.TotalCrystals = gameStat._totalCollectedCrystals;
                    StoreStatistic.Instance.Save();

                    PlayerStatistic.Instance.Load();
                    // Goes through this class's wrappers, so SelectTransformation and SelectSuit
                    // raise their change events and may increase the facade's
                    // TransformationChanges counter during migration.
                    if (gameStat.IsBloomixBought) { BuyTransformation(Player.PTransformation.Bloomix); }
                    if (gameStat.IsBloomixEnabled) { SelectTransformation(Player.PTransformation.Bloomix); }
                    if (gameStat.IsSuitBought) { BuySuit(Player.PSuit.ActionSuit); }
                    if (gameStat.IsSuitEnabled) { SelectSuit(Player.PSuit.ActionSuit); }
                    PlayerStatistic.Instance.Save();

                    PlayerSkillsStatistic.Instance.Load();
                    PlayerSkillsStatistic.Instance.FillPlayerSkills(gameStat._playerSkills);
                    PlayerSkillsStatistic.Instance.Save();
                }
                catch (Exception ex)
                {
                    // A failure is only logged, and the steps after the failing one do not run.
                    MonoLog.LogError(MonoLog.Channel.Exception, "GameStatisticNew::UpgradeGameStatisticFromOldFile GameStatistic.txt Loading exception " + ex.ToString());
                }

                MonoLog.LogWarning(MonoLog.Channel.Statistic, "GameStatisticNew::UpgradeGameStatisticFromOldFile remove GameStatistic.txt ");
                // The old file is deleted even after a failed migration, and true is returned
                // either way.
                IOSystem.RemoveFile(Application.persistentDataPath, "GameStatistic.txt");

                return true;
            }
            else if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("GameStatisticUpdated.bin")))
            {
                byte[] readData = IOSystem.ReadBytes(Application.persistentDataPath, Path.GetFileName("GameStatisticUpdated.bin"));
                string readStrData = Encoding.ASCII.GetString(readData);
                fileData = readStrData;
                // Checks only the first character; an empty file skips both checks.
                if (fileData.Length > 0 && IsEncrypted(fileData[0])) { fileData = GameUtils.ReverseArrayManual(readStrData, true); }
                else if (fileData.Length > 0 && IsReverse(fileData[0])) { fileData = GameUtils.ReverseArrayManual(readStrData, false); }

                // Renames suit values to the current enum names, so a stored "Action" becomes
                // "ActionSuit" and matches Player.PSuit.ActionSuit.
                fileData = fileData.Replace("Action", "ActionSuit");
                fileData = fileData.Replace("Moto", "MotoSuit");


                MonoLog.LogWarning(MonoLog.Channel.Statistic, "GameStatisticNew::UpgradeGameStatisticFromOldFile GameStatisticUpdated.bin ");

                try
                {
                    // Only the crystal total and the player skills come from this model; levels
                    // and player data are reloaded from their own storage and saved back.
                    GameStatisticModel gameStat = JsonConvert.DeserializeObject<GameStatisticModel>(fileData);

                    LevelsStatistic.Instance.Load();
                    LevelsStatistic.Instance.Save();

                    StoreStatistic.Instance.Load();
                    StoreStatistic.Instance.TotalCrystals = gameStat._totalCollectedCrystals;
                    StoreStatistic.Instance.Save();

                    PlayerStatistic.Instance.Load();
                    PlayerStatistic.Instance.Save();

                    PlayerSkillsStatistic.Instance.Load();
                    PlayerSkillsStatistic.Instance.FillPlayerSkills(gameStat._playerSkills);
                    PlayerSkillsStatistic.Instance.Save();
                }
                catch (Exception ex)
                {
                    MonoLog.LogError(MonoLog.Channel.Exception, "GameStatisticNew::UpgradeGameStatisticFromOldFile GameStatisticUpdated.bin Loading exception " + ex.ToString());
                }

                MonoLog.LogWarning(MonoLog.Channel.Statistic, "GameStatisticNew::UpgradeGameStatisticFromOldFile remove GameStatisticUpdated.bin ");
                // As with the text file, this file is removed and true is returned even when
                // deserializing failed.
                IOSystem.RemoveFile(Application.persistentDataPath, "GameStatisticUpdated.bin");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Classifies text by its first character. Callers test IsEncrypted before IsReverse, so a
        /// leading 'o' or 'O' takes the encrypted branch and only '}' reaches the reverse branch;
        /// '[' or '{' match neither, and the text is parsed as it is.
        /// </summary>
        public static bool IsEncrypted(char ch)
        {
            if (ch == '}') { return false; }
            if (ch == 'o' || ch == 'O') { return true; }
            return false;
        }

        /// <summary>
        /// Returns true for '}' and also for 'o' or 'O'.
        /// </summary>
        public static bool IsReverse(char ch)
        {
            if (ch == '}') { return true; }
            if (ch == 'O' || ch == 'o') { return true; }
            return false;
        }

        #endregion

        #region Level Statistic

        /// <summary>
        /// Raised only from this class's crystal setter and Select methods; changes made directly
        /// on the statistic singletons raise nothing.
        /// </summary>
        public event Action OnTotalCrystalsChanged;
        public event Action<Player.PSuit> OnSuitChanged;
        public event Action<Player.PTransformation> OnTransformationChanged;
        public event Action<Player.PBike> OnBikeChanged;
        public event Action<SkillType> OnPlayerSkillUpgraded;

        /// <summary>
        /// The index is a dictionary key, meaning the level number and not a position; a number
        /// with no entry throws KeyNotFoundException.
        /// </summary>
        public Level GetLevelByIndex(int index)
        {
            return LevelsStatistic.Instance.Levels[index];
        }

        public int GetLevelsCount()
        {
            return LevelsStatistic.Instance.Levels.Count;
        }

        public void UnlockChapter(int i)
        {
            LevelsStatistic.Instance.UnlockChapter(i);
        }

        public void UnlockNextLevel()
        {
            LevelsStatistic.Instance.UnlockNextLevel();
        }

        /// <summary>
        /// Never null, because LevelsStatistic creates a blank Level when none was set.
        /// </summary>
        public Level CurrentLevel { get { return LevelsStatistic.Instance.CurrentLevel; } }

        public void SetCurrentLevel(Level level)
        {
            LevelsStatistic.Instance.SetCurrentLevel(level);
        }

        public void SetCurrentLevel(string levelName)
        {
            LevelsStatistic.Instance.SetCurrentLevel(levelName);
        }

        public Level GetNextLevel(Level currentLevel)
        {
            return LevelsStatistic.Instance.GetNextLevel(currentLevel);
        }

        public bool IsLevelUnlocked(string levelName)
        {
            return LevelsStatistic.Instance.IsLevelUnlocked(levelName);
        }

        public Level GetLastUnlockedLevel()
        {
            return LevelsStatistic.Instance.GetLastUnlockedLevel();
        }

        /// <summary>
        /// Exposes the live dictionary, so edits made through it are written on the next levels
        /// Save.
        /// </summary>
        public Dictionary<int, Level> Levels { get { return LevelsStatistic.Instance.Levels; } }

        public void UnlockLevel(int levelNumber)
        {
            LevelsStatistic.Instance.UnlockLevel(levelNumber);
        }

        public Level UnlockLevel(string levelName)
        {
            return LevelsStatistic.Instance.UnlockLevel(levelName);
        }

        public bool IsChapterUnlocked(int chNumber)
        {
            return LevelsStatistic.Instance.IsChapterUnlocked(chNumber);
        }
        #endregion

        #region Player

        /// <summary>
        /// Each read fetches PlayerStatistic's current Player, so the getters below see whatever
        /// object it holds now.
        /// </summary>
        public Player Player { get { return PlayerStatistic.Instance.Player; } }

        public Player.PSuit GetSelectedSuit()
        {
            return Player.SelectedSuit;
        }

        public Player.PBike GetSelectedBike()
        {
            return Player.SelectedBike;
        }

        public Player.PTransformation GetSelectedTransformation()
        {
            return Player.SelectedTransformation;
        }

        public void BuySuit(Player.PSuit suit)
        {
            PlayerStatistic.Instance.BuySuit(suit);
        }

        public bool IsSuitUnlocked(Player.PSuit suit)
        {
            return PlayerStatistic.Instance.IsSuitUnlocked(suit);
        }

        public void BuyBike(Player.PBike bike)
        {
            PlayerStatistic.Instance.BuyBike(bike);
        }

        public bool IsBikeUnlocked(Player.PBike bike)
        {
            return PlayerStatistic.Instance.IsBikeUnlocked(bike);
        }

        public void BuyTransformation(Player.PTransformation transformation)
        {
            PlayerStatistic.Instance.BuyTransformation(transformation);
        }

        public bool IsTransformationUnlocked(Player.PTransformation transformation)
        {
            return PlayerStatistic.Instance.IsTransformationUnlocked(transformation);
        }

        /// <summary>
        /// Stores the selection before notifying, so handlers see the new value through
        /// GetSelectedSuit.
        /// </summary>
        public void SelectSuit(Player.PSuit suit)
        {
            PlayerStatistic.Instance.SelectSuit(suit);
            if (OnSuitChanged != null) { OnSuitChanged(suit); }
        }

        public void SelectBike(Player.PBike bike)
        {
            PlayerStatistic.Instance.SelectBike(bike);
            if (OnBikeChanged != null) { OnBikeChanged(bike); }
        }

        /// <summary>
        /// Besides raising the event, counts the change on the shared controller model, but only
        /// when CommonFacade.Instance exists.
        /// </summary>
        public void SelectTransformation(Player.PTransformation transformation)
        {
            PlayerStatistic.Instance.SelectTransformation(transformation);
            if (CommonFacade.Instance != null)
            {
                CommonFacade.Instance.Controller.Model.TransformationChanges++;
            }
            if (OnTransformationChanged != null) { OnTransformationChanged(transformation); }
        }
        #endregion


        #region Store

        /// <summary>
        /// The setter notifies listeners after storing, and any assignment raises the event, even
        /// one that leaves the value unchanged.
        /// </summary>
        public int TotalCrystals
        {
            get
            {
                return StoreStatistic.Instance.TotalCrystals;
            }
            set
            {
                StoreStatistic.Instance.TotalCrystals = value;
                if (OnTotalCrystalsChanged != null) { OnTotalCrystalsChanged(); }
            }
        }

        #endregion

        #region Player Skills

        public PlayerSkills CurrentPlayerSkills
        {
            get
            {
                return PlayerSkillsStatistic.Instance.CurrentPlayerSkills;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Gathers each statistic's save bytes into one SavedGameData and records each list's
        /// length in the matching size field. Store data is not included, and the level bytes
        /// reflect LevelsStatistic's last Save or ApplyData, not later in-memory changes.
        /// </summary>
        public SavedGameData GetSavedData()
        {
            SavedGameData savedData = new SavedGameData();

            savedData.levelStatisticData.AddRange(LevelsStatistic.Instance.GetDataForSave());
            savedData.levelStatistisDataSize = savedData.levelStatisticData.Count;

            savedData.playerSkillsStatisticData.AddRange(PlayerSkillsStatistic.Instance.GetDataForSave());
            savedData.playerSkillsStatistisDataSize = savedData.playerSkillsStatisticData.Count;

            savedData.playerStatisticData.AddRange(PlayerStatistic.Instance.GetDataForSave());
            savedData.playerStatistisDataSize = savedData.playerStatisticData.Count;

            return savedData;
        }

        /// <summary>
        /// Applies the three byte arrays in the order levels, skills, player; the crystal total
        /// stays as it is.
        /// </summary>
        public void ApplySavedData(SavedGameData savedData)
        {
            LevelsStatistic.Instance.ApplyData(savedData.levelStatisticData.ToArray());
            PlayerSkillsStatistic.Instance.ApplyData(savedData.playerSkillsStatisticData.ToArray());
            PlayerStatistic.Instance.ApplyData(savedData.playerStatisticData.ToArray());
        }

        #endregion
    }
}
