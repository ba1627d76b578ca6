using System.Collections.Generic;
using CytaVan;
using UnityEngine;

/// <summary>
/// Back-button popup stack. A popup must be pushed with SetCurrentPopup when it opens, or Escape
/// skips it.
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
    }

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
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseCurrentPopup();
        }
    }
}
