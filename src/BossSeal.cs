/*
 * Runs a boss-battle seal that appears, waits for a tap, and then plays either a solve or a
 * disappear animation. StartSealSolve shows the seal and, except for the first tap-tutorial seal,
 * starts a timeout that fails it. CheckSeal is the tap path, and it succeeds only after
 * OnSealCheckStart has set _isSolvable. When the animation ends, OnSealSolved speeds up and chains
 * the next seal of a streak, while OnSealDisappeared ends the run or, in the tutorial, restarts
 * it.
 */
using CytaVan;
using CytaVan.Core;
using BossBattle;
using UnityEngine;

public class BossSeal : MonoBehaviour
{
    #region BossBattleTutorial

    public int SolveIndex = 0;
    public int LastStreak = 0;

    #endregion

    #region Awake, Start, OnEnable, Update

    /// <summary>
    /// Keeps the inspector values as the base for each streak and starts the multiplier at 1, so
    /// the first seal runs at normal speed and later seals scale by powers of the base.
    /// </summary>
    void Awake()
    {
        _baseDisappearDelay = _sealDisappearDelay;
        _baseDisappearSpeedMultiplier = _sealDisappearSpeedMultiplier;
        _sealDisappearSpeedMultiplier = 1f;
    }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    void Update()
    {
    }

    #endregion

    #region Common functions

#pragma warning disable 0649
    [SerializeField]
    Animation _anim;
    [SerializeField]
    Transform _sealFrom;
    [SerializeField]
    Transform _sealTo;
    [SerializeField]
    Camera _camera;

    [SerializeField]
    float _sealDisappearSpeedMultiplier = 1.5f;
    [SerializeField]
    float _sealDisappearDelay;

    #endregion

    #region State

    bool _isSolvable;
    bool _isStarted;
    bool _isSolved;
    float _baseDisappearDelay;
    float _baseDisappearSpeedMultiplier;

    /// <summary>
    /// Streak length outside the tap tutorial: when SolveIndex reaches this after a solve, the seal
    /// hides instead of reappearing.
    /// </summary>
    public int MaxStreak = 4;

    bool _isTutorial;

    #endregion

    #region Callable

    public void StopSealSolve()
    {
        if (!_isStarted)
            return;

        SolveSeal(false);
    }

    public void StartSealSolve(bool isStreak = false)
    {

        if (_isStarted)
            return;

        if (BossBattleFacade.Instance.Controller.View.BossBattleType == BossBattleType.Story && !_isTutorial)
        {
            _isTutorial = true;
            BossBattleFacade.Instance.Controller.Model.CurrentState = BossBattleModel.State.Tutorial_Tap;
        }

        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
        {
            BossBattleFacade.Instance.Controller.View.InputController.TapBlocked = true;
        }

		// A fresh, non-streak seal outside the tap tutorial shows the attack tip and restarts
		// LastStreak.
		if (!isStreak && BossBattleFacade.Instance.Controller.Model.CurrentState != BossBattleModel.State.Tutorial_Tap)
        {
			BossBattleFacade.Instance.Controller.View.ShowTip("tip4", MonoSingleton<Localization>.Instance.GetValueByKey("attack_text"), Vector3.zero);
            LastStreak = 0;
        }

        _camera.enabled = true;

        _isStarted = true;
        _isSolved = false;

        this.gameObject.SetActive(true);

        this.StopAllCoroutines();
        _anim.Play("bs_appear");

        // The first tutorial seal gets no timeout, so it stays up until the player taps.
        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap && !isStreak)
            return;

        // The timeout is the appear clip length divided by the multiplier plus the delay; a 1 s
        // clip with multiplier 1.5 and delay 0.2 expires after about 0.87 s.
        StartCoroutine(GameUtils.Waiting(_anim["bs_appear"].length / _sealDisappearSpeedMultiplier + _sealDisappearDelay, () =>
        {
            if (!_isSolved)
            {
                _isSolved = true;
                SolveSeal(false);
            }
        }));
    }

    public bool CheckSeal()
    {
        // if tutorial disable reaction on tap til tap state started
        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap &&
            BossBattleFacade.Instance.Controller.View.InputController.TapBlocked)
            return false;

        if (_isSolved)
        {
            return false;
        }

        // Marking the seal solved first keeps the pending timeout from failing it, and a tap that
        // comes before OnSealCheckStart still resolves the seal, but as a miss.
        _isSolved = true;
        return SolveSeal(_isSolvable);
    }

    #endregion

    #region Private functions

    /// <summary>
    /// Returns isSolved unchanged; the follow-up callback is scheduled only while the object is
    /// active, since Unity cannot start coroutines on an inactive object.
    /// </summary>
    bool SolveSeal(bool isSolved)
    {
        _isSolvable = false;
        BossBattleFacade.Instance.Controller.View.HideTip();

        if (isSolved)
        {
            _anim.CrossFade("bs_solve");
            if (this.gameObject.activeSelf)
                StartCoroutine(GameUtils.Waiting(_anim["bs_solve"].length, OnSealSolved));
        }
        else
        {
            _anim.CrossFade("bs_disappear");
            if (this.gameObject.activeSelf)
                StartCoroutine(GameUtils.Waiting(_anim["bs_disappear"].length, OnSealDisappeared));
        }

        return isSolved;
    }

    /// <summary>
    /// With isFailed, restores full boss HP and clears the streak counters; in every case it
    /// returns the delay and appear speed to base, so tutorial seals never speed up.
    /// </summary>
    void ResetTutorial(bool isFailed = true)
    {
        if (isFailed)
        {
            BossBattleFacade.Instance.Controller.View.Boss.HP = LevelSettings.Instance.bossHP;
            SolveIndex = 0;
            LastStreak = 0;
        }
        _sealDisappearDelay = _baseDisappearDelay;
        _sealDisappearSpeedMultiplier = 1;
        _anim["bs_appear"].speed = 1;
    }

    void ResetSeal()
    {
        _isStarted = false;

        _camera.enabled = false;

        SolveIndex = 0;
        _sealDisappearDelay = _baseDisappearDelay;
        _sealDisappearSpeedMultiplier = 1;
        _anim["bs_appear"].speed = 1;
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Opens the tap window; in the tap tutorial it also shows the tap prompt at the boss and
    /// unblocks taps so CheckSeal accepts them.
    /// </summary>
    private void OnSealCheckStart()
    {
        if (_isSolved)
            return;

        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
        {
			BossBattleFacade.Instance.Controller.View.ShowTip("tip1", MonoSingleton<Localization>.Instance.GetValueByKey("tap_to_attack_text"), BossBattleFacade.Instance.Controller.View.Boss.BossObject.position, PanelTutorial.ExpectedAction.Tap);
            BossBattleFacade.Instance.Controller.View.InputController.TapBlocked = false;
        }

        _isSolvable = true;
    }

    private void OnSealDisappeared()
    {
        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Rest)
            BossBattleFacade.Instance.Controller.Model.CurrentState = BossBattleModel.State.Play;

        ResetSeal();
        // In the tap tutorial, a miss resets the boss and immediately shows a new seal instead of
        // hiding this one.
        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
        {
            ResetTutorial();
            StartSealSolve();
        }
        else
            this.gameObject.SetActive(false);
    }

    private void OnSealSolved()
    {
        _isStarted = false;
        SolveIndex++;
        // The multiplier grows geometrically: with a base of 1.5 it goes 1, 1.5, 2.25, and the
        // delay becomes the base delay divided by it.
        _sealDisappearSpeedMultiplier *= _baseDisappearSpeedMultiplier;
        _sealDisappearDelay = _baseDisappearDelay / _sealDisappearSpeedMultiplier;
        _anim["bs_appear"].speed = 1 * _sealDisappearSpeedMultiplier;

        if (BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattleModel.State.Tutorial_Tap)
        {
            if (SolveIndex == 3)
            {
                ResetSeal();
                this.gameObject.SetActive(false);
                return;
            }
            else
            {
                ResetTutorial(false);
            }
        }
        else if (SolveIndex == MaxStreak)
        {
            ResetSeal();
            this.gameObject.SetActive(false);
            return;
        }
        // _isStarted was cleared above, so StartSealSolve's guard does not reject this streak
        // restart.
        StartSealSolve(true);
    }

    #endregion
}
