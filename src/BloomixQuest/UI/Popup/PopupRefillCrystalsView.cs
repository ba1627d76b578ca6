/*
 * Crystal shop popup that can open over a game. Show activates it, passes the shop item to the
 * crystal list, and in in-game mode hides the in-game panel of the endless or campaign HUD and can
 * pause it. In in-game mode, Close asks that HUD to continue when the game is still running or
 * when the wallet can pay, then hides the popup. A caller's purchase callback is hooked to the
 * purchase context while enabled.
 */
using UnityEngine;
using CytaVan.UI;
using System;
using BloomixQuest.UI.Shops;
using BloomixQuest.App;
using BloomixQuest.InAppPurchases;
using CytaVan.Core;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game;

namespace BloomixQuest.UI.Popup
{
	public class PopupRefillCrystalsView : PopupView
	{
		/// <summary>
		/// Set by the opener before Show: it is attached on enable, so a callback assigned after
		/// the popup is already enabled is not hooked. It is cleared on disable, so each opening
		/// needs its own.
		/// </summary>
		public Action<string> successPurchaseCallback;
		[SerializeField]
		private CrystalsTabController _listController;
		private bool _showInGame;
		private GameController _gameController;

		public PopupRefillCrystalsView()
		{
		}

		protected override void OnCreate()
		{
			base.OnStart();
			
			// The GameController is looked up once and used by Show and Close in in-game mode.
			_gameController = FindObjectOfType<GameController>();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.onSuccessPurchaseProduct += successPurchaseCallback;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// The current delegate value is removed, then reset to null so callbacks do not carry
			// over to the next opening.
			DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.onSuccessPurchaseProduct -= successPurchaseCallback;
			successPurchaseCallback = null;
		}

		public override void Close()
		{
			if (_showInGame)
			{
				// The n-th collide costs the n-th endless continue price, which stays at the last
				// entry of the table. For example, with 3 prices and 5 collides, prices[2] is
				// used.
				if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
				{
					var price = 0;
					var model = _gameController.View.EndlessHUDController.Model;
					var colides = model.Collides;
					if (colides > model.CollidePrices.Length)
					{
						price = model.CollidePrices[model.CollidePrices.Length - 1];
					}
					else
					{
						// A count of zero or less uses the first price; with 2 collides the price
						// is prices[1].
						price = model.CollidePrices[colides <= 0 ? 0 : colides - 1];
					}

					if (_gameController.View.EndlessHUDController.Model.IsGameFinished)
					{
						// Gold must exceed the price: with a price of 5, 5 gold does not continue
						// but 6 does.
						if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold > price)
						{
							_gameController.View.EndlessHUDController.OnBtnGameContinueClick();
						}
					}
					else
					{
						// While the game is not finished, closing continues without any gold
						// check.
						_gameController.View.EndlessHUDController.OnBtnGameContinueClick();
					}
				}
				else
				{
					if (_gameController.View.CampaignHUDController.Model.IsGameFinished)
					{
						// A finished campaign game continues with any gold above zero.
						if (MonoSingleton<AppController>.Instance.Model.Wallet.Gold > 0)
						{
							_gameController.View.CampaignHUDController.OnBtnGameContinueClick();
						}
					}
					else
					{
						_gameController.View.CampaignHUDController.OnBtnGameContinueClick();
					}
				}
			}
			// Outside in-game mode, Close only hides the popup.
			gameObject.SetActive(false);
		}


		public void Show(object shopItem, bool showInGame, bool needPause)
		{
			gameObject.SetActive(true);

			// Kept for Close, which only talks to the HUD when this is true.
			_showInGame = showInGame;
			_listController.ApplyModel(shopItem);
			if (_showInGame)
			{
				if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.Endless)
				{
					// The HUD is paused only on request, but its in-game panel is hidden in every
					// in-game opening.
					if (needPause)
					{
						_gameController.View.EndlessHUDController.PauseGame(true);
					}
					_gameController.View.EndlessHUDController.HideInGamePanel(true);
				}
				else
				{
					if (needPause)
					{
						_gameController.View.CampaignHUDController.PauseGame(true);
					}
					_gameController.View.CampaignHUDController.HideInGamePanel(true);
				}
			}
		}
		private void OnBtnClose()
		{
			Close();
		}
	}
}
