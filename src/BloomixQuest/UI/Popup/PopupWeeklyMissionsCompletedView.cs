/*
 * Popup announcing a completed weekly mission. ApplyModel puts the localized description,
 * formatted with the mission's tasks, and the reward into both each text and its shadow. Show
 * displays it and hides it again after three seconds; it starts hidden.
 */
using UnityEngine;
using CytaVan.UI;
using DG.Tweening;
using BloomixQuest.WeeklyMissions;
using CytaVan.Core;
using BloomixQuest.App;

namespace BloomixQuest.UI.Popup
{
	public class PopupWeeklyMissionsCompletedView : PopupView
	{
        [SerializeField]
        private TextMesh _missionDescription;
		[SerializeField]
		private TextMesh _shadowMissionDescription;
        [SerializeField]
        private TextMesh _reward;
		[SerializeField]
		private TextMesh _shadowReward;
		private Tweener moveTweenY;

		public PopupWeeklyMissionsCompletedView()
		{
		}

		protected override void OnStart()
		{
		    Close();
		}

		protected override void OnDisable()
		{

		}

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);
            if(model is MissionDescription)
            {
				var mission = model as MissionDescription;
				// The tasks from the missions manager are the format arguments for the localized
				// description pattern.
				var strs = DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.GetMissionTasks(mission);
				var content = string.Format(
	                        Localization.Instance.GetValueByKey(
		                                                 mission.GetMissionDescription()), strs);
				_shadowMissionDescription.text = _missionDescription.text = content;
				_shadowReward.text = _reward.text = mission.GetReward().ToString();
            }
		}


		public void Show()
		{
			gameObject.SetActive(true);
		    // Invoke finds Close by name after 3 seconds, so renaming Close would break the
		    // auto-hide without a compile error.
		    Invoke("Close", 3);
		}

		public override void Close()
		{
			gameObject.SetActive(false);
		}

	}

}
