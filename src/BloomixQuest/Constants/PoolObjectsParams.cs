/*
 * Names of the four pools, for objects, effects, sounds and background sounds, kept as string
 * constants.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public class PoolObjectsParams
    {
        public const string poolObjectName = "ObjectsPool";
        public const string poolEffectsName = "EffectsPool";
        public const string poolSoundsName = "SoundsPool";
        public const string poolBackgroundSoundsName = "BackgroundSoundsPool";
    }
}
