using System;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using PathologicalGames;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// A campaign level with hazards and pick-ups on its track (ch_01_lvl_02).
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Where things stand on ch_01_lvl_02 (z). Middle lane, where the player starts: seven
		/// crystals from z 4, an obstacle, a shield and a second obstacle, the magnet (with two
		/// crystals in the left lane that it pulls), the time warp, the enhancement with two
		/// crystals after it, the level's three quest items, the puzzle (its start and its wall), the
		/// way onto the bonus road, then the end trigger (across all lanes).
		/// Left lane: an obstacle near the start. Right lane: a stream of crystals that fills the
		/// flight bar, then an obstacle.
		/// </summary>
		public const float HazardsTrackLength = 300f, FirstCrystalZ = 4f, ObstacleZ = 14f, ShieldZ = 50f,
			ShieldedObstacleZ = 56f, MagnetZ = 64f, MagnetCrystalZ = 72f, TimeWarpZ = 112f, EnhancementZ = 165f,
			EnhancedCrystalZ = 173f, HazardsQuestZ = 185f, PuzzleZ = 215f, PuzzleWallZ = 240f, LeftObstacleZ = 20f,
			BonusRoadZ = 262f, HazardsEndZ = 285f, FlightCrystalZ = 16f, FlightCrystalCount = 100, FlightObstacleZ = 70f;

		/// <summary>
		/// The bonus road: a straight road of this length far to the side (x), lanes 1.25 apart as
		/// the rabbit runs them. Its end, which the player reaches before the rabbit's time is up
		/// from any start, leads back to the main road.
		/// </summary>
		public const float BonusRoadX = 100f, BonusRoadLength = 120f;

		private static void Scene_ch_01_lvl_02(GameObject root)
		{
			AddLevel(root, HazardsTrackLength);
			AddContinuePopups(root);
			AddDroppedCrystal(root);

			for (int i = 0; i < 7; i++)
				AddCrystal(root, 1, FirstCrystalZ + i);
			AddObstacle(root, 1, ObstacleZ);
			AddPowerUp(root, 1, ShieldZ, typeof(ActionPickupShield));
			AddObstacle(root, 1, ShieldedObstacleZ);
			AddPowerUp(root, 1, MagnetZ, typeof(ActionPickupMagnet));
			AddCrystal(root, 0, MagnetCrystalZ);
			AddCrystal(root, 0, MagnetCrystalZ + 2);
			AddPowerUp(root, 1, TimeWarpZ, typeof(ActionPickupTimeWarp));
			AddPowerUp(root, 1, EnhancementZ, typeof(ActionPickupBonusEnhancement));
			AddCrystal(root, 1, EnhancedCrystalZ);
			AddCrystal(root, 1, EnhancedCrystalZ + 2);
			AddQuestItemsAndEnd(root, HazardsQuestZ, HazardsEndZ);
			AddPuzzle(root, 1, PuzzleZ, PuzzleWallZ);
			Engine.RegisterPrefab("BonusLevelContainer", BonusLevelContainer);
			AddTrigger(root, "BonusRoadStart", 1, BonusRoadZ, typeof(ActionPlayBonusLevel));

			AddObstacle(root, 0, LeftObstacleZ);

			for (int i = 0; i < FlightCrystalCount; i++)
				AddCrystal(root, 2, FlightCrystalZ + i * 0.3f);
			AddObstacle(root, 2, FlightObstacleZ);
		}

		/// <summary>
		/// The pooled crystal (an inactive template): what a crash drops and the rabbit spawns.
		/// </summary>
		private static void AddDroppedCrystal(GameObject root)
		{
			var templates = Add(root, "PoolTemplates");
			templates.SetActive(false);
			var crystal = Add(templates, "prf_Crystal", typeof(BoxCollider), typeof(Crystal));
			crystal.GetComponent<Collider>().isTrigger = true;
			// Its parts are set here, as the pool copies it before the scene's references are filled.
			var mesh = Add(crystal, "Mesh");
			Set(crystal.GetComponent<Crystal>(), "_meshTransform", mesh.transform);
			Set(crystal.GetComponent<Crystal>(), "_redCrystal", Add(mesh, "Red"));
			Set(crystal.GetComponent<Crystal>(), "_yellowCrystal", Add(mesh, "Yellow"));
			Set(root.GetComponentInChildren<CrystalDropper>(), "_crystalPrefab", crystal.transform);
			root.transform.Find("ObjectsPool").GetComponent<SpawnPool>().CreatePrefabPool(new PrefabPool(crystal.transform));
		}

		private static void AddObstacle(GameObject root, int lane, float z)
		{
			var obstacle = AddTrigger(root, "Obstacle", lane, z, typeof(ActionCollideWithObsctacle));
			obstacle.GetComponent<ActionCollideWithObsctacle>().actionObjects = new Component[0];
		}

		/// <summary>
		/// A power-up on the track: its trigger collects it, which runs the pick-up action.
		/// </summary>
		private static void AddPowerUp(GameObject root, int lane, float z, Type pickup)
		{
			var powerUp = AddTrigger(root, pickup.Name, lane, z, typeof(ActionCollectPowerUp));
			powerUp.GetComponent<ActionCollectPowerUp>().actionObjects = new Component[] { powerUp.AddComponent(pickup) };
		}

		/// <summary>
		/// The puzzle's start trigger, its wall further on, and the puzzle seen through the puzzle
		/// camera: a background with its three animations and one piece to drag along its spline
		/// (PuzzlePieceFrom to PuzzlePieceTo, in front of the camera), picked through the input's
		/// raycaster, which looks through the puzzle camera first. The fire ball is a prefab (kept
		/// under an inactive holder). The puzzle is on when the scene starts, and hides itself.
		/// </summary>
		private static void AddPuzzle(GameObject root, int lane, float z, float wallZ)
		{
			var start = AddTrigger(root, "PuzzleStart", lane, z, typeof(ActionActivatePuzzle));
			var wall = Add(root, "PuzzleWall", typeof(BoxCollider), typeof(PuzzleWall));
			wall.GetComponent<Collider>().isTrigger = true;
			wall.transform.position = new Vector3((lane - 1) * LaneWidth, 0.5f, wallZ);
			var model = Add(wall, "WallModel", typeof(Animation));
			var puzzleWall = wall.GetComponent<PuzzleWall>();
			puzzleWall.wallModel = model;
			Set(start.GetComponent<ActionActivatePuzzle>(), "puzzleWall", puzzleWall);

			AddPuzzleCamera(root);
			AddPuzzlePieces(root, start.GetComponent<ActionActivatePuzzle>());
		}

		/// <summary>
		/// Where the piece's spline runs (world), and the camera it is seen through: ten units in
		/// front of its middle.
		/// </summary>
		public static readonly Vector3 PuzzlePieceFrom = new Vector3(500f, 0f, 0f), PuzzlePieceTo = new Vector3(504f, 0f, 0f);

		private static Camera AddPuzzleCamera(GameObject root)
		{
			var camera = Add(root, "PuzzleCamera", typeof(Camera));
			camera.tag = "PuzzleCamera";
			camera.transform.position = (PuzzlePieceFrom + PuzzlePieceTo) * 0.5f + new Vector3(0f, 0f, -10f);
			Set(root.GetComponentInChildren<InputController>().GetComponent<ScreenRaycaster>(), "Cameras",
				new[] { camera.GetComponent<Camera>(), Camera.main });
			return camera.GetComponent<Camera>();
		}

		/// <summary>
		/// The puzzle that the start trigger opens: background, fire ball prefab and one drag piece.
		/// </summary>
		private static GameObject AddPuzzlePieces(GameObject root, ActionActivatePuzzle start)
		{
			var puzzle = Add(root, "Puzzle", typeof(Puzzle));
			Set(puzzle.GetComponent<Puzzle>(), "backgroundObject", Add(puzzle, "Background", typeof(Animation)));
			Set(puzzle.GetComponent<Puzzle>(), "_animationBackground", new[] { "Open", "Idle", "Success" });
			var templates = Add(root, "PuzzleTemplates");
			templates.SetActive(false);
			var fireBall = Add(templates, "PuzzleFireBall", typeof(BoxCollider), typeof(PuzzleFireBall));
			fireBall.tag = "PuzzleFireBall";
			fireBall.GetComponent<Collider>().isTrigger = true;
			Set(puzzle.GetComponent<Puzzle>(), "puzzleFireBall", fireBall.GetComponent<PuzzleFireBall>());
			var piece = Add(puzzle, "Piece", typeof(BoxCollider), typeof(DraggingObject), typeof(DragRecognizer));
			var spline = Add(puzzle, "PieceSpline", typeof(Spline));
			Add(spline, "Node0", typeof(SplineNode)).transform.position = PuzzlePieceFrom;
			Add(spline, "Node1", typeof(SplineNode)).transform.position = PuzzlePieceTo;
			piece.GetComponent<DraggingObject>().spline = spline.GetComponent<Spline>();
			Set(piece.GetComponent<DraggingObject>(), "keyPoints", new KeyPoint[0]);
			piece.GetComponent<DragRecognizer>().Raycaster = root.GetComponentInChildren<InputController>().GetComponent<ScreenRaycaster>();
			Set(start, "puzzleObject", puzzle);
			return puzzle;
		}

		/// <summary>
		/// The bonus level prefab: the controller, its road, and the level objects shown while on it
		/// (the rabbit, whose animator runs from the start and jumps on its trigger, with their
		/// animation events; the trigger across the road's end that ends the bonus level).
		/// </summary>
		private static void BonusLevelContainer(GameObject container)
		{
			var controller = container.AddComponent<BonusLevelController>();
			var road = Add(container, "BonusRoad");
			AddRoad(road, new Vector3(BonusRoadX, 0, 0), BonusRoadLength, 1.25f);
			var level = Add(container, "BonusLevelObjects");
			var rabbit = Add(level, "Rabbit", typeof(BonusLevelCrystalGenerator), typeof(Animator));
			var animator = new RuntimeAnimatorController("Rabbit");
			animator.defaultState = "Run";
			animator.AddEvent("Run", 0.1f, "OnStartRunAnimEvent");
			animator.AddTransition("TriggerJump", "Jump");
			animator.AddEvent("Jump", 0f, "OnJumpAnimEvent");
			animator.AddExit("Jump", 0.4f, "Running");
			rabbit.GetComponent<Animator>().runtimeAnimatorController = animator;
			Set(rabbit.GetComponent<BonusLevelCrystalGenerator>(), "_localContainer", Add(rabbit, "Lane").transform);
			Set(rabbit.GetComponent<BonusLevelCrystalGenerator>(), "_rabbitAnimator", rabbit.GetComponent<Animator>());
			Set(controller, "_bonusTrackParent", road.transform);
			Set(controller, "_rabbit", rabbit.GetComponent<BonusLevelCrystalGenerator>());
			Set(controller, "_levelContainer", level);
			var end = AddTrigger(level, "BonusRoadEnd", 1, BonusRoadLength, typeof(ActionEndBonusLevel));
			end.transform.position = new Vector3(BonusRoadX, 0.5f, BonusRoadLength);
			end.transform.localScale = new Vector3(3 * 1.25f, 4f, 1f);
		}

		/// <summary>
		/// What continuing after a defeat opens: the success popup (the refill shop is every level's).
		/// </summary>
		private static void AddContinuePopups(GameObject root)
		{
			Add(root, "PopupContinueSuccess", typeof(PopupContinueSuccessController), typeof(PopupContinueSuccessView));
		}
	}
}
