/*
 * Level picker organised by chapter. Start fills the chapter map and initialises every LevelButton
 * with its level. The arrow methods step the selected chapter and centre the scroll view on it.
 * Open pops the panel in and registers it with PopupManager, and closing, directly or through
 * IClosable, goes through the menu controller.
 */
#region

using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using CytaVan.Core.MissionSystem;
using Holoville.HOTween;
using UnityEngine;

#endregion

public class PanelChooseLevelBehaviour : MonoBehaviour, IClosable
{
    [SerializeField] private UICenterOnChild _center;
    [SerializeField] private UIScrollView _uiScrollView;

    [SerializeField] private LevelButton[] _buttons;
    [SerializeField] private Transform ch01;
    [SerializeField] private Transform ch02;
    [SerializeField] private Transform ch03;


    [SerializeField] private GameObject _leftArrowBtn;
    [SerializeField] private GameObject _rightArrowBtn;

    /// <summary>
    /// Maps chapter number to scroll target; it is filled in Start, so the arrow methods need Start
    /// to have run first.
    /// </summary>
    private Dictionary<int, Transform> _chapters = new Dictionary<int, Transform>();
    private int _selectedChapter = 1;

    private void Start()
    {
        _chapters.Add(1, ch01);
        _chapters.Add(2, ch02);
        _chapters.Add(3, ch03);
        // Button i shows level i + 1, because GetLevelByIndex is called with 1-based indices.
        for (var i = 0; i < _buttons.Length; i++)
        {
            var level = GameStatisticNew.Instance.GetLevelByIndex(i + 1);
            _buttons[i].Init(level);
        }
        SetArrowsVisibility();
    }

    /// <summary>
    /// Re-runs Init on every button with freshly read levels, the same loop as Start.
    /// </summary>
    public void UpdateUI()
    {
        for (var i = 0; i < _buttons.Length; i++)
        {
            var level = GameStatisticNew.Instance.GetLevelByIndex(i + 1);
            _buttons[i].Init(level);
        }
    }

    public void Open()
    {
        TweenParms _tp = new TweenParms();
        _tp.Prop("localScale", Vector3.one);
        _tp.Ease(EaseType.EaseOutBack);
        HOTween.To(transform, 1f, _tp);

        PopupManager.Instance.SetCurrentPopup(this);
        // Screen names are built from the chapter number; for example, chapter 2 gives
        // ChooseLevel_Ch02.
        GameAnalytics.LogScreen("ChooseLevel_Ch0" + _selectedChapter);
        CytaVanSdkBinding.Instance.AMRichMediaShow("PanelChooseLevel");
    }

    private void SetArrowsVisibility()
    {
        // The first chapter hides the left arrow and the last hides the right.
        switch (_selectedChapter)
        {
            case 1:
                _leftArrowBtn.SetActive(false);
                _rightArrowBtn.SetActive(true);
                break;
            case 2:
                _leftArrowBtn.SetActive(true);
                _rightArrowBtn.SetActive(true);
                break;
            case 3:
                _leftArrowBtn.SetActive(true);
                _rightArrowBtn.SetActive(false);
                break;
            default:
                _leftArrowBtn.SetActive(true);
                _rightArrowBtn.SetActive(true);
                break;
        }
    }

    public void MoveLeft()
    {
        _selectedChapter--;
        // Clamped to 1..3, the keys of _chapters, so the lookup below finds an entry; at chapter
        // 1, MoveLeft re-centres on chapter 1.
        if (_selectedChapter < 1)
        {
            _selectedChapter = 1;
        }
        _center.CenterOn(_chapters[_selectedChapter]);
        SetArrowsVisibility();
        GameAnalytics.LogScreen("ChooseLevel_Ch0" + _selectedChapter);
    }

    public void MoveRight()
    {
        _selectedChapter++;
        // The upper bound matches the three chapters; at 3, MoveRight stays on 3.
        if (_selectedChapter > 3)
        {
            _selectedChapter = 3;
        }
        _center.CenterOn(_chapters[_selectedChapter]);
        SetArrowsVisibility();
        GameAnalytics.LogScreen("ChooseLevel_Ch0" + _selectedChapter);
    }

    public void OnCloseBtn()
    {
        MenuFacade.Instance.MenuController.OnBtnClosePanelChooseLevelClick();
        GameAnalytics.LogScreen("MainMenu");
    }

    public void Close()
    {
        OnCloseBtn();
    }
}
