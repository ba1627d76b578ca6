using System;
using System.Reflection;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.Game.Actions.Tutorial;
using BloomixQuest.Game.Tutorial;
using CytaVan;
using CytaVan.Core;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// The tutorial level: a campaign level whose track holds one step after another, each behind
	/// its checkpoint (a trigger across the lanes that saves the runner's place, ends a rollback
	/// and starts the step), with the obstacle the step's gesture gets past.
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Where the tutorial's steps stand (z; each checkpoint two units before), in the order of their steps: swipe left,
		/// swipe right, jump, slide, tap, flight, puzzle; then the completion trigger. The hundred
		/// crystals that fill the flight bar lie in the middle lane between the tap and the flight
		/// checkpoints.
		/// </summary>
		public const float TutorialLength = 160f;
		public static readonly float[] TutorialSteps = { 6f, 16f, 26f, 36f, 46f, 110f, 120f };
		public const float TutorialCompleteZ = 145f;

		private static void Scene_ch_01_lvl_00(GameObject root)
		{
			AddLevel(root, TutorialLength);
			// The flight states of the collect animator controller, which the flight step needs.
			var builder = root.GetComponentInChildren<PlayerBuilder>();
			var controller = (RuntimeAnimatorController)typeof(PlayerBuilder).GetField("_collectController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(builder);
			controller.AddTransition("TransformationTrigger", "Transformation");
			controller.AddTransition("TransformationEndTrigger", "Run");
			controller.AddBehaviour("Transformation", ScriptableObject.CreateInstance<TransformationsBehaviour>());
			Add(root, "TutorialManager", typeof(TutorialManager));
			Add(root, "HUDCamera", typeof(Camera), typeof(tk2dCamera));
			AddPuzzleCamera(root).enabled = false;

			// The tip panel: its label and the pointing hand with its clips.
			var hud = root.GetComponentInChildren<BloomixQuest.UI.Game.CampaignHUDView>().gameObject;
			var panel = Add(hud, "PanelTutorial", typeof(PanelTutorialController), typeof(PanelTutorialView));
			var hand = Add(panel, "Hand", typeof(Animation));
			Set(panel.GetComponent<PanelTutorialView>(), "_hand", hand);
			Set(panel.GetComponent<PanelTutorialView>(), "_tipLabel", Add(panel, "TipLabel", typeof(TextMesh)).GetComponent<TextMesh>());
			Set(hud.GetComponent<BloomixQuest.UI.Game.CampaignHUDView>(), "_panelGameTutorial", panel.GetComponent<PanelTutorialController>());
			hand.SetActive(false);

			// The first step leaves input free and sets the HUD's collide speed to 0 for the whole
			// tutorial: a crash stops the runner instead of throwing it back.
			var start = AddTrigger(root, "TutorialStart", 1, 2f, typeof(ActionTutorial));
			start.GetComponent<ActionTutorial>().Type = TutorialType.SetInputConstrains;
			start.GetComponent<ActionTutorial>().InputState = new InputConstrains(true);
			Across(start);

			float[] cp = TutorialSteps;
			Checkpoint(root, cp[0], typeof(ActionTutorialSwipeLeft), "tutorial_swipe_left");
			Obstacle(root, 1, cp[0] + 6f, false, false);
			Checkpoint(root, cp[1], typeof(ActionTutorialSwipeRight), "tutorial_swipe_right");
			Obstacle(root, 0, cp[1] + 6f, false, false);
			Checkpoint(root, cp[2], typeof(ActionTutorialJump), "tutorial_jump");
			Across(Obstacle(root, 1, cp[2] + 4f, true, false));
			Checkpoint(root, cp[3], typeof(ActionTutorialSlip), "tutorial_slide");
			Across(Obstacle(root, 1, cp[3] + 4f, false, true));

			// The tap step waits for a tap on the object ahead; running into it also ends the step.
			var tapped = Add(root, "TapObject", typeof(BoxCollider), typeof(TappedObject), typeof(TriggerObject), typeof(TapRecognizer));
			tapped.GetComponent<Collider>().isTrigger = true;
			tapped.GetComponent<TappedObject>().actionObjects = new Component[0];
			tapped.GetComponent<TriggerObject>().actionObjects = new Component[0];
			tapped.transform.position = new Vector3(0, 0.5f, cp[4] + 4f);
			Set(Checkpoint(root, cp[4], typeof(ActionTutorialTap), "tutorial_tap"), "tappedObject", tapped);

			for (int i = 0; i < 100; i++)
				AddCrystal(root, 1, cp[4] + 10f + i * 0.5f);
			var fly = Checkpoint(root, cp[5], typeof(ActionTutorialFly), "tutorial_fly");
			Set(fly, "tapPosition", Add(hud, "FlyTapPosition").transform);
			// The flight step blocks every gesture; the state after it lets the fly button's tap
			// through (TapBlocked reads as tap allowed).
			var flyState = fly.gameObject.AddComponent<ActionSetTutorialStates>();
			Set(flyState, "newState", new TutorialState { TapBlocked = true });
			fly.GetComponent<TriggerObject>().actionObjects = new Component[] { fly, flyState };

			// The puzzle (as on the hazards level): its checkpoint rearms the wall, the next trigger
			// opens the puzzle, and the wall stands across the lanes; running into it sends the
			// runner back, the fire ball of the solved puzzle breaks it.
			var wall = Add(root, "PuzzleWall", typeof(BoxCollider), typeof(PuzzleWall));
			wall.GetComponent<Collider>().isTrigger = true;
			wall.transform.position = new Vector3(0, 0.5f, cp[6] + 12f);
			wall.transform.localScale = new Vector3(3 * LaneWidth, 6f, 1f);
			var model = Add(wall, "Model", typeof(Animation));
			Set(wall.GetComponent<PuzzleWall>(), "wallModel", model);
			Set(wall.GetComponent<PuzzleWall>(), "_isDestroyAfterCollide", false);
			var step = (ActionTutorialPuzzle)Checkpoint(root, cp[6], typeof(ActionTutorialPuzzle), null);
			var open = Across(AddTrigger(root, "OpenPuzzle", 1, cp[6] + 2f, typeof(ActionActivatePuzzle)));
			step.puzzle = AddPuzzlePieces(root, open.GetComponent<ActionActivatePuzzle>());
			step.puzzleWall = wall;
			// The pointing hand shows the drag along the piece's spline while the puzzle is open.
			var pointer = Add(step.puzzle, "HandAnimator", typeof(HandAnimator)).GetComponent<HandAnimator>();
			Set(pointer, "puzzleCamera", root.transform.Find("PuzzleCamera").GetComponent<Camera>());
			Set(pointer, "spline", step.puzzle.transform.Find("PieceSpline").GetComponent<Spline>());
			Set(pointer, "draggingObject", step.puzzle.GetComponentInChildren<DraggingObject>());
			Set(open.GetComponent<ActionActivatePuzzle>(), "puzzleWall", wall.GetComponent<PuzzleWall>());

			Across(AddTrigger(root, "TutorialComplete", 1, TutorialCompleteZ, typeof(ActionTutorialComplete)));
		}

		/// <summary>
		/// A checkpoint across the lanes, two units before the step: it saves the runner's place
		/// and ends a rollback (the runner, sent back there by a crash, runs on a second later).
		/// Then the step's trigger shows its tip with the runner stopped until the gesture.
		/// </summary>
		private static Component Checkpoint(GameObject root, float z, Type step, string tip)
		{
			var checkpoint = Across(AddTrigger(root, "Checkpoint", 1, z - 2f, typeof(ActionTutorialSavePlayerPosition)));
			var reset = checkpoint.AddComponent<ActionTutorialResetPlayer>();
			checkpoint.GetComponent<TriggerObject>().actionObjects = new Component[] { checkpoint.GetComponent<ActionTutorialSavePlayerPosition>(), reset };

			var trigger = Across(AddTrigger(root, step.Name, 1, z, step));
			Component action = trigger.GetComponent(step);
			if (tip != null)
				Set(action, "lableText", tip);
			// The swipe steps hand over to a state that allows every swipe again.
			if (step == typeof(ActionTutorialSwipeLeft) || step == typeof(ActionTutorialSwipeRight) || step == typeof(ActionTutorialJump) || step == typeof(ActionTutorialSlip))
			{
				var state = trigger.AddComponent<ActionSetTutorialStates>();
				Set(state, "newState", new TutorialState { SwipeUp = true, SwipeDown = true, SwipeLeft = true, SwipeRight = true });
				Set(action, "setTutorialState", state);
			}
			return action;
		}

		private static GameObject Obstacle(GameObject root, int lane, float z, bool jumpOver, bool slideUnder)
		{
			var obstacle = AddTrigger(root, "Obstacle", lane, z, typeof(ActionCollideWithObsctacle));
			var collide = obstacle.GetComponent<ActionCollideWithObsctacle>();
			collide.CanBeJumpedOver = jumpOver;
			collide.CanBeSlidedUnder = slideUnder;
			collide.actionObjects = new Component[0];
			return obstacle;
		}

		/// <summary>
		/// Spreads a trigger over the three lanes and high enough to meet a flying runner.
		/// </summary>
		private static GameObject Across(GameObject trigger)
		{
			trigger.transform.position = new Vector3(0, trigger.transform.position.y, trigger.transform.position.z);
			trigger.transform.localScale = new Vector3(3 * LaneWidth, 6f, 1f);
			return trigger;
		}
	}
}
