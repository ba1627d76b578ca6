/*
 * Inspector-wired container for the in-game UI. It holds the game panels (pause, HUD, defeat,
 * finish, corner panels, tutorial, cut scene, attack) along with labels, sprites and popups, and
 * exposes each through a getter so gameplay code reaches the UI from one object. It has no
 * behaviour of its own. BossBattleView fetches the pause, finish, defeat and HUD panel behaviours
 * from it in its Start. That class also parents confirm popups beside the pause panel and boss
 * puzzles under the HUD panel, and it toggles the HUD and top-right panels as a pair.
 */
#region

using System.Timers;
using CytaVan;
using CytaVan.Core;
using BossBattle;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using UnityEngine.Serialization;
using Timer = System.Timers.Timer;

#endregion

public class HUDView : MonoBehaviour
{

    /// <summary>
    /// Its parent also serves as the parent for confirm popups created by BossBattleView.
    /// </summary>
    [SerializeField] private UIPanel _panelGamePause;
    /// <summary>
    /// Parent of the boss puzzles, whose positions are computed as offsets from the screen centre.
    /// </summary>
    [SerializeField] private UIPanel _panelGameHUD;

    [SerializeField] private UIPanel _panelGameDefeat;
    [SerializeField] private UIPanel _panelGameFinish;
    [SerializeField] private UIPanel _panelGameTopLeft;
    /// <summary>
    /// Hidden together with the HUD panel when a win or defeat popup is shown.
    /// </summary>
    [SerializeField] private UIPanel _panelGameTopRight;
    /// <summary>
    /// May be left unassigned; BossBattleView checks it for null before use.
    /// </summary>
    [SerializeField] private UIPanel _panelGameTutorial;
    [SerializeField] private UIPanel _panelCutScene;
    [SerializeField] private GameObject _panelConfirm;
    [SerializeField] private UISprite _flightBar;
    [SerializeField] private UILabel _lblTapToStart;
    [SerializeField] private UICamera _HUDCamera;
    [SerializeField] private UILabel _gameOverLbl;
    [SerializeField] private UILabel _lblLevelTimer;
    [SerializeField] private UILabel _lblTutorial;
    [SerializeField] private GameObject _arrowTapFly;
    [SerializeField] private UITexture _fadeTexture;
    [SerializeField] private UISprite _bossHPFill;
    [SerializeField] private UILabel _attackLbl;
    [SerializeField] private UILabel _chaseLbl;
    [SerializeField] private PanelWeeklyMissionsPopUp _weeklyMissionsPopUp;
    [SerializeField] private UIPanel _panelAttack;
    [SerializeField] private UILabel _lblCrystalCount;


    #region Getters
    public UIPanel PanelGamePause
    {
        get
        {
            return _panelGamePause;
        }
    }

    public UIPanel PanelGameHUD
    {
        get
        {
            return _panelGameHUD;
        }
    }

    public UIPanel PanelGameDefeat
    {
        get
        {
            return _panelGameDefeat;
        }
    }

    public UIPanel PanelGameFinish
    {
        get
        {
            return _panelGameFinish;
        }
    }

    public UIPanel PanelGameTopLeft
    {
        get
        {
            return _panelGameTopLeft;
        }
    }

    public UIPanel PanelGameTopRight
    {
        get
        {
            return _panelGameTopRight;
        }
    }

    public UIPanel PanelGameTutorial
    {
        get
        {
            return _panelGameTutorial;
        }
    }

    public UIPanel PanelCutScene
    {
        get
        {
            return _panelCutScene;
        }
    }

    public GameObject PanelConfirm
    {
        get { return _panelConfirm; }
    }
    
    public UISprite FlightBar
    {
        get
        {
            return _flightBar;
        }
    }

    public UILabel LblTapToStart
    {
        get
        {
            return _lblTapToStart;
        }
    }

    public UICamera HUDCamera
    {
        get
        {
            return _HUDCamera;
        }
    }
    
    public UILabel GameOverLbl
    {
        get { return _gameOverLbl; }
    }

    public UILabel LblLevelTimer
    {
        get
        {
            return _lblLevelTimer;
        }
    }

    public UILabel LblTutorial
    {
        get
        {
            return _lblTutorial;
        }
    }

    public GameObject ArrowTapFly
    {
        get
        {
            return _arrowTapFly;
        }
    }

    public UITexture fadeTexture
    {
        get { return _fadeTexture; }
    }
    
    [SerializeField]
    private GameObject pointerHand;

    /// <summary>
    /// The only reference here with a setter, so other code can swap the pointer object at run
    /// time.
    /// </summary>
    public GameObject PointerHand
    {
        get { return pointerHand;}
        set { pointerHand = value; }
    }
    
    public UISprite BossHPFill
    {
        get { return _bossHPFill;}
    }
    
    public UILabel AttackLbl
    {
        get { return _attackLbl;}
    }
    
    public UILabel ChaseLbl
    {
        get { return _chaseLbl;}
    }

    public PanelWeeklyMissionsPopUp WeeklyMissionsPopUp
    {
        get { return _weeklyMissionsPopUp; }
    }

    public UIPanel PanelAttack
    {
        get { return _panelAttack; }
    }

    public UILabel LblCrystalCount
    {
        get { return _lblCrystalCount; }
    }
    #endregion

    #region UnityMethods
    #endregion

    #region Methods
    #endregion

    #region NestedClasses
    #endregion
}
