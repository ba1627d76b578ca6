/*
 * Persists the collected crystal total to StoreData.bin using the same reversed JSON scheme. The
 * live count sits in a private model field. Save copies it into the public totalCollectedCrystals
 * field before serializing, and Load copies that field back after reading, so this order has to be
 * kept.
 */
using System.IO;
using CytaVan.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace CytaVan.Core
{
	class StoreStatistic
	{
		public const string storeStatisticFileName = "StoreData.bin";
		private StoreStatisticModel storeModel = new StoreStatisticModel();

		private static readonly StoreStatistic _instance = new StoreStatistic();
		public static StoreStatistic Instance { get { return _instance; } }

		public int TotalCrystals
		{
			get { return storeModel.GetObscuredCollectedCrystals (); } 
			// Every assignment saves the file at once.
			set 
			{
				storeModel.SetObscuredCollectedCrystals (value);
				Save ();
			}
		}

		public void Save()
		{
			// Without this copy the file would hold a stale total, since Json.NET does not
			// serialize the private field by default.
			storeModel.totalCollectedCrystals = storeModel.GetObscuredCollectedCrystals ();

			byte[] bytesToSave = GetDataForSave ();

			// This writes only the file, not the shared saved game that the player and skills
			// stores also write.
			IOSystem.SaveBytes (Application.persistentDataPath, storeStatisticFileName, ref bytesToSave, false, false);
		}

		public byte[] GetDataForSave()
		{
			string finalSerializedStringToSave = JsonConvert.SerializeObject (storeModel);

			string reversedString = GameUtils.ReverseArrayManual (finalSerializedStringToSave, true);

			byte[] bytesToSave = System.Text.Encoding.ASCII.GetBytes (reversedString);

			return bytesToSave;
		}

		public void Load()
		{
			if (IOSystem.IsFileExist (Application.persistentDataPath, Path.GetFileName (storeStatisticFileName)))
			{
				var byteData = IOSystem.ReadBytes (Application.persistentDataPath, Path.GetFileName (storeStatisticFileName));
				var stringData = System.Text.Encoding.ASCII.GetString(byteData);

                var validString = stringData;

                // Check version of file parse and act accordingly
                if (GameStatisticNew.IsEncrypted (validString[0]))
                    validString = GameUtils.ReverseArrayManual (stringData, true);
                else if (GameStatisticNew.IsReverse (validString[0]))
                    validString = GameUtils.ReverseArrayManual (stringData, false);

                // Deserialize
                storeModel = JsonConvert.DeserializeObject<StoreStatisticModel> (validString);
			}
			else
				storeModel = new StoreStatisticModel();

			// Runs after either branch, so a new model starts with zero crystals.
			storeModel.SetObscuredCollectedCrystals (storeModel.totalCollectedCrystals);
		}

		public void Reload()
		{
			storeModel = new StoreStatisticModel();
			Save();
		}
	}
}
