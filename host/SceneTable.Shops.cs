using System;
using System.Collections.Generic;
using System.Reflection;
using BloomixQuest.UI;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// The shops: the store window with its four tabs (from the main menu), its pre-level and
	/// in-level variants, the refill and promo code popups they open, and the buy-all upgrade panel
	/// of the pause panel. Each tab has its own scroll area and item template; templates sit under
	/// an inactive holder, as prefabs would.
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// The store window (MainMenuView._shopGame) and the shop popups; Scene_MainScene calls it.
		/// </summary>
		public static ShopGameController AddShops(GameObject root)
		{
			var shop = (ShopGameController)AddShopWindow(root, "ShopGame", typeof(ShopGameController), typeof(ShopGameView), true);
			AddShopPopups(root);
			return shop;
		}

		/// <summary>
		/// The pre-level store with its start button (MapMenuView and MissionGoalsView
		/// _mapShopController, and the endless equip scene); the popups come from AddShopPopups.
		/// </summary>
		public static ShopMapController AddMapShop(GameObject root)
		{
			return (ShopMapController)AddShopWindow(root, "ShopMap", typeof(ShopMapController), typeof(ShopMapView), true);
		}

		/// <summary>
		/// The in-level store of the pause and defeat panels (_shopIngame): no characters tab; it
		/// starts hidden, the panel shows it.
		/// </summary>
		public static ShopInGameController AddInGameShop(GameObject root)
		{
			var shop = (ShopInGameController)AddShopWindow(root, "ShopInGame", typeof(ShopInGameController), typeof(ShopInGameView), false);
			shop.gameObject.SetActive(false);
			return shop;
		}

		/// <summary>
		/// The refill popup (with its own pack list) and the promo code popup, with a field and an
		/// enter button in each of its two states.
		/// </summary>
		public static void AddShopPopups(GameObject root)
		{
			var templates = AddUnder(root, "ShopPopupTemplates");
			templates.SetActive(false);
			AddRefillPopup(root, templates);

			var promo = AddUnder(root, "PopupEnterPromoCode", typeof(PopupEnterPromoCodeController), typeof(PopupEnterPromoCodeView));
			var promoView = promo.GetComponent<PopupEnterPromoCodeView>();
			foreach (string state in new[] { "default", "wrong" })
			{
				var container = AddUnder(promo, state + "CodeContainer");
				Set(promoView, "_" + state + "CodeContainer", container);
				Set(promoView, "_" + state + "CodeLabel", AddUnder(container, state + "CodeInput", typeof(tk2dUITextInput_NativeTextMesh)).GetComponent<tk2dUITextInput_NativeTextMesh>());
				Set(promoView, "_" + state + "EnterBtn", AddUnder(container, state + "EnterBtn", typeof(tk2dButton)).GetComponent<tk2dButton>());
			}
		}

		/// <summary>
		/// A store window: controller and view on one object, one child per tab (hidden; the
		/// controller shows the current one), and the controller's _tabs list.
		/// </summary>
		private static Component AddShopWindow(GameObject root, string name, Type controller, Type view, bool withCharacters)
		{
			var templates = AddUnder(root, name + "Templates");
			templates.SetActive(false);
			var shop = AddUnder(root, name, controller, view);
			var tabs = new List<ShopTabController>();
			if (withCharacters)
				tabs.Add(AddShopTab(shop, templates, "Characters", typeof(CharactersTabController), typeof(CharactersTabView), typeof(CharactersItemController), typeof(CharactersItemView)));
			tabs.Add(AddShopTab(shop, templates, "Appearance", typeof(AppearanceTabController), typeof(AppearanceTabView), typeof(AppearanceItemController), typeof(AppearanceItemView)));
			tabs.Add(AddShopTab(shop, templates, "Magic", typeof(MagicTabController), typeof(MagicTabView), typeof(MagicItemController), typeof(MagicItemView)));
			tabs.Add(AddShopTab(shop, templates, "Crystals", typeof(CrystalsTabController), typeof(CrystalsTabView), typeof(CrystalsItemController), typeof(CrystalsItemView)));
			foreach (ShopTabController tab in tabs)
				tab.gameObject.SetActive(false);
			Set(shop.GetComponent(controller), "_tabs", tabs);
			return shop.GetComponent(controller);
		}

		/// <summary>
		/// The buy-all panel (PanelPauseView._upgradeStoreController) with its own magic list; it
		/// starts hidden, the pause panel shows it.
		/// </summary>
		public static UpgradeStoreController AddUpgradeStore(GameObject root)
		{
			var templates = AddUnder(root, "UpgradeStoreTemplates");
			templates.SetActive(false);
			var store = AddUnder(root, "UpgradeStore", typeof(UpgradeStoreController), typeof(UpgradeStoreView));
			Set(store.GetComponent<UpgradeStoreView>(), "_magicShopController",
				AddShopTab(store, templates, "UpgradeMagic", typeof(MagicTabController), typeof(MagicTabView), typeof(MagicItemController), typeof(MagicItemView)));
			store.SetActive(false);
			return store.GetComponent<UpgradeStoreController>();
		}

		/// <summary>
		/// Like Add, but the object is parented before its components are added, so nothing
		/// under an inactive parent wakes early (tests add the shops to a loaded scene this way).
		/// </summary>
		public static GameObject AddUnder(GameObject parent, string name, params Type[] components)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			foreach (Type component in components)
				child.AddComponent(component);
			return child;
		}

		/// <summary>
		/// Each item's label arrays get a label of their own (a single label field gets its own from
		/// the engine stand-in), so copies of it show their own texts.
		/// </summary>
		private static void ShopItemLabels(Component itemView)
		{
			foreach (FieldInfo field in itemView.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.FieldType == typeof(TextMesh[]))
					field.SetValue(itemView, new[] { AddUnder(itemView.gameObject, field.Name.TrimStart('_'), typeof(TextMesh)).GetComponent<TextMesh>() });
		}

		private static ShopTabController AddShopTab(GameObject parent, GameObject templates, string name, Type controller, Type view, Type itemController, Type itemView)
		{
			var tab = AddUnder(parent, name + "Tab", controller, view);
			var scroll = AddUnder(tab, "Scroll", typeof(tk2dUIScrollableArea));
			scroll.GetComponent<tk2dUIScrollableArea>().contentContainer = AddUnder(scroll, "Content");
			Set(tab.GetComponent(view), "scrollableArea", scroll.GetComponent<tk2dUIScrollableArea>());
			var item = AddUnder(templates, name + "Item", itemController, itemView);
			ShopItemLabels(item.GetComponent(itemView));
			Set(tab.GetComponent(view), "_item", item.GetComponent(itemController));
			Set(tab.GetComponent(controller), "_tabIconController", AddUnder(tab, "TabIcon", typeof(TabIconController), typeof(TabIconView)).GetComponent<TabIconController>());
			return (ShopTabController)tab.GetComponent(controller);
		}
	}
}
