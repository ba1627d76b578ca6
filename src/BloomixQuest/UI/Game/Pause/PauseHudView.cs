/*
 * View for the pause header. Each time it is enabled it shows the wallet's gold. It sets the title
 * through localization, toggles between the menu and back buttons, and raises events for main-menu
 * and add-crystals clicks.
 */
using System;
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;


namespace BloomixQuest.UI.Game.Pause
{
    public class PauseHudView : UIView
    {
        [SerializeField] TextMesh _lblPauseTitle;
        [SerializeField] TextMesh _lblCrystalCount;

        [SerializeField] GameObject _btnMenu;
        [SerializeField] GameObject _btnBack;

		public event Action OnBtnMainMenuEvent;
		public event Action OnBtnAddCrystalsEvent;	

		void OnEnable ()
		{
			_lblCrystalCount.text = App.AppController.Instance.Model.Wallet.Gold.ToString();
		}
		
        public void SetHeaderText(string textKey)
        {
            // The key is passed as both the second and the third argument.
            Localization.Instance.LocalizeTextMesh(_lblPauseTitle, textKey, textKey);
        }

        public void ShowMenuOrBackButton(bool isMenu = true)
        {
            // Exactly one of the two buttons is active after this call.
            _btnMenu.SetActive(isMenu);
            _btnBack.SetActive(!isMenu);
        }

		public void OnBtnMainMenuClick()
		{
			if(OnBtnMainMenuEvent != null)
			{
				OnBtnMainMenuEvent();
			}
		}
		
		public void OnBtnAddCrystalsClick()
		{
			if(OnBtnAddCrystalsEvent != null)
			{
				OnBtnAddCrystalsEvent();
			}
		}
    }
}
