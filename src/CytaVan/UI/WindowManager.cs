/*
 * Keeps a persistent stack of open windows in a linked list whose last entry is the visible one:
 * OpenWindow hides the top window and pushes the new one, and BackAction hides and pops the top
 * window and shows the one beneath it again.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;

namespace CytaVan.UI
{
    public class WindowManager : DonDestroyMonoSingleton<WindowManager>
    {
        #region Fields

        LinkedList<UIView> _openWindows = new LinkedList<UIView>();

        #endregion
        #region Properties

        public UIView CurrentWindow
        {
            // Throws when no window is open, because Last is then null.
            get { return _openWindows.Last.Value; }
        }

        #endregion

        #region функции
        public void OpenWindow(UIView nextWindow)
        {
            if (_openWindows.Count > 0)
            {
                //Скрываем текущее окно
                var current = _openWindows.Last;
                // A top entry that Unity has destroyed compares equal to null and is dropped
                // instead of hidden.
                if (current.Value != null)
                    current.Value.gameObject.SetActive(false);
                else
                    _openWindows.RemoveLast();
            }

            // A null nextWindow only hides the current window and pushes nothing.
            if (nextWindow != null)
            {
				//Открываем следующее окно
				nextWindow.gameObject.SetActive(true);
				_openWindows.AddLast(nextWindow);
            }
        }

        public void BackAction()
        {
            if (_openWindows.Count > 0)
            {
                //Скрываем текущее окно
                var current = _openWindows.Last;
                if (current != null && current.Value != null)
                    current.Value.gameObject.SetActive(false);

                _openWindows.RemoveLast();

                current = _openWindows.Last;
                if (current != null && current.Value != null)
                    current.Value.gameObject.SetActive(true);
            }
        }
        #endregion
    }

}
