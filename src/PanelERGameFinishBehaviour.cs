/*
 * Fills in the results panel at the end of an endless run. In challenge mode it shows both
 * players' names, scores and photos, picks a win or lose message and clears the selected
 * challenge; otherwise it shows the single score and the player's photo. Update rewrites
 * everything each frame from the controller's model, so when PlayScoreCounting animates the
 * model's scores, the labels follow. Start and Update both read _controller, so SetController has
 * to run before the component starts.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan;
using CytaVan.Domain;
using CodeStage.AntiCheat.ObscuredTypes;
using CytaVan.Core;

// Компонент, отвечающий за поведение панели с результатом бесконечного режима
public class PanelERGameFinishBehaviour : MonoBehaviour {

    private EndlessRunnerController _controller;

    #region Serialized Fields
    [SerializeField]
    private GameObject _multyplayerPart;

    [SerializeField]
    private GameObject _mContainer1;

    [SerializeField]
    private GameObject _mContainer2;

    [SerializeField]
    private GameObject _mWinner;

    [SerializeField]
    private GameObject _mWinEffect;

    [SerializeField]
    private UILabel _mFinalScore;

    [SerializeField]
    private UILabel _mFinalMessage;

    [SerializeField]
    private UITextureCustom _mWinnerPhoto;


    [SerializeField]
    private GameObject _singleplayerPart;

    [SerializeField]
    private UILabel _sFinalScore;

    [SerializeField]
    private UITextureCustom _sWinnerPhoto;

    [SerializeField]
    private GameObject _sWinner;

    [SerializeField]
    private UILabel _myName;

    [SerializeField]
    private UILabel _enemyName;

    [SerializeField]
    private UILabel _myScore;

    [SerializeField]
    private UILabel _enemyScore;

    [SerializeField]
    private UITextureCustom _myPhoto;

    [SerializeField]
    private UITextureCustom _enemyPhoto;

    [SerializeField]
    private GameObject _challengeButton;

    [SerializeField]
    private GameObject _leaderboardsButton;

    #endregion

    private void OnEnable() {
        GameAnalytics.LogScreen("Finish_" + Application.loadedLevelName);
    }

    public void SetController(EndlessRunnerController controller) {
        _controller = controller;
    }

    #region Unity Methods

    private void Start()
    {
        // Photo loading starts here. UpdateUI copies the texture whenever ProfilePhoto is
        // non-null, so the photo appears on a later frame.
        _controller.Model.Me.LoadPhoto();
        if (_controller.Model.EndlessMode == EndlessMode.challengeMode)
        {
            _controller.Model.Enemy.LoadPhoto();    
        }
    }

    public void UpdateUI(EndlessRunnerModel model)
    {
        // Обновление и видимость панелей для одиночного и бесконечмого режимов
        if (model.EndlessMode == EndlessMode.challengeMode)
        {
            _multyplayerPart.SetActive(true);
            _singleplayerPart.SetActive(false);

            _myName.text = model.Me.DisplayName;
            _myScore.text = model.Me.Score.FormattedValue;
            if (model.Me.ProfilePhoto != null)
            {
                _myPhoto.mainTexture = model.Me.ProfilePhoto;
            }

            _enemyName.text = model.Enemy.DisplayName;
            _enemyScore.text = model.Enemy.Score.FormattedValue;
            if (model.Enemy.ProfilePhoto != null)
            {
                _enemyPhoto.mainTexture = model.Enemy.ProfilePhoto;
            }
            // Only a strictly higher score wins: at 100 to 100 the lose message and the enemy
            // photo are shown, and the win effect stays off.
            if (model.Me.Score.Value > model.Enemy.Score.Value)
            {
                _mFinalMessage.text = Localization.Instance.GetValueByKey("endless_win");
                if (model.Me.ProfilePhoto != null)
                {
                    _mWinnerPhoto.mainTexture = model.Me.ProfilePhoto;
                }
                MonoSingleton<EndlessContext>.Instance.SelectedChallenge = null;
                _mWinEffect.SetActive(true);
            }
            else
            {
                _mFinalMessage.text = Localization.Instance.GetValueByKey("endless_lose");
                if (model.Enemy.ProfilePhoto != null)
                {
                    _mWinnerPhoto.mainTexture = model.Enemy.ProfilePhoto;
                }
                _mWinEffect.SetActive(false);
            }
            // The challenge selection is cleared whatever the outcome.
            MonoSingleton<EndlessContext>.Instance.SelectedChallenge = null;

            _mFinalScore.text = model.Me.Score.FormattedValue;
        }
        else
        {

            _sFinalScore.text = model.Me.Score.FormattedValue;
            if (model.Me.ProfilePhoto != null)
            {
                _sWinnerPhoto.mainTexture = model.Me.ProfilePhoto;
            }
            else
            {
                // With no photo yet, a load is requested; since Update calls this every frame, the
                // request repeats until ProfilePhoto is set.
                model.Me.LoadPhoto();
            }

        }

        // Authenticated players get the challenge button on non-Android devices and the
        // leaderboard button on Android; other players get only the leaderboard button.
        if (MonoSingleton<EndlessContext>.Instance.IsPlayerAuthenticated())
        {
            _challengeButton.SetActive(!GameUtils.IsAndroid());
            _leaderboardsButton.SetActive(GameUtils.IsAndroid()); 
        }
        else
        {
            _challengeButton.SetActive(false);
            _leaderboardsButton.SetActive(true);
        }
    }
    #endregion

    #region Interface

    // Скрытие и показ панелей со счетом
    public void ShowMyPhoto() {
        // Scales the single-player winner block to unit size over one second, unaffected by the
        // time scale.
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", Vector3.one);
        parms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
        HOTween.To(_sWinner.transform, 1f, parms);
    }

    // Анимация счета
    public void PlayScoreCounting() {
        // The default update type is changed so that the tweens below, whose parameters set none,
        // also ignore the time scale. The timer at the end puts it back to Update.
        HOTween.defUpdateType = UpdateType.TimeScaleIndependentUpdate;
        // Final scores are captured as ints, dropping any fraction, then both model values are
        // zeroed so the tweens can count them up again. The model ends up holding the truncated
        // totals.
        int myLerp = (int)_controller.Model.Me.Score.Value;
        int enemyLerp = (int)_controller.Model.Enemy.Score.Value;
        _controller.Model.Me.Score.Value = 0f;
        _controller.Model.Enemy.Score.Value = 0f;
        // Each score sequence is a 1 s wait, a 3 s count-up, a 0.5 s pulse played twice as a yoyo,
        // and a 1 s wait, 6 s in all.
        Sequence mySeq = new Sequence();
        mySeq.AppendInterval(1f);
        mySeq.Append(HOTween.To(_controller.Model.Me.Score, 3f, new TweenParms().Prop("Value", myLerp)));
        mySeq.Append(HOTween.To(_myScore.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 1.1f).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseOutQuad)));
        mySeq.AppendInterval(1f);
        mySeq.Play();

        Sequence enemySeq = new Sequence();
        enemySeq.AppendInterval(1f);
        enemySeq.Append(HOTween.To(_controller.Model.Enemy.Score, 3f, new TweenParms().Prop("Value", enemyLerp)));
        enemySeq.Append(HOTween.To(_enemyScore.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one * 1.1f).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseOutQuad)));
        enemySeq.AppendInterval(1f);
        enemySeq.Play();

        Sequence scoreSeq = new Sequence();
        // The container swap waits for the enemy sequence: container 1 shrinks from 6 s to 7 s,
        // then container 2 grows from 7 s to 8 s.
        scoreSeq.AppendInterval(enemySeq.fullDuration);
        scoreSeq.Append(HOTween.To(_mContainer1.transform, 1f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack)));
        scoreSeq.Append(HOTween.To(_mContainer2.transform, 1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)));
        scoreSeq.Play();

        Sequence winnerImgSeq = new Sequence();
        // The winner image starts one second after the score sequences, at 7 s, together with the
        // second container.
        winnerImgSeq.AppendInterval(enemySeq.fullDuration + 1f);
        winnerImgSeq.Append(HOTween.To(_mWinner.transform, 1f, new TweenParms().Prop("localScale", Vector3.one)));
        winnerImgSeq.Play();

        // Fires after 6 s + 8 s = 14 s, once every sequence is done, and restores the normal
        // update type.
        HOTweenUtility.TweenTimer(mySeq.fullDuration + scoreSeq.fullDuration, 1, delegate {
            HOTween.defUpdateType = UpdateType.Update;
        });
    }
	#endregion

    private void Update()
    {
        // Refreshes every frame so the labels track the animated scores and the photos show once
        // they are loaded.
        UpdateUI(_controller.Model);
    }

    #region Button Callbacks

    // Кнопка для продолжения игры (видимая только после проигрыша)
    public void OnBtnContinueGameClick() {
        _controller.OnBtnContinueGame();
    }

    // Кнопка для рестарта игры
    public void OnBtnRestartClick() {
        _controller.OnBtnRestart();
    }

    // Кнопка для возвращения в главное меню
    public void OnBtnReturnToMenuClick() {
        _controller.OnBtnReturnToMenu();
    }

    public void OnChallengeBtnClick()  
    {
        _controller.OnBtnChallege();
    }

    public void OnShowContestLeaderboard() {
        string leaderboardId = "LEADERBOARD_ID_PLACEHOLDER";
        // Same all-time leaderboard call as the defeat panel.
        _controller.View.Context.ShowGameCenterViewController(
         EndlessViewControllerState.Leaderboards, CytaVan.Domain.EndlessLeaderboardTimeScope.AllTime, leaderboardId);

        
    }

    #endregion
}
