/*
 * Describes suits (price, product id, promo code, four PlayerRig parts, bike compatibility flag)
 * and loads them from a JSON text asset in Resources, indexed by suitName. Entries are looked up
 * per character with keys of the form character name, underscore, suit name, so one SuitType can
 * carry different data for each character. Initialize must run first; before it, lookups return
 * null, an empty list or a price of 0.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;

using Draretec.Domain;

namespace BloomixQuest.Configuration
{
    public class SuitProperties : BasePriceConfig
    {
        public string promoCode = string.Empty;
        public string InventoryIconName = string.Empty;

        public PlayerRig Hair = new PlayerRig();
        public PlayerRig Head = new PlayerRig();
        public PlayerRig Body = new PlayerRig();
        public PlayerRig Legs = new PlayerRig();

        /// <summary>
        /// Defaults to true when the JSON entry leaves it out.
        /// </summary>
        public bool CompatibleWithBike = true;
    }
    
    public class SuitConfig : BaseConfig
    {
        public string suitName = string.Empty;
        public string uiIcon = string.Empty;

        public SuitProperties properties = new SuitProperties();
    }

    public class Suits
    {
        public List<SuitConfig> suitsData = new List<SuitConfig>();
    }

    public class SuitsConfiguration
    {
        /// <summary>
        /// Replaced by the deserialized asset; stays as this empty default if the asset is missing.
        /// </summary>
        private Suits suits = new Suits();

        /// <summary>
        /// suitName → index in suits.suitsData; a duplicated name keeps its first index, so later
        /// copies can't be reached by name.
        /// </summary>
        private Dictionary<string, int> suitsByName = new Dictionary<string, int>();

        public SuitsConfiguration()
        {

        }

        public void Initialize()
        {
            // Loads the json config file
            TextAsset configScriptFile = (TextAsset)Resources.Load("Configs/Shop/Suits/Suits", typeof(TextAsset));
            if (configScriptFile != null)
            {
                suits = JsonConvert.DeserializeObject<Suits>(configScriptFile.text);
            }

            // Skips indexing when the JSON yields null or has no suitsData list.
            if (suits != null && suits.suitsData != null)
            {
                // Fill the dictionary for quick access by suit name
                for (int indc = 0; indc < suits.suitsData.Count; indc++)
                {
                    string suitName = suits.suitsData[indc].suitName;
                    if (suitsByName.ContainsKey(suitName) == false)
                    {
                        suitsByName.Add(suitName, indc);
                    }
                }
            }
        }

        /// <summary>
        /// Key is character + "_" + suit, e.g. character Sky and suit Storm give "Sky_Storm"; the
        /// match is case-sensitive, so the JSON suitName must use exactly that text.
        /// </summary>
        public SuitConfig GetSuitConfiguration(SuitType suitName, CharacterType characterName)
        {
            string suitNameStr = characterName.ToString() + "_" + suitName.ToString();
            if (suitsByName.ContainsKey(suitNameStr))
            {
                int ind = suitsByName[suitNameStr];
                SuitConfig suit = suits.suitsData[ind];

                return suit;
            }

            return null;
        }

        public List<SuitConfig> GetAllSuitsForCharacter(CharacterType characterName)
        {
            List<SuitConfig> allSuits = new List<SuitConfig>();

            // Matches any key containing the character name anywhere, e.g. Sky matches Sky_Storm
            // and also SkyBlue_Storm; order follows the dictionary's enumeration.
            foreach(KeyValuePair<string, int> kvp in suitsByName)
            {
                if(kvp.Key.Contains(characterName.ToString()))
                {
                    int ind = kvp.Value;
                    SuitConfig suit = suits.suitsData[ind];
                    allSuits.Add(suit);
                }
            }

            return allSuits;
        }

        /// <summary>
        /// Returns 0 both for a missing suit and for one priced at zero.
        /// </summary>
        public float GetSuitPrice(SuitType suitName, CharacterType characterName)
        {
            SuitConfig suitProps = GetSuitConfiguration(suitName, characterName);
            return suitProps == null ? 0 : suitProps.properties.price;
        }

        /// <summary>
        /// Returns the loaded list itself, so changes made by callers are seen by later lookups.
        /// </summary>
        public List<SuitConfig> GetSuitsData()
        {
            return suits.suitsData;
        }
    }
}
