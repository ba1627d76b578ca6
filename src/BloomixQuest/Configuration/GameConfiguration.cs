/*
 * Singleton that owns one loader for each kind of configuration and builds them all in Load, which
 * OnCreate calls. Load creates and initializes the levels, suits, characters, transforms, bikes
 * and power-ups loaders in turn, then sets a flag so later calls return at once. The accessor
 * properties return null until Load has finished. ParseEnum is a static helper that turns strings
 * into enum values ignoring case.
 */
using UnityEngine;
using CytaVan.Core;
using System;

namespace BloomixQuest.Configuration
{
    [AppSingleton]
    public class GameConfiguration : MonoSingleton<GameConfiguration>
    {
        private LevelsConfiguration _levelsConfiguration = null;
        private SuitsConfiguration _suitsConfigManager = null;
        private CharacterConfiguration _charactersConfigManager = null;
        private TransformsConfiguration _transformsConfigManager = null;
        private BikesConfiguration _bikesConfigManager = null;
        private PowerUpsConfiguration _powerUpsConfigManager = null;

        /// <summary>
        /// Set only after all six loaders finish; if one throws, the flag stays false and a later
        /// Load builds every loader again from scratch.
        /// </summary>
        private bool _isLoaded = false;

        public LevelsConfiguration LevelsConfigurationManager
        {
            get { return _levelsConfiguration; }
        }

        public SuitsConfiguration SuitsConfigManager
        {
            get { return _suitsConfigManager; }
        }

        public CharacterConfiguration CharactersConfigManager
        {
            get { return _charactersConfigManager; }
        }

        public TransformsConfiguration TransformsConfigManager
        {
            get { return _transformsConfigManager; }
        }

        public BikesConfiguration BikesConfigManager
        {
            get { return _bikesConfigManager; }
        }

        public PowerUpsConfiguration PowerUpsConfigManager
        {
            get { return _powerUpsConfigManager; }
        }

        protected override void OnCreate()
        {
            Load();
        }

        public void Load()
        {
            if (_isLoaded)
                return;

            _levelsConfiguration = new LevelsConfiguration();
            _levelsConfiguration.Initialize();

            _suitsConfigManager = new SuitsConfiguration();
            _suitsConfigManager.Initialize();

            _charactersConfigManager = new CharacterConfiguration();
            _charactersConfigManager.Initialize();

            _transformsConfigManager = new TransformsConfiguration();
            _transformsConfigManager.Initialize();

            _bikesConfigManager = new BikesConfiguration();
            _bikesConfigManager.Initialize();

            _powerUpsConfigManager = new PowerUpsConfiguration();
            _powerUpsConfigManager.Initialize();

            _isLoaded = true;
        }

        /// <summary>
        /// Case-insensitive, so "racer" and "RACER" both give member Racer; a name matching no
        /// member throws ArgumentException, and a numeric string such as "3" is cast even if no
        /// member has that value.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)System.Enum.Parse(typeof(T), value, true);
        }
    }
}
