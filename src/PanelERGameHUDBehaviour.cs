/*
 * Renders the in-game HUD of the endless runner. Start sizes the challenge block for smaller
 * iPhones, pulses the tap-to-start label and slides the store panel into view. The start button
 * stops that pulse, slides the store panel out and tells the controller the game has begun.
 * UpdateUI does nothing until the model reports a started game; then it hides the start button
 * and, in challenge mode, shows both players with a progress bar and a crown for the leader.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan;
using CytaVan.Domain;
using CytaVan.Core;

// Компонент, отвевающий за отрисовку интерфейса во время геймплея бесконечки
// Обновляет данные о времени, о количестве кристаллов, о навыках
public class PanelERGameHUDBehaviour : MonoBehaviour {

    private EndlessRunnerController _controller;
    #region Serialized Fields

    [SerializeField]
    private GameObject _multyplayerPart;

    [SerializeField]
    private GameObject _storePanel;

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
    private UISprite _myScoreProgress;

    [SerializeField]
    private GameObject _btnStartGame;

    [SerializeField]
    private GameObject _myCrown;

    [SerializeField]
    private GameObject _enemyCrown;

    [SerializeField]
    private UILabel _tapToStart;

    #endregion

    #region Private Fields

    private Tweener _tapToStartTween;

    #endregion

    private void OnEnable() {
        GameAnalytics.LogScreen("Game_" + Application.loadedLevelName);
    }

    public void SetController(EndlessRunnerController controller) {
        _controller = controller;
    }

    #region Start game

    private void Start() {
        // Scales the challenge block down on the smaller iPhone screens: 75% on iPhone 5 and 90%
        // on iPhone 4.
        if (GameUtils.IsIphone5) {
            _multyplayerPart.transform.localScale = Vector3.one * 0.75f;
        }

        if (GameUtils.IsIphone4) {
            _multyplayerPart.transform.localScale = Vector3.one * 0.9f;
        }
        TweenParms parms = new TweenParms();
        parms.Prop("localScale", Vector3.one * 1.2f);
        // A loop count of -1 repeats the yoyo pulse until the tween is killed in
        // OnBtnStartGameClick.
        parms.Loops(-1, LoopType.Yoyo);
        parms.Ease(EaseType.EaseInOutQuad);
        _tapToStartTween = HOTween.To(_tapToStart.cachedTransform, 1f, parms);

        TweenParms storeParms = new TweenParms();
        // Slides the store panel to y = -510 at start; the start button later sends it down to y =
        // -910.
        storeParms.Prop("localPosition", new Vector3(0, -510, 0));
        storeParms.Ease(EaseType.EaseOutBack);
        HOTween.To(_storePanel.transform, 1f, storeParms);
    }
    #endregion

    #region Button Callbacks
    public void OnBtnStartGameClick() {
        // The label is hidden only when the pulse tween exists, which is after Start has run.
        if (_tapToStartTween != null) {
            _tapToStartTween.Kill();
            _tapToStart.gameObject.SetActive(false);        
        }
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(0, -910, 0));
        parms.Ease(EaseType.EaseInBack);
        HOTween.To(_storePanel.transform, 1f, parms);
        _controller.OnGameStarted();
    }
    
    #endregion

    #region Interface
    public void UpdateUI(EndlessRunnerModel model)
    {
        if (!model.IsGameStarted) {
            return;
        }

        _btnStartGame.SetActive(false);

        if (model.EndlessMode == EndlessMode.challengeMode)
        {
            _multyplayerPart.SetActive(true);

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

            // The bar shows my score as a share of the enemy's, clamped to 0..1: 50 against 200
            // fills 0.25, and 300 against 200 fills it completely.
            float meProgress = ExtendedMethods.Clamp<float>(model.Me.Score.Value / model.Enemy.Score.Value, 0f, 1f);
            _myScoreProgress.fillAmount = meProgress;

            // The crown goes to me only on a strictly higher score; a tie shows the enemy's crown.
            _myCrown.SetActive(model.Me.Score.Value > model.Enemy.Score.Value);
            _enemyCrown.SetActive(model.Me.Score.Value > model.Enemy.Score.Value ? false : true);


        }
    }
    #endregion
}
