/*
 * Shows one weekly mission as either a start card or a completed card, and loads a matching scene
 * from the click handler. OnApplyModel fills both cards from the model. It also stores the
 * completion flag, level name and mission types that the click handler reads later.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.WeeklyMissions;
using UnityEngine;

namespace BloomixQuest.UI.WeeklyMissions
{
	/// <summary>
	/// Inspector-assigned objects of one card; each text has a shadow copy that receives the same
	/// string.
	/// </summary>
	[Serializable]
	public class MissionCompletedContainer
	{
		public GameObject parent;
		public TextMesh description;
		public TextMesh shadowDescription;
		public TextMesh reward;
		public TextMesh shadowReward;
	}
	
	[Serializable]
	public class MissionStartContainer
	{
		public GameObject parent;
		public TextMesh description;
		public TextMesh shadowDescription;
		public TextMesh reward;
		public TextMesh shadowReward;
	}
	
	public class WeeklyMissionItemView : UIView
	{
		[SerializeField]
		private MissionCompletedContainer completeObjectsGroup;
		
		[SerializeField]
		private MissionStartContainer startObjectsGroup;
		
		private bool isMissionCompleted;
		private string missionGameLevel;
		private string[] missionTypes;

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);

			if (model is MissionDescription)
			{
				MissionDescription missionDescription = model as MissionDescription;
				string[] tasks = WeeklyMissionsManager.Instance.GetMissionTasks(missionDescription);

				string localized = Localization.Instance.GetValueByKey(missionDescription.GetMissionDescription());
				// The localized text is a format pattern whose {0}, {1} and later placeholders are
				// filled in order from the task strings.
				var localizedTaskDescription = string.Format(localized, tasks);
				
				missionTypes = missionDescription.GetMissionTypes();
				missionGameLevel = missionDescription.GetSpecifyLevel();
				
				isMissionCompleted = false;
				// Completion is marked only by the presence of the alreadyCompleted key; its value
				// is never read.
				if (missionDescription.specifyParameters.ContainsKey("alreadyCompleted"))
				{
					isMissionCompleted = true;
				}

				// Only one card is active, but both get their texts.
				startObjectsGroup.parent.SetActive(!isMissionCompleted);
				completeObjectsGroup.parent.SetActive(isMissionCompleted);
				
				completeObjectsGroup.description.text = localizedTaskDescription;
				completeObjectsGroup.shadowDescription.text = localizedTaskDescription;
				
				completeObjectsGroup.reward.text = missionDescription.GetReward().ToString();
				completeObjectsGroup.shadowReward.text = missionDescription.GetReward().ToString();
				
				startObjectsGroup.description.text = localizedTaskDescription;
				startObjectsGroup.shadowDescription.text = localizedTaskDescription;
				
				startObjectsGroup.reward.text = missionDescription.GetReward().ToString();
				startObjectsGroup.shadowReward.text = missionDescription.GetReward().ToString();
			}
		}

		private void OnStartWeeklyMissionClick()
		{
			if(isMissionCompleted)
				return;
			
			if (missionGameLevel != string.Empty)
			{
				var missionItem = MonoSingleton<AppController>.Instance.Model.GetLevelItemByLevelName(missionGameLevel);

				// A mission tied to a level loads that level's scene only when the level is
				// unlocked or completed; a locked level does nothing.
				if (missionItem.Status == LevelStatus.Unlocked || missionItem.Status == LevelStatus.Completed)
				{
					SceneLoader.LoadScene(missionItem.Scene, true, false, false, false);
				}
			}
			else
			{
				List<string> missionTypesList = new List<string>(missionTypes);
				
				// Without a specific level, a mission that includes the RideDistanceMission type
				// opens the endless level, and any other opens the first chapter level.
				if(missionTypesList.Contains("RideDistanceMission"))
					SceneLoader.LoadScene(typeof(EndlessLevel01), true, false, false, false);
				else
					SceneLoader.LoadScene(typeof(ch_01_lvl_01), true, false, false, false);
			}
		}
	}
}
