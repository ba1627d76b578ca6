/*
 * Popup offered when a game can be continued. While enabled it observes the wallet; a change that
 * leaves more than 10 gold closes the crystal refill popup and this one, then shows the continue
 * success popup. Restart and main menu clicks are raised as events, and the crystals button opens
 * the refill popup.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.App;
using DG.Tweening;
using BloomixQuest.UI.Game;
using CytaVan.Domain.Observer;
using BloomixQuest.Domain.App;

namespace BloomixQuest.UI.Popup
{
    using Wallet = BloomixQuest.Domain.App.Wallet;

    public class PopupContinueView : PopupView, IObserver
    {

        public event System.Action OnBtnRestartEvent;
		public event System.Action OnBtnMainMenuEvent;
		[SerializeField]
		private LevelTaskController _levelTask;

		public PopupContinueView ()
		{
		}


		protected override void OnEnable()
		{
			base.OnEnable();
			// Observing only while enabled means wallet changes made while the popup is hidden
			// never start the success flow.
			Wallet wallet = MonoSingleton<AppController>.Instance.Model.Wallet;
			wallet.AddObserver(this);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			Wallet wallet = MonoSingleton<AppController>.Instance.Model.Wallet;
			wallet.RemoveObserver(this);
		}

		protected override void OnStart()
		{
			this.gameObject.SetActive(false);
		}

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);
			// The model is passed on to the level task controller for display.
			_levelTask.ApplyModel(model);
		}

		private void OnBtnGameRestart()
		{
            if(OnBtnRestartEvent != null)
            {
                OnBtnRestartEvent();
            }
		}

        private void OnBtnContinueByCrystalsClick()
        {
			PopupRefillCrystalsView refillPopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
			// Opened with no shop item, in in-game mode and without pausing.
			refillPopup.Show(null, true, false);
        }

		private void OnSuccessContinue()
		{
			// This popup is hidden before the success popup is activated.
			Close();
			PopupContinueSuccessView successPopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupContinueSuccessView>();
			successPopup.gameObject.SetActive(true);
		}

        public void OnObjectChanged(object observable)
        {
            if(observable is Wallet)
            {
				// The threshold is strict: 10 gold does not qualify, 11 does.
				if(MonoSingleton<AppController>.Instance.Model.Wallet.Gold > 10)
				{
					PopupRefillCrystalsView refillPopup = DonDestroyMonoSingleton<PopupManager>.Instance.GetRegisteredPopup<PopupRefillCrystalsView>();
					refillPopup.Close();

					OnSuccessContinue();
				}
            }
        }

		public void OnBtnMainMenuClick()
		{
			if(OnBtnMainMenuEvent != null)
			{
				OnBtnMainMenuEvent();
			}
		}

        public override void Close()
        {
            this.gameObject.SetActive(false);
        }
    }
}
