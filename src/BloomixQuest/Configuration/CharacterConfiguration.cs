/*
 * Describes character shop entries (price, product id, effect list, icon) and loads them from a
 * JSON text asset in Resources, indexed by characterName. Initialize fills the name map; before it
 * runs, lookups return null and prices 0. Unlike the bike, suit and transform loaders, the key is
 * the bare CharacterType name with no prefix, so each character has one entry.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Draretec.Domain;

namespace BloomixQuest.Configuration
{
    public class CharacterProperties : BasePriceConfig
    {
        /// <summary>
        /// Starts empty, so an entry without an Effects field still has a list to iterate.
        /// </summary>
        public List<Effect> Effects = new List<Effect>();
    }

    public class CharacterConfig : BaseConfig
    {
        public string characterName = string.Empty;
        public string uiIcon = string.Empty;

        public CharacterProperties properties = new CharacterProperties();
    }

    public class Characters
    {
        public List<CharacterConfig> charactersData = new List<CharacterConfig>();
    }

    public class CharacterConfiguration
    {
        /// <summary>
        /// Replaced by the deserialized asset; stays as this empty default if the asset is missing.
        /// </summary>
        private Characters characters = new Characters();

        // A quick map from character name to character configuration
        private Dictionary<string, int> charactersByName = new Dictionary<string, int>();

        public CharacterConfiguration()
        {

        }

        public void Initialize()
        {
            // Loads the json config file
            TextAsset configScriptFile = (TextAsset)Resources.Load("Configs/Shop/Characters/Characters", typeof(TextAsset));
            if (configScriptFile != null)
            {
                characters = JsonConvert.DeserializeObject<Characters>(configScriptFile.text);
            }

            // Skips indexing when the JSON yields null or has no charactersData list.
            if (characters != null && characters.charactersData != null)
            {
                // Fill the dictionary for quick access by character name
                for (int indc = 0; indc < characters.charactersData.Count; indc++)
                {
                    string characterName = characters.charactersData[indc].characterName;
                    // A duplicated name keeps its first index; later entries stay in
                    // charactersData but can't be fetched by name.
                    if (charactersByName.ContainsKey(characterName) == false)
                    {
                        charactersByName.Add(characterName, indc);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the enum's ToString text as the key, so the JSON characterName must equal the
        /// member name exactly, including case.
        /// </summary>
        public CharacterConfig GetCharacterConfiguration(CharacterType characterName)
        {
            string characterNameStr = characterName.ToString();
            if (charactersByName.ContainsKey(characterNameStr))
            {
                int ind = charactersByName[characterNameStr];
                CharacterConfig character = characters.charactersData[ind];

                return character;
            }

            return null;
        }

        /// <summary>
        /// Returns 0 for a character with no entry.
        /// </summary>
        public float GetCharacterPrice(CharacterType characterName)
        {
            CharacterConfig characterProps = GetCharacterConfiguration(characterName);
            return characterProps == null ? 0 : characterProps.properties.price;
        }

        /// <summary>
        /// Returns the loaded list itself rather than a copy.
        /// </summary>
        public List<CharacterConfig> GetCharactersData()
        {
            return characters.charactersData;
        }
    }
}
