/*
 * Runs the main menu panel. It shows the level-choice, weekly-missions and runner buttons
 * according to level and chapter unlocks and a stored Endless value. A badge shows the number of
 * loaded challenges. On each enable that passes the unlock check, a timer shows a helper hand
 * pointing at the showroom. That delay grows with each such enable, but the counter is persisted
 * only when the showroom is opened. OnEnable subscribes to the challenge-loaded event, and
 * OnDisable unsubscribes and kills the timer.
 */
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using CytaVan.Core.DailyMission;
using CytaVan.Domain;
using Holoville.HOTween;
using UnityEngine;

public class PanelMainMenuBehaviour : MonoBehaviour
{
	[SerializeField]
	private GameObject _btnChooseLevel;

	[SerializeField]
	private UISprite _btnPlaySprite;

	[SerializeField]
	private GameObject _runnerButton;

	[SerializeField]
	private GameObject _runnerChallengesPanel;

	[SerializeField]
	private UILabel _runnerChallengesLabel;

	[SerializeField]
	private GameObject showRoomHelpHand;

	private MenuController _controller;
	private Tweener showRoomHandTweener;
	/// <summary>
	/// Multiplier for the helper-hand delay, read from PlayerPrefs and clamped to 1..22 after each
	/// increment.
	/// </summary>
	private int showRoomCoeffModifier = 1;

	#region MonoBehaviour callbacks
	void Start()
	{
		UpdateUI();
	}

	void OnEnable()
	{
		_controller = MenuFacade.Instance.MenuController;

		if(PlayerPrefs.HasKey("ShowRoomHelper")) 
		{
			showRoomCoeffModifier = PlayerPrefs.GetInt("ShowRoomHelper");
		}

		if (GameStatisticNew.Instance.IsLevelUnlocked("ch_01_lvl_01") ||
		    GameStatisticNew.Instance.IsLevelUnlocked("ch_02_lvl_01") ||
		    GameStatisticNew.Instance.IsLevelUnlocked("ch_03_lvl_01")) 
		{
			// The delay is the modifier times 15: a stored 1 gives 15, then the modifier becomes
			// 2, so a later enable waits 30. From 22 it stays at 22, giving 330. The hand appears
			// only if the showroom is not open when the timer fires.
			showRoomHandTweener = HOTweenUtility.TweenTimer(showRoomCoeffModifier * 15.0f, () =>
			{
				if(!MenuFacade.Instance.View.ShowroomController.IsOpen && showRoomHelpHand != null)
				{
					showRoomHelpHand.SetActive(true);
				}
			});

			showRoomCoeffModifier++;
			showRoomCoeffModifier = Mathf.Clamp(showRoomCoeffModifier, 1, 22);
		}

		_runnerChallengesPanel.SetActive(false);

		// Subscribing before requesting the load keeps the handler in place for the result, and
		// the matching removal in OnDisable stops repeated enables from stacking handlers.
		EndlessContext.Instance.OnChallengesLoaded += OnChallengesLoaded;	
		EndlessContext.Instance.LoadChallengesList();
	}

	void OnDisable()
	{
		if (showRoomHandTweener != null)
		{
			HOTween.Kill(showRoomHandTweener);
		}

		EndlessContext.Instance.OnChallengesLoaded -= OnChallengesLoaded;
	}

	#endregion

	#region Callbacks from CytaVan
	private void OnChallengesLoaded(List<EndlessChallenge> gameCenterChallenges)
	{
		MonoLog.Log(MonoLog.Channel.GameCenter, "PanelMainMenuBehaviour::OnChallengesLoaded " + (gameCenterChallenges != null ? gameCenterChallenges.Count : 0));
		// A null or empty list hides the badge; otherwise the badge shows the count.
		if (gameCenterChallenges != null && gameCenterChallenges.Count > 0)
		{
			_runnerChallengesLabel.text = gameCenterChallenges.Count.ToString();
			_runnerChallengesPanel.SetActive(true);
		}
		else
		{
			_runnerChallengesPanel.SetActive(false);
		}
	}
	#endregion

	public void UpdateUI()
	{
		if (GameStatisticNew.Instance.IsLevelUnlocked("ch_01_lvl_01") 
		    || GameStatisticNew.Instance.IsLevelUnlocked("ch_02_lvl_01") 
		    || GameStatisticNew.Instance.IsLevelUnlocked("ch_03_lvl_01"))
		{
			_btnChooseLevel.SetActive(true);
		    // Uses _controller, which OnEnable assigns; Unity runs OnEnable before Start, so it is
		    // set when Start calls this method.
		    _controller.View.BtnWeeklyMissions.SetActive(true);

            MissionManager.Instance.GenerateNewMissions(true);
		}
		else
		{
			_btnChooseLevel.SetActive(false);
		}


		if(GameStatisticNew.Instance.IsChapterUnlocked(1) && 
		   GameStatisticNew.Instance.IsChapterUnlocked(2) && 
		   GameStatisticNew.Instance.IsChapterUnlocked(3))
		{
			// With chapters 1, 2 and 3 all unlocked, the runner button is also animated by a scale
			// tween.
			HOTweenUtility.TweenScale(_runnerButton, -1, 1.2f, 0.5f, 0f, null);
		}


		int endless = 0;
		if (PlayerPrefs.HasKey("Endless")){
			endless = PlayerPrefs.GetInt("Endless");
		}

		bool runnerShouldBeOpen = false;
		// The runner button shows when the first level of chapter 1 is unlocked or a nonzero
		// Endless value is stored; a missing key counts as 0.
		if (GameStatisticNew.Instance.IsLevelUnlocked("ch_01_lvl_01") || endless != 0)
		{
			runnerShouldBeOpen = true;
		}

		if (runnerShouldBeOpen)
		{
			_runnerButton.SetActive(true);
		}
		else
		{
			_runnerButton.SetActive(false);
		}
	}

	public void OnOpenShowroom()
	{
		_controller.OnOpenShowroom();

		if (showRoomHelpHand != null)
		{
			// Stores the already incremented multiplier, so the next helper-hand delay is longer
			// than the one just shown.
			PlayerPrefs.SetInt("ShowRoomHelper", showRoomCoeffModifier);
			showRoomHelpHand.SetActive(false);
		}
	}
}
