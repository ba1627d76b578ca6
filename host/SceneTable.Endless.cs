using System;
using System.Collections.Generic;
using System.Reflection;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.Game.Triggers;
using BloomixQuest.Pathes;
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.Endless;
using BloomixQuest.UI.Game.Pause;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using CytaVan;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// Endless mode: the equip scene (the map shop, opened at once, with its characters and
	/// appearance tabs, where the bike is chosen) and EndlessLevel01 (a campaign level's objects
	/// with the endless HUD, its panels and popups, and a chunk that spawns the next one ahead).
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Length (z) of each chunk (as of the first track); where in a chunk the next one is
		/// spawned, where the player is handed on to it, and where its crystals and its obstacle
		/// stand (crystals in the middle lane, the obstacle in the left lane).
		/// </summary>
		public const float ChunkLength = 60f, ChunkSpawnZ = 10f, ChunkConnectZ = 55f, ChunkObstacleZ = 40f;
		public static readonly float[] ChunkCrystalsZ = { 20f, 24f, 28f };

		private static void Scene_EndlessEquipScene(GameObject root)
		{
			Add(root, "MenuHud", typeof(MenuHudController), typeof(MenuHudView));
			Add(root, "MenuInterrior", typeof(MenuInterriorGUIView));
			// The player shown in the showroom (the appearance tab dresses it and puts it on the bike).
			ShowroomPlayer(root);

			var templates = Add(root, "EquipTemplates");
			templates.SetActive(false);
			var shop = Add(root, "ShopMap", typeof(ShopMapController), typeof(ShopMapView)).GetComponent<ShopMapController>();
			var tabs = new List<ShopTabController>
			{
				AddShopTab(shop.gameObject, templates, "Characters", typeof(CharactersTabController), typeof(CharactersTabView), typeof(CharactersItemController), typeof(CharactersItemView)),
				AddShopTab(shop.gameObject, templates, "Appearance", typeof(AppearanceTabController), typeof(AppearanceTabView), typeof(AppearanceItemController), typeof(AppearanceItemView)),
			};
			foreach (ShopTabController tab in tabs)
				tab.gameObject.SetActive(false);
			Set(shop, "_tabs", tabs);

			AddRefillPopup(root, templates);
		}

		private static void Scene_EndlessLevel01(GameObject root)
		{
			AddLevel(root);

			var game = root.transform.Find("Game").gameObject;
			var hud = Add(game, "EndlessHUD", typeof(EndlessHUDController), typeof(EndlessHUDView));
			var view = hud.GetComponent<EndlessHUDView>();
			Set(game.GetComponent<GameView>(), "_endlessHUDController", hud.GetComponent<EndlessHUDController>());
			Set(view, "_fadeTexture", Add(hud, "Fade", typeof(tk2dSprite)).GetComponent<tk2dSprite>());
			var start = Add(hud, "PanelStart", typeof(PanelStartController), typeof(PanelStartView));
			AddStartCountdown(start);
			Set(view, "_panelStartController", start.GetComponent<PanelStartController>());

			var inGame = Add(hud, "EndlessPanelInGame", typeof(EndlessPanelInGameController), typeof(EndlessPanelInGameView));
			EndlessLabels(inGame.GetComponent<EndlessPanelInGameView>());
			Set(inGame.GetComponent<EndlessPanelInGameView>(), "_bonusBars", new[] { Add(inGame, "BonusBar", typeof(BonusTimerController), typeof(BonusTimerView)).GetComponent<BonusTimerController>() });
			Set(view, "_endlessPanelInGame", inGame.GetComponent<EndlessPanelInGameController>());

			// The pause and results panels' header (the campaign HUD's one is off in this level).
			var header = Add(hud, "PauseHud", typeof(PauseHudController), typeof(PauseHudView)).GetComponent<PauseHudController>();
			var pause = Add(hud, "EndlessPanelPause", typeof(EndlessPanelPauseController), typeof(EndlessPanelPauseView));
			AddPauseShops(pause);
			Set(pause.GetComponent<EndlessPanelPauseView>(), "_playerScores", EndlessScores(pause, "PauseScores"));
			Set(pause.GetComponent<EndlessPanelPauseView>(), "_panelHeader", header);
			Set(view, "_endlessPanelGamePause", pause.GetComponent<EndlessPanelPauseController>());

			var finish = Add(hud, "EndlessPanelFinish", typeof(EndlessPanelFinishController), typeof(EndlessPanelFinishView));
			Set(finish.GetComponent<EndlessPanelFinishView>(), "_panelHeader", header);
			AddShareButtons(finish);
			Set(finish.GetComponent<EndlessPanelFinishView>(), "_myScores", new[] { EndlessScores(finish, "FinishScores") });
			Set(finish.GetComponent<EndlessPanelFinishView>(), "_previousBest", new[] { Add(finish, "best", typeof(TextMesh)).GetComponent<TextMesh>() });
			Set(view, "_endlessPanelGameFinish", finish.GetComponent<EndlessPanelFinishController>());
			var defeat = Add(hud, "EndlessPanelDefeat", typeof(EndlessPanelDefeatController), typeof(EndlessPanelDefeatView));
			Set(view, "_endlessPanelGameDefeat", defeat.GetComponent<EndlessPanelDefeatController>());

			var popup = Add(root, "PopupContinueEndless", typeof(PopupContinueEndlessController), typeof(PopupContinueEndlessView));
			EndlessLabels(popup.GetComponent<PopupContinueEndlessView>());
			var templates = Add(root, "EndlessTemplates");
			templates.SetActive(false);

			// The first track (AddLevel's) hands on to chunks like a chunk does; the chunk prefab
			// waits under the inactive holder.
			// What a crash drops: crystals of this prefab.
			var dropped = Add(templates, "DroppedCrystal", typeof(BoxCollider), typeof(Crystal));
			dropped.GetComponent<Collider>().isTrigger = true;
			Set(root.GetComponentInChildren<CrystalDropper>(), "_crystalPrefab", dropped.transform);

			var chunk = AddChunk(templates);
			// The chunks' pool belongs to the scene (it goes with it).
			Add(root, "EndlessPool", typeof(PathologicalGames.SpawnPool));
			var runner = Add(root, "EndlessRunner", typeof(EndlessRunnerBehaviour)).GetComponent<EndlessRunnerBehaviour>();
			runner.trackChunks = new[] { chunk.transform };
			var track = root.transform.Find("Track").gameObject;
			AddChunkTriggers(track);
			// The player stands on the first track in the scene file (no campaign HUD puts it there).
			Set(root.GetComponentInChildren<PlayerSplineAnimator>(), "spline", track.GetComponentInChildren<TrackDescription>().resultSpline);
		}

		/// <summary>
		/// A chunk: one road of three lanes along z (from 0 to ChunkLength), its crystals and
		/// obstacle, and the triggers that spawn the next chunk and hand the player on to it.
		/// </summary>
		private static GameObject AddChunk(GameObject parent)
		{
			// Its lanes are joined while it is active (inactive parts are not found), then it goes
			// under the holder.
			var chunk = new GameObject("Chunk", typeof(TrackDescription));
			var description = chunk.GetComponent<TrackDescription>();
			description.localPos = new[] { new Vector3(-LaneWidth, 0, 0), Vector3.zero, new Vector3(LaneWidth, 0, 0) };
			var spline = AddTrackPart(chunk);
			for (int i = 0; i <= 4; i++)
				Add(spline, "Node" + i, typeof(SplineNode)).transform.localPosition = new Vector3(0, 0, ChunkLength * i / 4);
			description.Initialize();
			chunk.transform.SetParent(parent.transform, false);

			foreach (float z in ChunkCrystalsZ)
				AddCrystal(chunk, 1, z);
			var obstacle = AddTrigger(chunk, "Obstacle", 0, ChunkObstacleZ, typeof(ActionCollideWithObsctacle));
			obstacle.GetComponent<ActionCollideWithObsctacle>().actionObjects = new Component[0];
			AddChunkTriggers(chunk);
			return chunk;
		}

		private static void AddChunkTriggers(GameObject chunk)
		{
			var next = Add(chunk, "NextChunk");
			next.transform.localPosition = new Vector3(0, 0, ChunkLength);
			var connect = Add(chunk, "ConnectionChunks", typeof(BoxCollider), typeof(ConnectionChunksTrigger));
			connect.GetComponent<ConnectionChunksTrigger>().triggerMode = TriggerMode.Forward;
			connect.transform.localPosition = new Vector3(0, 0.5f, ChunkConnectZ);
			connect.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			var spawn = AddTrigger(chunk, "SpawnChunk", 1, ChunkSpawnZ, typeof(ActionSpawnEndlessChunk));
			spawn.transform.localPosition = new Vector3(0, 0.5f, ChunkSpawnZ);
			spawn.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			Set(spawn.GetComponent<ActionSpawnEndlessChunk>(), "transformNextChunk", next.transform);
			Set(spawn.GetComponent<ActionSpawnEndlessChunk>(), "connectionChunk", connect.GetComponent<ConnectionChunksTrigger>());
		}

		private static EndlessPlayerScoresController EndlessScores(GameObject parent, string name)
		{
			var scores = Add(parent, name, typeof(EndlessPlayerScoresController), typeof(EndlessPlayerScoresView));
			EndlessLabels(scores.GetComponent<EndlessPlayerScoresView>());
			return scores.GetComponent<EndlessPlayerScoresController>();
		}

		/// <summary>
		/// Each label of a view gets its own text mesh, named by its field.
		/// </summary>
		private static void EndlessLabels(Component view)
		{
			for (Type t = view.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (field.FieldType == typeof(TextMesh))
						field.SetValue(view, Add(view.gameObject, field.Name.TrimStart('_'), typeof(TextMesh)).GetComponent<TextMesh>());
		}
	}
}
