/*
 * Drives the defeat panel. On enable it resets to the pay-to-continue view and starts a countdown;
 * when the countdown runs out, the score is sent and the controller ends the run. UpdateUI picks
 * the challenge or endless button and works out the crystal price to continue from the model's
 * collision count. The continue button spends crystals if there are enough, or else switches to
 * the purchase view and re-runs UpdateUI. SetController must run before any callback, since they
 * all go through _controller.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Holoville.HOTween;
using CytaVan;
using CytaVan.Domain;
using CytaVan.Core;

// Компонент, отвецает за поведение панели с результатом игры
public class PanelERGameDefeatBehaviour : MonoBehaviour {
    #region Fields
    private EndlessRunnerController _controller;

    [HideInInspector]
    public int timerSeconds;

    [SerializeField]
    private int _timerStartValue = 10;

    [SerializeField]
    private UILabel _timer;

    [SerializeField]
    private UILabel _question;

    [SerializeField]
    private GameObject _timerPart;

    [SerializeField]
    private GameObject _iAPPart;

    [SerializeField]
    private UISprite _btnPlay;

    [SerializeField]
    private GameObject _challengeButton;

    [SerializeField]
    private GameObject _endlessButton;

    [SerializeField]
    private GameObject _iap1;

    [SerializeField]
    private GameObject _iap2;

    [SerializeField]
    private GameObject _iap3;

    private Tweener _timerTweener;
    private int _collidePrice;
    private EndlessRunnerModel _model;
    #endregion

    #region Public
    public void SetController(EndlessRunnerController controller) {
        _controller = controller;
    }
    #endregion

    #region Unity Methods

    private void Start()
    {
        if (GameUtils.IsIphone4 || GameUtils.IsIphone5)
        {
            // Shrinks the panel to 90% on the smaller iPhone screens.
            transform.localScale = Vector3.one * 0.9f;
        }
    }
    #endregion

    #region Interface

    public void UpdateUI(EndlessRunnerModel model) {
        _model = model;
        if (_model != null)
        {
            // The challenge button is shown only to an authenticated player on a non-Android
            // device; everyone else gets the endless button.
            if (MonoSingleton<EndlessContext>.Instance.IsPlayerAuthenticated() && !GameUtils.IsAndroid())
            {
                _endlessButton.SetActive(false);
                _challengeButton.SetActive(true);
            }
            else
            {
                _challengeButton.SetActive(false);
                _endlessButton.SetActive(true);
            }

        }
        // Условие для отображения панелей продолжить за кристаллы или покупка кристаллов
        if (_timerPart.activeSelf) {
            _btnPlay.spriteName = "btn_play_pay";
            string questionStart = Localization.Instance.GetValueByKey("endless_continue_part1");
            string questionEnd = Localization.Instance.GetValueByKey("endless_continue_part2");
            // The price index is the collision count minus one, using zero when there are no
            // collisions and the last entry once the count runs past the array. With four prices,
            // Collides 0 or 1 gives index 0, 3 gives index 2, and 5 gives index 3.
            if (_model.Collides > model.CollidePrices.Length - 1) {
                _collidePrice = _model.CollidePrices[_model.CollidePrices.Length - 1];
            } else {
                _collidePrice = _model.CollidePrices[_model.Collides <= 0 ? 0 : _model.Collides - 1];
            }
            _question.text = string.Format("{0} {1} {2}", questionStart, _collidePrice, questionEnd);
        } else {
            // In the purchase view the price from the last timer-view pass is reused. If stored
            // crystals fall short, the play button shows its empty sprite and the buy buttons
            // start scale tweens.
            if (GameStatisticNew.Instance.TotalCrystals < _collidePrice) {
                _btnPlay.spriteName = "btn_play_empty";
                HOTweenUtility.TweenScale(_iap1, 2, 1.15f, 0.3f, 1f, null);
                HOTweenUtility.TweenScale(_iap2, 2, 1.15f, 0.3f, 1.5f, null);
                HOTweenUtility.TweenScale(_iap3, 2, 1.15f, 0.3f, 2f, null);
                HOTweenUtility.TweenScale(_iap2, -1, 1.15f, 0.3f, 2.5f, null);
            } else {
                _btnPlay.spriteName = "btn_play_pay";

            }
        } 
    }
    #endregion

    #region Unity Methods

    private void OnEnable() {
        _timerPart.SetActive(true);
        _iAPPart.SetActive(false);
        // Each time the panel appears it returns to the countdown view, even if the purchase view
        // was showing when it was last hidden.
        StartTimer();
        GameAnalytics.LogScreen("Defeat_" + Application.loadedLevelName);
    }

    private void OnDisable() {
        // Killing the tween keeps OnTimerEnd from firing while the panel is hidden.
        if (_timerTweener != null) {
            _timerTweener.Kill();
            _timerTweener = null;
        }
    }

    #endregion

    private void StartTimer() {
        timerSeconds = _timerStartValue;    
        _timer.text = timerSeconds.ToString();
        // The tween moves the transform to its own position, so nothing visibly moves; it only
        // serves as a one-second tick repeated timerSeconds times. With the default 10, the label
        // counts 10, 9 … 0 and then OnComplete calls OnTimerEnd. Time-scale independence keeps it
        // ticking even when Time.timeScale is zero.
        TweenParms parms = new TweenParms();
        parms.Prop("position", transform.position);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        parms.OnStepComplete(delegate {
            timerSeconds--;
            _timer.text = timerSeconds.ToString();
        });
        parms.OnComplete(OnTimerEnd);
        parms.Loops(timerSeconds);
        _timerTweener = HOTween.To(transform, 1f, parms);
    }

    #region Button Callbacks 
    // Кнопка для продолжения игры
    public void OnBtnContinueGameClick() {
        // The countdown is stopped first so that OnTimerEnd cannot end the run while the player
        // continues or buys.
        if (_timerTweener != null) {
            _timerTweener.Kill();
            _timerTweener = null;
        }
        // Crystals picked up this run count toward the price and are used first. With a price of
        // 10, 3 collected and 20 stored, 23 >= 10, so storage drops to 13 and the run's count
        // resets to 0.
        if (_model.CrystalsCollected + (int)CytaVan.Core.GameStatisticNew.Instance.TotalCrystals >= _collidePrice) {
            MonoSingleton<GameAnalytics>.Instance.TrackEndlessUseGemsToPlay(_collidePrice);
            GameStatisticNew.Instance.TotalCrystals -= (ObscuredInt)(_collidePrice - _model.CrystalsCollected);
            _model.CrystalsCollected = 0;
            _controller.OnBtnContinueGameAfterDefeat();
        } else {
            _timerPart.SetActive(false);
            _iAPPart.SetActive(true);
            // Switches to the purchase view and refreshes it, so the else branch of UpdateUI
            // applies.
            UpdateUI(_controller.Model);
        }
    }

    // Кнопка для рестарта игры
    public void OnBtnRestartClick() {
        _controller.OnBtnRestart();
    }

    // Кнопка для возвращения в главное меню
    public void OnBtnReturnToMenuClick() {
        _controller.OnBtnReturnToMenu();
    }
    /// <summary>
    /// The score is sent before the controller handles the end of the defeat timer.
    /// </summary>
    private void OnTimerEnd() {
        _controller.SendScoreToGameService();
        _controller.OnDefeatTimerEnd();
    }


    

    // Покупка 1500 кристаллов
    public void OnBtnBuy1500CrystallsClick() {
        MonoSingleton<PurchasingBehaviour>.Instance.Buy1500Crystalls(null);
    }

    // Покупка 4500 кристаллов
    public void OnBtnBuy4500CrystallsClick() {
        MonoSingleton<PurchasingBehaviour>.Instance.Buy4500Crystalls(null);
    }

    // Покупка 10000 кристаллов
    public void OnBtnBuy10000CrystallsClick() {
        MonoSingleton<PurchasingBehaviour>.Instance.Buy10000Crystalls(null);
    }
    public void OnChallengeBtnClick()  
    {
        _controller.OnBtnChallege();
    }

    public void OnShowContestLeaderboard() {
        string leaderboardId = "LEADERBOARD_ID_PLACEHOLDER";
        // Opens the all-time leaderboard through the shared context held by the view.
        _controller.View.Context.ShowGameCenterViewController(
         EndlessViewControllerState.Leaderboards, CytaVan.Domain.EndlessLeaderboardTimeScope.AllTime, leaderboardId);
    }
    #endregion
}
