/*
 * Central scene object for a boss battle. It holds the inspector-assigned references (controller,
 * input, cut-scene sequencers, player, boss, prefabs, HUD) and exposes them through getters. Start
 * pulls the panel behaviour components out of the HUDView panels, so those getters return null
 * until Start has run. The show methods place UI over world positions by projecting those
 * positions through the player's camera into offsets from the screen centre. The confirm popup and
 * the boss puzzle are each limited to one instance through their cached fields.
 */
#region

using System;
using CytaVan;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;
using WellFired;
using Random = UnityEngine.Random;
#endregion

namespace BossBattle
{
public class BossBattleView : MonoBehaviour
{
    [SerializeField] private BossBattleController _controller;
    [SerializeField] private InputController _inputController;
    [SerializeField] private USSequencer _cutSceneBegin;
    [SerializeField] private USSequencer _cutSceneEnd;

    [SerializeField] private HUDView _hudView;
    [SerializeField] private PlayerBehaviour _player;
    [SerializeField] private BossBehaviour _boss;
    [SerializeField] private GameObject _crystalPrefab;
    [SerializeField] private GameObject[] _questObjectPrefabs;
    [SerializeField] private BossBattleMovingManager _movingManager;
    [SerializeField] private GameObject _bossPuzzlePrefab;
    [SerializeField] private GameObject _batPrefab;

    public bool IsHardModeEnabled;
    private PanelPauseBehaviour _pauseBehaviour;
    private PanelFinishBehaviour _finishBehaviour;
    private PanelDefeatBehaviour _defeatBehaviour;
    private PanelHUDBehaviour _hudBehaviour;
    private PanelTutorial _tutorialBehaviour;
    public BossBattleType BossBattleType;
    [SerializeField] private BoxCollider _attackCollider;
    [SerializeField] private GameObject _panelConfirm;
    [SerializeField] private GameObject _bossHPBar;
    [SerializeField] private BossSeal _bossSeal;
    public GameObject cutScene_4_9_0;
    public GameObject cutScene_4_9_1;
    private PanelConfirmBehaviour _confirmPopup;
    private BossPuzzle _bossPuzzle;
    private PanelTutorial.Tip _currentTip;

    #region Getters
    public InputController InputController
    {
        get
        {
            return _inputController;
        }
    }

    public USSequencer CutSceneBegin
    {
        get
        {
            return _cutSceneBegin;
        }
    }

    public USSequencer CutSceneWin
    {
        get
        {
            return _cutSceneEnd;
        }
    }

    public HUDView HUDView
    {
        get
        {
            return _hudView;
        }
        set
        {
            _hudView = value;
        }
    }

    public PlayerBehaviour Player
    {
        get
        {
            return _player;
        }
    }

    public BossBehaviour Boss
    {
        get
        {
            return _boss;
        }
    }

    public GameObject CrystalPrefab
    {
        get
        {
            return _crystalPrefab;
        }
    }

    public GameObject[] QuestObjectPrefabs
    {
        get
        {
            return _questObjectPrefabs;
        }
    }

    public BossBattleMovingManager MovingManager
    {
        get
        {
            return _movingManager;
        }
    }

    public GameObject BossPuzzlePrefab
    {
        get
        {
            return _bossPuzzlePrefab;
        }
    }

    public GameObject BatPrefab
    {
        get
        {
            return _batPrefab;
        }
    }

    /// <summary>
    /// Filled in Start from the HUDView panels, so reads before that return null.
    /// </summary>
    public PanelPauseBehaviour PauseBehaviour
    {
        get { return _pauseBehaviour; }
    }

    public PanelFinishBehaviour FinishBehaviour
    {
        get { return _finishBehaviour; }
    }

    public PanelDefeatBehaviour DefeatBehaviour
    {
        get { return _defeatBehaviour; }
    }

    public PanelHUDBehaviour HUDBehaviour
    {
        get
        {
            return _hudBehaviour;
        }
    }

    /// <summary>
    /// Stays null when the HUD has no tutorial panel, and ShowTip and HideTip call through it, so
    /// they belong only in scenes that have one.
    /// </summary>
    public PanelTutorial Tutorial
    {
        get
        {
            return _tutorialBehaviour;
        }
    }

    public BoxCollider AttackCollider
    {
        get
        {
            return _attackCollider;
        }
    }

    public GameObject PanelConfirm
    {
        get { return _panelConfirm; }
    }

    public GameObject BossHPBar
    {
        get
        {
            return _bossHPBar;
        }
    }

    public BossSeal BossSeal
    {
        get
        {
            return _bossSeal;
        }
    }
    #endregion

    #region UnityMethods
    private void Start()
    {
        _pauseBehaviour = HUDView.PanelGamePause.GetComponent<PanelPauseBehaviour>();
        _finishBehaviour = HUDView.PanelGameFinish.GetComponent<PanelFinishBehaviour>();
        _defeatBehaviour = HUDView.PanelGameDefeat.GetComponent<PanelDefeatBehaviour>();
        _hudBehaviour = HUDView.PanelGameHUD.GetComponent<PanelHUDBehaviour>();
        if (HUDView.PanelGameTutorial != null)
        {
            _tutorialBehaviour = HUDView.PanelGameTutorial.GetComponent<PanelTutorial>();
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// popupText is a localization key, not display text; it is resolved before being handed to the
    /// popup together with both callbacks.
    /// </summary>
    public void ShowConfirmPopup(string popupText, Action confirmAction, Action discardAction)
    {
        // Only one confirm popup can exist at a time. The test uses UnityEngine.Object truthiness,
        // so once the popup object is destroyed the cached field reads false and a new popup can
        // open.
        if(_confirmPopup)
            return;
        
        // The popup is parented beside the pause panel, under the same parent. Its scale and
        // position are then forced to identity so it sits at that parent's centre.
        GameObject popup = GameObjectUtils.Instantiate(_panelConfirm, HUDView.PanelGamePause.transform.parent, Vector3.zero, Vector3.zero);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;
        _confirmPopup = popup.GetComponent<PanelConfirmBehaviour>();
        _confirmPopup.InitPopup(Localization.Instance.GetValueByKey(popupText), confirmAction, discardAction);
    }

    /// <summary>
    /// Opens the boss puzzle on the HUD panel over the screen position of target and forwards its
    /// outcome to OnSuccess or OnFail, either of which may be null.
    /// </summary>
    public void ShowBossPuzzle(Vector3 target, Action OnSuccess, Action OnFail)
    {
        // While a puzzle is on screen, further calls do nothing; the Unity null check also treats
        // a destroyed puzzle as absent.
        if (_bossPuzzle != null)
        {
            return;
        }

        _bossPuzzle = GameObjectUtils.Instantiate(BossPuzzlePrefab, HUDView.PanelGameHUD.transform,
                                                  Vector3.zero, Vector3.zero).GetComponent<BossPuzzle>();
        
        
        // The world point is projected to pixels, normalised to 0..1 by screen size, then turned
        // back into a pixel offset from the screen centre, which is what a local position under
        // the centred HUD panel needs. For 1280x720 and a point at (960, 180): (0.75, 0.25), then
        // (320, -180). The projection's depth is dropped.
        Vector3 screenPoint = _player.PlayerCamera.WorldToScreenPoint(target);

        screenPoint.x = screenPoint.x / Screen.width;
        screenPoint.y = screenPoint.y / Screen.height;

        Vector3 panelPos = Vector3.zero;

        panelPos.x = (screenPoint.x - 0.5f) * Screen.width;
        panelPos.y = (screenPoint.y - 0.5f) * Screen.height;


        _bossPuzzle.transform.localPosition = panelPos;
        _bossPuzzle.transform.localScale = new Vector3(10f, 10f, 10f);

        // The lambdas wrap the callbacks so that a null Action is skipped instead of invoked.
        _bossPuzzle.DoStart(() =>
        {
            if (OnSuccess != null)
                OnSuccess();
        }, () =>
        {
            if (OnFail != null)
                OnFail();
        });
    }

    public PanelTutorial.Tip CurrentTip
    {
        get
        {
            return _currentTip;
        }
        set { _currentTip = value; }
    }
    
    /// <summary>
    /// Replaces the current tip with a new one built from the arguments, places its arrow near
    /// target and hands it to the tutorial panel. CurrentTip returns this tip until the next call
    /// or an outside set.
    /// </summary>
    public void ShowTip(string tipNumber, string tipText, Vector3 target, PanelTutorial.ExpectedAction action, bool isImmediate = false)
    {
        _currentTip = null;
        _currentTip = new PanelTutorial.Tip();
        _currentTip.Action = action;
        _currentTip.Text = tipText;
        _currentTip.Key = tipNumber;
        _currentTip.IsImmediate = isImmediate;
        
        Vector3 screenPoint = _player.PlayerCamera.WorldToScreenPoint(target);
        screenPoint.x = screenPoint.x / Screen.width;
        screenPoint.y = screenPoint.y / Screen.height;

        Vector3 panelPos = Vector3.zero;

        // Uses the same centre-relative conversion as ShowBossPuzzle, then shifts the result 40
        // right and 100 down. A target at the screen centre gives (40, -100).
        panelPos.x = (screenPoint.x - 0.5f) * Screen.width + 40f;
        panelPos.y = (screenPoint.y - 0.5f) * Screen.height - 100f;

        _currentTip.ArrowPosition = panelPos;

        Tutorial.ShowTip(_currentTip);
    }

    public void HideTip()
    {
        Tutorial.HideTip();
    }

    /// <summary>
    /// Hides the in-game HUD and top-right panels through TurnUI before showing the defeat panel.
    /// </summary>
    public void ShowDefeatPopUp(int collectedCrystalCount)
    {
        TurnUI(false);
        HUDView.PanelGameDefeat.gameObject.SetActive(true);
    }

    public void ShowWinPopUp()
    {
        TurnUI(false);
        HUDView.PanelGameFinish.gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches the HUD panel and the top-right panel as a pair; the win and defeat popups call it
    /// with false so both are hidden while the result panel shows.
    /// </summary>
    public void TurnUI(bool on)
    {
        HUDView.PanelGameHUD.gameObject.SetActive(on);
        HUDView.PanelGameTopRight.gameObject.SetActive(on);
    }

    public void ViewBossHP(bool on)
    {
        BossHPBar.SetActive(on);
    }
    #endregion

#region NestedClasses
}
#endregion
}
