/*
 * Fills each weekly mission slot from the mission manager whenever the panel is enabled, and
 * rewrites the countdown to the next mission refresh every frame. Awake records whether the scene
 * controller is the map scene. OnDisable uses that flag to decide whether to hide the menu HUD.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Scene;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.WeeklyMissions;
using UnityEngine;

namespace BloomixQuest.UI.WeeklyMissions
{
	public partial class PanelWeeklyMissionsView : UIView
	{
		[SerializeField]
		private MenuHudController _menuHudController;
		
		[SerializeField]
		private TextMesh _timer;
		
		[SerializeField]
		private TextMesh _shadowTimer;
		
		[SerializeField]
		private WeeklyMissionItemController[] weeklyMissionControllers;
		
		private bool _isMap;

		private void Awake()
		{
			var gameSceneController = FindObjectOfType<BloomixQuestSceneController>();
			_isMap = gameSceneController is MapSceneController;
		}

		private void OnEnable()
		{
			for (int i = 0; i < weeklyMissionControllers.Length; i++)
			{
				Debug.LogFormat("PanelWeeklyMissionsView::OnEnable Fill Mission[{0}]", i);
				
				MissionDescription missionDescription = WeeklyMissionsManager.Instance.GetCurrentMissionDescById(i);
				// A description with no specify parameters counts as unusable: the stored start
				// date key is deleted and missions are regenerated with true before the slot is
				// read again.
				if (missionDescription.specifyParameters.Count == 0)
				{
					PlayerPrefs.DeleteKey("weeklyMissionStartDate");
					WeeklyMissionsManager.Instance.GenerateNewMissions(true);
					missionDescription = WeeklyMissionsManager.Instance.GetCurrentMissionDescById(i);
				}
				
				weeklyMissionControllers[i].ApplyModel(missionDescription);
			}
		}

		private void OnDisable()
		{
			if (!_isMap)
			{
				_menuHudController.HideMenuHUD();
			}
		}
		
		private void Update()
		{
			var time = WeeklyMissionsManager.Instance.GetSecondsForNextMissiont();
			// A negative value means the refresh point has passed, so missions are regenerated
			// with false and the time is read again.
			if (time < 0)
			{
				WeeklyMissionsManager.Instance.GenerateNewMissions(false);
				time = WeeklyMissionsManager.Instance.GetSecondsForNextMissiont();
			}
			
			var timeSpan = System.TimeSpan.FromSeconds(time);
			
			// Casting TotalHours to int lets the hours run past 24, so 93784 seconds shows as
			// 26:03:04.
			string goodTime = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
			_timer.text = goodTime;
			_shadowTimer.text = goodTime;
		}
	}
}
