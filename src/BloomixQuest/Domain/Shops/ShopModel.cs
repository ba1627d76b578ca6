/*
 * Keeps five shop item lists (suits, transforms, bikes, characters, power-ups), spends wallet gold
 * on them and saves each list as JSON in the persistent data folder. Lists are filled from game
 * configuration by the Init methods or from saved files by the Load methods, and the model
 * observes every item it adds. When a notifying item property changes, OnObjectChanged notifies
 * this model's observers and rewrites that category's file, so purchases persist without an
 * explicit save. Purchases check the price, mark the item, then deduct gold; a failed check raises
 * OnNotEnoughGoldEvent.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;

using CytaVan.Core;
using CytaVan.Utils;

using BloomixQuest.App;
using BloomixQuest.Constants;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using CytaVan.Domain;
using CytaVan.Domain.Observer;
using System.IO;

namespace BloomixQuest.Domain.Shops
{
    public class ShopModel : DomainObject, IObserver
    {
        /// <summary>
        /// Raised by each affordability check that finds the wallet short, just before that check
        /// returns false.
        /// </summary>
        public event Action OnNotEnoughGoldEvent;
        /// <summary>
        /// Fixed gold cost of unlocking one level, used by OnBuyLevel and CanBuyLevel.
        /// </summary>
        private const int LevelPrice = 1000;

        private List<SuitItem> _suits;
        private List<TransformItem> _transforms;
        private List<BikeItem> _bikes;
        private List<CharacterItem> _characters;
        private List<PowerUpItem> _powerUps;


        /// <summary>
        /// Starts with five empty lists, so Reset finds nothing to unsubscribe here. Items arrive
        /// only after an Init, Load or Deserialize call.
        /// </summary>
        public ShopModel()
        {
            _suits = new List<SuitItem>();
            _transforms = new List<TransformItem>();
            _bikes = new List<BikeItem>();
            _characters = new List<CharacterItem>();
            _powerUps = new List<PowerUpItem>();

			Reset();
        }

        /// <summary>
        /// This setter and the other list setters replace the list without adding or removing
        /// observers. Items in an assigned list are saved on change only if this model already
        /// observes them.
        /// </summary>
        public List<SuitItem> Suits
        {
            get
            {
                return _suits;
            }
            set
            {
                _suits = value;
            }
        }

        public List<TransformItem> Transforms
        {
            get
            {
                return _transforms;
            }
            set
            {
                _transforms = value;
            }
        }

        public List<BikeItem> Bikes
        {
            get
            {
                return _bikes;
            }
            set
            {
                _bikes = value;
            }
        }

        public List<CharacterItem> Characters
        {
            get
            {
                return _characters;
            }

            set
            {
                _characters = value;
            }
        }

        public List<PowerUpItem> PowerUps
        {
            get
            {
                return _powerUps;
            }
            set
            {
                _powerUps = value;
            }
        }

        /// <summary>
        /// Unsubscribes from every item before clearing, so items still held elsewhere no longer
        /// trigger saves through this model. Saved files are left as they are.
        /// </summary>
        public void Reset()
        {
            foreach (SuitItem item in _suits)
                item.RemoveObserver(this);
            _suits.Clear();

            foreach (TransformItem item in _transforms)
                item.RemoveObserver(this);
            _transforms.Clear();

            foreach (BikeItem item in _bikes)
                item.RemoveObserver(this);
            _bikes.Clear();

            foreach (CharacterItem item in _characters)
                item.RemoveObserver(this);
            _characters.Clear();

            foreach (PowerUpItem item in _powerUps)
                item.RemoveObserver(this);
            _powerUps.Clear();
        }

        /// <summary>
        /// Builds one suit per config entry and appends it without clearing the list, so a repeat
        /// call without Reset adds a second set.
        /// </summary>
        public void InitSuits()
        {
            List<SuitConfig> suitsDatas = GameConfiguration.Instance.SuitsConfigManager.GetSuitsData();
            for (int i = 0; i < suitsDatas.Count; i++)
            {
                SuitItem item = null;
                SuitConfig data = suitsDatas[i];
                // Names split on '_' with the character first and the type second:
                // "Bloom_MainDress" gives CharacterType.Bloom and SuitType.MainDress. A name with
                // no underscore leaves itemNames[1] out of range and throws.
                string[] itemNames = data.suitName.Split('_');

                SuitType type = GameConfiguration.ParseEnum<SuitType>(itemNames[1]);
                CharacterType charType = GameConfiguration.ParseEnum<CharacterType>(itemNames[0]);
                bool isUnlocked = data.isUnLocked;
                // Only the main dress starts as owned. The unlocked flag comes from the config.
                bool isBought = type == SuitType.MainDress;

                item = new SuitItem(type, charType, isUnlocked, isBought);
                item.AddObserver(this);

                _suits.Add(item);
            }
        }

        public void InitTransforms()
        {
            List<TransformConfig> transformsData = GameConfiguration.Instance.TransformsConfigManager.GetTransformsData();
            for (int i = 0; i < transformsData.Count; i++)
            {
                TransformItem item = null;
                TransformConfig data = transformsData[i];
                // Uses the same "Character_Type" naming as suits.
                string[] itemNames = data.transformName.Split('_');
                TransformType type = GameConfiguration.ParseEnum<TransformType>(itemNames[1]);
                CharacterType charType = GameConfiguration.ParseEnum<CharacterType>(itemNames[0]);
                bool isUnlocked = data.isUnLocked;
                // The Serenix transform starts owned for its character.
                bool isBought = type == TransformType.Serenix;

                item = new TransformItem(type, charType, isUnlocked, isBought);
                item.AddObserver(this);

                _transforms.Add(item);
            }
        }

        public void InitBikes()
        {
            List<BikeConfig> bikesData = GameConfiguration.Instance.BikesConfigManager.GetBikesData();
            for (int i = 0; i < bikesData.Count; i++)
            {
                BikeItem item = null;
                BikeConfig data = bikesData[i];
                // Uses the same "Character_Type" naming as suits.
                string[] itemNames = data.bikeName.Split('_');
                BikeType type = GameConfiguration.ParseEnum<BikeType>(itemNames[1]);
                CharacterType charType = GameConfiguration.ParseEnum<CharacterType>(itemNames[0]);
                bool isUnlocked = data.isUnLocked;
                // The scooter starts owned for its character.
                bool isBought = type == BikeType.Scooter;

                item = new BikeItem(type, charType, isUnlocked, isBought);
                item.AddObserver(this);

                _bikes.Add(item);
            }
        }

        /// <summary>
        /// Character names are parsed whole, with no split.
        /// </summary>
        public void InitCharacters()
        {
            List<CharacterConfig> charactersData = GameConfiguration.Instance.CharactersConfigManager.GetCharactersData();
            for (int i = 0; i < charactersData.Count; i++)
            {
                CharacterItem item = null;
                CharacterConfig data = charactersData[i];
                CharacterType type = GameConfiguration.ParseEnum<CharacterType>(data.characterName);
                bool isUnlocked = data.isUnLocked;
                bool isBought = false;
                // Bloom is the only character owned from the start.
                if (type == CharacterType.Bloom)
                {
                    isBought = true;
                }

                item = new CharacterItem(type, isUnlocked, isBought);
                item.AddObserver(this);

                _characters.Add(item);
            }
        }

        /// <summary>
        /// Every power-up starts at level 0 whatever the config holds. Only its type comes from the
        /// config entry.
        /// </summary>
        public void InitPowerUps()
        {
            List<PowerUpConfig> powerUpsData = GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpsData();
            for (int i = 0; i < powerUpsData.Count; i++)
            {
                PowerUpItem item = null;
                PowerUpConfig data = powerUpsData[i];
                PowerUpType type = GameConfiguration.ParseEnum<PowerUpType>(data.powerUpName);
                item = new PowerUpItem(type, 0);
                item.AddObserver(this);

                _powerUps.Add(item);
            }
        }

        /// <summary>
        /// CanBuySuit runs first and raises OnNotEnoughGoldEvent on failure. Setting IsBought
        /// notifies this model, which saves Suits.cfg before gold is deducted. The price is looked
        /// up again because the check returns only a bool.
        /// </summary>
        public bool OnBuySuit(SuitItem item)
        {
            if (!CanBuySuit(item))
                return false;

            item.IsBought = true;
            float price = GameConfiguration.Instance.SuitsConfigManager.GetSuitPrice(item.Type, item.CharacterType);
            OnBuyItem(price);

            return true;
        }

        /// <summary>
        /// Same order as OnBuySuit: check, mark owned (saving Transforms.cfg), then deduct.
        /// </summary>
        public bool OnBuyTransform(TransformItem item)
        {
            if (!CanBuyTransform(item))
                return false;

            item.IsBought = true;
            float price = GameConfiguration.Instance.TransformsConfigManager.GetTransformPrice(item.Type, item.CharacterType);
            OnBuyItem(price);

            return true;
        }

        /// <summary>
        /// Same order as OnBuySuit: check, mark owned (saving Bikes.cfg), then deduct.
        /// </summary>
        public bool OnBuyBike(BikeItem item)
        {
            if (!CanBuyBike(item))
                return false;

            item.IsBought = true;
            float price = GameConfiguration.Instance.BikesConfigManager.GetBikePrice(item.Type, item.CharacterType);
            OnBuyItem(price);

            return true;
        }

        /// <summary>
        /// Same order as OnBuySuit, priced by character type alone; marking owned saves
        /// Characters.cfg.
        /// </summary>
        public bool OnBuyCharacter(CharacterItem item)
        {
            if (!CanBuyCharacter(item))
                return false;

            item.IsBought = true;
            float price = GameConfiguration.Instance.CharactersConfigManager.GetCharacterPrice(item.Type);
            OnBuyItem(price);

            return true;
        }

        /// <summary>
        /// Prices the next level before raising it: an item at level 2 is charged the level-3 price
        /// and ends at level 3. The Level setter saves PowerUps.cfg before gold is deducted.
        /// </summary>
        public bool OnUpgradePowerUp(PowerUpItem item)
        {
            if (!CanUpgradePowerUp(item))
                return false;

            float price = GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpUpgradePrice(item.Type, item.Level + 1);
            item.Level++;
            OnBuyItem(price);

            return true;
        }

        /// <summary>
        /// Charges the caller's price once and sets each power-up to its last level index,
        /// levels.Count - 1; with five configured levels that is level 4. Each Level assignment
        /// notifies this model, so PowerUps.cfg is rewritten once per power-up.
        /// </summary>
        public bool OnFullyUpgradePowerUps(int price)
        {
            if (!IsEnoughForPurchase(price))
                return false;

            foreach (var item in PowerUps)
            {
                item.Level = GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpConfiguration(item.Type).levels.Count - 1;
            }

            OnBuyItem(price);

            return true;
        }

        /// <summary>
        /// Changes the level's status before deducting the flat 1000 gold.
        /// </summary>
        public bool OnBuyLevel(LevelItem item)
        {
            if (!IsEnoughForPurchase(LevelPrice))
                return false;

            item.Status = LevelStatus.Unlocked;
            OnBuyItem(LevelPrice);

            return true;
        }

        /// <summary>
        /// Compares wallet gold with the configured price. With 999 gold and a price of 1000 it
        /// raises OnNotEnoughGoldEvent and returns false; with exactly 1000 it passes.
        /// </summary>
        public bool CanBuySuit(SuitItem item)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;
            float price = GameConfiguration.Instance.SuitsConfigManager.GetSuitPrice(item.Type, item.CharacterType);
            if (wallet.Gold < price)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        public bool CanBuyTransform(TransformItem item)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;
            float price = GameConfiguration.Instance.TransformsConfigManager.GetTransformPrice(item.Type, item.CharacterType);
            if (wallet.Gold < price)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        public bool CanBuyBike(BikeItem item)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;
            float price = GameConfiguration.Instance.BikesConfigManager.GetBikePrice(item.Type, item.CharacterType);
            if (wallet.Gold < price)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        public bool CanBuyCharacter(CharacterItem item)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;
            float price = GameConfiguration.Instance.CharactersConfigManager.GetCharacterPrice(item.Type);
            if (wallet.Gold < price)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks up the price for Level + 1, the same level OnUpgradePowerUp charges for.
        /// </summary>
        public bool CanUpgradePowerUp(PowerUpItem item)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;
            float price = GameConfiguration.Instance.PowerUpsConfigManager.GetPowerUpUpgradePrice(item.Type, item.Level + 1);
            if (wallet.Gold < price)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks against the flat LevelPrice, so every level costs 1000 gold.
        /// </summary>
        public bool CanBuyLevel(LevelItem item)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;

            if (wallet.Gold < LevelPrice)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        /// <summary>
        /// General check for callers that already know the price, such as the full power-up upgrade
        /// and level purchases.
        /// </summary>
        public bool IsEnoughForPurchase(int price)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;

            if (wallet.Gold < price)
            {
                RaiseNotEnoughGold();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Linear search that returns the first suit matching both type and character, or null if
        /// none matches. characterType defaults to Bloom.
        /// </summary>
        public SuitItem GetSuitItemByType(SuitType itemType, CharacterType characterType = CharacterType.Bloom)
        {
            for (int i = 0; i < _suits.Count; i++)
            {
                if (_suits[i].Type == itemType && _suits[i].CharacterType == characterType)
                {
                    return _suits[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetSuitItemByType, over transforms.
        /// </summary>
        public TransformItem GetTransformItemByType(TransformType itemType, CharacterType characterType = CharacterType.Bloom)
        {
            for (int i = 0; i < _transforms.Count; i++)
            {
                if (_transforms[i].Type == itemType && _transforms[i].CharacterType == characterType)
                {
                    return _transforms[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetSuitItemByType, over bikes.
        /// </summary>
        public BikeItem GetBikeItemByType(BikeType itemType, CharacterType characterType = CharacterType.Bloom)
        {
            for (int i = 0; i < _bikes.Count; i++)
            {
                if (_bikes[i].Type == itemType && _bikes[i].CharacterType == characterType)
                {
                    return _bikes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on type alone, because power-ups carry no character. Returns null when no
        /// power-up matches.
        /// </summary>
        public PowerUpItem GetPowerUpItemByType(PowerUpType itemType)
        {
            for (int i = 0; i < _powerUps.Count; i++)
            {
                if (_powerUps[i].Type == itemType)
                {
                    return _powerUps[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The cast applies to goldPrice before the multiply, so a price of 249.9 deducts 249 gold.
        /// </summary>
        private void OnBuyItem(float goldPrice, int count = 1)
        {
            Wallet wallet = AppController.Instance.Model.Wallet;
            wallet.Gold -= (int)goldPrice * count;
        }

        /// <summary>
        /// Checks for subscribers first, because invoking an event with no handlers throws a
        /// NullReferenceException.
        /// </summary>
        private void RaiseNotEnoughGold()
        {
            if (OnNotEnoughGoldEvent != null)
                OnNotEnoughGoldEvent();
        }

        /// <summary>
        /// Called by any observed item. It notifies this model's observers, then rewrites only that
        /// item's category file. Objects of other types are ignored.
        /// </summary>
        public void OnObjectChanged(object observable)
        {
            if (observable is SuitItem)
            {
                CommitAndNotify();
                SaveSuits();
                return;
            }

            if (observable is TransformItem)
            {
                CommitAndNotify();
                SaveTransforms();
                return;
            }

            if (observable is BikeItem)
            {
                CommitAndNotify();
                SaveBikes();
                return;
            }

            if (observable is CharacterItem)
            {
                CommitAndNotify();
                SaveCharacters();
                return;
            }

            if (observable is PowerUpItem)
            {
                CommitAndNotify();
                SavePowerUps();
                return;
            }                        
        }
        
        /// <summary>
        /// Selects levels whose scene name contains "ch_0" plus the number: chapter 3 matches
        /// "ch_03", and chapter 12 searches for "ch_012". Returns false if any match is still
        /// Locked, and true when nothing matches.
        /// </summary>
        public bool isChapterUnlocked(int chapterNumber)
        {
            List<LevelItem> items = AppController.Instance.Model.Levels.FindAll(delegate(LevelItem level) 
            {
                                                                               return level.Scene.Name.Contains("ch_0"+chapterNumber); 
                                                                               });
            
            for(int i = 0; i < items.Count; i++)
            {
                if(items[i].Status == LevelStatus.Locked)
                    return false;
            }
            
            return true;
        }
        
        /// <summary>
        /// Uses the same scene-name match and moves only Locked levels to Unlocked, leaving other
        /// statuses as they are. No gold is charged.
        /// </summary>
        public void UnlockChapter(int chapterNumber)
        {
            List<LevelItem> items = AppController.Instance.Model.Levels.FindAll(delegate(LevelItem level) 
                                                                               { 
                                                                               return level.Scene.Name.Contains("ch_0"+chapterNumber); 
                                                                               });
            
            for(int i = 0; i < items.Count; i++)
            {
                if(items[i].Status == LevelStatus.Locked)
                    items[i].Status = LevelStatus.Unlocked;
            }
        }
        
        /// <summary>
        /// Writes all five category files, whatever has changed.
        /// </summary>
        public void Serialize()
        {
            SaveSuits();
            SaveTransforms();
            SaveBikes();
            SaveCharacters();
            SavePowerUps();
        }
        
        /// <summary>
        /// Loads each category from its file, or builds it from config when the file is missing.
        /// </summary>
        public void Deserialize()
        {
            LoadSuits();
            LoadTransforms();
            LoadBikes();
            LoadCharacters();
            LoadPowerUps();
        }

        /// <summary>
        /// If Suits.cfg exists, the list is replaced with items read from its JSON. Otherwise
        /// InitSuits appends config items to the current list, so a list that already holds items
        /// needs Reset first.
        /// </summary>
        public void LoadSuits()
        {
            string cfg = string.Empty;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("Suits.cfg")))
            {
                cfg = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("Suits.cfg"));
                _suits = JsonConvert.DeserializeObject<List<SuitItem>>(cfg);
                for (int i = 0; i < _suits.Count; i++)
                {
                    // Removing before adding keeps this model registered once per item, even if an
                    // item already lists it.
                    _suits[i].RemoveObserver(this);
                    _suits[i].AddObserver(this);
                }
                
            }
            else
            {
                InitSuits();
            }
        }

        /// <summary>
        /// Same pattern as LoadSuits, for Transforms.cfg.
        /// </summary>
        public void LoadTransforms()
        {
            string cfg = string.Empty;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("Transforms.cfg")))
            {
                cfg = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("Transforms.cfg"));
                _transforms = JsonConvert.DeserializeObject<List<TransformItem>>(cfg);
                for (int i = 0; i < _transforms.Count; i++)
                {
                    _transforms[i].RemoveObserver(this);
                    _transforms[i].AddObserver(this);
                }

            }
            else
            {
                InitTransforms();
            }
        }

        /// <summary>
        /// Same pattern as LoadSuits, for Bikes.cfg.
        /// </summary>
        public void LoadBikes()
        {
            string cfg = string.Empty;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("Bikes.cfg")))
            {
                cfg = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("Bikes.cfg"));
                _bikes = JsonConvert.DeserializeObject<List<BikeItem>>(cfg);
                for (int i = 0; i < _bikes.Count; i++)
                {
                    _bikes[i].RemoveObserver(this);
                    _bikes[i].AddObserver(this);
                }

            }
            else
            {
                InitBikes();
            }
        }

        /// <summary>
        /// Same pattern as LoadSuits, for Characters.cfg.
        /// </summary>
        public void LoadCharacters()
        {
            string cfg = string.Empty;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("Characters.cfg")))
            {
                cfg = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("Characters.cfg"));
                _characters = JsonConvert.DeserializeObject<List<CharacterItem>>(cfg);
                for (int i = 0; i < _characters.Count; i++)
                {
                    _characters[i].RemoveObserver(this);
                    _characters[i].AddObserver(this);
                }

            }
            else
            {
                InitCharacters();
            }
        }

        /// <summary>
        /// Same pattern as LoadSuits, for PowerUps.cfg.
        /// </summary>
        public void LoadPowerUps()
        {
            string cfg = string.Empty;
            if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("PowerUps.cfg")))
            {
                cfg = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName("PowerUps.cfg"));
                _powerUps = JsonConvert.DeserializeObject<List<PowerUpItem>>(cfg);
                for (int i = 0; i < _powerUps.Count; i++)
                {
                    _powerUps[i].RemoveObserver(this);
                    _powerUps[i].AddObserver(this);
                }

            }
            else
            {
                InitPowerUps();
            }
        }

        /// <summary>
        /// Serializes the whole suit list with Json.NET, so one changed item rewrites every suit.
        /// LoadSuits reads the file back.
        /// </summary>
        private void SaveSuits()
        {
            string suitsCfg = JsonConvert.SerializeObject(_suits);
            IOSystem.SaveStrings(Application.persistentDataPath, "Suits.cfg", suitsCfg, false, true);
        }

        /// <summary>
        /// Same as SaveSuits, for Transforms.cfg.
        /// </summary>
        private void SaveTransforms()
        {
            string transformsCfg = JsonConvert.SerializeObject(_transforms);
            IOSystem.SaveStrings(Application.persistentDataPath, "Transforms.cfg", transformsCfg, false, true);
        }

        /// <summary>
        /// Same as SaveSuits, for Bikes.cfg.
        /// </summary>
        private void SaveBikes()
        {
            string bikesCfg = JsonConvert.SerializeObject(_bikes);
            IOSystem.SaveStrings(Application.persistentDataPath, "Bikes.cfg", bikesCfg, false, true);
        }

        /// <summary>
        /// Same as SaveSuits, for Characters.cfg.
        /// </summary>
        private void SaveCharacters()
        {
            string charactcersCfg = JsonConvert.SerializeObject(_characters);
            IOSystem.SaveStrings(Application.persistentDataPath, "Characters.cfg", charactcersCfg, false, true);
        }

        /// <summary>
        /// Same as SaveSuits, for PowerUps.cfg.
        /// </summary>
        private void SavePowerUps()
        {
            string powerUpsCfg = JsonConvert.SerializeObject(_powerUps);
            IOSystem.SaveStrings(Application.persistentDataPath, "PowerUps.cfg", powerUpsCfg, false, true);
        }
    }
}
