using System;
using BloomixQuest.Scene;
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.MapMenu;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.MissionGoals;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// The level map: the map window with one tile per chapter level, the camera over the tiles,
	/// mission goals, the map shop and the unlock and refill popups.
	/// </summary>
	public static partial class SceneTable
	{
		// Levels per chapter on the map (the tutorial and the endless level have no tile).
		private static readonly int[] MapChapterLevels = { 9, 9, 6, 9 };

		private static void Scene_MapScene(GameObject root)
		{
			var camera = Add(root, "LevelItemsCamera", typeof(Camera), typeof(MapCamera));
			Set(root.GetComponent<MapSceneController>(), "_mapCamera", camera.GetComponent<MapCamera>());

			Add(root, "MenuHud", typeof(MenuHudController), typeof(MenuHudView));
			Add(root, "MenuInterrior", typeof(MenuInterriorGUIView));

			// The map shop (with the player its characters tab shows) comes before the map window,
			// so the map sets the HUD title last.
			var templates = Add(root, "MapTemplates");
			templates.SetActive(false);
			ShowroomPlayer(root);
			var shop = AddMapShop(root);

			var goals = Add(root, "MissionGoals", typeof(MissionGoalsController), typeof(MissionGoalsView));
			Set(goals.GetComponent<MissionGoalsView>(), "_mapShopController", shop);
			var objectives = Add(goals, "Objectives", typeof(LevelTaskController), typeof(LevelTaskView));
			var task = objectives.GetComponent<LevelTaskView>();
			Set(task, "_chapterName", AddLabel(objectives, "chapter name"));
			Set(task, "_levelNumber", AddLabel(objectives, "level number"));
			Set(task, "_crystalsNeed", AddLabel(objectives, "goal crystals"));
			Set(task, "_questObjectsNeed", AddLabel(objectives, "goal artifacts"));
			Set(task, "_timeNeed", AddLabel(objectives, "goal time"));

			var map = Add(root, "MapMenu", typeof(MapMenuController), typeof(MapMenuView));
			var mapView = map.GetComponent<MapMenuView>();
			Set(mapView, "_levelItemsCamera", camera.GetComponent<Camera>());
			Set(mapView, "_mapShopController", shop);
			var chapterButton = Add(map, "UnlockChapterButton");
			Set(mapView, "_unlockChapterButton", chapterButton);
			Set(mapView, "_lblChapterName", AddLabel(chapterButton, "chapter"));
			Set(mapView, "_lblShadowChapterName", AddLabel(chapterButton, "chapter shadow"));
			Set(mapView, "_lblUnlockChapterPrice", AddLabel(chapterButton, "chapter price"));
			Set(mapView, "_lblShadowUnlockChapterPrice", AddLabel(chapterButton, "chapter price shadow"));

			var tiles = Add(root, "Levels");
			for (int chapter = 1; chapter <= MapChapterLevels.Length; chapter++)
				for (int level = 1; level <= MapChapterLevels[chapter - 1]; level++)
					AddLevelTile(tiles, string.Format("ch_{0:00}_lvl_{1:00}", chapter, level), new Vector3(chapter * 40 + level * 4, 0, 0));

			AddUnlockLevelPopup(root);
			AddRefillPopup(root, templates);
		}

		/// <summary>
		/// The popup that sells a locked level (the map's tiles and the defeat panel's Next).
		/// </summary>
		private static void AddUnlockLevelPopup(GameObject root)
		{
			Add(root, "PopupUnlockLevel", typeof(PopupUnlockLevelController), typeof(PopupUnlockLevelView));
		}

		/// <summary>
		/// A tile: its slot named by the level's scene, the tile below it with its button, the four
		/// frames (locked, buyable, open, finished) and the three goal stars under the
		/// score. Frames and stars carry a label so `show` prints the ones that are on.
		/// </summary>
		private static void AddLevelTile(GameObject parent, string scene, Vector3 position)
		{
			var slot = Add(parent, scene, typeof(LevelItemPlaceHolderView));
			slot.transform.position = position;
			Set(slot.GetComponent<LevelItemPlaceHolderView>(), "_levelName", scene);

			var tile = Add(slot, "LevelItem", typeof(LevelItemController), typeof(LevelItemView));
			var view = tile.GetComponent<LevelItemView>();
			Set(view, "_levelButtons", new[] { Add(tile, "button", typeof(tk2dButton)).GetComponent<tk2dButton>() });
			Set(view, "_locked", MapMarker(tile, scene + " frame", "locked"));
			Set(view, "_lockedPurchased", MapMarker(tile, scene + " frame", "buyable"));
			Set(view, "_nonFinished", MapMarker(tile, scene + " frame", "open"));
			Set(view, "_finished", MapMarker(tile, scene + " frame", "finished"));
			var score = Add(tile, "score");
			Set(view, "_score", score);
			Set(view, "_crystal", MapMarker(score, scene + " star", "crystals"));
			Set(view, "_artifact", MapMarker(score, scene + " star", "artifacts"));
			Set(view, "_timer", MapMarker(score, scene + " star", "time"));
		}

		/// <summary>
		/// The refill popup with its crystal packs list (its item template under the templates holder).
		/// </summary>
		private static void AddRefillPopup(GameObject root, GameObject templates)
		{
			var refill = AddUnder(root, "PopupRefillCrystals", typeof(PopupRefillCrystalsController), typeof(PopupRefillCrystalsView));
			Set(refill.GetComponent<PopupRefillCrystalsView>(), "_listController",
				AddShopTab(refill, templates, "CrystalsList", typeof(CrystalsTabController), typeof(CrystalsTabView), typeof(CrystalsItemController), typeof(CrystalsItemView)));
		}

		private static GameObject MapMarker(GameObject parent, string name, string text)
		{
			var marker = Add(parent, name, typeof(TextMesh));
			marker.GetComponent<TextMesh>().text = text;
			return marker;
		}
	}
}
