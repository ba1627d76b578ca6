/*
 * Persists the player's skill levels to SkillsData.bin as reversed JSON text. A single shared
 * instance keeps a live PlayerSkills object for gameplay and a plain model. Save copies the live
 * levels into the model before serializing. Load reads the file through ApplyData, which
 * deserializes into the model and copies it into the live object. The static Bonus values are
 * shared settings that this class only exposes.
 */
using System.IO;
using CytaVan.Utils;
using Newtonsoft.Json;
using UnityEngine;
using OldDataModel = BloomixQuest.OldDataModel;

namespace CytaVan.Core
{
	class PlayerSkillsStatistic
	{
		public const string skillsStatisticFileName = "SkillsData.bin";

		private OldDataModel.PlayerSkillsModel _playerSkills = new OldDataModel.PlayerSkillsModel();

		public OldDataModel.PlayerSkills CurrentPlayerSkills = new OldDataModel.PlayerSkills();

		private static readonly PlayerSkillsStatistic _instance = new PlayerSkillsStatistic();

		public static float BonusMagnetDuration = 5.0f;
		public static int BonusShieldsCount = 1;
		public static float BonusTimeWarpDuration = 5.0f;
		public static float BonusDurationX2 = 5.0f;
		public static float BonusFlightPrice = 50.0f;
		public static float BonusFlightDuration = 10.0f;

		public static PlayerSkillsStatistic Instance { get { return _instance; } }

		public void Save()
		{
			_playerSkills.MagnetLevel = CurrentPlayerSkills.MagnetLevel;
			_playerSkills.ShieldLevel = CurrentPlayerSkills.ShieldLevel;
			_playerSkills.TimeWarpLevel = CurrentPlayerSkills.TimeWarpLevel;
			_playerSkills.CrystalEnhancementLevel = CurrentPlayerSkills.CrystalEnhancementLevel;
			_playerSkills.FlightLevel = CurrentPlayerSkills.FlightLevel;

			byte[] bytesToSave = GetDataForSave ();

			// The shared saved game is written first, then the skills file.
			DonDestroyMonoSingleton<SavedGameService>.Instance.SaveGame ();

			IOSystem.SaveBytes (Application.persistentDataPath, skillsStatisticFileName, ref bytesToSave, false, false);
		}

		public byte[] GetDataForSave()
		{
			string finalSerializedStringToSave = JsonConvert.SerializeObject (_playerSkills);

			// The text is written reversed with the true flag. ApplyData recognizes this from the
			// first character and undoes it.
			string reversedString = GameUtils.ReverseArrayManual (finalSerializedStringToSave, true);

			byte[] bytesToSave = System.Text.Encoding.ASCII.GetBytes (reversedString);

			return bytesToSave;
		}

		public void Load()
		{
			if (IOSystem.IsFileExist (Application.persistentDataPath, Path.GetFileName (skillsStatisticFileName)))
			{
				var byteData = IOSystem.ReadBytes (Application.persistentDataPath, Path.GetFileName (skillsStatisticFileName));

				ApplyData(byteData);
			}
			else if (CurrentPlayerSkills == null)
				CurrentPlayerSkills = new OldDataModel.PlayerSkills();
		}

		public void ApplyData(byte[] readData)
		{
			var stringData = System.Text.Encoding.ASCII.GetString(readData);

			// Needs at least one character, because the first one decides how the rest is read:
			// reversed with true, reversed with false, or as plain JSON.
			var validString = stringData;

			// Check version of file parse and act accordingly
			if (GameStatisticNew.IsEncrypted (validString[0]))
				validString = GameUtils.ReverseArrayManual (stringData, true);
			else if (GameStatisticNew.IsReverse (validString[0]))
				validString = GameUtils.ReverseArrayManual (stringData, false);

			// Deserialize
			_playerSkills = JsonConvert.DeserializeObject<OldDataModel.PlayerSkillsModel> (validString);

			// Goes through the capped setters, so a stored level above its cap is dropped and the
			// live level stays.
			FillPlayerSkills(_playerSkills);
		}

		public void Reload()
		{
			CurrentPlayerSkills = new OldDataModel.PlayerSkills();

			// Resets all levels to zero and overwrites the saved data at once.
			Save();
		}

		public void FillPlayerSkills(OldDataModel.PlayerSkillsModel skills)
		{
			CurrentPlayerSkills.MagnetLevel = skills.MagnetLevel;
			CurrentPlayerSkills.ShieldLevel = skills.ShieldLevel;
			CurrentPlayerSkills.TimeWarpLevel = skills.TimeWarpLevel;
			CurrentPlayerSkills.CrystalEnhancementLevel = skills.CrystalEnhancementLevel;
			CurrentPlayerSkills.FlightLevel = skills.FlightLevel;
		}
	}
}
