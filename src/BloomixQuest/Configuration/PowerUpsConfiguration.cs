/*
 * Describes power-ups, each with a list of per-level entries (price, duration, description,
 * free-form parameters), and loads them from a JSON text asset in Resources, indexed by
 * powerUpName. Lookups take a PowerUpType and use its ToString text as the key, and the level
 * number is used directly as an index into the levels list, so level 0 is the first entry. The
 * transformation-flight crystal price is read from the "CrystalPrice" entry of a level's
 * parameters. Initialize must run first; before it, name lookups find nothing.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Newtonsoft.Json;

namespace BloomixQuest.Configuration
{
    public class PowerUpLevels : BasePriceConfig
    {
        public float durationTime = 0;
        public string levelDescription = string.Empty;
        /// <summary>
        /// Values come from JSON untyped: Newtonsoft gives long, double or string for plain values
        /// and JToken for nested ones, so readers convert through ToString.
        /// </summary>
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

    }

    public class PowerUpConfig : BaseConfig
    {
        public string powerUpName = string.Empty;
        public string uiIcon = string.Empty;

        public List<PowerUpLevels> levels = new List<PowerUpLevels>();
    }

    public class PowerUps
    {
        public List<PowerUpConfig> powerUpsData = new List<PowerUpConfig>();
    }

    public class PowerUpsConfiguration
    {
        /// <summary>
        /// Key read from a level's parameters by GetTransformationFlightCrystalPrice.
        /// </summary>
        public const string TransformationFlightCrystalPrice = "CrystalPrice";

        /// <summary>
        /// Replaced by the deserialized asset; stays as this empty default if the asset is missing.
        /// </summary>
        private PowerUps powerUps = new PowerUps();

        // A quick map from power-up name to power-up configuration
        private Dictionary<string, int> powerUpsByName = new Dictionary<string, int>();

        public PowerUpsConfiguration()
        {

        }

        public void Initialize()
        {
            // Loads the json config file
            TextAsset configScriptFile = (TextAsset)Resources.Load("Configs/Shop/PowerUps/PowerUps", typeof(TextAsset));
            if (configScriptFile != null)
            {
                powerUps = JsonConvert.DeserializeObject<PowerUps>(configScriptFile.text);
            }

            // Skips indexing when the JSON yields null or has no powerUpsData list.
            if (powerUps != null && powerUps.powerUpsData != null)
            {
                // Fill the dictionary for quick access by power-up name
                for (int indp = 0; indp < powerUps.powerUpsData.Count; indp++)
                {
                    string powerUpName = powerUps.powerUpsData[indp].powerUpName;
                    // A duplicated powerUpName keeps its first index; later entries can't be
                    // reached by name.
                    if (powerUpsByName.ContainsKey(powerUpName) == false)
                    {
                        powerUpsByName.Add(powerUpName, indp);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no entry matches the enum's name.
        /// </summary>
        public PowerUpConfig GetPowerUpConfiguration(PowerUpType powerUpName)
        {
            string powerUpNameStr = powerUpName.ToString();
            if (powerUpsByName.ContainsKey(powerUpNameStr))
            {
                int ind = powerUpsByName[powerUpNameStr];
                PowerUpConfig powerUpData = powerUps.powerUpsData[ind];

                return powerUpData;
            }

            return null;
        }

        /// <summary>
        /// Returns null for an unknown name; for a known one powerUpLevel must be a valid index
        /// into its levels list.
        /// </summary>
        public PowerUpLevels GetPowerUpParams(PowerUpType powerUpName, int powerUpLevel)
        {
            string powerUpNameStr = powerUpName.ToString();
            if (powerUpsByName.ContainsKey(powerUpNameStr))
            {
                int ind = powerUpsByName[powerUpNameStr];
                PowerUpConfig powerUpConfig = powerUps.powerUpsData[ind];
                PowerUpLevels params_ = powerUpConfig.levels[powerUpLevel];

                return params_;
            }

            return null;
        }

        /// <summary>
        /// Indexes the map without a name check, so it needs a TransformFlight entry in the JSON
        /// and a CrystalPrice parameter on the chosen level.
        /// </summary>
        public int GetTransformationFlightCrystalPrice(int level)
        {
            PowerUpLevels params_ = null;

            string powerUpNameStr = PowerUpType.TransformFlight.ToString();
            int ind = powerUpsByName[powerUpNameStr];
            PowerUpConfig powerUpConfig = powerUps.powerUpsData[ind];
            params_ = powerUpConfig.levels[level];

            // A value of 25 or "25" both become the text "25" and parse to 25.
            return int.Parse(params_.parameters[TransformationFlightCrystalPrice].ToString());
        }

        /// <summary>
        /// Returns 0 for an unknown power-up; for a known one powerUpLevel indexes levels directly,
        /// as in GetPowerUpParams.
        /// </summary>
        public float GetPowerUpUpgradePrice(PowerUpType powerUpName, int powerUpLevel)
        {
            PowerUpConfig props = GetPowerUpConfiguration(powerUpName);
            return props == null ? 0 : props.levels[powerUpLevel].price;
        }

        /// <summary>
        /// Returns the loaded list itself rather than a copy.
        /// </summary>
        public List<PowerUpConfig> GetPowerUpsData()
        {
            return powerUps.powerUpsData;
        }
    }
}
