/*
 * Keeps the store catalogue in one StoreDataModel saved under persistentDataPath: crystal packs,
 * chapters, costumes, dresses, transformations, magic and bikes. The single instance loads the
 * file when the class is first used. Load decodes, deserializes and merges the data, or recreates
 * defaults when the file is missing or cannot be read. Save writes the model back in encoded form.
 * The getters expose the model's lists, and each Buy method unlocks the matching entries and saves
 * immediately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CytaVan;
using CytaVan.Core;
using CytaVan.Utils;
using Newtonsoft.Json;
using UnityEngine;
using Draretec.Domain;

public class StoreData {
    private StoreData() {
        this.Load();
    }

    private string _fileName = "ItemsForSale.bin";

    // Singleton stuff
    private static StoreData _instance = new StoreData();

    public static StoreData Instance
    {
        get
        {
            return StoreData._instance;
        }
    }

    private StoreDataModel _model;

    public void Load() {
        // Path.GetFileName keeps only the name part of _fileName.
        if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName(this._fileName))) {
            byte[] data = IOSystem.ReadFile(Application.persistentDataPath, Path.GetFileName(this._fileName));
            // ASCII decoding turns every byte above 127 into '?', so the stored file must be ASCII
            // text.
            var encodedString = Encoding.ASCII.GetString(data);
            string decodedString = encodedString;

            // The first character marks the stored form, and the matching ReverseArrayManual
            // variant is applied. Any other first character is parsed as plain JSON. An empty file
            // skips both checks.
            if (decodedString.Length > 0 && GameStatisticNew.IsEncrypted(decodedString[0])) {
                decodedString = GameUtils.ReverseArrayManual(encodedString, true);
            }
            else if (decodedString.Length > 0 && GameStatisticNew.IsReverse(decodedString[0])) {
                decodedString = GameUtils.ReverseArrayManual(encodedString, false);
            }

            try {
                // If either deserialization or MergeData throws, the catch below handles the file.
                this._model = JsonConvert.DeserializeObject<StoreDataModel>(decodedString);
                this._model.MergeData();
            }
            catch (Exception e) {
                Debug.LogException(e);
                // The unreadable file is kept under a new name that includes the current time, and
                // Save then writes a fresh default file under the original name.
                IOSystem.RenameFile(Application.persistentDataPath, this._fileName, String.Format("{0}_broken_{1}.bin", this._fileName, DateTime.Now));

                Debug.LogWarning("Because of exception we need to re-create store data with default values...");
                this._model = new StoreDataModel();
                this._model.LoadDefaults();
                this.Save();
            }
        }
        else {
            // A missing file is created with default values straight away.
            this._model = new StoreDataModel();
            this._model.LoadDefaults();
            this.Save();
        }
    }

    public void Save() {
        // A null model is replaced with an empty one, without LoadDefaults, before it is
        // serialized.
        if (this._model == null) {
            this._model = new StoreDataModel();
        }

        string serializeObject = JsonConvert.SerializeObject(this._model);
        // Save always encodes with the flag true, the same flag Load passes after the IsEncrypted
        // check.
        string encodedString = GameUtils.ReverseArrayManual(serializeObject, true);
        byte[] saveSettings = Encoding.ASCII.GetBytes(encodedString);
        IOSystem.SaveToFile(Application.persistentDataPath, this._fileName, ref saveSettings);
    }

    /// <summary>
    /// Get crystal packs from file
    /// </summary>
    public List<CrystalPack> GetCrystalPacks() {
        return this._model.CrystalPacks;
    }

    /// <summary>
    /// Get missions list from file
    /// </summary>
    public List<Chapter> GetChapters() {
        return this._model.Chapters;
    }

    /// <summary>
    /// Get costumes list from file
    /// </summary>
    public List<Costume> GetCostumes() {
        return this._model.Costumes;
    }

    /// <summary>
    /// Get dresses list from file
    /// </summary>
    public List<Dress> GetDresses() {
        return this._model.Dresses;
    }

    /// <summary>
    /// Get transformations list from file
    /// </summary>
    public List<Transformation> GetTransformations() {
        return this._model.Transformations;
    }

    public List<Magic> GetMagic() {
        return this._model.Magic;
    }

    public List<Bike> GetBikes() {
        return this._model.Bikes;
    }

    /// <summary>
    /// Every entry of the matching type is unlocked, duplicates included. If nothing matches,
    /// nothing changes, but the file is still rewritten.
    /// </summary>
    public void BuyBike(Player.PBike type) {
        for (int i = 0; i < this._model.Bikes.Count; i++) {
            if (this._model.Bikes[i].Type == type) {
                this._model.Bikes[i].IsUnlocked = true;
            }
        }
        this.Save();
    }

    public void BuyCostume(Player.PSuit type) {
        for (int i = 0; i < this._model.Costumes.Count; i++) {
            if (this._model.Costumes[i].Type == type) {
                this._model.Costumes[i].IsUnlocked = true;
            }
        }
        this.Save();
    }

    public void BuyDress(Player.PSuit type) {
        for (int i = 0; i < this._model.Dresses.Count; i++) {
            if (this._model.Dresses[i].Type == type) {
                this._model.Dresses[i].IsUnlocked = true;
            }
        }
        this.Save();
    }

    public void BuyTransformation(Player.PTransformation type) {
        for (int i = 0; i < this._model.Transformations.Count; i++) {
            if (this._model.Transformations[i].Type == type) {
                this._model.Transformations[i].IsUnlocked = true;
            }
        }
        this.Save();
    }
}
