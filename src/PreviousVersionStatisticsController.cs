/*
 * Carries data from the older save files into the newer domain objects, with one converter each
 * for levels, player items, skill levels and crystals. Each converter returns early when its file
 * is missing. Otherwise it reads the file through ApplyForDeserialize, which undoes the reversal
 * and renames the file with an old prefix before parsing. Because of the rename, each file is
 * converted at most once, and a later call changes nothing.
 */
using System;
using System.IO;
using CytaVan;
using CytaVan.Core;
using CytaVan.Utils;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Domain.Shops;
using Newtonsoft.Json;
using UnityEngine;
using OldDataModel = BloomixQuest.OldDataModel;

using BloomixQuest.OldDataModel;
using System.Collections.Generic;
using BloomixQuest.Scene.Game;

public class PreviousVersionStatisticsController
{
    private const string levelsStatisticFileName = "LevelsData.bin";
    private const string playerStatisticFileName = "PlayersData.bin";
    private const string skillsStatisticFileName = "SkillsData.bin";
    private const string storeStatisticFileName = "StoreData.bin";
    
    private static T ApplyForDeserialize<T>(string fileName)
    {
        var byteData = IOSystem.ReadBytes (Application.persistentDataPath, Path.GetFileName (fileName));
        var stringData = System.Text.Encoding.ASCII.GetString(byteData);

        // The length checks let an empty file skip both branches instead of failing on its first
        // character.
        var validString = stringData;

        // Check version of file parse and act accordingly
        if (validString.Length > 0 && GameStatisticNew.IsEncrypted (validString[0]))
            validString = GameUtils.ReverseArrayManual(stringData, true);
        else if (validString.Length > 0 && GameStatisticNew.IsReverse (validString[0]))
            validString = GameUtils.ReverseArrayManual(stringData, false);

        //rename old file
        IOSystem.RenameFile(Application.persistentDataPath, Path.GetFileName (fileName), "old" + fileName);

        // The file is already renamed at this point, so even if parsing throws, the old file is
        // not read again.
        return JsonConvert.DeserializeObject<T> (validString);
    }

    public static void AssignConvertedLevels(ref List<LevelItem> levels)
    {
        if (!IOSystem.IsFileExist (Application.persistentDataPath, Path.GetFileName (levelsStatisticFileName)))
            return;
        
        List<LevelModel> old = null;
        
        // After reading, the first level is marked unlocked in PlayerPrefs whenever the file
        // existed, even if it parsed to null.
        old = ApplyForDeserialize<List<LevelModel>>(levelsStatisticFileName);
            
        //first level is unlocked
        PlayerPrefs.SetInt(typeof(ch_01_lvl_00).Name, 1);

        if (old == null)
            return;

        foreach (var value in old)
        {
            var oldValue = value;
            
            // Levels are matched by scene name. Old levels with no match are logged and skipped.
            var questLevel = levels.Find(lvl => lvl.Scene.Name == oldValue.LevelName);

            if (questLevel == null)
            {
                Debug.LogWarning(oldValue.LevelName + " not found in current");
                continue;
            }
            
            questLevel.BestTime = oldValue.BestTime;
            questLevel.BestCrystals = oldValue.BestCrystals;
            questLevel.BestArtifacts = oldValue.BestQuestObjects;
                
            // Locked old levels keep their current status. An unlocked level with any nonzero best
            // counts as completed: best time 0, crystals 0 and quest objects 3 gives Completed,
            // while all zeros gives Unlocked.
            if (oldValue.IsUnlocked)
            {
                if (oldValue.BestCrystals != 0 || oldValue.BestQuestObjects != 0 || oldValue.BestTime != 0)
                    questLevel.Status = LevelStatus.Completed;
                else
                    questLevel.Status = LevelStatus.Unlocked;
            }
        }
    }

    public static void AssignConvertedPlayer(ref MissionSetting mission, ref ShopModel shopModel)
    {
        
        if (!IOSystem.IsFileExist (Application.persistentDataPath, Path.GetFileName (playerStatisticFileName)))
            return;
        
        var player = ApplyForDeserialize<Player>(playerStatisticFileName);
        if (player == null)
            return;
        
        foreach (var suit in player.AvailableSuits)
        {
            // Old values are cast by number into the new enums, so they convert only where the
            // numeric values match. Only Bloom items are searched.
            var item = shopModel.GetSuitItemByType((SuitType) suit, CharacterType.Bloom);

            if (item == null)
                Debug.LogError(suit + " not found");
            else
                item.IsBought = true;
        }
        
        foreach (var tr in player.AvailableTransformations)
        {
            var item = shopModel.GetTransformItemByType((TransformType) tr, CharacterType.Bloom);

            if (item == null)
                Debug.LogError(tr + " not found");
            else
                item.IsBought = true;
        }
        
        foreach (var bike in player.AvailableBikes)
        {
            var item = shopModel.GetBikeItemByType((BikeType)bike, CharacterType.Bloom);

            if (item == null)
                Debug.LogError(bike + " not found");
            else
                item.IsBought = true;
        }

        // Selections use the same lookups without a null check, so an unmatched selection sets the
        // slot to whatever the lookup returns.
        mission.Suit = shopModel.GetSuitItemByType((SuitType)player.SelectedSuit, CharacterType.Bloom);
        mission.Transformation = shopModel.GetTransformItemByType((TransformType)player.SelectedTransformation, CharacterType.Bloom);
        mission.Bike = shopModel.GetBikeItemByType((BikeType)player.SelectedBike, CharacterType.Bloom);
    }

    public static void AssignConvertedPlayerSkills(ref ShopModel shopModel)
    {
        if (!IOSystem.IsFileExist (Application.persistentDataPath, Path.GetFileName (skillsStatisticFileName)))
            return;
        
        var skills = ApplyForDeserialize<PlayerSkillsModel>(skillsStatisticFileName);
        if (skills == null)
            return;
        
        
        // Each power-up item must exist in the shop, because the lookup result is used directly.
        // Flight, set last, is halved by integer division, so old 10 becomes 5 and 7 becomes 3.
        shopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level = skills.MagnetLevel;
        shopModel.GetPowerUpItemByType(PowerUpType.Shield).Level = skills.ShieldLevel;
        shopModel.GetPowerUpItemByType(PowerUpType.TimeWarp).Level = skills.TimeWarpLevel;
        shopModel.GetPowerUpItemByType(PowerUpType.CrystalEnchancement).Level = skills.CrystalEnhancementLevel;

        //flight in two levels at 1 upgrade
        shopModel.GetPowerUpItemByType(PowerUpType.TransformFlight).Level = skills.FlightLevel / 2;
    }
    
    public static void AssignConvertedStore(ref Wallet wallet)
    {
        if (!IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName (storeStatisticFileName)))
            return;
        
        var store = ApplyForDeserialize<StoreStatisticModel>(storeStatisticFileName);
        if (store == null)
            return;
        
        // Crystals from the old store become the wallet's gold, replacing its current amount.
        wallet.Gold = store.totalCollectedCrystals;
    }
}

/// <summary>
/// Record for the crystal file. Json.NET serializes only the public total by default, so the
/// private field holds the working count and has to be copied across when saving and loading.
/// </summary>
[Serializable]
public class StoreStatisticModel
{
    public int totalCollectedCrystals;

    private int _obscuredCollectedCrystals;

    public StoreStatisticModel()
    {
        this.totalCollectedCrystals = 0;
    }

    public int GetObscuredCollectedCrystals()
    {
        return this._obscuredCollectedCrystals;
    }

    public void SetObscuredCollectedCrystals(int value)
    {
        this._obscuredCollectedCrystals = value;
    }
}
