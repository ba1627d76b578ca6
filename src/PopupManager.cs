using System;
using System.Collections.Generic;
using CytaVan;
using CytaVan.UI;
using UnityEngine;

/// <summary>
/// Back-button popups: the IClosable stack (pushed with SetCurrentPopup) and the shown PopupViews.
/// CloseCurrentPopup closes the top of the stack, else the last PopupView shown. Escape here closes
/// only stack popups; the scene controller's Escape closes PopupViews through CloseCurrentPopup.
/// </summary>
public class PopupManager : MonoSingleton<PopupManager> {

    private readonly Stack<IClosable> _popups = new Stack<IClosable>();

    public Stack<IClosable> GetPopupsStack()
    {
        return _popups;
    }

    public void SetCurrentPopup(IClosable popup)
    {
        _popups.Push(popup);
    }

    public void CloseCurrentPopup()
    {
        if (_popups.Count != 0)
        {
            // The popup is popped before Close runs. Close must not call RemoveCurrentPopup, or
            // the popup beneath is lost too.
            _popups.Pop().Close();
        }
        else if (_shownPopups.Count != 0)
        {
            _shownPopups[_shownPopups.Count - 1].Close();
        }
    }

    #region PopupView registry

    private readonly List<PopupView> _registeredPopups = new List<PopupView>();
    private readonly List<PopupView> _shownPopups = new List<PopupView>();

    public Action<PopupView> popUpDidActive;

    public bool IsShowing
    {
        get { return _popups.Count != 0 || _shownPopups.Count != 0; }
    }

    public void RegisterPopup(PopupView popup)
    {
        if (!_registeredPopups.Contains(popup))
            _registeredPopups.Add(popup);
    }

    public void UnRegisterPopup(PopupView popup)
    {
        _registeredPopups.Remove(popup);
        _shownPopups.Remove(popup);
    }

    public T GetRegisteredPopup<T>() where T : PopupView
    {
        _registeredPopups.RemoveAll(popup => popup == null);
        return _registeredPopups.Find(popup => popup is T) as T;
    }

    public void OnShowPopup(PopupView popup)
    {
        _shownPopups.Remove(popup);
        _shownPopups.Add(popup);
        if (popUpDidActive != null)
            popUpDidActive(popup);
    }

    public void OnClosePopup(PopupView popup)
    {
        bool wasTop = _shownPopups.Count != 0 && _shownPopups[_shownPopups.Count - 1] == popup;
        _shownPopups.Remove(popup);
        // The popup beneath the closed top one is active again.
        if (wasTop && _shownPopups.Count != 0 && popUpDidActive != null)
            popUpDidActive(_shownPopups[_shownPopups.Count - 1]);
    }

    #endregion

    /// <summary>
    /// Pops without calling Close, for a popup that closed itself. It removes whatever is on top.
    /// </summary>
    public void RemoveCurrentPopup()
    {
        if (_popups.Count != 0)
        {
            _popups.Pop();
        }
    }

    void Update()
    {
        // On Android, Unity reports the Back button as KeyCode.Escape.
        // New popups (PopupView) are closed on Escape by the scene controller, so only the
        // IClosable stack is handled here.
        if (Input.GetKeyDown(KeyCode.Escape) && _popups.Count != 0)
        {
            CloseCurrentPopup();
        }
    }
}
