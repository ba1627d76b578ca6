using System;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.Pathes;
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.UI.Game.Pause;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using CytaVan;
using CytaVan.Game;
using PathologicalGames;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// Campaign levels: the common level objects (input, pause, camera, player, HUD with its panels
	/// and popups) and a short straight track of three lanes with crystals, a quest item and the
	/// end trigger on it, as a level scene holds them.
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Where the track of ch_01_lvl_01 ends (z), and where its pick-ups stand: crystals in the
		/// middle lane at z 10, 14, 18 and one in the right lane at z 26; the level's three quest
		/// items in the middle lane at z 30, 34, 38; the end trigger across all lanes at z 50.
		/// </summary>
		public const float TrackLength = 60f, LaneWidth = 1.5f, EndTriggerZ = 50f;

		private static void Scene_ch_01_lvl_01(GameObject root)
		{
			AddLevel(root);
			foreach (float z in new[] { 10f, 14f, 18f })
				AddCrystal(root, 1, z);
			AddCrystal(root, 2, 26f);
			AddQuestItemsAndEnd(root, 30f, EndTriggerZ);
		}

		/// <summary>
		/// A collect level's three quest items in the middle lane from z, four apart, and its end
		/// trigger across all lanes at endZ.
		/// </summary>
		private static void AddQuestItemsAndEnd(GameObject root, float z, float endZ)
		{
			for (int i = 0; i < 3; i++)
				AddTrigger(root, "QuestItem", 1, z + 4 * i, typeof(ActionCollectQuestObject));
			AddTrigger(root, "EndTrigger", 1, endZ, typeof(ActionEndGame)).transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
		}

		/// <summary>
		/// What every campaign level scene holds besides its track contents.
		/// </summary>
		private static void AddLevel(GameObject root, float trackLength = TrackLength)
		{
			Add(root, "Common", typeof(CommonFacade), typeof(CommonController), typeof(CommonView));
			Add(root, "Input", typeof(InputController));
			Add(root, "Pause", typeof(PauseController));
			var camera = Add(root, "Camera", typeof(CameraController), typeof(CameraView));
			Set(camera.GetComponent<CameraView>(), "_cameraAnimator", Add(camera, "CameraAnimator", typeof(Animator)).GetComponent<Animator>());
			AddPlayer(root);
			AddTrack(root, trackLength);
			// The scene's pool of track objects (dropped crystals, chunks, attacks).
			Add(root, "ObjectsPool", typeof(SpawnPool));

			var game = Add(root, "Game", typeof(GameController), typeof(GameView));
			var hud = Add(game, "CampaignHUD", typeof(CampaignHUDController), typeof(CampaignHUDView));
			AddRunPanels(hud);
			var pause = Add(hud, "PanelPause", typeof(PanelPauseController), typeof(PanelPauseView));
			AddPauseShops(pause);
			Set(pause.GetComponent<PanelPauseView>(), "_levelTask", AddLevelTask(pause, "PauseTask"));
			AddFinishPanel(hud);
			AddDefeatPanel(hud);
			Add(hud, "PauseHud", typeof(PauseHudController), typeof(PauseHudView));

			// What other level types hold; present but off in a campaign level.
			Add(root, "OtherLevelTypes", typeof(PursuitMonsterMecanim), typeof(PlayerBehaviour), typeof(BossBattleController)).SetActive(false);

			AddLevelPopups(root);
			Add(root, "PopupContinue", typeof(PopupContinueController), typeof(PopupContinueView));
		}

		/// <summary>
		/// The popups every level scene (campaign, pursuit, boss, endless) holds: confirm, the
		/// unlock popup of the defeat panel's Next with the refill popup it opens when crystals
		/// are short, and the completed weekly mission.
		/// </summary>
		private static void AddLevelPopups(GameObject root)
		{
			Add(root, "PopupConfirm", typeof(PopupConfirmController), typeof(PopupConfirmView));
			AddUnlockLevelPopup(root);
			var templates = Add(root, "PopupTemplates");
			templates.SetActive(false);
			AddRefillPopup(root, templates);
			AddWeeklyMissionsCompletedPopup(root);
		}

		/// <summary>
		/// The defeat panel with its goals and its own in-game shop.
		/// </summary>
		private static void AddDefeatPanel(GameObject hud)
		{
			var defeat = Add(hud, "PanelDefeat", typeof(PanelDefeatController), typeof(PanelDefeatView));
			Set(defeat.GetComponent<PanelDefeatView>(), "_levelTask", AddLevelTask(defeat, "DefeatTask"));
			Set(defeat.GetComponent<PanelDefeatView>(), "_shopIngame", AddInGameShop(defeat));
		}

		/// <summary>
		/// The share and replay buttons of a results panel.
		/// </summary>
		private static void AddShareButtons(GameObject panel)
		{
			var share = Add(panel, "ShareButtons", typeof(ShareButtons));
			Set(share.GetComponent<ShareButtons>(), "_shareButton", Add(share, "BtnShare", typeof(tk2dButton)).GetComponent<tk2dButton>());
			Set(share.GetComponent<ShareButtons>(), "_replayKitButton", Add(share, "BtnReplay", typeof(tk2dButton)).GetComponent<tk2dButton>());
		}

		/// <summary>
		/// The level HUD's flight bar, start panel (with its countdown) and in-game panel (bonus
		/// bar, crystals, timer and quest-item labels).
		/// </summary>
		private static void AddRunPanels(GameObject hud)
		{
			var flightBar = Add(Add(Add(hud, "FlightPanel"), "FlightBarFrame"), "FlightBar", typeof(tk2dSlicedSprite));
			Set(hud.GetComponent<CampaignHUDView>(), "_flightBar", flightBar.GetComponent<tk2dSlicedSprite>());
			var start = Add(hud, "PanelStart", typeof(PanelStartController), typeof(PanelStartView));
			AddStartCountdown(start);
			var inGame = Add(hud, "PanelInGame", typeof(PanelInGameController), typeof(PanelInGameView));
			Add(inGame, "BonusBar", typeof(BonusTimerController), typeof(BonusTimerView));
			Set(inGame.GetComponent<PanelInGameView>(), "_lblCrystalCount", Add(inGame, "Crystals", typeof(TextMesh)).GetComponent<TextMesh>());
			Set(inGame.GetComponent<PanelInGameView>(), "_lblLevelTimer", Add(inGame, "Timer", typeof(TextMesh)).GetComponent<TextMesh>());
			Set(inGame.GetComponent<PanelInGameView>(), "_lblQuestObjectsCount", Add(inGame, "QuestItems", typeof(TextMesh)).GetComponent<TextMesh>());
		}

		/// <summary>
		/// The start panel's countdown, wired into the panel's view.
		/// </summary>
		private static void AddStartCountdown(GameObject start)
		{
			Add(start, "Countdown", typeof(StartCountdownController), typeof(StartCountdownView), typeof(Animator));
			Set(start.GetComponent<PanelStartView>(), "_countdownController", start.GetComponentInChildren<StartCountdownController>());
		}

		/// <summary>
		/// The pause panel's upgrade store (the buy-all panel with its magic list) and in-game shop, both hidden.
		/// </summary>
		private static void AddPauseShops(GameObject pause)
		{
			Set(pause.GetComponent<CytaVan.UI.UIView>(), "_upgradeStoreController", AddUpgradeStore(pause));
			Set(pause.GetComponent<CytaVan.UI.UIView>(), "_shopIngame", AddInGameShop(pause));
		}

		/// <summary>
		/// The finish panel: its results panels (a level's and a beaten pursuit or boss's, each also for
		/// a new best) and its share buttons.
		/// </summary>
		private static GameObject AddFinishPanel(GameObject hud)
		{
			var finish = Add(hud, "PanelFinish", typeof(PanelFinishController), typeof(PanelFinishView));
			foreach (string results in new[] { "default", "newBest", "bossBeaten", "bossBeatenNewBest" })
				Set(finish.GetComponent<PanelFinishView>(), "_" + results + "ResultsPanel", AddLevelTask(finish, results + "Results"));
			AddShareButtons(finish);
			return finish;
		}

		/// <summary>
		/// A level's goals: crystals, quest items and time, each with its star (shown when met).
		/// </summary>
		private static LevelTaskController AddLevelTask(GameObject parent, string name)
		{
			var task = Add(parent, name, typeof(LevelTaskController), typeof(LevelTaskView));
			var view = task.GetComponent<LevelTaskView>();
			foreach (string goal in new[] { "crystal", "questObject", "time" })
			{
				Set(view, "_" + goal, Add(task, goal + "Star", typeof(tk2dSprite)).GetComponent<tk2dSprite>());
				Set(view, "_" + goal + (goal == "time" ? "Need" : "sNeed"), Add(task, goal + "Need", typeof(TextMesh)).GetComponent<TextMesh>());
			}
			return task.GetComponent<LevelTaskController>();
		}

		/// <summary>
		/// The player: the spline animator moves the root along the track, the horizontal pivot
		/// takes the lane, the vertical pivot the jump; the body holds the animator (its states and
		/// their behaviours as the level's animator controller has them) and the player's collider.
		/// </summary>
		private static void AddPlayer(GameObject root)
		{
			var player = Add(root, "Player", typeof(PlayerController), typeof(PlayerView), typeof(PlayerSplineAnimator));
			var horizontal = Add(player, "PivotHorizontal");
			var vertical = Add(horizontal, "PivotVertical");
			var body = Add(vertical, "Body", typeof(Animator), typeof(PlayerAnimatorController), typeof(PlayerBuilder), typeof(BoxCollider));
			body.tag = "Player";
			var bike = Add(vertical, "Bike", typeof(Animator));
			Add(player, "CrystalDropper", typeof(CrystalDropper));
			Add(player, "Bonuses", typeof(BonusController));

			var view = player.GetComponent<PlayerView>();
			Set(view, "_pivotHorizontal", horizontal.transform);
			Set(view, "_pivotVertical", vertical.transform);
			Set(view, "_jumpCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1.5f), new Keyframe(1f, 0f)));
			Set(body.GetComponent<PlayerAnimatorController>(), "_controller", player.GetComponent<PlayerController>());
			Set(body.GetComponent<PlayerAnimatorController>(), "_animator", body.GetComponent<Animator>());
			Set(body.GetComponent<PlayerAnimatorController>(), "_bikeAnimator", bike.GetComponent<Animator>());
			Set(body.GetComponent<PlayerBuilder>(), "_animator", body.GetComponent<Animator>());
			Set(body.GetComponent<PlayerBuilder>(), "_bikeAnimator", bike.GetComponent<Animator>());
			Set(body.GetComponent<PlayerBuilder>(), "_collectController", CollectAnimatorController());
		}

		/// <summary>
		/// The run states of the collect animator controller: each trigger leads to its state, jump
		/// and slide return to running; the transformation leads to flight, its end back to running.
		/// </summary>
		private static RuntimeAnimatorController CollectAnimatorController()
		{
			var controller = new RuntimeAnimatorController("Collect");
			controller.defaultState = "Idle";
			controller.AddTransition("StartRunTrigger", "Run");
			controller.AddTransition("JumpTrigger", "Jump");
			controller.AddTransition("SlipTrigger", "Slide");
			controller.AddTransition("SwipeLeftTrigger", "Run");
			controller.AddTransition("SwipeRightTrigger", "Run");
			controller.AddTransition("RunFallTrigger", "RunFall");
			controller.AddTransition("EndWinTrigger", "EndWin");
			controller.AddTransition("TransformationTrigger", "Transformation");
			controller.AddTransition("TransformationEndTrigger", "TransformationEnd");
			controller.AddBehaviour("Run", ScriptableObject.CreateInstance<RunBehaviour>());
			controller.AddBehaviour("Jump", ScriptableObject.CreateInstance<JumpBehaviour>());
			controller.AddBehaviour("Slide", ScriptableObject.CreateInstance<SlideBehaviour>());
			controller.AddBehaviour("Transformation", ScriptableObject.CreateInstance<TransformationsBehaviour>());
			controller.AddBehaviour("Flight", ScriptableObject.CreateInstance<FlightBehaviour>());
			controller.AddExit("Jump", 0.667f, "Run");
			controller.AddExit("Slide", 0.8f, "Run");
			controller.AddExit("RunFall", 1f, "Run");
			controller.AddExit("Transformation", 0.75f, "Flight");
			controller.AddExit("TransformationEnd", 0.5f, "Run");
			return controller;
		}

		/// <summary>
		/// The level's track: one road (below).
		/// </summary>
		private static void AddTrack(GameObject root, float trackLength)
		{
			var manager = Add(root, "Track", typeof(TrackManager));
			// The road's joined spline (resultSpline) is empty in the scene file and made when the
			// manager wakes; the stand-in fills empty references, so it is joined here already.
			AddRoad(manager, Vector3.zero, trackLength, LaneWidth).Initialize();
		}

		/// <summary>
		/// One road of one track description: three lanes (localPos) over a straight spline along z
		/// from start.
		/// </summary>
		private static TrackDescription AddRoad(GameObject parent, Vector3 start, float length, float laneWidth)
		{
			var description = Add(parent, "Road", typeof(TrackDescription)).GetComponent<TrackDescription>();
			description.localPos = new[] { new Vector3(-laneWidth, 0, 0), Vector3.zero, new Vector3(laneWidth, 0, 0) };
			var spline = AddTrackPart(description.gameObject);
			for (int i = 0; i <= 4; i++)
				Add(spline, "Node" + i, typeof(SplineNode)).transform.position = start + new Vector3(0, 0, length * i / 4);
			return description;
		}

		/// <summary>
		/// A road's one part (the first, three lanes) with its connection and its spline, which
		/// the caller fills with nodes.
		/// </summary>
		private static GameObject AddTrackPart(GameObject road)
		{
			var part = Add(road, "Part", typeof(TrackPart)).GetComponent<TrackPart>();
			part.IAmFirstElement = true;
			part.trackPartInfo = new TrackPartInfo();
			part.maxTrackIndex = 2;
			Add(part.gameObject, "Connection", typeof(PathConnection));
			return Add(part.gameObject, "Spline", typeof(Spline));
		}

		private static void AddCrystal(GameObject root, int lane, float z)
		{
			var crystal = Add(root, "Crystal", typeof(BoxCollider), typeof(Crystal));
			crystal.GetComponent<Collider>().isTrigger = true;
			crystal.transform.position = new Vector3((lane - 1) * LaneWidth, 0.5f, z);
		}

		private static GameObject AddTrigger(GameObject root, string name, int lane, float z, Type action)
		{
			var trigger = Add(root, name, typeof(BoxCollider), typeof(TriggerObject), action);
			trigger.GetComponent<TriggerObject>().actionObjects = new Component[] { trigger.GetComponent(action) };
			trigger.transform.position = new Vector3((lane - 1) * LaneWidth, 0.5f, z);
			return trigger;
		}
	}
}
