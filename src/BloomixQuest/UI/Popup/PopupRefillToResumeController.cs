/*
 * Controller that hides its view right after creation, attaches the refill, restart and resume
 * handlers while enabled and detaches them on disable.
 */
using UnityEngine;
using CytaVan.UI;
using BloomixQuest.App;
using CytaVan.Core;
using BloomixQuest.UI.Game;
using BloomixQuest.Domain.Game.UI;

namespace BloomixQuest.UI.Popup
{
    public class PopupRefillToResumeController : UIController<PopupRefillToResumeView>
    {
        public PopupRefillToResumeController()
        {
        }

		protected override void OnCreate()
		{
			base.OnCreate();

			// Hidden at creation, so the popup shows only when activated explicitly.
			gameObject.SetActive(false);
		}

		protected override void _OnEnable()
		{
			base._OnEnable();
			// Paired with the removals in _OnDisable, so each handler stays attached once.
			View.OnBtnRefillEvent += OnBtnRefill;
			View.OnBtnRestartEvent += OnBtnRestart;
			View.OnBtnResumeEvent += OnBtnResume;
		}

		protected override void _OnDisable()
		{
			base._OnDisable();
			View.OnBtnRefillEvent -= OnBtnRefill;
			View.OnBtnRestartEvent -= OnBtnRestart;
			View.OnBtnResumeEvent -= OnBtnResume;
		}

		private void OnBtnRefill()
		{
		}

		private void OnBtnRestart()
		{
		}

		private void OnBtnResume()
		{
		}
    }
}
