/*
 * Holds the game's persistent state and writes it to config files under
 * Application.persistentDataPath. The constructor builds default settings, wallet, shop and
 * mission objects plus a fixed level table, and registers itself as observer on all but the shop.
 * OnObjectChanged then writes just the file matching the kind of object that changed. Load must
 * follow construction: it swaps in saved settings, mission and wallet objects, merges saved levels
 * into the table, runs the PreviousVersionStatisticsController conversions and sets
 * LevelItem.Current. Because Load replaces instances, references taken from the getters before
 * Load point at the old objects.
 */
namespace BloomixQuest.Domain.App
{
	using System.Collections.Generic;
	using System;
	using UnityEngine;
	using System.IO;
	using Newtonsoft.Json;
	using CytaVan.Domain;
	using CytaVan.Domain.Observer;
	using BloomixQuest.Domain.App.Settings;
	using BloomixQuest.Domain.Game.UI;
	using BloomixQuest.Domain.Shops;
	using BloomixQuest.Scene.Game;
	using CytaVan.Utils;

	public class AppModel : DomainObject, IObserver
    {
        /// <summary>
        /// Used as the Order of the final table entry, so it equals the highest level order in the
        /// table.
        /// </summary>
        public const int MAX_AVAILABLE_LEVELS = 33;
        private Version _version;
        private GameSetting _gameSetting;
        private Wallet _wallet;
        private ShopModel _shopModel;
        /// <summary>
        /// Built by Initialize and possibly replaced by Load's merged list; the Levels getter hands
        /// out this live list, so callers can change it in place.
        /// </summary>
        private List<LevelItem> _levels;
        private MissionSetting _missionSetting;

        /// <summary>
        /// The shop is the only owned object left unobserved, so its changes never reach
        /// OnObjectChanged from this class.
        /// </summary>
        public AppModel()
        {
            this._version = Version.V1;
            this._gameSetting = new GameSetting();
            this._gameSetting.AddObserver(this);

            this._wallet = new Wallet();
            this._wallet.AddObserver(this);

            this._shopModel = new ShopModel();
            this._missionSetting = new MissionSetting();
            this._missionSetting.AddObserver(this);
            this._levels = new List<LevelItem>();

            this.Initialize();
        }

        public Version Version
        {
            get { return _version; }
        }

        public GameSetting GameSetting
        {
            get { return _gameSetting; }
        }

        public Wallet Wallet
        {
            get { return this._wallet; }
        }

        public ShopModel ShopModel
        {
            get { return this._shopModel; }
        }

        public List<LevelItem> Levels
        {
            get { return this._levels; }
        }

        public MissionSetting MissionSetting
        {
            get { return this._missionSetting; }
        }

        private void Initialize()
        {
            // Current is static and shared, so constructing any AppModel resets it to 0; Load
            // later moves it.
            LevelItem.Current = 0;

            // The endless entry also has Order 0 and, by default, chapter 0; it is told apart from
            // ch_01_lvl_00 by its scene type, and Load skips it when choosing the current level.
            this._levels.Add(new LevelItem(0, typeof(EndlessLevel01), LevelType.Endless, LevelStatus.Unlocked, "-1"));

            // Story levels: Order runs 0 to 33 with the name holding the same number as text, and
            // the last argument is the chapter, 1 to 4. Among story levels only orders 0 and 1
            // start unlocked. Load matches saved entries by the scene type's short name, so
            // renaming a scene class detaches its saved progress.
            this._levels.Add(new LevelItem(0, typeof(ch_01_lvl_00), LevelType.Collect, LevelStatus.Unlocked, "0", 1));
            this._levels.Add(new LevelItem(1, typeof(ch_01_lvl_01), LevelType.Collect, LevelStatus.Unlocked, "1", 1));
            this._levels.Add(new LevelItem(2, typeof(ch_01_lvl_02), LevelType.Collect, LevelStatus.Locked, "2", 1));
            this._levels.Add(new LevelItem(3, typeof(ch_01_lvl_03), LevelType.Collect, LevelStatus.Locked, "3", 1));
            this._levels.Add(new LevelItem(4, typeof(ch_01_lvl_04), LevelType.Pursuit, LevelStatus.Locked, "4", 1));
            this._levels.Add(new LevelItem(5, typeof(ch_01_lvl_05), LevelType.Collect, LevelStatus.Locked, "5", 1));
            this._levels.Add(new LevelItem(6, typeof(ch_01_lvl_06), LevelType.Collect, LevelStatus.Locked, "6", 1));
            this._levels.Add(new LevelItem(7, typeof(ch_01_lvl_07), LevelType.Pursuit, LevelStatus.Locked, "7", 1));
            this._levels.Add(new LevelItem(8, typeof(ch_01_lvl_08), LevelType.Collect, LevelStatus.Locked, "8", 1));
            this._levels.Add(new LevelItem(9, typeof(ch_01_lvl_09), LevelType.BossBattle, LevelStatus.Locked, "9", 1));

            this._levels.Add(new LevelItem(10, typeof(ch_02_lvl_01), LevelType.Collect, LevelStatus.Locked, "10", 2));
            this._levels.Add(new LevelItem(11, typeof(ch_02_lvl_02), LevelType.Pursuit, LevelStatus.Locked, "11", 2));
            this._levels.Add(new LevelItem(12, typeof(ch_02_lvl_03), LevelType.Collect, LevelStatus.Locked, "12", 2));
            this._levels.Add(new LevelItem(13, typeof(ch_02_lvl_04), LevelType.Collect, LevelStatus.Locked, "13", 2));
            this._levels.Add(new LevelItem(14, typeof(ch_02_lvl_05), LevelType.Pursuit, LevelStatus.Locked, "14", 2));
            this._levels.Add(new LevelItem(15, typeof(ch_02_lvl_06), LevelType.Collect, LevelStatus.Locked, "15", 2));
            this._levels.Add(new LevelItem(16, typeof(ch_02_lvl_07), LevelType.BossBattle, LevelStatus.Locked, "16", 2));
            this._levels.Add(new LevelItem(17, typeof(ch_02_lvl_08), LevelType.Collect, LevelStatus.Locked, "17", 2));
            this._levels.Add(new LevelItem(18, typeof(ch_02_lvl_09), LevelType.BossBattle, LevelStatus.Locked, "18", 2));

            this._levels.Add(new LevelItem(19, typeof(ch_03_lvl_01), LevelType.Collect, LevelStatus.Locked, "19", 3));
            this._levels.Add(new LevelItem(20, typeof(ch_03_lvl_02), LevelType.Collect, LevelStatus.Locked, "20", 3));
            this._levels.Add(new LevelItem(21, typeof(ch_03_lvl_03), LevelType.Pursuit, LevelStatus.Locked, "21", 3));
            this._levels.Add(new LevelItem(22, typeof(ch_03_lvl_04), LevelType.Collect, LevelStatus.Locked, "22", 3));
            this._levels.Add(new LevelItem(23, typeof(ch_03_lvl_05), LevelType.Collect, LevelStatus.Locked, "23", 3));
            this._levels.Add(new LevelItem(24, typeof(ch_03_lvl_06), LevelType.BossBattle, LevelStatus.Locked, "24", 3));

            this._levels.Add(new LevelItem(25, typeof(ch_04_lvl_01), LevelType.Collect, LevelStatus.Locked, "25", 4));
            this._levels.Add(new LevelItem(26, typeof(ch_04_lvl_02), LevelType.Collect, LevelStatus.Locked, "26", 4));
            this._levels.Add(new LevelItem(27, typeof(ch_04_lvl_03), LevelType.Pursuit, LevelStatus.Locked, "27", 4));
            this._levels.Add(new LevelItem(28, typeof(ch_04_lvl_04), LevelType.Collect, LevelStatus.Locked, "28", 4));
            this._levels.Add(new LevelItem(29, typeof(ch_04_lvl_05), LevelType.Collect, LevelStatus.Locked, "29", 4));
            this._levels.Add(new LevelItem(30, typeof(ch_04_lvl_06), LevelType.Pursuit, LevelStatus.Locked, "30", 4));
            this._levels.Add(new LevelItem(31, typeof(ch_04_lvl_07), LevelType.Collect, LevelStatus.Locked, "31", 4));
            this._levels.Add(new LevelItem(32, typeof(ch_04_lvl_08), LevelType.Collect, LevelStatus.Locked, "32", 4));
            this._levels.Add(new LevelItem(MAX_AVAILABLE_LEVELS, typeof(ch_04_lvl_09), LevelType.BossBattle, LevelStatus.Locked, "33", 4));

            // Every level is observed, so a Status change or a NotifyAll write triggers
            // SaveLevels, which rewrites the whole list.
            for (int i = 0; i < this._levels.Count; i++)
            {
                this._levels[i].AddObserver(this);
            }
        }

        /// <summary>
        /// List.Find returns the first level whose scene type equals the argument, or null when
        /// none does.
        /// </summary>
        public LevelItem GetLevelItem(Type levelType)
        {
            return this._levels.Find(level => level.Scene.Equals(levelType));
        }

        /// <summary>
        /// Compares Type.Name, the short class name without namespace; for example "ch_02_lvl_03"
        /// returns the entry with Order 12. Returns null when nothing matches.
        /// </summary>
        public LevelItem GetLevelItemByLevelName(string levelName)
        {
            for (int i = 0; i < this._levels.Count; i++)
            {
                if (this._levels[i].Scene.Name == levelName)
                {
                    return this._levels[i];
                }
            }

            return null;
        }

        /// <summary>
        /// The checks are independent ifs, not else-ifs, so each match triggers its own save.
        /// Character, suit, bike and transform changes rewrite Mission.cfg because MissionSetting
        /// holds the selected items and is serialized together with them. Game settings are saved
        /// only here, never by Save.
        /// </summary>
        public void OnObjectChanged(object observable)
        {
            if (observable is Wallet)
            {
                this.SaveWallet();
            }

            if (observable is LevelItem)
            {
                this.SaveLevels();
            }

            if (observable is BloomixQuest.Domain.App.Settings.GameSetting)
            {
                this.SaveGameSettings();
            }

            if (observable is BloomixQuest.Domain.App.Settings.MissionSetting ||
                observable is TransformItem ||
                observable is SuitItem ||
                observable is CharacterItem ||
                observable is BikeItem)
            {
                this.SaveMissionSettings();
            }
        }

        /// <summary>
        /// Writes Levels.cfg, Wallet.cfg and Mission.cfg; game settings and the shop are not part
        /// of this call.
        /// </summary>
        public void Save()
        {
            this.SaveLevels();
            this.SaveWallet();
            this.SaveMissionSettings();
        }

        public void SaveLevels()
        {
            // The whole list is rewritten each time; Newtonsoft writes each Scene Type as its
            // assembly-qualified name, which Load resolves back to a Type.
            string objectAsString = JsonConvert.SerializeObject(this._levels);
            IOSystem.SaveStrings(Application.persistentDataPath, "Levels.cfg", objectAsString, false, true);
        }

        public void SaveGameSettings()
        {
            GameSetting.Serialize(this.GameSetting);
        }

        public void SaveWallet()
        {
            Wallet.Serialize(this._wallet);
        }

        public void SaveMissionSettings()
        {
            MissionSetting.Serialize(this._missionSetting);
        }

        /// <summary>
        /// The saved objects are loaded first and the conversion steps then adjust them. Observer
        /// wiring for levels comes after the conversions, so it covers whatever list they leave.
        /// </summary>
        public void Load()
        {
            this._shopModel.Deserialize();

            this._gameSetting = GameSetting.Deserialize();
            // RemoveObserver before AddObserver keeps a single registration per object even if the
            // instance is already subscribed.
            this._gameSetting.RemoveObserver(this);
            this._gameSetting.AddObserver(this);

            this._missionSetting = MissionSetting.Deserialize();
            this._missionSetting.RemoveObserver(this);
            this._missionSetting.AddObserver(this);

            this._wallet = Wallet.Deserialize();
            this._wallet.RemoveObserver(this);
            this._wallet.AddObserver(this);

            UnityEngine.Debug.Log("AppModel::Load 1");
            // Without a Levels.cfg the constructor's table stays in use unchanged.
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("Levels.cfg")))
            {
                string objectAsString = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("Levels.cfg"));
                List<LevelItem> loadedlevels = JsonConvert.DeserializeObject<List<LevelItem>>(objectAsString);

                // merges current level models with saved to keep forward compatibility 
                // (e.g. saving game on old version load on newer, missed levels will be resolved on load)
                foreach (LevelItem item in this._levels)
                {
                    // Find returns the first saved entry with the same short scene name. Saved
                    // entries that match no table entry are never visited and stay in the list as
                    // loaded.
                    LevelItem loadedItem = loadedlevels.Find(level => level.Scene.Name == item.Scene.Name);
                    if (loadedItem == null)
                    {
                        // level was not saved
                        loadedlevels.Add(item);
                    }
                    else
                    {
                        // The saved bests are kept. Type and Order always come from the code's
                        // level table, so the table can be reordered without losing the saved
                        // status.
                        loadedItem.Type = item.Type;
                        loadedItem.Order = item.Order;
                    }
                }

                // Table levels missing from the save were appended, so they sit after the saved
                // ones, and the list order need not follow Order.
                this._levels = loadedlevels;
            }

            UnityEngine.Debug.Log("AppModel::Load 2");

            // Each conversion takes the fields by ref, so it may replace the object itself rather
            // than edit it.
            PreviousVersionStatisticsController.AssignConvertedPlayer(ref this._missionSetting, ref this._shopModel);

            UnityEngine.Debug.Log("AppModel::Load 3");

            PreviousVersionStatisticsController.AssignConvertedPlayerSkills(ref this._shopModel);

            UnityEngine.Debug.Log("AppModel::Load 4");

            PreviousVersionStatisticsController.AssignConvertedStore(ref this._wallet);

            UnityEngine.Debug.Log("AppModel::Load 5");

            PreviousVersionStatisticsController.AssignConvertedLevels(ref this._levels);

            UnityEngine.Debug.Log("AppModel::Load 6");

            // observe loaded levels
            for (int i = 0; i < this._levels.Count; i++)
            {
                // Entries appended from the table are already observed from Initialize; removing
                // first stops them getting a second registration.
                this._levels[i].RemoveObserver(this);
                this._levels[i].AddObserver(this);
            }

            // Takes the first unlocked non-endless level in list order, not the furthest one. With
            // the default table that is ch_01_lvl_00, so Current becomes 0. If none is unlocked,
            // Current is left as it is.
            LevelItem item2 = this._levels.Find(level => level.Status == LevelStatus.Unlocked && level.Scene != typeof(EndlessLevel01));
            if (item2 != null)
            {
                UnityEngine.Debug.Log("AppModel::Load " + item2.Scene.Name);
                LevelItem.Current = item2.Order;
            }
        }
    }
}
