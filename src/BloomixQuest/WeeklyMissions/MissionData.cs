/*
 * Keeps per-run gameplay counters (distance, crashes, crystal and quest item pickups, power-up
 * pickups and a monster name) and saves them as JSON in the app's persistent data folder. Load
 * first deletes any MissionData.bin file there, then reads MissionData.cfg if it exists, and falls
 * back to a fresh instance when nothing is read. ResetData zeroes every counter and writes the
 * result straight back. BeatMonsterMission tests a loaded instance against a mission's parameter
 * dictionary.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CytaVan.Utils;
using BloomixQuest.WeeklyMissions;

namespace BloomixQuest.WeeklyMissions
{
	/// <summary>
	/// Part of mission data. Stores monster at game mode.
	/// </summary>
	public class MissionData
	{
		public float passedDistance;
		
		public int crashesCount;
		
		public int crystalPickUpCount;
		
		public int questItemPickUp;
		
		public string monsterName = String.Empty;
		
		public int pickUpMagnetCount;
		
		public int pickUpTimeWarpCount;
		
		public int pickUpShieldCount;
		
		public int pickEnhacementCount;

		public void ResetData()
		{
			crystalPickUpCount = 0;
			passedDistance = 0.0f;
			crashesCount = 0;
			questItemPickUp = 0;

			pickUpMagnetCount = 0;
			pickUpTimeWarpCount = 0;
			pickUpShieldCount = 0;
			pickEnhacementCount = 0;

			monsterName = String.Empty;

			// Saving right after the reset means a later Load returns the zeroed counters, not the
			// previous run's values.
			Save(this);
		}
		
		public static void Save(MissionData missionData)
		{
			string json = JsonConvert.SerializeObject(missionData);
			IOSystem.SaveStrings(UnityEngine.Application.persistentDataPath, "MissionData.cfg", json, false, true);
		}

		public static MissionData Load()
		{
			MissionData missionData = null;
			string path = String.Empty;
			
			if (IOSystem.IsFileExist(UnityEngine.Application.persistentDataPath, 
				System.IO.Path.GetFileName("MissionData.bin")))
			{
				IOSystem.RemoveFile(UnityEngine.Application.persistentDataPath, 
					System.IO.Path.GetFileName("MissionData.bin"));
			}
			
			if (IOSystem.IsFileExist(UnityEngine.Application.persistentDataPath, 
				System.IO.Path.GetFileName("MissionData.cfg")))
			{
				path = "MissionData.cfg";
			}
			
			if (!String.IsNullOrEmpty(path))
			{
				string json = IOSystem.ReadStrings(UnityEngine.Application.persistentDataPath, 
					System.IO.Path.GetFileName(path));
				missionData = JsonConvert.DeserializeObject<MissionData>(json);
			}
			
			// A missing file, or JSON that deserializes to null, gives a new instance with default
			// values and an empty monster name.
			if (null == missionData)
			{
				missionData = new MissionData();
			}
			
			return missionData;
		}
	}
	
	/// <summary>
	/// Weekly mission.
	/// </summary>
	[Serializable]
	public class BeatMonsterMission : MissionDescription
	{
		/// <summary>
		/// Any "alreadyCompleted" key counts as done, whatever its value. Otherwise "levelName"
		/// must be present and hold a string, or the lookup or cast throws. The mission is complete
		/// only when that string equals the stored monster name.
		/// </summary>
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			if (specifyParameters.ContainsKey("alreadyCompleted"))
			{
				return true;
			}

			string monsterName = (string)specifyParameters["levelName"];

			if (data.monsterName == monsterName)
			{
				return true;
			}

			return false;
		}
	}
}
