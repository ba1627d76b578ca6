using BloomixQuest.UI.Popup;
using BloomixQuest.UI.WeeklyMissions;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// The weekly-missions panel (three mission items, a countdown) and the mission-completed popup,
	/// as the main menu holds them. Scene_MainScene calls this.
	/// </summary>
	public static partial class SceneTable
	{
		internal static void AddWeeklyMissions(GameObject root)
		{
			var panel = Add(root, "PanelWeeklyMissions", typeof(PanelWeeklyMissionsController), typeof(PanelWeeklyMissionsView));
			var view = panel.GetComponent<PanelWeeklyMissionsView>();
			Set(view, "_timer", WeeklyLabel(panel, "Timer"));
			Set(view, "_shadowTimer", WeeklyLabel(panel, "TimerShadow"));

			var items = new WeeklyMissionItemController[3];
			for (int i = 0; i < items.Length; i++)
			{
				var item = Add(panel, "WeeklyMission" + (i + 1), typeof(WeeklyMissionItemController), typeof(WeeklyMissionItemView));
				var start = new MissionStartContainer { parent = Add(item, "Start") };
				start.description = WeeklyLabel(start.parent, "Description" + (i + 1));
				start.shadowDescription = WeeklyLabel(start.parent, "DescriptionShadow");
				start.reward = WeeklyLabel(start.parent, "Reward" + (i + 1));
				start.shadowReward = WeeklyLabel(start.parent, "RewardShadow");
				var complete = new MissionCompletedContainer { parent = Add(item, "Completed") };
				complete.description = WeeklyLabel(complete.parent, "CompletedDescription" + (i + 1));
				complete.shadowDescription = WeeklyLabel(complete.parent, "CompletedDescriptionShadow");
				complete.reward = WeeklyLabel(complete.parent, "CompletedReward" + (i + 1));
				complete.shadowReward = WeeklyLabel(complete.parent, "CompletedRewardShadow");
				Set(item.GetComponent<WeeklyMissionItemView>(), "startObjectsGroup", start);
				Set(item.GetComponent<WeeklyMissionItemView>(), "completeObjectsGroup", complete);
				items[i] = item.GetComponent<WeeklyMissionItemController>();
			}
			Set(view, "weeklyMissionControllers", items);

			AddWeeklyMissionsCompletedPopup(root);
		}

		/// <summary>
		/// The popup a completed weekly mission shows: the mission and its reward, each with its shadow.
		/// </summary>
		private static void AddWeeklyMissionsCompletedPopup(GameObject root)
		{
			var popup = Add(root, "PopupWeeklyMissionsCompleted", typeof(PopupWeeklyMissionsCompletedController), typeof(PopupWeeklyMissionsCompletedView));
			var popupView = popup.GetComponent<PopupWeeklyMissionsCompletedView>();
			Set(popupView, "_missionDescription", WeeklyLabel(popup, "CompletedMission"));
			Set(popupView, "_shadowMissionDescription", WeeklyLabel(popup, "CompletedMissionShadow"));
			Set(popupView, "_reward", WeeklyLabel(popup, "CompletedMissionReward"));
			Set(popupView, "_shadowReward", WeeklyLabel(popup, "CompletedMissionRewardShadow"));
		}

		private static TextMesh WeeklyLabel(GameObject parent, string name)
		{
			return Add(parent, name, typeof(TextMesh)).GetComponent<TextMesh>();
		}
	}
}
