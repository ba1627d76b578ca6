/*
 * Shows the results screen after a level is won and records the run into the level's saved data.
 * Applying a model updates the best crystals, artifacts and time and marks the level completed. It
 * then picks one of four results panels, by level type and by whether anything improved. Finally
 * it advances LevelItem.Current and unlocks the levels with that order; when no such level exists,
 * the next mission button is hidden, complete is shown, and the counter is moved back.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using System.Collections.Generic;
using BloomixQuest.UI.Game.Pause;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Domain;

namespace BloomixQuest.UI.Game
{
	
	public class PanelFinishView : UIView
	{
		[SerializeField]
		private PauseHudController _panelHeader;
		[SerializeField]
		private LevelTaskController _defaultResultsPanel;
		[SerializeField]
		private LevelTaskController _newBestResultsPanel;
		[SerializeField]
		private LevelTaskController _bossBeatenResultsPanel;
		[SerializeField]
		private LevelTaskController _bossBeatenNewBestResultsPanel;
		[SerializeField]
		private GameObject _btnComplete;
		[SerializeField]
		private GameObject _btnNextMission;
		private IGameModel _model;
		private bool _isLevelPassed = false; 

		private void OnEnable ()
		{
			_panelHeader.gameObject.SetActive (true);
			_panelHeader.SetupHUD ("mission_complete_title", true);
		}

		private void OnDisable ()
		{
			_panelHeader.gameObject.SetActive (false);
		}

		public event Action OnBtnCompleteEvent;

		public event Action OnBtnRestartEvent;

		public event Action OnBtnChallengesEvent;

		public event Action OnBtnNextLevelEvent;

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);
			_model = model as IGameModel;

			List<LevelItem> levels = AppController.Instance.Model.Levels;
			LevelItem current = AppController.Instance.GetCurrentGameLevel ();

			bool isNewBest = false;
			// Pursuit levels count as boss levels when choosing the results panel.
			bool isBossBooster = current.Type == LevelType.BossBattle || current.Type == LevelType.Pursuit;

			// Crystals and artifacts are replaced only when strictly higher, time only when
			// strictly lower; any improvement marks a new best.
			if (current.BestCrystals < _model.HonestlyCrystalsCollected) {
				isNewBest = true;
				current.BestCrystals = _model.HonestlyCrystalsCollected;
			}
			if (current.BestArtifacts < _model.QuestObjectsCollected) {
				isNewBest = true; 
				current.BestArtifacts = _model.QuestObjectsCollected;
			}
			// The run time comes from the timing utility, not from the model.
			int time = GameTimeUtility.Instance.GetLevelTimeInSeconds ();
			// A shorter time counts as a better time; an unset best of zero is always replaced.
			if (current.BestTime <= 0 || time < current.BestTime) {
				isNewBest = true;
				current.BestTime = time;
			}
			// Completion is set whether or not a best was beaten.
			current.Status = LevelStatus.Completed;

			// Example: a boss battle with no improvement gets _bossBeatenResultsPanel, while a
			// non-boss level where only the time improved gets _newBestResultsPanel.
			LevelTaskController panel = GetResultsPanel (isNewBest, isBossBooster);
			panel.gameObject.SetActive (true);
			panel.ApplyModel (_model);

			// LevelItem.Current is a static counter. It is raised here and then used as the order
			// to look up. Example: with Current at 3, it becomes 4, and levels with order 4 are
			// unlocked.
			LevelItem.Current += 1;
			Debug.Log ("PanelFinishView::OnApplyModel current level " + LevelItem.Current);
			List<LevelItem> nextLevels = levels.FindAll (level => level.Order == LevelItem.Current);
			// On the last level the counter is moved back, so it still holds the value it had on
			// entry.
			if (nextLevels.Count == 0) {
				_btnNextMission.SetActive (false);
				_btnComplete.SetActive (true);
				LevelItem.Current -= 1;
				return;
			}
			// Several levels can share an order. Each is unlocked unless already completed, so a
			// completed level is never set back to unlocked.
			foreach (var nextLevel in nextLevels) {
				if (nextLevel.Status != LevelStatus.Completed) {
					nextLevel.Status = LevelStatus.Unlocked;
				}
			}
		}

		/// <summary>
		/// The second parameter receives the boss-or-pursuit flag computed by the caller.
		/// </summary>
		private LevelTaskController GetResultsPanel (bool isNewBest, bool isBossBattle)
		{
			LevelTaskController panel = null;
			if (isBossBattle) {
				if (isNewBest) {
					panel = _bossBeatenNewBestResultsPanel;
				} else {
					panel = _bossBeatenResultsPanel;
				}
			} else {
				if (isNewBest) {
					panel = _newBestResultsPanel;
				} else {
					panel = _defaultResultsPanel;
				}
			}
			return panel;
		}

		private void OnBtnRestartClick ()
		{
			if (OnBtnRestartEvent != null) {
				OnBtnRestartEvent ();
			}
		}

		private void OnBtnCompleteClick ()
		{
			if (OnBtnCompleteEvent != null) {
				OnBtnCompleteEvent ();
			}
		}

		private void OnBtnChallengesClick ()
		{
			if (OnBtnChallengesEvent != null) {
				OnBtnChallengesEvent ();
			}
		}

		private void OnBtnNextMission ()
		{
			if (OnBtnNextLevelEvent != null) {
				OnBtnNextLevelEvent ();
			}
		}
	}
}
