/*
 * Keeps mission progress counters and stores them as JSON in "MissionData.bin" under Unity's
 * persistent data path. Save serializes with Newtonsoft.Json and writes the text as ASCII bytes.
 * Load reads that file back and, depending on the first character, may pass the text through
 * GameUtils.ReverseArrayManual before deserializing. ResetData clears every counter and then
 * saves.
 */
using Newtonsoft.Json;
using System.IO;
using System.Text;
using CytaVan.Utils;

namespace CytaVan.Core.DailyMission
{
    public class MissionData
    {
        #region MissionDataManager
        public float passedDistance = 0f;
        public int crashesCount = 0;
        public int crystalPickUpCount = 0;
        public int questItemPickUp = 0;
        public int pickUpMagnetCount = 0;
        public int pickUpTimeWarpCount = 0;
        public int pickUpShieldCount = 0;
        public int pickEnhacementCount = 0;
        public string monsterName = string.Empty;
        #endregion


        #region Reset
        public void ResetData()
        {
            crystalPickUpCount = 0;
            passedDistance = 0f;
            crashesCount = 0;
            questItemPickUp = 0;
            pickUpMagnetCount = 0;
            pickUpTimeWarpCount = 0;
            pickUpShieldCount = 0;
            pickEnhacementCount = 0;
            monsterName = string.Empty;
            // Saving here makes the reset last, because Load reads the file and would otherwise
            // bring back the old counters.
            Save(this);
        }

        #endregion
        #region Save and Load methods for quest data
        public static void Save(MissionData missionData)
        {
            string jsonString = JsonConvert.SerializeObject(missionData);
            // Load decodes with Encoding.ASCII too, so a change to the encoding must be made on
            // both sides.
            byte[] data = Encoding.ASCII.GetBytes(jsonString);
            IOSystem.SaveToFile(UnityEngine.Application.persistentDataPath, "MissionData.bin", ref data, false);
        }

        public static MissionData Load()
        {
            MissionData t = null;
            if (IOSystem.IsFileExist(UnityEngine.Application.persistentDataPath, Path.GetFileName("MissionData.bin")))
            {
                byte[] readBytes = IOSystem.ReadFile(UnityEngine.Application.persistentDataPath, Path.GetFileName("MissionData.bin"));
                var jsonString = Encoding.ASCII.GetString(readBytes);
                string realJsonFormat = jsonString;
                // The first character picks the path, and the encrypted check runs first, so it
                // wins if both checks match; an empty file makes jsonString[0] throw
                // IndexOutOfRangeException.
                if (GameStatisticNew.IsEncrypted(jsonString[0]))
                {
                    realJsonFormat = GameUtils.ReverseArrayManual(jsonString, true);
                }
                else if (GameStatisticNew.IsReverse(jsonString[0]))
                {
                    realJsonFormat = GameUtils.ReverseArrayManual(jsonString, false);
                }
                t = JsonConvert.DeserializeObject<MissionData>(realJsonFormat);
            }
            else
            {
                // With no file, a default instance is returned but not written to disk until Save
                // is called.
                t = new MissionData();
            }

            return t;
        }
        #endregion
    }

}
