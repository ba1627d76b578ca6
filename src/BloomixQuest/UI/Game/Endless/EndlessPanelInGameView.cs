/*
 * View for the endless run's HUD. Each applied EndlessRunnerModel sets the pause button's
 * visibility. Once the game has started, it also fills the time, score and crystal counters and
 * hides the start button. In challenge mode it additionally shows both players' names, scores and
 * photos and a bar scaled by the player's share of the enemy's score. A pause click raises
 * OnPauseGameEvent for the controller.
 */
using System;

using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;

namespace BloomixQuest.UI.Game.Endless
{
    public class EndlessPanelInGameView : UIView
    {
		[SerializeField] GameObject _multyplayerPart;
		[SerializeField] GameObject _enemyInfo;
		[SerializeField] TextMesh _myName;
		[SerializeField] TextMesh _enemyName;
		[SerializeField] TextMesh _myScore;
		[SerializeField] TextMesh _enemyScore;
		[SerializeField] tk2dSpriteFromTexture _myPhoto;
		[SerializeField] tk2dSpriteFromTexture _enemyPhoto;
		[SerializeField] tk2dSlicedSprite _myScoreProgress;

		[SerializeField] GameObject _btnStartGame;
		[SerializeField] TextMesh _tapToStart;
		[SerializeField] GameObject _btnPause;

		[SerializeField] TextMesh _topPanelScore;
		[SerializeField] TextMesh _topPanelCrystals;
		[SerializeField] TextMesh _topPanelTime;

        [SerializeField] BonusTimerController[] _bonusBars;

        public event Action OnPauseGameEvent;
		
		Holoville.HOTween.Tweener _tapToStartTween;

        /// <summary>
        /// Returns only the first bonus bar, so the array needs at least one element.
        /// </summary>
        public BonusTimerController BonusTimer { get { return _bonusBars[0]; } }
		
		protected override void OnStart ()
		{
			new Holoville.HOTween.TweenParms().Prop("localScale",Vector3.one * 1.2f).Loops(-1,Holoville.HOTween.LoopType.Yoyo).Ease(Holoville.HOTween.EaseType.EaseInOutQuad);
		}

		protected override void OnApplyModel (object model)
		{
			base.OnApplyModel (model);

			if (model is EndlessRunnerModel) {
				EndlessRunnerModel endlessModel = model as EndlessRunnerModel;

				// Pause is visible only between start and finish. Before the start the method
				// returns here, leaving the counters and the start button as they were.
				_btnPause.SetActive(endlessModel.IsGameStarted && !endlessModel.IsGameFinished);
				if(!endlessModel.IsGameStarted)
					return;
					
				_topPanelTime.text = endlessModel.LevelTimeFormatted;
				_topPanelScore.text = endlessModel.Me.Score.FormattedValue;
				// Shows the wallet plus this run's crystals: 100 gold and 40 collected shows 140,
				// the same total that finishing the run credits.
				_topPanelCrystals.text = (endlessModel.CrystalsCollected + App.AppController.Instance.Model.Wallet.Gold).ToString();

				_btnStartGame.SetActive(false);


				if(endlessModel.EndlessMode == EndlessMode.challengeMode)
				{
					_multyplayerPart.SetActive(true);
					_enemyInfo.SetActive(true);
					_myName.text = endlessModel.Me.DisplayName;
					_myScore.text = endlessModel.Me.Score.FormattedValue;
					// A null photo leaves the previous texture in place.
					if(endlessModel.Me.ProfilePhoto != null)
						_myPhoto.texture = endlessModel.Me.ProfilePhoto;
					_enemyName.text = endlessModel.Enemy.DisplayName;
					_enemyScore.text = endlessModel.Enemy.Score.FormattedValue;
					if(endlessModel.Enemy.ProfilePhoto != null)
						_enemyPhoto.texture = endlessModel.Enemy.ProfilePhoto;
					// This is the fraction of the enemy's score reached, clamped to 0..1: 300
					// against 400 gives 0.75, and 500 against 400 gives 1. It becomes the bar's x
					// scale.
					float progressP = UnityEngine.Mathf.Clamp(endlessModel.Me.Score.Value / endlessModel.Enemy.Score.Value,0.0f,1.0f);
					_myScoreProgress.scale = new Vector3(progressP,1.0f,1.0f);
				}
			}
		}

        void OnBtnPauseGameClick()
        {
            if(OnPauseGameEvent != null)
            {
                OnPauseGameEvent();
            }
        }
    }
}
