/*
 * Runs a weekly mission cycle. A catalog of mission descriptions is loaded from a Resources JSON
 * asset, and three consecutive entries become the current set. Gameplay calls bump counters in a
 * shared MissionData, which IsComplete checks against each mission's parameters. Every progress
 * event funnels into UpdateMissionsProgress, which evaluates all current missions; a mission's
 * first completion marks it, shows a popup, pays gold and saves. The set's start time and catalog
 * offset live in PlayerPrefs, the current set lives in CurrentMission.cfg, and a new set is drawn
 * only after seven whole days.
 */
namespace BloomixQuest.WeeklyMissions
{
	using CytaVan;
    using CytaVan.Core;
    using CytaVan.Levels;
    using CytaVan.UI;
    using CytaVan.Utils;
    using BloomixQuest.App;
    using BloomixQuest.UI.Popup;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    public class WeeklyMissionsManager : DonDestroyMonoSingleton<WeeklyMissionsManager>
    {
		/// <summary>
		/// Formatted with the week number and a 1-based mission number behind a literal 0, so week
		/// 2, mission 1 gives week_2_01.
		/// </summary>
		public const string missionTextMask = "week_{0}_0{1}";
		/// <summary>
		/// Same shape for push text keys as built in PlanningMissionsNotifications: week 3, mission
		/// 2 gives push_weekly_mission_text_3_02.
		/// </summary>
		public const string push_missionTextMask = "push_weekly_mission_text_{0}_0{1}";

		/// <summary>
		/// Added to a midnight date, so each weekly push is set for 10:00.
		/// </summary>
		private const int _hourForWeeklyMissionPush = 10;
		/// <summary>
		/// Used both as the cutoff in GenerateNewMissions and, plus one, as the seven-day countdown
		/// in GetSecondsForNextMissiont.
		/// </summary>
		private const int _waitDays = 6;

		/// <summary>
		/// Full catalog from the Resources asset, reloaded on every Load; GenerateNewMissions picks
		/// three consecutive entries from it.
		/// </summary>
		private List<MissionDescription> missions;
		/// <summary>
		/// Progress counters that the mission checks read; replaced by a fresh MissionData.Load
		/// after each reset.
		/// </summary>
		private MissionData missionData;
        /// <summary>
        /// This week's set, persisted as JSON. Completed entries carry an alreadyCompleted key in
        /// specifyParameters, which is saved with them.
        /// </summary>
        private List<MissionDescription> currentMissions;

        /// <summary>
        /// Recomputed by UpdateMissionsProgress; stays true when the current list is empty.
        /// </summary>
        private bool _isAllMissionsComplete = false;
		public bool IsAllWeeklyMissionsComplete => _isAllMissionsComplete;

		protected override void OnCreate()
		{
			// Both keys are dropped on every creation, before Initialize reads any state; the
			// weekly cycle itself is tracked under other keys.
			PlayerPrefs.DeleteKey("missionGenerateDate");
			PlayerPrefs.DeleteKey("missionNumber");
			this.Initialize();
		}

		protected override void OnReleaseResource()
		{
			this.Save();
		}

		private void Initialize()
		{
			// Load must run first so that currentMissions and missionData exist before progress is
			// evaluated.
			this.Load();
			UpdateMissionsProgress();

			// Push planning reads currentMissions, so it is subscribed only after they are loaded.
			CytaVan.Core.DonDestroyMonoSingleton<CytaVan.PushManager>.Instance.createShedulesPushNotificationsCallback += PlanningMissionsNotifications;
		}

		public void Save()
		{
			// Counters and the current set are stored separately; Load reads the set back from the
			// same CurrentMission.cfg.
			MissionData.Save(missionData);

			string json = JsonConvert.SerializeObject(currentMissions);
			IOSystem.SaveStrings(Application.persistentDataPath, "CurrentMission.cfg", json);
		}

		public void Load()
		{

			TextAsset asset = Resources.Load("Missions/Missions", typeof(TextAsset)) as TextAsset;
			string json = asset.text;
			missions = JsonConvert.DeserializeObject<List<MissionDescription>>(json);
			string path = string.Empty;
			// An old binary save, if present, is deleted and never read.
			if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("CurrentMission.bin")))
			{
				IOSystem.RemoveFile(Application.persistentDataPath, Path.GetFileName("CurrentMission.bin"));
			}

			if (IOSystem.IsFileExist(Application.persistentDataPath, Path.GetFileName("CurrentMission.cfg")))
			{
				path = "CurrentMission.cfg";
			}

			// With no saved set, a fresh list is made and the counters are loaded. The start date
			// is then removed so GenerateNewMissions skips its seven-day wait and draws a set at
			// once, with the popup flag off.
			if (!string.IsNullOrEmpty(path))
			{
				json = IOSystem.ReadStrings(Application.persistentDataPath, Path.GetFileName(path));
				currentMissions = JsonConvert.DeserializeObject<List<MissionDescription>>(json);
			}
			else
			{
				currentMissions = new List<MissionDescription>();
				// Loaded before GenerateNewMissions because that call resets missionData through
				// this reference.
				missionData = MissionData.Load();
				PlayerPrefs.DeleteKey("weeklyMissionStartDate");
				DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.GenerateNewMissions(false);
				return;
			}

			missionData = MissionData.Load();
		}

		/// <summary>
		/// The distance is overwritten, not added, and nothing is saved here unless a mission
		/// completes during the check.
		/// </summary>
		public void UpdatePassedDistance(float passedDistance)
		{
			missionData.passedDistance = passedDistance;
			UpdateMissionsProgress();
		}

        public void Crash()
        {
			missionData.crashesCount++;
			UpdateMissionsProgress();
			Save();
		}

		public void CystalPickUp()
		{
			// Unlike most pickup handlers this one does not call Save; the count reaches disk on a
			// later Save or on a completion.
			missionData.crystalPickUpCount++;
			UpdateMissionsProgress();
		}

		public void QuestItemPickUp()
		{
			missionData.questItemPickUp++;
			UpdateMissionsProgress();
			Save();
		}

		public void MagnetPickUp()
		{
			missionData.pickUpMagnetCount++;
			UpdateMissionsProgress();
			Save();
		}

		public void ShieldPickUp()
		{
			missionData.pickUpShieldCount++;
			UpdateMissionsProgress();
			Save();
		}

		public void TimeWarpPickUp()
		{
			missionData.pickUpTimeWarpCount++;
			UpdateMissionsProgress();
			Save();
		}

		public void EnhacementPickUp()
		{
			missionData.pickEnhacementCount++;
			UpdateMissionsProgress();
			Save();
		}

		public void BeatMonster(string levelName)
		{
			// Only the latest monster name is kept; BeatMonsterMission compares it with the
			// mission's parameters.
			missionData.monsterName = levelName;
			UpdateMissionsProgress();
			Save();
		}

		/// <summary>
		/// All missions are checked without stopping at the first failure, because IsComplete also
		/// pays out newly finished missions.
		/// </summary>
		public void UpdateMissionsProgress()
		{
            _isAllMissionsComplete = true;

            for (int i = 0; i < currentMissions.Count; i++)
            {
                MissionDescription mission = currentMissions[i];
                if (!IsComplete(mission))
                {
                    _isAllMissionsComplete = false;
                }
            }
        }

        public void GenerateNewMissions(bool showNewMissionPopUp = true)
        {
            // With no stored start date the wait is skipped and a set is drawn at once.
            if (PlayerPrefs.HasKey("weeklyMissionStartDate"))
            {
                long tempGenerationWeeklyMissionDate = Convert.ToInt64(PlayerPrefs.GetString("weeklyMissionStartDate"));
                DateTime generationWeeklyMissionDate = DateTime.FromBinary(tempGenerationWeeklyMissionDate);
                TimeSpan difference = DateTime.Now.Subtract(generationWeeklyMissionDate);

                // Only whole days count. 6 days 23 hours still returns, so a new set arrives on
                // day 7 or later.
                if (difference.Days <= _waitDays)
                {
                    return;
                }
            }

            // Counters are cleared and reloaded so that the new set starts from zero.
            this.missionData.ResetData();

            this.missionData = MissionData.Load();
			this.currentMissions.Clear();

			int missionGroupIndex = 0;

			// Stored as the DateTime binary form inside a string, because PlayerPrefs has no long
			// type; this method and GetSecondsForNextMissiont parse it back.
			PlayerPrefs.SetString("weeklyMissionStartDate", DateTime.Now.ToBinary().ToString());
			PlayerPrefs.Save();

			// The first draw starts at index 0. The catalog needs at least three entries for the
			// three reads below.
			if (PlayerPrefs.HasKey("weeklyMissionGroupNumber"))
			{
				missionGroupIndex = PlayerPrefs.GetInt("weeklyMissionGroupNumber");
				// Each week moves the start on by three. The index stays within 0..Count-3, so the
				// reads at +1 and +2 stay in range. With 12 missions the start goes 0, 3, 6, 9, then
				// back to 0.
				missionGroupIndex += 3;
				if (missionGroupIndex > missions.Count - 3)
				{
					missionGroupIndex = 0; 
				}

				missionGroupIndex = Mathf.Clamp(missionGroupIndex, 0, missions.Count - 3);
			}
			PlayerPrefs.SetInt("weeklyMissionGroupNumber", missionGroupIndex);

			AddMissionToList(missions[missionGroupIndex]);
            AddMissionToList(missions[missionGroupIndex+1]);
            AddMissionToList(missions[missionGroupIndex+2]);

			// The new set is persisted right away, so a restart within the week does not draw
			// again.
			Save();	
        }

		/// <summary>
		/// Example: a set drawn Monday at 12:00 and checked Wednesday at 12:00 leaves 5 days, or
		/// 432000 seconds. Without a start date it returns 0.
		/// </summary>
		public double GetSecondsForNextMissiont()
		{
			if (PlayerPrefs.HasKey("weeklyMissionStartDate"))
			{
				long tempGenerationWeeklyMissionDate = Convert.ToInt64(PlayerPrefs.GetString("weeklyMissionStartDate"));
				// Counts down to start + 7 days, when a new set is due. The
				// result is negative once that moment has passed.
				DateTime generationWeeklyMissionDate = DateTime.FromBinary(tempGenerationWeeklyMissionDate).AddDays(_waitDays+1);

				TimeSpan difference = generationWeeklyMissionDate.Subtract(DateTime.Now);

				return difference.TotalSeconds;
			}

			return 0;
		}

		public bool IsComplete(MissionDescription missionDesc)
		{
			// A null type list counts as not complete, even before the alreadyCompleted shortcut
			// is checked.
			var missionTypes = missionDesc.GetMissionTypes();

			if (missionTypes == null)
				return false;

			bool isComplete = true;
			
			// Missions already paid out return true at once, so the popup and the gold are granted
			// only once.
			if (missionDesc.specifyParameters.ContainsKey("alreadyCompleted")) 
			{
				return true;
			}
			
			// Every listed type must pass, and the loop stops at the first failure. A type name
			// with no case leaves the result as it was.
			for(int i = 0; i < missionTypes.Length && isComplete; i++)
			{
				switch(missionTypes[i])
				{
					case "PickUpCrystalMission":
						isComplete = PickUpCrystalMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
					case "PickUpMagnetMission":
						isComplete = PickUpMagnetMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
					case "PickUpShieldMission":
						isComplete = PickUpShieldMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
					case "PickUpPendantFrgmentMission":
						isComplete = PickUpPendantFrgmentMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
					case "RideDistanceMission":
						isComplete = RideDistanceMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
					case "CrashMission":
						isComplete = CrashMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
					case "BeatMonsterMission":
						isComplete = BeatMonsterMission.IsMissionComplete(missionData, missionDesc.specifyParameters);
						break;
				}
			}

			if (isComplete)
			{
                MissionData.Save(missionData);

                // Marking the mission before the popup and reward sends later checks to the
                // shortcut above; that shortcut also keeps this Add from meeting a duplicate key.
                missionDesc.specifyParameters.Add("alreadyCompleted", 1);

				PopupWeeklyMissionsCompletedView missionsCompltedsPopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupWeeklyMissionsCompletedView>();
				missionsCompltedsPopup.ApplyModel(missionDesc);
				missionsCompltedsPopup.Show();

				// The reward's string form must parse as an int, or int.Parse throws before Save
				// runs.
				AppController.Instance.Model.Wallet.Gold += int.Parse(missionDesc.GetReward().ToString());
				
				// Persists the alreadyCompleted mark along with the counters.
				Save();
			}

			return isComplete;
		}

		public string[] GetMissionTasks(MissionDescription missionDesc)
		{
			object type = missionDesc.GetValueByKey<object>("type");

			List<string> tasks = new List<string>();

			// The type value holds JSON text for a string array, so its ToString is parsed again
			// here.
			string[] arr = JsonConvert.DeserializeObject<string[]>(type.ToString());
			// Adds one entry per recognised type, in listed order. Unrecognised types add nothing,
			// so the result can be shorter than the type list.
			for (int i = 0; i < arr.Length; i++)
			{
				switch(arr[i])
				{
					case "PickUpCrystalMission":
						tasks.Add(missionDesc.GetValueByKey<object>("crystalPickUpCount").ToString());
						break;
					case "PickUpMagnetMission":
						tasks.Add(missionDesc.GetValueByKey<object>("magnetPickUpCount").ToString());
						break;
					case "PickUpShieldMission":
						tasks.Add(missionDesc.GetValueByKey<object>("shieldPickUpCount").ToString());
						break;
					case "PickUpPendantFrgmentMission":
						tasks.Add(missionDesc.GetValueByKey<object>("pendantPickUpCount").ToString());
						break;
					case "BeatMonsterMission":
						// The monster parameter is a localization key, and the task shows its
						// translated text.
						string monster = missionDesc.GetValueByKey<object>("monsterName").ToString();	
						tasks.Add(DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(monster));
						break;
					case "RideDistanceMission":
						tasks.Add(missionDesc.GetValueByKey<object>("rideDistance").ToString());
						break;
					case "CrashMission":
						tasks.Add(missionDesc.GetValueByKey<object>("crashCount").ToString());
						break;
				}
			}

			return tasks.ToArray();
		}

		public MissionDescription GetCurrentMissionDescById(int id)
		{
			// Indexes this week's set; outside 0..Count-1 the list throws
			// ArgumentOutOfRangeException.
			return currentMissions[id];
		}

		private void AddMissionToList(MissionDescription missionDesc)
		{
			currentMissions.Add(missionDesc);
		}

		public int GetMissionWeek()
		{
			int missionIndex = 0;
			if (PlayerPrefs.HasKey("weeklyMissionGroupNumber"))
			{
				missionIndex = PlayerPrefs.GetInt("weeklyMissionGroupNumber");
			}

			// Integer division maps the start index to a 1-based week: 0 gives 1, 3 gives 2, 6
			// gives 3, 9 gives 4. With no stored index it is week 1.
			int localMissionWeek = ((missionIndex + 1) / 3)+1;
			return localMissionWeek;
		}

		private void PlanningMissionsNotifications()
		{
			// The date for the new-set push comes from GameUtils.GetNextWeekday, searching from
			// tomorrow for today's weekday, and is then moved to 10:00.
			DateTime pushDate = GameUtils.GetNextWeekday(DateTime.Today.AddDays(1), DateTime.Now.DayOfWeek).AddHours(_hourForWeeklyMissionPush);
			DonDestroyMonoSingleton<PushManager>.Instance.CreateLocalPush("Galtelor Bloomix Quest", DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("push_new_weekly_mission"), string.Empty, pushDate.ToLocalTime());

			int localMissionWeek = GetMissionWeek();

			List<string> pushTexts = new List<string>();
			// Only unfinished missions get a text key, numbered by their slot in the set, so slot
			// 2 of week 1 gives push_weekly_mission_text_1_02.
			for (int i = 0; i < currentMissions.Count; i++)
			{
				if (currentMissions[i].specifyParameters.ContainsKey("alreadyCompleted"))
				{
					continue;
				}
				else
				{
					pushTexts.Add(string.Format(push_missionTextMask, localMissionWeek, i + 1));
				}
			}

			// With no unfinished missions, only the new-set push is scheduled.
			if (pushTexts.Count > 0)
			{
				DateTime pushDateTuesday = GameUtils.GetNextWeekday(DateTime.Today.AddDays(1), DayOfWeek.Tuesday).AddHours(_hourForWeeklyMissionPush);
				DateTime pushDateThursday = GameUtils.GetNextWeekday(DateTime.Today.AddDays(1), DayOfWeek.Thursday).AddHours(_hourForWeeklyMissionPush);
				DateTime pushDateSaturday = GameUtils.GetNextWeekday(DateTime.Today.AddDays(1), DayOfWeek.Saturday).AddHours(_hourForWeeklyMissionPush);
				DateTime[] pushDates = { pushDateTuesday, pushDateThursday, pushDateSaturday };

				// Tuesday, Thursday and Saturday each get a text: the i-th key while keys remain,
				// otherwise a random one. With one key all three repeat it; with two, Saturday
				// picks either. Random.Range with ints excludes the upper bound, so the index
				// stays valid.
				for (int i = 0; i < pushDates.Length; i++)
				{
					if (pushTexts.Count > i)
					{
						var text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(pushTexts[i]);
						DonDestroyMonoSingleton<PushManager>.Instance.CreateLocalPush("Galtelor Bloomix Quest", text, string.Empty, pushDates[i].ToLocalTime());
					}
					else
					{
						var text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(pushTexts[UnityEngine.Random.Range(0, pushTexts.Count)]);
						DonDestroyMonoSingleton<PushManager>.Instance.CreateLocalPush("Galtelor Bloomix Quest", text, string.Empty, pushDates[i].ToLocalTime());
					}
				}
			}
		}
    }
}
