/*
 * Drives a pop-up that slides into view either to announce new weekly missions or to report one
 * completed mission, then slides back out on a timer. MissionManager reaches
 * ShowMissionCompleteMessage through a delegate that OnEnable registers, while
 * ShowNewMissionsMessage is public for other callers. Both entry points switch which of the two
 * content roots is visible, run the shared slide-in tween and schedule the slide-out. OnClick only
 * responds while the new-missions view is the visible one, and then opens the weekly missions
 * panel.
 */
#region

using CytaVan;
using CytaVan.Core;
using CytaVan.Core.DailyMission;
using Holoville.HOTween;
using UnityEngine;

#endregion

public class PanelWeeklyMissionsPopUp : MonoBehaviour {
#pragma warning disable 649
	[SerializeField]
	private GameObject newMissionsRoot;
	[SerializeField]
	private UILabel _lblNewMissions;
	[SerializeField]
	private GameObject missionCompleteRoot;
	[SerializeField]
	private GameObject _complete;
	[SerializeField]
	private GameObject _mission;
	[SerializeField]
	private UILabel _lblCrystals;
	[SerializeField]
	private UILabel _lblMission;
	[SerializeField]
	private GameObject popUp;
#pragma warning restore 649

	private void OnEnable() {
		// The handler is registered on each enable and is never removed here, so MissionManager
		// keeps pointing at this instance.
		MissionManager.Instance.showMissionCompleteMessage = ShowMissionCompleteMessage;
	}
	
	public void ShowNewMissionsMessage() {
		popUp.SetActive(true);
		newMissionsRoot.SetActive(true);
		missionCompleteRoot.SetActive(false);
		ShowPanel();
		// Schedules the slide-out 9 units after the slide-in begins; the slide-in itself lasts 1.
		HOTweenUtility.TweenTimer(9, () => HidePanel());
	}

	public void ShowMissionCompleteMessage(MissionDescription missionDesc) {
		popUp.SetActive(true);
		newMissionsRoot.SetActive(false);
		missionCompleteRoot.SetActive(true);

		_mission.SetActive(true);
		_complete.SetActive(false);

		// The task values fill the placeholders of the localized description template in the next
		// line.
		var tasks = MissionManager.Instance.GetMissionTasks(missionDesc);
		var description = string.Format(Localization.Instance.GetValueByKey(missionDesc.GetMissionDescription()) , tasks);
		_lblMission.text =description;
		_lblCrystals.text = missionDesc.GetReward().ToString();

		ShowPanel();
		// The two timers run side by side: the mission text shows for 3.7, the "complete" view
		// replaces it and stays until the slide-out starts at 5.7.
		HOTweenUtility.TweenTimer(5.7f, () => HidePanel());
		HOTweenUtility.TweenTimer(3.7f, () => {
			_mission.SetActive(false);
			_complete.SetActive(true);
		});
	}

	public void OnClick() {
		// Completion messages ignore clicks, because only the new-missions view leads to the
		// weekly missions panel.
		if (!newMissionsRoot.activeSelf)
			return;
		
		HidePanel();
		// The panel is made the current popup before it is activated and refreshed.
		PopupManager.Instance.SetCurrentPopup(MenuFacade.Instance.MenuController.View.PanelWeeklyMissions);
		MenuFacade.Instance.MenuController.View.PanelWeeklyMissions.gameObject.SetActive(true);
		MenuFacade.Instance.MenuController.View.PanelWeeklyMissions.UpdateMissions();

	}

	private void ShowPanel() {
		var parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(0f, 500f, 0f));
		parms.Ease(EaseType.EaseOutBack);
		// Time-scale-independent updating keeps the slide moving even when Time.timeScale is 0.
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		// Moves the pop-up to local y 500 over 1 unit, and EaseOutBack overshoots slightly before
		// it settles.
		HOTween.To(popUp.transform, 1f, parms);
	}
	
	private void HidePanel() {
		var parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(0f, 800f, 0f));
		parms.Ease(EaseType.EaseInBack);
		parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		// Slides back to local y 800, and EaseInBack pulls back a little before it moves.
		HOTween.To(popUp.transform, 1f, parms);
	}
}
