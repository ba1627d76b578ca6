/*
 * Connects the confirm popup's Yes and No events to handlers while the controller is enabled, and
 * removes them on disable so they are not added twice. Both handlers run the callback the view
 * passes, when there is one, and then hide the view.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Domain.Game;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.WeeklyMissions;
using BloomixQuest.UI;
using UnityEngine;
using System;

namespace BloomixQuest.UI.Popup
{
    public class PopupConfirmController : UIController<PopupConfirmView>
    {
        protected override void _OnEnable()
        {
            View.OnBtnYesEvent += OnBtnYesHandler;
            View.OnBtnNoEvent += OnBtnNoHandler;
        }

        protected override void _OnDisable()
        {
            View.OnBtnYesEvent -= OnBtnYesHandler;
            View.OnBtnNoEvent -= OnBtnNoHandler;
        }

        /// <summary>
        /// The callback runs before the view is hidden; hiding triggers the view's OnDisable, which
        /// clears its stored callbacks.
        /// </summary>
        private void OnBtnNoHandler(Action action)
        {
            if (action != null)
                action.Invoke();
            View.gameObject.SetActive(false);
        }

        private void OnBtnYesHandler(Action action)
        {
            if (action != null)
                action.Invoke();
            View.gameObject.SetActive(false);
        }
    }
}
