/*
 * Tests in-app purchases made through BloomixQuestPurchaseContext, with
 * AndroidInAppPurchaseManager.Client answering. xUnit builds a new instance for each test, so each
 * test gets a freshly started game from the constructor and Dispose ends it. Store.PurchaseAnswers
 * records each answer in order. The tests that leave TestAnswerPaid unset expect unpaid answers,
 * and those that set it expect paid ones. Build creates each view, SceneTable.Set fills its
 * private fields, and Handlers.Tap calls a button handler by name.
 */
using System;
using System.Linq;
using System.Reflection;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Host;
using BloomixQuest.InAppPurchases;
using BloomixQuest.UI.MapMenu;
using BloomixQuest.UI.Settings;
using BloomixQuest.UI.Shops;
using CytaVan.Core;
using Mivezo.InAppPurchases;
using UnityEngine;
using Xunit;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// In-app purchases through the purchase context on the billing stand-in. The views that hold
	/// the buy buttons are built here from their classes (the scenes that hold them belong to the
	/// menu, map and shop parts); the buttons' handlers are called as a tap would.
	/// </summary>
	public class PurchasesTests : GameTests, IDisposable
	{
		/// <summary>
		/// The crystal pack is consumed after purchase; the suit and chapter stay owned, so restore
		/// can rerun them and the chapter is not sold twice.
		/// </summary>
		private const string Crystals500 = "com.cytavan.draretec.500crystals";
		private const string Chapter2 = "com.cytavan.draretec.chapter2";
		private const string ActionSuit = "com.cytavan.draretec.actionsuit";

		private readonly TestGame _game;

		public PurchasesTests()
		{
			// Cleared before the game starts, so AndroidMessage.Last belongs to this test.
			AndroidMessage.Shown.Clear();
			_game = new TestGame().Start(1);
		}

		public void Dispose()
		{
			_game.Dispose();
		}

		private static BloomixQuestPurchaseContext Context
		{
			get { return DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance; }
		}

		private static AndroidInAppPurchaseManager Store
		{
			get { return AndroidInAppPurchaseManager.Client; }
		}

		private static TextMesh Label(GameObject owner, string name)
		{
			// Adds a child object holding a TextMesh under the owner and returns that component.
			return SceneTable.AddUnder(owner, name, typeof(TextMesh)).GetComponent<TextMesh>();
		}

		/// <summary>
		/// A view on its own root, wired as a scene would be and awake; or asleep and unwired, with
		/// only what its handlers use (the restore and chapter buttons need nothing else).
		/// </summary>
		private static T Build<T>(Action<GameObject, T> setup = null, bool asleep = false) where T : Component
		{
			// The root starts inactive, so its components do not awake before setup has filled
			// their fields.
			var root = new GameObject("Purchases");
			root.SetActive(false);
			T view = SceneTable.AddUnder(root, typeof(T).Name, typeof(T)).GetComponent<T>();
			if (setup != null)
				setup(root, view);
			// An asleep view is neither wired nor activated; its handlers run on only the fields
			// setup gave it.
			if (asleep)
				return view;
			// Wired while inactive, then activated, so awake code finds its references already
			// set.
			Engine.Wire(root);
			root.SetActive(true);
			return view;
		}

		/// <summary>
		/// The crystals tab with its row template, as the shop holds it.
		/// </summary>
		private static CrystalsTabView CrystalsTab()
		{
			var tab = Build<CrystalsTabView>((root, view) =>
			{
				var controller = view.gameObject.AddComponent<CrystalsTabController>();
				var icon = SceneTable.AddUnder(root, "TabIcon", typeof(BloomixQuest.UI.TabIconView), typeof(BloomixQuest.UI.TabIconController));
				SceneTable.Set(controller, "_tabIconController", icon.GetComponent<BloomixQuest.UI.TabIconController>());
				var row = SceneTable.AddUnder(root, "CrystalsItem", typeof(CrystalsItemView), typeof(CrystalsItemController));
				// The row view needs all four labels before rows are cloned from it.
				foreach (string label in new[] { "_lblPrice", "_lbbShadowPrice", "_lblCrystalCount", "_lblShadowCrystalCount" })
					SceneTable.Set(row.GetComponent<CrystalsItemView>(), label, Label(row, label));
				SceneTable.Set(view, "_item", row.GetComponent<CrystalsItemController>());
			});
			// Fills the tab's rows from the template; Row reads them back.
			tab.GetComponent<CrystalsTabController>().ApplyModel(null);
			return tab;
		}

		private static CrystalsItemView Row(CrystalsTabView tab, int index)
		{
			// _items is a private field declared on ShopTabView, so reflection must look it up on
			// that type and not on CrystalsTabView.
			var items = (System.Collections.Generic.List<GameObject>)typeof(ShopTabView).GetField("_items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab);
			return items[index].GetComponent<CrystalsItemView>();
		}

		private static TextMesh PriceLabel(CrystalsItemView row)
		{
			return (TextMesh)typeof(CrystalsItemView).GetField("_lblPrice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(row);
		}

		private static AppearanceItemView SuitTile(SuitType type)
		{
			var tile = Build<AppearanceItemView>();
			tile.ApplyModel(Model.ShopModel.GetSuitItemByType(type, CharacterType.Bloom));
			return tile;
		}

		/// <summary>
		/// The map view asleep, with the labels and button of its chapter panel.
		/// </summary>
		private static MapMenuView ChapterPanel(out TextMesh price, out GameObject unlockButton)
		{
			// Out parameters cannot be used inside a lambda, so locals collect the labels and are
			// copied out after Build.
			TextMesh priceLabel = null;
			GameObject button = null;
			MapMenuView map = Build<MapMenuView>((root, view) =>
			{
				priceLabel = Label(root, "lblPrice");
				button = SceneTable.AddUnder(root, "btnUnlockChapter");
				SceneTable.Set(view, "_lblUnlockChapterPrice", priceLabel);
				SceneTable.Set(view, "_lblShadowUnlockChapterPrice", Label(root, "lblShadowPrice"));
				SceneTable.Set(view, "_lblChapterName", Label(root, "lblName"));
				SceneTable.Set(view, "_lblShadowChapterName", Label(root, "lblShadowName"));
				SceneTable.Set(view, "_unlockChapterButton", button);
			}, true);
			price = priceLabel;
			unlockButton = button;
			return map;
		}

		private static int LockedInChapter(int chapter)
		{
			// Matches scene names by substring; for example, chapter 2 looks for "ch_02".
			return Model.Levels.Count(l => l.Scene.Name.Contains("ch_0" + chapter) && l.Status == LevelStatus.Locked);
		}

		[Fact]
		public void CrystalsTabShowsTheStorePrices_BuyingAPackComesBackUnpaid()
		{
			CrystalsTabView tab = CrystalsTab();

			CrystalsItemView first = Row(tab, 0);
			Assert.Equal(Store.Inventory.GetProductDetails(Crystals500).LocalizedPrice, PriceLabel(first).text);
			Assert.Equal(Store.Inventory.GetProductDetails("com.cytavan.draretec.100000crystals").LocalizedPrice, PriceLabel(Row(tab, 7)).text);

			Handlers.Tap(first, "OnBtnBuyCrystalPack");

			BillingResult answer = Store.PurchaseAnswers.Single();
			Assert.Equal(Crystals500, answer.Purchase.SKU);
			// A user-canceled answer means nothing is paid, so no crystals are credited.
			Assert.Equal(AndroidInAppPurchaseManager.RESPONSE_USER_CANCELED, answer.Response);
			Assert.Equal(0, Model.Wallet.Gold);
			// A failed answer must also end the pending purchase, or later buys would be blocked.
			Assert.False(Context.IsPurchasing());
			Assert.Contains("OnProductPurchased Failed 1 User canceled, not paid: " + Crystals500, _game.Output.ToString());
		}

		[Fact]
		public void MoneyPricedSuitComesBackUnpaid_SuitNotOwned()
		{
			AppearanceItemView tile = SuitTile(SuitType.ActionSuit);

			Handlers.Tap(tile, "OnBuyBtn");

			Assert.Equal(ActionSuit, Store.PurchaseAnswers.Single().Purchase.SKU);
			Assert.False(Store.PurchaseAnswers.Single().IsSuccess);
			Assert.False(Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Bloom).IsBought);
			Assert.Equal(0, Model.Wallet.Gold);
		}

		[Fact]
		public void ChapterShowsItsStorePrice_BuyingItComesBackUnpaid_LevelsStayLocked()
		{
			TextMesh price;
			GameObject unlockButton;
			MapMenuView map = ChapterPanel(out price, out unlockButton);
			int locked = LockedInChapter(2);
			Assert.True(locked > 0);

			// Entering the region with the chapter's product id fills the price label and shows
			// the unlock button.
			Handlers.Tap(map, "OnEnterChapterRegion", Chapter2);
			Assert.Equal(Store.Inventory.GetProductDetails(Chapter2).LocalizedPrice, price.text);
			Assert.True(unlockButton.activeSelf);
			Handlers.Tap(map, "OnUnlockChapter");

			Assert.Equal(Chapter2, Store.PurchaseAnswers.Single().Purchase.SKU);
			Assert.False(Store.PurchaseAnswers.Single().IsSuccess);
			// An unpaid answer must leave every chapter 2 level locked.
			Assert.Equal(locked, LockedInChapter(2));
		}

		[Fact]
		public void RestoreFindsNothingAndSaysSo()
		{
			var settings = Build<SettingsPanelView>(null, true);

			// With no owned purchase, restore only shows its message and credits nothing.
			Handlers.Tap(settings, "OnBtnRestore");

			Assert.Equal("Unable to restore any purchases", AndroidMessage.Last.Message);
			Assert.Equal(0, Model.Wallet.Gold);
		}

		[Fact]
		public void SubscriptionManagerStartsWithTheApp_NoSubscriptionIsActive()
		{
			Assert.True(SubscriptionManager.IsAlive);
			var subscriptions = SubscriptionManager.Instance;
			Assert.Empty(subscriptions.Subscriptions);
			Assert.Empty(subscriptions.SubscriptionControllers);
			Assert.Empty(subscriptions.SubscribedBlasters);
		}

		[Fact]
		public void PaidAnswer_RunsEachProductsActionOnce_AndTheConsumableIsConsumed()
		{
			// From here the store answers each purchase as paid.
			AndroidInAppPurchaseManager.TestAnswerPaid = true;
			string succeeded = string.Empty;
			// Appends each product id with a separator, so the final string checks both the order
			// and that each action ran once.
			Context.onSuccessPurchaseProduct += id => succeeded += id + ";";

			Handlers.Tap(Row(CrystalsTab(), 0), "OnBtnBuyCrystalPack");
			Handlers.Tap(SuitTile(SuitType.ActionSuit), "OnBuyBtn");
			TextMesh price;
			GameObject button;
			MapMenuView map = ChapterPanel(out price, out button);
			Handlers.Tap(map, "OnEnterChapterRegion", Chapter2);
			Handlers.Tap(map, "OnUnlockChapter");

			Assert.Equal(Crystals500 + ";" + ActionSuit + ";" + Chapter2 + ";", succeeded);
			// The wallet starts at 0, so exactly the 500 crystals of the pack were credited.
			Assert.Equal(500, Model.Wallet.Gold);
			// The pack is gone from the store's owned purchases, so it was consumed and can be
			// bought again.
			Assert.Null(Store.Inventory.Purchases.Find(p => p.SKU == Crystals500));
			// The revenue sent to AppsFlyer is the store price with its cents.
			var bought = AppsFlyer.TrackedEvents.Last(e => e.Key == "af_purchase" && e.Value["af_content_id"] == Crystals500);
			// For example, a listed price of "$4.99" needs af_revenue to be "4.99".
			Assert.Equal(Store.Inventory.GetProductDetails(Crystals500).LocalizedPrice, "$" + bought.Value["af_revenue"]);
			Assert.True(Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Bloom).IsBought);
			Assert.Equal(0, LockedInChapter(2));

			// Saved: the next start reads them back.
			_game.Dispose();
			// A new game started from the first game's saved data must read the purchases back.
			using (new TestGame(_game.Data).Start(1))
			{
				Assert.Equal(500, Model.Wallet.Gold);
				Assert.True(Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Bloom).IsBought);
				Assert.Equal(0, LockedInChapter(2));
			}
		}

		[Fact]
		public void RestoreRerunsOwnedNonConsumables_NotConsumedPacks_AndCountsThem()
		{
			AndroidInAppPurchaseManager.TestAnswerPaid = true;
			Context.PurchaseProduct(Crystals500);
			Context.PurchaseProduct(ActionSuit);
			// Clearing the flag makes the restore prove that it set it again.
			Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Bloom).IsBought = false;

			Context.RestorePurchases();

			// Only the suit counts: the pack was consumed, so the wallet stays at 500 rather than
			// 1000.
			Assert.Equal("1 purchase(s) restored", AndroidMessage.Last.Message);
			Assert.True(Model.ShopModel.GetSuitItemByType(SuitType.ActionSuit, CharacterType.Bloom).IsBought);
			Assert.Equal(500, Model.Wallet.Gold);
		}

		[Fact]
		public void AnOwnedNonConsumableIsNotSoldAgain()
		{
			AndroidInAppPurchaseManager.TestAnswerPaid = true;
			Context.PurchaseProduct(Chapter2);
			Context.PurchaseProduct(Chapter2);

			// The second answer, at index 1, is "already owned"; the first purchase alone unlocked
			// the chapter.
			Assert.Equal(AndroidInAppPurchaseManager.RESPONSE_ITEM_ALREADY_OWNED, Store.PurchaseAnswers[1].Response);
			Assert.Equal(0, LockedInChapter(2));
		}

		[Fact]
		public void PriceIsTheStorePriceAndIsKept_WithNoStorePriceTheLocalizedTextIsShown()
		{
			string storePrice = Store.Inventory.GetProductDetails(Crystals500).LocalizedPrice;
			Assert.Equal(storePrice, Context.GetFormattedPrice(Crystals500));
			// The shown price is also kept in PlayerPrefs under the product id.
			Assert.Equal(storePrice, PlayerPrefs.GetString(Crystals500));

			// A product the store does not list: the store answers with the id, so the kept price is
			// dropped and the id's localized text is shown, never the id.
			Store.Inventory.Products.Clear();
			Assert.Equal(Localization.Instance.GetValueByKey(Crystals500), Context.GetFormattedPrice(Crystals500));
			Assert.NotEqual(storePrice, Localization.Instance.GetValueByKey(Crystals500));
			Assert.False(PlayerPrefs.HasKey(Crystals500));
		}

		[Fact]
		public void SubscriptionIdsAreNotInTheCatalogue_TheirPurchaseGrantsNothing()
		{
			AndroidInAppPurchaseManager.TestAnswerPaid = true;
			bool succeeded = false;
			Context.onSuccessPurchaseProduct += id => succeeded = true;

			Context.PurchaseProduct(InApps.SUBSCRIPTION_MONTH);

			// The store reports success, yet no catalogue product matches the id, so no action
			// runs and the purchase still ends.
			Assert.True(Store.PurchaseAnswers.Single().IsSuccess);
			Assert.False(succeeded);
			Assert.False(Context.IsPurchasing());
		}
	}
}
