/*
 * Drives the game-services popup. On enable, the weekly-missions button turns green and clickable,
 * and missions are generated, only if the first level of chapter 1, 2 or 3 is unlocked. Otherwise
 * the button is greyed out and its collider stays off. The click handlers switch to the weekly
 * missions panel held by the menu controller's view, or open leaderboards, achievements or saved
 * games through platform services. Each handler logs an analytics screen.
 */
using CytaVan;
using CytaVan.Core;
using CytaVan.Core.DailyMission;
using CytaVan.Domain;
using UnityEngine;

public class PanelGameServices : MonoBehaviour, IClosable
{
	#region Private Variables

	/// <summary>
	/// Cached in Start from the menu facade; OnWeeklyMissionsClick relies on it being assigned.
	/// </summary>
	private MenuController _controller;

	private const string LeaderboardId = "LEADERBOARD_ID_PLACEHOLDER";

	#endregion

	#region Serialized Variables

	[SerializeField]
	private GameObject btnWeeklyMissions;

	[SerializeField]
	private UISprite btnWeeklyMissionsSprite;

	[SerializeField]
	private UILabel btnWeeklyMissionsLabel;

	[SerializeField]
	private GameObject savedBtn;

	#endregion

	#region MonoBehaviour callbacks

	private void Start()
	{
		_controller = MenuFacade.Instance.MenuController;
	}

	private void OnEnable()
	{
		Collider btnWeeklyMissionsCollider = btnWeeklyMissions.GetComponent<Collider>();
		// The collider is switched off first, so the button stays unclickable unless the unlock
		// check below turns it back on.
		btnWeeklyMissionsCollider.enabled = false;

		// if chapter1 or chapter2 or chapter3 was unlocked then show weekly mission else disable it
		if (GameStatisticNew.Instance.IsLevelUnlocked("ch_01_lvl_01") ||
		    GameStatisticNew.Instance.IsLevelUnlocked("ch_02_lvl_01") ||
		    GameStatisticNew.Instance.IsLevelUnlocked("ch_03_lvl_01"))
		{
			// Passes false here, whereas the main menu's UpdateUI passes true to the same call.
			MissionManager.Instance.GenerateNewMissions(false);
			btnWeeklyMissionsSprite.spriteName = "btn_buy-green";
			btnWeeklyMissionsLabel.gradientTop = new Color32(255, 236, 191, 255);
			btnWeeklyMissionsLabel.gradientBottom = new Color32(255, 246, 223, 255);
			btnWeeklyMissionsLabel.effectColor = new Color32(228, 139, 159, 255);

			btnWeeklyMissionsCollider.enabled = true;
		}
		else
		{
            btnWeeklyMissionsSprite.spriteName = "btn_buy-grey";
            btnWeeklyMissionsLabel.gradientTop = new Color32(54, 54, 54, 255);
            btnWeeklyMissionsLabel.gradientBottom = new Color32(61, 61, 61, 255);
            btnWeeklyMissionsLabel.effectColor = new Color32(95, 95, 95, 255);
			btnWeeklyMissionsCollider.enabled = false;
		}

        GameAnalytics.LogScreen("GameServices");
    }

	#endregion

	#region Interfaces realization

	#region IClosable

	/// <summary>
	/// Pops this panel from the popup stack, hides it and reports the main menu screen.
	/// </summary>
	public void Close()
	{
		PopupManager.Instance.RemoveCurrentPopup();
		gameObject.SetActive(false);
		GameAnalytics.LogScreen("MainMenu");
	}

	#endregion

	#endregion

	#region Clickable

	public void OnWeeklyMissionsClick()
	{
		// Hides this panel, then activates and refreshes the weekly missions panel, whose OnEnable
		// registers it as the current popup.
		gameObject.SetActive(false);
		_controller.View.PanelWeeklyMissions.gameObject.SetActive(true);
		_controller.View.PanelWeeklyMissions.UpdateMissions();
        GameAnalytics.LogScreen("WeeklyMissionPanel");
    }

	public void OnLeaderboardsClick()
	{
		// Leaderboards and achievements both pass the same identifier constant and the all-time
		// scope; only the view state differs.
		EndlessContext.Instance.ShowGameCenterViewController(
			EndlessViewControllerState.Leaderboards,
			EndlessLeaderboardTimeScope.AllTime,
			LeaderboardId);
        GameAnalytics.LogScreen("LeaderBoard");
    }

    public void OnAchievmentsClick()
	{
		EndlessContext.Instance.ShowGameCenterViewController(
			EndlessViewControllerState.Achievements,
			EndlessLeaderboardTimeScope.AllTime,
			LeaderboardId);
        GameAnalytics.LogScreen("Achievments");
    }

	public void OnSavedGamesClick()
	{
        SavedGameService.Instance.ShowSavedGamesUI(7);
		GameAnalytics.LogScreen("SavedGames");
    }

	#endregion

}
