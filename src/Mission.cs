/*
 * A menu entry for one weekly mission. UpdateData fills the reward and description labels and
 * stores the mission's level, type names, number and completion flag. OnMissionClick later reads
 * that stored state to record an analytics launch and load a scene, so UpdateData must run before
 * any click. A mission marked as already completed ignores clicks.
 */
using System;
using CytaVan;
using CytaVan.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;
using CytaVan.Core.DailyMission;
using Holoville.HOTween;
using CytaVan.Core.Levels;
using Terg.SuperBehaviour;



    public class Mission : MonoBehaviour
    {
        [SerializeField]
        private UILabel missionLabel;

        [SerializeField]
        private UILabel crystalLabel;

        [SerializeField]
        private GameObject iconStar;

        private string[] missionTypes;
        private string neededLevel;
        private bool isMissionCompleted;
        /// <summary>
        /// Defaults to -1 when UpdateData gets no number. It becomes the digits after
        /// "week_{week}_0" in the analytics id.
        /// </summary>
        private int _missionNumber;

        public Mission()
        {
            neededLevel = string.Empty;
        }

        /// <summary>
        /// Resets level, number, types and completion flag before parsing, so a failure inside the
        /// try leaves no values from an earlier mission behind.
        /// </summary>
        public void UpdateData(MissionDescription missionDesc, int missionNumber = -1)
        {
            neededLevel = string.Empty;
            _missionNumber = missionNumber;
            missionTypes = null;
            isMissionCompleted = false;
            try
            {
                // Only the presence of the key matters; its value is never read.
                if (missionDesc.specifyParameters.ContainsKey("alreadyCompleted"))
                {
                    isMissionCompleted = true;
                }

                string[] missionTasks = MissionManager.Instance.GetMissionTasks(missionDesc);
                // The mission's task strings fill the numbered placeholders of the localized
                // description template.
                string desc = string.Format(Localization.Instance.GetValueByKey(missionDesc.GetMissionDescription()), missionTasks);

                crystalLabel.text = missionDesc.GetReward().ToString();
                missionLabel.text = desc;
                // The star comes from the manager's own completion check, separate from the
                // "alreadyCompleted" flag that blocks clicks.
                bool isComplete = MissionManager.Instance.IsComplete(missionDesc, -1); 
                iconStar.SetActive(isComplete);

                // Type names and level are read last, so an exception earlier in the try leaves
                // them at their reset values.
                missionTypes = missionDesc.GetMissionTypes();
                neededLevel = missionDesc.GetSpecifyLevel();
            }
            catch (Exception e)
            {
                MonoLog.LogError(MonoLog.Channel.Exception, "Mission::UpdateData " + e + " " + missionDesc.GetMissionDescription());
            }
          
        }

        public void OnMissionClick()
        {
            Debug.Log("Mission::OnMissionClick Try LoadLevel " + neededLevel + " missionCompleted " + isMissionCompleted);
            if (isMissionCompleted)
            {
                return;
            }

            int curMissionWeek = MissionManager.Instance.GetMissionWeek();
            // Week 3 with mission 2 gives "week_3_02"; mission 12 would give "week_3_012".
            string missionId = string.Format("week_{0}_0{1}", curMissionWeek, _missionNumber);
            GameAnalytics.Instance.TrackMissionLaunchFromMenu(missionId, curMissionWeek);

            // A mission tied to a level loads it only if that level is unlocked; otherwise the
            // click does nothing past the analytics call.
            if (neededLevel != string.Empty)
            {
                if (GameStatisticNew.Instance.IsLevelUnlocked(neededLevel))
                {
                    GameStatisticNew.Instance.SetCurrentLevel(neededLevel);
                    Loader.Load(neededLevel);
                }
            }
            else
            {
                // Missions without a level go to the endless level if any type is a ride-distance
                // mission, otherwise to the first chapter's first level.
                var list = new List<string>(missionTypes);

                if (list.Contains("RideDistanceMission"))
                {
                    Loader.Load("EndlessLevel01");
                    return;
                }

                GameStatisticNew.Instance.SetCurrentLevel("ch_01_lvl_01");
                Loader.Load("ch_01_lvl_01");
                return;
            }
        }
    }
