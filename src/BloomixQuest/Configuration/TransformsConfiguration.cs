/*
 * Describes transformations (price, product id, promo code and five PlayerRig parts including
 * Wings) and loads them from a JSON text asset in Resources, indexed by transformName. It follows
 * the same pattern as the suit loader: entries are keyed as character name, underscore, transform
 * name, and lookups combine a TransformType with a CharacterType to build that key. Initialize
 * must run before any lookup; until then the name map is empty and lookups return null, an empty
 * list or a price of 0. Unlike suits, there is no bike compatibility flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;

using Draretec.Domain;

namespace BloomixQuest.Configuration
{
    public class TransformProperties : BasePriceConfig
    {
        public string promoCode = string.Empty;
        public string InventoryIconName = string.Empty;

        public PlayerRig Hair = new PlayerRig();
        public PlayerRig Head = new PlayerRig();
        public PlayerRig Body = new PlayerRig();
        public PlayerRig Legs = new PlayerRig();
        /// <summary>
        /// The one rig part that SuitProperties lacks.
        /// </summary>
        public PlayerRig Wings = new PlayerRig();
    }

    public class TransformConfig : BaseConfig
    {
        public string transformName = string.Empty;
        public string uiIcon = string.Empty;

        public TransformProperties properties = new TransformProperties();
    }

    public class Transforms
    {
        public List<TransformConfig> transformsData = new List<TransformConfig>();
    }

    public class TransformsConfiguration
    {
        /// <summary>
        /// Replaced by the deserialized asset; keeps this empty default if the asset is missing.
        /// </summary>
        private Transforms transforms = new Transforms();

        /// <summary>
        /// transformName → index in transforms.transformsData.
        /// </summary>
        private Dictionary<string, int> transformsByName = new Dictionary<string, int>();

        public TransformsConfiguration()
        {

        }

        public void Initialize()
        {
            // Loads the json config file
            TextAsset configScriptFile = (TextAsset)Resources.Load("Configs/Shop/Transforms/Transforms", typeof(TextAsset));
            if (configScriptFile != null)
            {
                transforms = JsonConvert.DeserializeObject<Transforms>(configScriptFile.text);
            }

            // Skips indexing when the JSON yields null or has no transformsData list.
            if (transforms != null && transforms.transformsData != null)
            {
                // Fill the dictionary for quick access by transform name
                for (int indc = 0; indc < transforms.transformsData.Count; indc++)
                {
                    string transformName = transforms.transformsData[indc].transformName;
                    // A duplicated transformName keeps its first index; later entries stay in the
                    // list but can't be fetched by name.
                    if (transformsByName.ContainsKey(transformName) == false)
                    {
                        transformsByName.Add(transformName, indc);
                    }
                }
            }
        }

        /// <summary>
        /// Key is character + "_" + transform, e.g. character Sky and transform Flame give
        /// "Sky_Flame"; the dictionary compares case-sensitively, so the JSON transformName must
        /// match that text exactly.
        /// </summary>
        public TransformConfig GetTransformConfiguration(TransformType transformName, CharacterType characterName)
        {
            string transformNameStr = characterName.ToString() + "_" + transformName.ToString();
            if (transformsByName.ContainsKey(transformNameStr))
            {
                int ind = transformsByName[transformNameStr];
                TransformConfig transform = transforms.transformsData[ind];

                return transform;
            }

            return null;
        }

        public List<TransformConfig> GetAllTransformationsForCharacter(CharacterType characterName)
        {
            List<TransformConfig> allTransforms = new List<TransformConfig>();

            foreach (KeyValuePair<string, int> kvp in transformsByName)
            {
                // Matches any key containing the character name anywhere, e.g. Sky matches
                // Sky_Flame and also SkyBlue_Flame; results come in the dictionary's enumeration
                // order.
                if (kvp.Key.Contains(characterName.ToString()))
                {
                    int ind = kvp.Value;
                    TransformConfig transform = transforms.transformsData[ind];
                    allTransforms.Add(transform);
                }
            }

            return allTransforms;
        }

        /// <summary>
        /// Returns 0 both for a missing transform and for one priced at zero.
        /// </summary>
        public float GetTransformPrice(TransformType transformName, CharacterType characterName)
        {
            TransformConfig transformProps = GetTransformConfiguration(transformName, characterName);
            return transformProps == null ? 0 : transformProps.properties.price;
        }

        /// <summary>
        /// Returns the loaded list itself rather than a copy, so changes made by callers are seen
        /// by later lookups.
        /// </summary>
        public List<TransformConfig> GetTransformsData()
        {
            return transforms.transformsData;
        }
    }
}
