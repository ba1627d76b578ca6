/*
 * View for the endless finish panel. While enabled, it shows the shared header with the
 * mission-complete title. For an EndlessRunnerModel, it fills every score widget, keeps a best
 * score in PlayerPrefs and reports a new best to the game service. Each click handler raises the
 * matching public event for the finish controller, and a click with no subscriber does nothing.
 */
using System;
using System.Diagnostics;

using UnityEngine;

using CytaVan.UI;
using CytaVan.Core;

using BloomixQuest.UI.Game.Pause;

using Debug = UnityEngine.Debug;

namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessPanelFinishView : UIView
	{
        [SerializeField] PauseHudController _panelHeader;

		[SerializeField] GameObject _resultsSingleContainer;
		[SerializeField] GameObject _resultsMultiplayerContainer;
		[SerializeField] GameObject _resultsNewBestContainer;

		[SerializeField] EndlessPlayerScoresController[] _myScores;
		[SerializeField] TextMesh[] _previousBest;

		public event Action OnBtnChallengesEvent;
		public event Action OnBtnLeaderboardEvent;
		public event Action OnBtnCompleteEvent;
		public event Action OnBtnRestartEvent;

		void OnEnable ()
		{
            _panelHeader.gameObject.SetActive(true);
            _panelHeader.SetupHUD("mission_complete_title", true, null);
		}

		void OnDisable ()
		{
            _panelHeader.gameObject.SetActive(false);
		}

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);

			if (model is EndlessRunnerModel) {
				EndlessRunnerModel endlessModel = model as EndlessRunnerModel;

                // The score is cast to int for PlayerPrefs and score reporting.
                int currBest = (int)endlessModel.Me.Score.Value;

                for (int i = 0; i < _myScores.Length; i++)
                {
                    _myScores[i].ApplyModel(endlessModel);
                }

                int prevBestValue = PlayerPrefs.GetInt("previous_best", 0);

                // Only a strictly higher score is stored and reported. A stored 500 and a current
                // 520 writes and reports 520, while a tie at 500 changes nothing.
                if(currBest > prevBestValue)
                {
                    PlayerPrefs.SetInt("previous_best", currBest);
					GameServiceContext.Instance.ReportScore(System.Convert.ToInt64 (currBest),"YOUR_LEADERBOARD_ID");
                }
					
				// These labels receive this run's score, not the stored value.
				for (int i = 0; i < _previousBest.Length; i++) {
					_previousBest[i].text = "" + currBest;
				}
			}
		}

		void OnBtnRestartClick ()
		{
			if(OnBtnRestartEvent != null)
			{
				OnBtnRestartEvent();
			}
		}

		void OnBtnChallengeClick ()
		{
			if(OnBtnChallengesEvent != null)
			{
				OnBtnChallengesEvent();
			}
		}

		void OnBtnLeaderboardClick ()
		{
			if(OnBtnLeaderboardEvent != null)
			{
				OnBtnLeaderboardEvent();
			}
		}

		void OnBtnCompleteClick ()
		{
			if(OnBtnCompleteEvent != null)
			{
				OnBtnCompleteEvent();
			}
		}
	}
}
