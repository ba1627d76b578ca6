/*
 * Defines per-level data (objectives, crystal prizes, crash punishments, asset bundle name) and
 * loads the level list from a JSON text asset in Resources, indexed by levelName. Each getter
 * checks that the list was loaded and the name is known, otherwise returning a fallback: "ouups!",
 * false, an empty string, null, or three zero prizes. Unlike the shop loaders, gameLevels starts
 * null and Initialize rebuilds the name map on each call.
 */
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;

namespace BloomixQuest.Configuration
{
    public class LevelProperties : BasePriceConfig
    {
        public string levelName = string.Empty;
        public string levelDesc = string.Empty;
        public int crystalNeeded = 0;
        public int timeNeeded = 0;
        public int questObjectsNeeded = 0;
        public bool loadFromAsset = false;

        /// <summary>
        /// Keyed by objective number; GetObjectiveDescription reads it by key.
        /// </summary>
        public Dictionary<int,string> levelObjectives = new Dictionary<int,string>();
        public List<int> crashPunishments = new List<int>();

        /// <summary>
        /// Returned as is by GetCrystalPrize for a known level.
        /// </summary>
        public List<int> crystalsPrize = new List<int>();

        public string assetBundleName = string.Empty;
        public string iconName = string.Empty;

        public LevelProperties()
        {
            levelObjectives = new Dictionary<int, string>();
        }

        /// <summary>
        /// Only sets the name; field initializers still give this instance empty lists and an empty
        /// objectives dictionary.
        /// </summary>
        public LevelProperties(string name)
        {
            levelName = name;
        }
    }

    public class GameLevels
    {
        public List<LevelProperties> levelsProperties = new List<LevelProperties>();

        public GameLevels()
        {
            levelsProperties = new List<LevelProperties>();
        }
    }

    public class LevelsConfiguration
    {
        /// <summary>
        /// Null until Initialize finds and parses the asset; every getter checks it before
        /// indexing.
        /// </summary>
        private GameLevels gameLevels;

        // A quick map from level name to level configuration
        private Dictionary<string, int> levelsByName = new Dictionary<string, int>();

        public LevelsConfiguration()
        {

        }

        public void Initialize()
        {
            // Loads the json config file
            TextAsset configScriptFile = (TextAsset)Resources.Load("Configs/Levels/Levels", typeof(TextAsset));
            if (configScriptFile != null)
            {
                gameLevels = JsonConvert.DeserializeObject<GameLevels>(configScriptFile.text);
            }

            // Recreated on each call so a second Initialize drops names from an earlier load.
            levelsByName = new Dictionary<string, int>();

            if (gameLevels != null && gameLevels.levelsProperties != null)
            {
                // Fill the dictionary for quick access by level name
                for (int indc = 0; indc < gameLevels.levelsProperties.Count; indc++)
                {
                    string levelName = gameLevels.levelsProperties[indc].levelName;
                    // A duplicated levelName keeps its first index; later entries can't be reached
                    // by name.
                    if (levelsByName.ContainsKey(levelName) == false)
                    {
                        levelsByName.Add(levelName, indc);
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to "ouups!" when the levels are not loaded or the name is unknown.
        /// </summary>
        public string GetLevelDesc(string levelName)
        {
            string levelDesc = "ouups!";
            if (gameLevels != null && levelsByName.ContainsKey(levelName))
            {
                LevelProperties level = gameLevels.levelsProperties[levelsByName[levelName]];
                levelDesc = level.levelDesc;
            }

            return levelDesc;
        }

        /// <summary>
        /// Returns the level's loadFromAsset flag, or false for an unknown level.
        /// </summary>
        public bool GetLevelDestination(string levelName)
        {
            bool fromAsset = false;
            if (gameLevels != null && levelsByName.ContainsKey(levelName))
            {
                LevelProperties level = gameLevels.levelsProperties[levelsByName[levelName]];
                fromAsset = level.loadFromAsset;
            }

            return fromAsset;
        }

        /// <summary>
        /// Returns the level's assetBundleName, or an empty string for an unknown level.
        /// </summary>
        public string GetLevelAsset(string levelName)
        {
            string levelAsset = string.Empty;
            if (gameLevels != null && levelsByName.ContainsKey(levelName))
            {
                LevelProperties level = gameLevels.levelsProperties[levelsByName[levelName]];
                levelAsset = level.assetBundleName;
            }

            return levelAsset;
        }

        public string GetObjectiveDescription(string levelName, int objectiveNumber)
        {
            string desc = "ouups!";
            if (gameLevels != null && levelsByName.ContainsKey(levelName))
            {
                LevelProperties level = gameLevels.levelsProperties[levelsByName[levelName]];
                // With 3 objectives, Count - 1 is 2, so numbers 0 to 2 are read from the
                // dictionary and 3 or higher returns "ouups!"; the read is by key, so it relies on
                // the keys running from 0.
                if (level.levelObjectives.Count - 1 >= objectiveNumber)
                {
                    desc = level.levelObjectives[objectiveNumber];
                }
            }

            return desc;
        }

        /// <summary>
        /// Returns the stored entry itself, or null for an unknown level.
        /// </summary>
        public LevelProperties GetLevelProperties(string levelName)
        {
            if (gameLevels != null && levelsByName.ContainsKey(levelName))
            {
                return gameLevels.levelsProperties[levelsByName[levelName]];
            }

            return null;
        }

        /// <summary>
        /// For a known level returns its stored list, whatever its length; otherwise a fresh list
        /// of three zeros.
        /// </summary>
        public List<int> GetCrystalPrize(string levelName)
        {
            if(gameLevels != null && levelsByName.ContainsKey(levelName))
            {
                LevelProperties level = gameLevels.levelsProperties[levelsByName[levelName]];
                return level.crystalsPrize;
            }

            return new List<int>() { 0, 0, 0 };
        }
    }
}
