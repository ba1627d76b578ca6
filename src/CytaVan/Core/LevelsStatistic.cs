/*
 * Keeps the level table in memory as a dictionary keyed by level number and persists it to
 * LevelsData.bin. Save rebuilds a list of LevelModel snapshots from the dictionary, passes its
 * JSON through GameUtils.ReverseArrayManual, calls SavedGameService and writes the file. Load and
 * ApplyData run the reverse path, choosing the decoding from the first character. The other
 * methods look levels up by number or name and unlock them, saving after each unlock. The current
 * level is a reference into the dictionary, and its number is also stored in PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using BloomixQuest.OldDataModel;
using UnityEngine;
using Newtonsoft.Json;
using System.Text;
using CytaVan.Utils;
using IOSystem = CytaVan.Utils.IOSystem;

namespace CytaVan.Core
{
    class LevelsStatistic
    {
        public const string levelsStatisticFileName = "LevelsData.bin";
        public const string lastLevelPlayed = "LastLevelPlayed";

        /// <summary>
        /// Last list written or read; GetDataForSave serializes this list rather than Levels, so it
        /// matches the table only as of the last Save or ApplyData.
        /// </summary>
        private List<LevelModel> _levels;
        private Level _currentLevel;

        /// <summary>
        /// Keyed by LevelNumber, but Save and GetLastUnlockedLevel read it by positions 0 to
        /// Count-1, so numbers are expected to run from 0 without gaps.
        /// </summary>
        public Dictionary<int, Level> Levels = new Dictionary<int, Level>();

        #region Singltone

        public LevelsStatistic()
        {

        }
        private static readonly LevelsStatistic _instance = new LevelsStatistic();
        public static LevelsStatistic Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region CurrentLevel
        /// <summary>
        /// Creates a blank Level on first read when none was set; that blank level is not in
        /// Levels.
        /// </summary>
        public Level CurrentLevel
        {
            get
            {
                if (_currentLevel == null)
                {
                    _currentLevel = new Level();
                }
                return _currentLevel;
            }
        }
        #endregion

        #region Save
        public void Save()
        {
            if (CurrentLevel != null)
            {
                // Every save counts as one more play of the current level, including the saves
                // made by unlocks and by Reload.
                CurrentLevel.TotalCountPlaying++;
            }

            _levels = null;

            _levels = new List<LevelModel>();
            // Reads Levels[0] to Levels[Count-1] in order; a missing key in that range throws
            // KeyNotFoundException before anything is written.
            for (int i = 0; i < Levels.Values.Count; i++)
            {
                LevelModel levelModel = new LevelModel();
                levelModel.AssignToMe(Levels[i]);
                _levels.Add(levelModel);
            }
            var dataToSave = this.GetDataForSave();
            // The bytes are prepared before SaveGame runs, and the local file is written after it
            // returns.
            DonDestroyMonoSingleton<SavedGameService>.Instance.SaveGame();
            IOSystem.SaveBytes(Application.persistentDataPath, levelsStatisticFileName, ref dataToSave, false, false);

        }

        /// <summary>
        /// Encodes _levels as JSON, passes it through ReverseArrayManual with true and returns the
        /// ASCII bytes; ApplyData reverses this using its first-character check.
        /// </summary>
        public byte[] GetDataForSave()
        {
            string jsonString = JsonConvert.SerializeObject(_levels);
            jsonString = GameUtils.ReverseArrayManual(jsonString, true);//Encrypt
            byte[] writeData = Encoding.ASCII.GetBytes(jsonString);
            return writeData;
        }
        #endregion

        #region Load

        /// <summary>
        /// A missing file leaves Levels untouched.
        /// </summary>
        public void Load()
        {
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName(levelsStatisticFileName)))
            {
                byte[] readData = IOSystem.ReadBytes(Application.persistentDataPath, Path.GetFileName(levelsStatisticFileName));
                ApplyData(readData);
            }
        }

        /// <summary>
        /// Fills _levels and puts each loaded level into Levels under its number. An empty array
        /// skips both checks and leaves Levels as it was.
        /// </summary>
        public void ApplyData(byte[] readData)
        {
            string readStrData = Encoding.ASCII.GetString(readData);
            string fileData = readStrData;
            if (fileData.Length > 0 && GameStatisticNew.IsEncrypted(fileData[0]))
            {
                fileData = GameUtils.ReverseArrayManual(readStrData, true);
            }
            else if (fileData.Length > 0 && GameStatisticNew.IsReverse(fileData[0]))
            {
                fileData = GameUtils.ReverseArrayManual(readStrData, false);
            }

            _levels = JsonConvert.DeserializeObject<List<LevelModel>>(fileData);
            if (_levels == null)
            {
                return;
            }
            // Entries are merged by level number: a loaded number replaces the existing Level, and
            // numbers absent from the data stay.
            foreach (LevelModel levelModel in _levels)
            {
                Level level = new Level();
                level.AssignToMe(levelModel);
                Levels[level.LevelNumber] = level;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clearing before saving writes an empty list; levels return only through a later
        /// ApplyData.
        /// </summary>
        public void Reload()
        {
            Levels.Clear();
            Save();
        }

        /// <summary>
        /// A level missing from Levels is loaded from the file first; one that the file lacks too
        /// still throws on the next line.
        /// </summary>
        public void SetCurrentLevel(Level level)
        {
            if (!Levels.ContainsKey(level.LevelNumber))
            {
                Load();
            }
            // The number is stored before the lookup, so PlayerPrefs changes even when the lookup
            // throws.
            PlayerPrefs.SetInt(lastLevelPlayed, level.LevelNumber);
            _currentLevel = Levels[level.LevelNumber];
            MonoLog.LogWarning(MonoLog.Channel.Statistic, "LevelStatistic::SetCurrentLevel level " + level.LevelName + " currentLevel " + CurrentLevel.ToString());
        }

        /// <summary>
        /// Takes the first level whose name matches; with no match, the current level and the
        /// stored number stay unchanged and nothing is logged.
        /// </summary>
        public void SetCurrentLevel(string levelName)
        {
            if (Levels != null && Levels.Count > 0)
            {
                foreach (var item in Levels.Values)
                {
                    if (item.LevelName == levelName)
                    {
                        _currentLevel = Levels[item.LevelNumber];
                        PlayerPrefs.SetInt(lastLevelPlayed, item.LevelNumber);
                        break;
                    }
                }
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.Statistic, "GameStatistic::SetCurrentLevel Error with level: " + levelName);
            }
        }

        public Level GetNextLevel(Level currLevel)
        {
            // ch_03_lvl_06 returns itself, so asking for the level after it gives the same level;
            // any other level looks up LevelNumber + 1.
            if (currLevel.LevelName == "ch_03_lvl_06") { return currLevel; }
            Level l = Levels[currLevel.LevelNumber + 1];
            if (l == null) { return currLevel; }
            return l;
        }

        /// <summary>
        /// Matches levels by the text "ch_0" plus the number, so 2 gives "ch_02". The chapter
        /// counts as unlocked when no matching level is locked, so a chapter with no levels also
        /// counts as unlocked.
        /// </summary>
        public bool IsChapterUnlocked(int chNumber)
        {
            foreach (var lvl in Levels.Values)
            {
                if (lvl.LevelName.Contains("ch_0" + chNumber) && !lvl.IsUnlocked)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsLevelUnlocked(string name)
        {
            foreach (var lvl in Levels.Values)
            {
                if (lvl.LevelName == name && lvl.IsUnlocked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same name match as IsChapterUnlocked and saves once after all matches are
        /// unlocked.
        /// </summary>
        public void UnlockChapter(int chNumber)
        {
            foreach (var lvl in Levels.Values)
            {
                if (lvl.LevelName.Contains("ch_0" + chNumber))
                {
                    if (lvl.IsUnlocked == false)
                    {
                        lvl.IsUnlocked = true;
                    }
                }
            }
            Save();
        }

        /// <summary>
        /// Picks the level to resume: the first unlocked level at or after the last-played number
        /// whose BestQuestObjects differs from NeededQuestObjects. With 10 levels and a last-played
        /// number of 4, if levels 4 to 9 are all finished or locked, Levels[4] is returned anyway.
        /// </summary>
        public Level GetLastUnlockedLevel()
        {
            Level lastLevel = Levels[0];
            // Level 0 is forced unlocked in memory only; nothing is saved here.
            Levels[0].IsUnlocked = true;

            int lastLevelPlayedIndex = 0;
            if (PlayerPrefs.HasKey(lastLevelPlayed))
            {
                lastLevelPlayedIndex = PlayerPrefs.GetInt(lastLevelPlayed);
                // Out-of-range stored numbers are clamped, so 15 with 10 levels becomes 9.
                lastLevelPlayedIndex = Mathf.Clamp(lastLevelPlayedIndex, 0, Levels.Count - 1);
                // When that is the final level, it is returned if unlocked and unfinished;
                // otherwise the search starts over from level 1.
                if (lastLevelPlayedIndex == Levels.Count - 1)
                {
                    if (Levels[lastLevelPlayedIndex].IsUnlocked && Levels[lastLevelPlayedIndex].BestQuestObjects != Levels[lastLevelPlayedIndex].NeededQuestObjects)
                    {
                        lastLevel = Levels[lastLevelPlayedIndex];
                        return lastLevel;
                    }
                    else
                    {
                        lastLevelPlayedIndex = 1;
                    }
                }
            }

            lastLevel = Levels[lastLevelPlayedIndex];
            for (int i = lastLevelPlayedIndex; i < Levels.Count; i++)
            {
                if (Levels[i].IsUnlocked && Levels[i].BestQuestObjects != Levels[i].NeededQuestObjects)
                {
                    int index = i;
                    index = Mathf.Clamp(index, 0, Levels.Count - 1);
                    lastLevel = Levels[index];
                    break;
                }
            }
            return lastLevel;
        }

        public void UnlockLevel(int levelNumber)
        {
            // The number must be below Count and must exist as a key, since the dictionary is
            // indexed by it.
            if (Levels != null && Levels.Count > 0 && levelNumber < Levels.Count)
            {
                if (Levels[levelNumber] != null)
                {
                    Levels[levelNumber].IsUnlocked = true;
                }
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.Statistic, "GameStatistic::UnlockLevel Error with Unlock level: " + levelNumber);
            }
            // Saves even when the number was rejected.
            Save();
        }

        public Level UnlockLevel(string levelName)
        {
            if (Levels != null && Levels.Count > 0)
            {
                foreach (var item in Levels.Values)
                {
                    if (item.LevelName == levelName)
                    {
                        item.IsUnlocked = true;
                        Save();
                        return item;
                    }
                }
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.Statistic, "GameStatistic::UnlockLevel Error with Unlock level: " + levelName);
            }
            // With no match, returns a new blank Level that is not in Levels, and no save happens.
            return new Level();
        }

        public void UnlockNextLevel()
        {
            if (CurrentLevel == null)
            {
                MonoLog.LogError(MonoLog.Channel.Statistic, "Current level is null");
                return;
            }
            MonoLog.LogError(MonoLog.Channel.Core, "LevelStatistic::UnlockNextLevel Need to Fix ASAP!!!!");
            // Unlocks the level numbered one above the current one when it exists, then saves
            // either way.
            if (Levels.ContainsKey(CurrentLevel.LevelNumber + 1))
            {
                Levels[CurrentLevel.LevelNumber + 1].IsUnlocked = true;
            }
            Save();
        }

        #endregion
    }
}
