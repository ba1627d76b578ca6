/*
 * Confirm popup that shows a localized message and keeps one accept and one decline callback for
 * each showing. The Yes and No buttons do not run the callbacks themselves. Instead they raise
 * events carrying the stored callback, and the controller runs it and hides the popup.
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
    public class PopupConfirmView : PopupView
    {
        public event Action<Action> OnBtnNoEvent;
        public event Action<Action> OnBtnYesEvent;
        protected Action _accept;
        protected Action _decline;

        [SerializeField]
        private TextMesh _lblPopupText;

        protected override void OnStart()
        {
            gameObject.SetActive(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _accept = _decline = null;
        }

        /// <summary>
        /// lblText is a localization key, not display text. Calling Show again before an answer
        /// replaces both callbacks.
        /// </summary>
        public virtual void Show(string lblText, Action confirmAction = null, Action discardAction = null)
        {
            gameObject.SetActive(true);
            _lblPopupText.text = DonDestroyMonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey(lblText);
            _accept = confirmAction;
            _decline = discardAction;
        }

        public void OnBtnNoClick()
        {
            if (OnBtnNoEvent != null)
                OnBtnNoEvent(_decline);
        }

        public void OnBtnYesClick()
        {
            if (OnBtnYesEvent != null)
                OnBtnYesEvent(_accept);
        }

        /// <summary>
        /// Closing counts as answering No, so the decline callback runs.
        /// </summary>
        public override void Close()
        {
            OnBtnNoClick();
        }
    }
}
