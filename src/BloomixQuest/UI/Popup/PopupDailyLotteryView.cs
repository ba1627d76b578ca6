/*
 * Daily lottery popup: while enabled every button reports presses, and any press swaps the item
 * grid for a result panel with the amount received through ApplyModel. On start it shows the menu
 * interior and hides the main menu, which is shown again when the popup is disabled.
 */
using UnityEngine;
using CytaVan.UI;
using CytaVan.Core;
using BloomixQuest.Domain.Shops;
using BloomixQuest.App;
using BloomixQuest.UI.MainMenu;

namespace BloomixQuest.UI.Popup
{
	public class PopupDailyLotteryView : PopupView
	{
		[SerializeField]
		private tk2dButton[] _buttons;
		[SerializeField]
		private GameObject _resultContainer;
		[SerializeField]
		private GameObject _itemsContainer;
        [SerializeField]
        private TextMesh _rewardLabel;
        [SerializeField]
        private TextMesh _shadowRewardLabel;
		[SerializeField]
		private tk2dSprite _rewardSprite;
	    [SerializeField]
	    private MainMenuView _mainMenuView;
        /// <summary>
        /// Filled by OnApplyModel with the amount the controller has already added to the wallet.
        /// </summary>
        private int _reward;

		public PopupDailyLotteryView ()
		{
		}
        
        protected override void OnEnable()
        {
            base.OnEnable();

			foreach(var button in _buttons)
			{
				button.ButtonPressedEvent += OnBtnPressedEvent;
			}
        }

        protected override void OnDisable()
        {
            base.OnDisable();

			foreach (var button in _buttons)
			{
				button.ButtonPressedEvent -= OnBtnPressedEvent;
			}

		    // Re-showing the main menu here pairs with hiding it in OnStart.
		    _mainMenuView.gameObject.SetActive(true);
		}

		protected override void OnStart ()
		{
			base.OnStart ();
		    FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(true);
		    _mainMenuView.gameObject.SetActive(false);
        }

        protected override void OnApplyModel(object model)
		{
			base.OnApplyModel (model);

			// The model must be a boxed int; any other type makes the cast throw.
			_reward = (int)model;
		}

		private void OnBtnPressedEvent(tk2dButton source)
		{
			// Which button was pressed does not change the outcome.
			_resultContainer.gameObject.SetActive(true);
			_itemsContainer.gameObject.SetActive(false);
		    // The localized pattern gets the reward as its first format argument.
		    _shadowRewardLabel.text = _rewardLabel.text = string.Format(
                Localization.Instance.GetValueByKey("lbl_loterry_reward"),
                _reward);
			switch (_reward)
			{
				case PopupDailyLotteryController.DailyReward1:

					break;
				case PopupDailyLotteryController.DailyReward2:

					break;
				case PopupDailyLotteryController.DailyReward3:

					break;
				case PopupDailyLotteryController.DailyReward4:

					break;
				case PopupDailyLotteryController.DailyReward5:

					break;
				case PopupDailyLotteryController.DailyReward6:

					break;
			}
		}

		private void OnBtnCloseClick()
		{
			Close();
		}

        public override void Close()
        {
            this.gameObject.SetActive(false);
        }
	}
}
