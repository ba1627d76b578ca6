/*
 * Loads the bike list from a JSON text asset in Resources and indexes it by each entry's bikeName
 * so bikes can be looked up per character. Lookups expect keys of the form character name,
 * underscore, bike name, built from the two enum values. Initialize must run before any lookup;
 * until then the name map is empty, so lookups return null, an empty list or a price of 0.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;
using Draretec.Domain;

namespace BloomixQuest.Configuration
{
    public class BikesConfiguration
    {
        /// <summary>
        /// Replaced by the deserialized asset; keeps this default when the asset is missing.
        /// </summary>
        private Bikes bikes = new Bikes();

        /// <summary>
        /// bikeName → index in bikes.bikesData; for a duplicated name only the first entry's index
        /// is kept, so later copies can't be reached by name.
        /// </summary>
        private Dictionary<string, int> bikesByName = new Dictionary<string, int>();

        public BikesConfiguration()
        {

        }

        public void Initialize()
        {
            // Loads the json config file
            TextAsset configScriptFile = (TextAsset)Resources.Load("Configs/Shop/Bikes/Bikes", typeof(TextAsset));
            if (configScriptFile != null)
            {
                bikes = JsonConvert.DeserializeObject<Bikes>(configScriptFile.text);
            }

            // Skips indexing when the JSON yields null or has no bikesData list.
            if (bikes != null && bikes.bikesData != null)
            {
                // Fill the dictionary for quick access by bike name
                for (int indc = 0; indc < bikes.bikesData.Count; indc++)
                {
                    string bikeName = bikes.bikesData[indc].bikeName;
                    if (bikesByName.ContainsKey(bikeName) == false)
                    {
                        bikesByName.Add(bikeName, indc);
                    }
                }
            }
        }

        /// <summary>
        /// Key is character + "_" + bike, e.g. character Sky and bike Racer give "Sky_Racer"; the
        /// dictionary compares case-sensitively, so the JSON bikeName must match that text exactly.
        /// </summary>
        public BikeConfig GetBikeConfiguration(BikeType bikeName, CharacterType characterName)
        {
            string bikeNameStr = characterName.ToString() + "_" + bikeName.ToString();
            if (bikesByName.ContainsKey(bikeNameStr))
            {
                int ind = bikesByName[bikeNameStr];
                BikeConfig bikeConfiguration = bikes.bikesData[ind];

                return bikeConfiguration;
            }

            return null;
        }

        public List<BikeConfig> GetAllBikesForCharacter(CharacterType characterName)
        {
            List<BikeConfig> allBikes = new List<BikeConfig>();

            foreach(KeyValuePair<string, int> kvp in bikesByName)
            {
                // Matches any key containing the character name anywhere, e.g. Sky matches
                // Sky_Racer and also SkyBlue_Racer; results follow the dictionary's enumeration
                // order.
                if(kvp.Key.Contains(characterName.ToString()))
                {
                    int ind = kvp.Value;
                    BikeConfig bikeConfiguration = bikes.bikesData[ind];
                    allBikes.Add(bikeConfiguration);
                }
            }

            return allBikes;
        }

        /// <summary>
        /// Returns 0 both for a missing bike and for one priced at zero.
        /// </summary>
        public float GetBikePrice(BikeType bikeName, CharacterType characterName)
        {
            BikeConfig bikeProps = GetBikeConfiguration(bikeName, characterName);
            return bikeProps == null ? 0 : bikeProps.properties.price;
        }

        /// <summary>
        /// Returns the loaded list itself, so changes made by callers are seen by later lookups.
        /// </summary>
        public List<BikeConfig> GetBikesData()
        {
            return bikes.bikesData;
        }
    }
}
