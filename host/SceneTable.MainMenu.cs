/*
 * Builds the main menu's object tree under the scene root, where each window is a GameObject that
 * carries a view and controller pair. Set fills the view's serialized fields with children created
 * beside it, mostly TextMesh labels made by MenuLabel. Scene_MainScene drives the build in order:
 * the room and showroom player, the menu, the HUD, the wallet, settings, shops and missions, then
 * the lottery, which is handed the menu view made earlier in the same call. MenuUnset gives
 * run-only slots a destroyed component, so ShowroomPlayer can leave them empty yet still filled.
 */
using System;
using System.Reflection;
using BloomixQuest.Game;
using BloomixQuest.UI.MainMenu;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Settings;
using BloomixQuest.UI.Wallet;
using CytaVan.Core;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// The main menu scene: the menu window, its HUD and wallet, the settings window, the daily
	/// lottery popup, the rate-me check, the 3-D room and the player shown in it. The store and
	/// weekly missions windows with their popups come from their own parts (AddShops,
	/// AddWeeklyMissions).
	/// </summary>
	public static partial class SceneTable
	{
		private static void Scene_MainScene(GameObject root)
		{
			Add(root, "MenuInterrior", typeof(MenuInterriorGUIView), typeof(MenuInterriorGUIController));
			ShowroomPlayer(root);

			GameObject menu = Add(root, "MainMenu", typeof(MainMenuView), typeof(MainMenuController));
			var menuView = menu.GetComponent<MainMenuView>();
			Set(menuView, "_ribonLbl", MenuLabel(menu, "ribbon"));
			Set(menuView, "_ribonLblShadow", MenuLabel(menu, "ribbonShadow"));
			// Button captions, localized from their authored keys.
			MenuLabel(menu, "storeCaption", "lbl_store_title").gameObject.AddComponent<LocalizationTextMesh>();
			MenuLabel(menu, "endlessCaption", "endless_race").gameObject.AddComponent<LocalizationTextMesh>();

			GameObject hud = Add(root, "MenuHud", typeof(MenuHudView), typeof(MenuHudController));
			var hudView = hud.GetComponent<MenuHudView>();
			// The HUD labels sit under hudContainer rather than under the HUD itself, so the
			// container the view holds is the object that carries the title and its shadow.
			GameObject hudContainer = Add(hud, "hudContainer");
			Set(hudView, "_hudContainer", hudContainer);
			Set(hudView, "_hudTitle", MenuLabel(hudContainer, "hudTitle"));
			Set(hudView, "_shadowHudTitle", MenuLabel(hudContainer, "hudTitleShadow"));

			GameObject wallet = Add(root, "Wallet", typeof(WalletView), typeof(WalletController));
			var walletView = wallet.GetComponent<WalletView>();
			Set(walletView, "_gold", MenuLabel(wallet, "gold"));
			Set(walletView, "_shadowGold", MenuLabel(wallet, "goldShadow"));

			MenuSettings(root);

			AddShops(root);
			AddWeeklyMissions(root);

			GameObject lottery = Add(root, "DailyLottery", typeof(PopupDailyLotteryView), typeof(PopupDailyLotteryController));
			var lotteryView = lottery.GetComponent<PopupDailyLotteryView>();
			GameObject chests = Add(lottery, "chests");
			Set(lotteryView, "_itemsContainer", chests);
			// The three chests are tk2dButtons made by MenuChest, and the view gets them as an
			// array in the order chest1, chest2, chest3.
			Set(lotteryView, "_buttons", new[] { MenuChest(chests, "chest1"), MenuChest(chests, "chest2"), MenuChest(chests, "chest3") });
			GameObject result = Add(lottery, "result");
			// The result panel starts inactive, and the reward labels are created under it, so
			// they stay hidden along with it.
			result.SetActive(false);
			Set(lotteryView, "_resultContainer", result);
			Set(lotteryView, "_rewardLabel", MenuLabel(result, "reward"));
			Set(lotteryView, "_shadowRewardLabel", MenuLabel(result, "rewardShadow"));
			// The lottery needs the menu view built above, so the menu must be created earlier in
			// this method.
			Set(lotteryView, "_mainMenuView", menuView);

			Add(root, "RateMe", typeof(RateMeBehaviour));
		}

		/// <summary>
		/// The player as the showroom holds it: controller, view, builder and animator. The run's
		/// spline mover, crystal dropper and boss-battle behaviour are not part of it, their slots
		/// stay empty.
		/// </summary>
		private static void ShowroomPlayer(GameObject root)
		{
			// The controller, view, animator controller and BonusController share one object. The
			// Model child holds the builder and the body Animator, and Bike under it holds the
			// second Animator.
			GameObject player = Add(root, "Player", typeof(PlayerController), typeof(PlayerView), typeof(PlayerAnimatorController), typeof(BonusController));
			GameObject model = Add(player, "Model", typeof(PlayerBuilder), typeof(Animator));
			var bike = Add(model, "Bike", typeof(Animator)).GetComponent<Animator>();
			var builder = model.GetComponent<PlayerBuilder>();
			var view = player.GetComponent<PlayerView>();
			var animator = player.GetComponent<PlayerAnimatorController>();
			Set(builder, "_animator", model.GetComponent<Animator>());
			Set(builder, "_bikeAnimator", bike);
			Set(player.GetComponent<PlayerController>(), "_view", view);
			Set(view, "_builder", builder);
			Set(view, "_animator", animator);
			Set(view, "_bonusController", player.GetComponent<BonusController>());
			MenuUnset(view, "_playerSplineAnimator");
			MenuUnset(view, "_crystalDropper");
			// The animator controller gets the same model and bike Animators that the builder
			// received, so both drive one pair.
			Set(animator, "_controller", player.GetComponent<PlayerController>());
			Set(animator, "_animator", model.GetComponent<Animator>());
			Set(animator, "_bikeAnimator", bike);
			MenuUnset(animator, "_playerBehaviour");
		}

		/// <summary>
		/// An empty inspector slot: a destroyed component, which the game's code sees as null and
		/// Engine.Wire leaves alone.
		/// </summary>
		private static void MenuUnset(Component target, string field)
		{
			// The field is found by name on the runtime type, whether it is public or not. A name
			// that type lacks makes GetField return null, and reading FieldType then throws.
			Type type = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FieldType;
			// Creating the holder with the field's own type makes GetComponent return a component
			// assignable to that slot. DestroyImmediate removes holder and component at once, and
			// Unity's == then reports the stored reference as null.
			var holder = new GameObject("empty " + field, type);
			Component empty = holder.GetComponent(type);
			UnityEngine.Object.DestroyImmediate(holder);
			Set(target, field, empty);
		}

		private static void MenuSettings(GameObject root)
		{
			GameObject settings = Add(root, "Settings", typeof(SettingsPanelView), typeof(SettingsPanelController));
			var view = settings.GetComponent<SettingsPanelView>();
			GameObject defaultMenu = Add(settings, "defaultMenu");
			Set(view, "_defaultMenu", defaultMenu);
			Set(view, "_withReplayKitMenu", Add(settings, "withReplayKitMenu"));
			Set(view, "_credits", Add(settings, "credits"));
			// The sound and music slots are each a one-element array that holds the controller
			// MenuToggle returns.
			Set(view, "soundController", new[] { MenuToggle(defaultMenu, "sound") });
			Set(view, "musicController", new[] { MenuToggle(defaultMenu, "music") });
			GameObject replayKit = Add(defaultMenu, "replayKit", typeof(ReplayKitToggleButtonView), typeof(ReplayKitToggleButtonController));
			Set(replayKit.GetComponent<ReplayKitToggleButtonView>(), "_btnTitle", MenuLabel(replayKit, "replayKitTitle"));
			Set(replayKit.GetComponent<ReplayKitToggleButtonView>(), "_btnShadowTitle", MenuLabel(replayKit, "replayKitTitleShadow"));
			Set(view, "replayKitController", replayKit.GetComponent<ReplayKitToggleButtonController>());

			GameObject otherApps = Add(settings, "otherApps");
			Set(view, "_otherApps", otherApps);
			// Only the Android store link is set, on a single other-app item.
			Set(Add(otherApps, "otherApp", typeof(AppItemView)).GetComponent<AppItemView>(), "_applicationAndroidUrl", "https://play.example/store/apps/details?id=com.example.other");

			GameObject languages = Add(settings, "languagesMenu");
			Set(view, "_languagesMenu", languages);
			// One item is made per locale, in this order, each with its key and its own marker
			// child. For example, "ru_RU" gives "language_ru_RU" holding "chosen_ru_RU".
			foreach (string locale in new[] { "ru_RU", "en_US" })
			{
				var item = Add(languages, "language_" + locale, typeof(LanguageItemView)).GetComponent<LanguageItemView>();
				Set(item, "localeKey", locale);
				Set(item, "chosenMarker", Add(item.gameObject, "chosen_" + locale));
			}
		}

		private static SoundToggleButtonController MenuToggle(GameObject parent, string name)
		{
			// The name also prefixes both label names, so "sound" gives "soundTitle" and
			// "soundTitleShadow".
			GameObject toggle = Add(parent, name, typeof(SoundToggleButtonView), typeof(SoundToggleButtonController));
			var view = toggle.GetComponent<SoundToggleButtonView>();
			Set(view, "_btnTitle", MenuLabel(toggle, name + "Title"));
			Set(view, "_btnShadowTitle", MenuLabel(toggle, name + "TitleShadow"));
			return toggle.GetComponent<SoundToggleButtonController>();
		}

		private static tk2dButton MenuChest(GameObject parent, string name)
		{
			return Add(parent, name, typeof(tk2dButton)).GetComponent<tk2dButton>();
		}

		/// <summary>
		/// The text defaults to empty. The menu passes an authored key as text only where it adds a
		/// LocalizationTextMesh to the label afterwards.
		/// </summary>
		private static TextMesh MenuLabel(GameObject parent, string name, string text = "")
		{
			var label = Add(parent, name, typeof(TextMesh)).GetComponent<TextMesh>();
			label.text = text;
			return label;
		}
	}
}
