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

			var items = new WeeklyMissionItemController[3];
			for (int i = 0; i < items.Length; i++)
			{
				var item = Add(panel, "WeeklyMission" + (i + 1), typeof(WeeklyMissionItemController), typeof(WeeklyMissionItemView));
				var start = new MissionStartContainer { parent = Add(item, "Start") };
				start.description = AddLabel(start.parent, "Description" + (i + 1));
				start.shadowDescription = AddLabel(start.parent, "DescriptionShadow");
				start.reward = AddLabel(start.parent, "Reward" + (i + 1));
				start.shadowReward = AddLabel(start.parent, "RewardShadow");
				var complete = new MissionCompletedContainer { parent = Add(item, "Completed") };
				complete.description = AddLabel(complete.parent, "CompletedDescription" + (i + 1));
				complete.shadowDescription = AddLabel(complete.parent, "CompletedDescriptionShadow");
				complete.reward = AddLabel(complete.parent, "CompletedReward" + (i + 1));
				complete.shadowReward = AddLabel(complete.parent, "CompletedRewardShadow");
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
			Add(root, "PopupWeeklyMissionsCompleted", typeof(PopupWeeklyMissionsCompletedController), typeof(PopupWeeklyMissionsCompletedView));
		}
	}
}
