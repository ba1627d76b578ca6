/*
 * Acts as the hub for the endless runner's on-screen panels: it holds inspector references to the
 * HUD, top-left, top-right, finish, defeat and pause panels and exposes them read-only. On Awake
 * it binds to a shared EndlessContext, reusing the one on a tagged scene object or creating a new
 * holder. The Show methods switch groups of panels together, so gameplay widgets are hidden while
 * an overlay is up. ShowConfirmPopup spawns a confirmation dialog from a prefab held by
 * CommonController and creates no second one while the first still exists.
 */
using UnityEngine;
using System;
using CytaVan.Core;

/// <summary>
/// Класс отвечает за обновление интерфейса, на локальном пользователе.
/// </summary>
public class EndlessRunnerView : MonoBehaviour
{

    #region Serialized Fields

    [SerializeField]
    private CommonController _commonController;

    [SerializeField]
    private EndlessContext _context;

    [SerializeField]
    private PanelERGameHUDBehaviour _panelERGameHUD;

    [SerializeField]
    private PanelERGameTopLeftBehaviour _panelERGameTopLeft;

    [SerializeField]
    private PanelERGameTopRightBehaviour _panelERGameTopRight;

    [SerializeField]
    private PanelERGameFinishBehaviour _panelERGameFinish;

    [SerializeField]
    private PanelERGameDefeatBehaviour _panelERGameDefeat;

    [SerializeField]
    private PanelERGamePauseBehaviour _panelERGamePause;

    #endregion

    #region Private Fields

    private PanelConfirmBehaviour _confirmPopup;

    #endregion

    #region Public Properties

    /// <summary>
    /// Read-only accessors. The panel references are assigned in the inspector, while the context
    /// is replaced in Awake.
    /// </summary>
    public CommonController CommonController
    {
        get {
            return _commonController;
        }
    }

    public EndlessContext Context
    {
        get
        {
            return _context;
        }
    }

    public PanelERGameHUDBehaviour PanelERGameHUD
    {
        get
        {
            return _panelERGameHUD;
        }
    }

    public PanelERGameTopLeftBehaviour PanelERGameTopLeft
    {
        get
        {
            return _panelERGameTopLeft;
        }
    }

    public PanelERGameTopRightBehaviour PanelERGameTopRight
    {
        get
        {
            return _panelERGameTopRight;
        }
    }

    public PanelERGameFinishBehaviour PanelERGameFinish
    {
        get
        {
            return _panelERGameFinish;
        }
    }

    public PanelERGameDefeatBehaviour PanelERGameDefeat
    {
        get
        {
            return _panelERGameDefeat;
        }
    }

    public PanelERGamePauseBehaviour PanelERGamePause
    {
        get
        {
            return _panelERGamePause;
        }
    }

    #endregion

    #region Unity Methods

    private void Awake()
    {
        // Looks up the context by tag. When none exists, a new GameObject with an EndlessContext
        // is built, so _context is set in either branch and any inspector value is overwritten.
        GameObject contextGO = GameObject.FindGameObjectWithTag("GameServiceContext");
        if (contextGO == null) {
            GameObject go = new GameObject("GameServiceContext");
            _context = go.AddComponent<EndlessContext>();
        } else {
            _context = GameObject.FindGameObjectWithTag("GameServiceContext").GetComponent<EndlessContext>();
        }
    }

    #endregion

    public void ShowPause(bool state)
    {
        // Pause hides the HUD and top-right buttons while the pause panel is shown, and passing
        // false reverses all three.
        _panelERGameHUD.gameObject.SetActive(!state);
        _panelERGameTopRight.gameObject.SetActive(!state);
        _panelERGamePause.gameObject.SetActive(state);
    }

    public void ShowDefeat(bool state) 
    {
        _panelERGameHUD.gameObject.SetActive(!state);
        _panelERGameTopRight.gameObject.SetActive(!state);
        _panelERGameDefeat.gameObject.SetActive(state);
    }

    public void ShowFinish(bool state)
    {
        // Besides hiding the gameplay widgets, showing the finish panel also hides the defeat
        // panel, so the two result panels are not up together.
        _panelERGameHUD.gameObject.SetActive(!state);
        _panelERGameDefeat.gameObject.SetActive(!state);
        _panelERGameTopRight.gameObject.SetActive(!state);
        _panelERGameFinish.gameObject.SetActive(state);
    }

    public void ShowConfirmPopup(string popupText, Action confirmAction, Action discardAction = null)
    {
        // Uses Unity's object truthiness: while the last popup still exists no new one is made,
        // and once it is destroyed the check is false again.
        if (_confirmPopup) {
            return;
        }
        var go = GameObjectUtils.Instantiate(_commonController.View.PanelConfirm,
                                             _panelERGameHUD.transform.parent,
                                             Vector3.zero,
                                             Vector3.zero);
        // Forces unit scale after parenting under the HUD's parent. popupText is treated as a
        // localization key and resolved before InitPopup.
        go.transform.localScale = Vector3.one;
        this._confirmPopup = go.GetComponent<PanelConfirmBehaviour>();
        this._confirmPopup.InitPopup(Localization.Instance.GetValueByKey(popupText), confirmAction, discardAction);
    }

}
