using System.Collections.Generic;
using BloomixQuest.Game;
using BloomixQuest.Game.BossBattle;
using BloomixQuest.Game.CutScene;
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using BloomixQuest.UI.Game.BossBattle;
using BloomixQuest.UI.Game.Pause;
using BloomixQuest.UI.Popup;
using BloomixQuest.UI.Shops;
using CytaVan.Game;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// Boss levels: the arena (three battle nodes round the boss, the player on node 0), the boss
	/// with its animator, bullet and crystal templates, the crystal paths from the boss to the
	/// nodes, the seal, the ring puzzle template, the HUD with its panels and popups, and the
	/// opening and win cut scenes. The clips' events that the game relies on (the player's fireball, the
	/// seal's tap window, the cut scenes' steps) are added to the animator tables and clips here.
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Where the battle nodes stand (the player starts on node 0) and where the boss stands.
		/// </summary>
		public static readonly Vector3[] BossNodes = { new Vector3(0, 0, 0), new Vector3(6, 0, 6), new Vector3(-6, 0, 6) };
		public static readonly Vector3 BossPosition = new Vector3(0, 0, 12);

		/// <summary>
		/// Seconds: the seal's appear clip and when in it the tap window opens; the opening and
		/// the win cut scenes' lengths.
		/// </summary>
		public const float SealAppear = 1f, SealCheckStart = 0.3f, BossCutScene = 4f, BossWinCutScene = 2f;

		/// <summary>
		/// Chapter 1's boss, the Prickle Monster.
		/// </summary>
		private static void Scene_ch_01_lvl_09(GameObject root)
		{
			AddBossBattle(root, typeof(BBPrickleMonster), BossBattleType.PrickleMonster);
			var begin = AddBossCutScene(root, typeof(CutScene_1_9_0), "SirenixTransformation", "PrickleMonster_Enable", "SwitchCameras");
			Set(begin, "prickleMonster", root.GetComponentInChildren<BossBehaviour>().gameObject);
			AddBossWinCutScene(root, typeof(CutScene_1_9_end));
		}

		/// <summary>
		/// Chapter 2's first boss, the Red Willow.
		/// </summary>
		private static void Scene_ch_02_lvl_07(GameObject root)
		{
			AddBossBattle(root, typeof(BBRedWillow), BossBattleType.RedWillow);
			var begin = AddBossCutScene(root, typeof(CutScene_2_7_0), "SirenixTransformation", "Boss_Appearing", "PlayerAnimator_SetBossBattleControlle");
			Set(begin, "prf_Red_willow", root.GetComponentInChildren<BossBehaviour>().GetComponentInChildren<Animator>());
			var end = AddBossWinCutScene(root, typeof(CutScene_2_7_end));
			var camera = Add(end.gameObject, "CameraPlayer", typeof(Animation));
			Set(end, "player", root.GetComponentInChildren<PlayerBehaviour>().transform);
			Set(end, "camera_Player", camera);
			Set(end, "camera_Animation", camera.GetComponent<Animation>());
		}

		/// <summary>
		/// Chapter 2's last boss, the Rookie Witch.
		/// </summary>
		private static void Scene_ch_02_lvl_09(GameObject root)
		{
			AddBossBattle(root, typeof(BBRookieWitch), BossBattleType.RookieWitch);
			var begin = AddBossCutScene(root, typeof(CutScene_2_9_0), "SirenixTransformation", "WitchEnable");
			Set(begin, "witch", root.GetComponentInChildren<BossBehaviour>().gameObject);
			var end = AddBossWinCutScene(root, typeof(CutScene_2_9_end));
			Set(end, "cameraPlayer", Add(end.gameObject, "CameraPlayer", typeof(Camera), typeof(Animation)).GetComponent<Camera>());
			Set(end, "rookie_witch", root.GetComponentInChildren<BossBehaviour>().gameObject);
		}

		/// <summary>
		/// Chapter 3's boss, the Fire Hydra: five heads on the body, each firing from its own event
		/// in the attack clips; below 60 percent it sinks and the nodes and crystal paths (11..19)
		/// with it.
		/// </summary>
		private static void Scene_ch_03_lvl_06(GameObject root)
		{
			AddBossBattle(root, typeof(BBFireHydra), BossBattleType.FireHydra);
			var hydra = root.GetComponentInChildren<BBFireHydra>();
			var body = hydra.BossObject.gameObject;
			var heads = new[] { "_headLeft", "_headRight", "_headBackLeft", "_headBackRight", "_headCentral" };
			for (int i = 0; i < heads.Length; i++)
			{
				var head = Add(body, heads[i].Substring(1));
				head.transform.position = BossPosition + new Vector3(i * 2 - 4, 3, 0);
				Set(hydra, heads[i], head.transform);
			}
			Set(hydra, "_bodyCenter", body.transform);
			Set(body.AddComponent<FireHydraAnimationHandler>(), "_bossBehaviour", hydra);
			var controller = BossAnimatorController();
			controller.AddEvent("Attack_1", 0.3f, "OnLeftHeadAttackEvent");
			controller.AddEvent("Attack_1", 0.6f, "OnBackLeftHeadAttackEvent");
			// The central head is never killed, so each attack clip fires it: below 20 percent it
			// is the one whose bullet ends the attack.
			controller.AddEvent("Attack_1", 0.9f, "OnCentralHeadAttackEvent");
			controller.AddEvent("Attack_2", 0.3f, "OnRightHeadAttackEvent");
			controller.AddEvent("Attack_2", 0.5f, "OnBackRightHeadAttackEvent");
			controller.AddEvent("Attack_2", 0.7f, "OnCentralHeadAttackEvent");
			foreach (string death in new[] { "DeathHeadLeft", "DeathHeadRight", "DeathHeadBackLeft", "DeathHeadBackRight" })
			{
				controller.AddTransition(death, death);
				controller.AddExit(death, 1f, "Idle");
			}
			body.GetComponent<Animator>().runtimeAnimatorController = controller;
			var paths = root.transform.Find("CrystalPaths").gameObject;
			for (int n = 11; n <= 19; n++)
			{
				var path = Add(paths, "Path" + n, typeof(iTweenPath)).GetComponent<iTweenPath>();
				path.pathName = n.ToString();
				Vector3 start = BossPosition + Vector3.up * -38f;
				Vector3 end = BossNodes[(n - 11) % BossNodes.Length] + Vector3.up * -34f;
				path.nodes = new List<Vector3> { start, end, end + (end - start).normalized * 2f };
			}

			var begin = AddBossCutScene(root, typeof(CutScene_3_6_begin), "FireHydra_WakeUp", "FireHydra_IsMoving", "FireHydra_IsMoving_Disable");
			Set(begin, "boss_FireHydra_anims", body.GetComponent<Animator>());
			Set(begin, "fadeTexture", Add(begin.gameObject, "Fade", typeof(tk2dSprite)).GetComponent<tk2dSprite>());
			Set(begin, "playerPosition", Add(begin.gameObject, "PlayerPosition").transform);
			AddBossWinCutScene(root, typeof(CutScene_3_6_end));
		}

		/// <summary>
		/// Chapter 4's boss, the Big Boiler: its bullets follow the paths 1b..3b to the player's
		/// node, and its attack and hit sounds are sound actions. The opener is the older
		/// CutScene_4_9_0 (a timed sequence, no clip) and there is no win cut scene.
		/// </summary>
		private static void Scene_ch_04_lvl_09(GameObject root)
		{
			AddBossBattle(root, typeof(BBBigBoiler), BossBattleType.BigBoiler);
			var boiler = root.GetComponentInChildren<BBBigBoiler>();
			foreach (string sound in new[] { "_attackSound", "_getDamageSound" })
			{
				var action = Add(boiler.gameObject, sound.Substring(1), typeof(ActionPlaySounds));
				action.GetComponent<ActionPlaySounds>().sounds = new AudioSource[0];
				Set(boiler, sound, action.transform);
			}
			var paths = root.transform.Find("CrystalPaths").gameObject;
			for (int i = 0; i < BossNodes.Length; i++)
			{
				var path = Add(paths, "BulletPath" + (i + 1), typeof(iTweenPath)).GetComponent<iTweenPath>();
				path.pathName = (i + 1) + "b";
				Vector3 end = BossNodes[i] + Vector3.up;
				path.nodes = new List<Vector3> { BossPosition + Vector3.up, end, end + (end - BossPosition).normalized * 4f };
			}

			var scene = Add(root, "CutSceneBegin", typeof(CutScene_4_9_0));
			var begin = scene.GetComponent<CutScene_4_9_0>();
			begin.CameraForSequence = Add(scene, "SequenceCamera", typeof(Camera)).GetComponent<Camera>();
			begin.soundMediator = Add(scene, "SoundMediator", typeof(SoundMediatorForUSequencer));
			begin.player = Add(scene, "PlayerSequence", typeof(Animation)).GetComponent<Animation>();
			begin.playerAnimator = root.GetComponentInChildren<PlayerAnimatorController>().gameObject;
			begin.flashTransformation = Add(scene, "FlashTransformation");
			begin.flashTransformation.SetActive(false);
			begin.playerCamera = root.GetComponentInChildren<PlayerBehaviour>().PlayerCamera.gameObject;
			begin.uiCamera = Add(scene, "UICamera", typeof(Camera));
			begin.bossBattleController = root.GetComponentInChildren<BossBattleController>().gameObject;
			scene.SetActive(false);
			Set(root.GetComponentInChildren<BossBattleView>(), "_cutSceneBegin", scene);
			root.GetComponentInChildren<BossBattleView>().gameObject.AddComponent<NoWinCutScene>();
		}

		/// <summary>
		/// A level without a win cut scene: the battle view's reference stays empty (Engine.Wire
		/// fills every empty reference, so it is cleared again on Awake, before the battle starts).
		/// </summary>
		private sealed class NoWinCutScene : MonoBehaviour
		{
			private void Awake()
			{
				Set(GetComponent<BossBattleView>(), "_cutSceneEnd", null);
			}
		}

		private static void AddBossBattle(GameObject root, System.Type bossType, BossBattleType type)
		{
			// The player's fireballs (each character's three sizes), which the builder loads.
			foreach (string character in new[] { "Bloom", "Flora", "Musa", "Roxy", "Stella", "Tecna" })
				foreach (string size in new[] { "Small", "Middle", "Large" })
					Engine.RegisterPrefab("PlayerAssembly/Prefabs/" + character + "FireBall" + size, prefab => prefab.AddComponent<ParticleSystem>());
			Add(root, "Input", typeof(InputController));
			Add(root, "Pause", typeof(PauseController)).tag = "PauseController";
			// What other level types hold; present but off in a boss level.
			Add(root, "OtherLevelTypes", typeof(PursuitMonsterMecanim)).SetActive(false);
			var templates = Add(root, "BossTemplates");
			templates.SetActive(false);

			var battle = Add(root, "BossBattle", typeof(BossBattleFacade), typeof(BossBattleController), typeof(BossBattleView));
			var view = battle.GetComponent<BossBattleView>();
			view.BossBattleType = type;

			// The arena: battle nodes and the moving manager.
			var nodes = new List<BossBattle.BattleNode>();
			var manager = Add(root, "MovingManager", typeof(BossBattleMovingManager));
			for (int i = 0; i < BossNodes.Length; i++)
			{
				var node = Add(manager, "Node" + i, typeof(BossBattle.BattleNode));
				node.transform.position = BossNodes[i];
				Set(node.GetComponent<BossBattle.BattleNode>(), "_node", node.transform);
				nodes.Add(node.GetComponent<BossBattle.BattleNode>());
			}
			Set(manager.GetComponent<BossBattleMovingManager>(), "_nodes", nodes.ToArray());
			Set(view, "_movingManager", manager.GetComponent<BossBattleMovingManager>());

			// The player: stands on node 0; the body holds the animator (boss battle states) and
			// its controller, which receives the clips' events.
			var player = Add(root, "Player", typeof(PlayerController), typeof(PlayerView), typeof(PlayerBehaviour), typeof(BoxCollider));
			player.tag = "Player";
			player.transform.position = BossNodes[0];
			var playerCollider = player.GetComponent<BoxCollider>();
			playerCollider.isTrigger = true;
			playerCollider.center = new Vector3(0, 1, 0);
			playerCollider.size = new Vector3(1, 2, 1);
			var body = Add(player, "Body", typeof(Animator), typeof(PlayerAnimatorController), typeof(PlayerBuilder));
			var bike = Add(player, "Bike", typeof(Animator));
			var hand = Add(body, "RightHand");
			var playerView = player.GetComponent<PlayerView>();
			Set(playerView, "_rightHand", hand.transform);
			Set(playerView, "_builder", body.GetComponent<PlayerBuilder>());
			Set(body.GetComponent<PlayerAnimatorController>(), "_controller", player.GetComponent<PlayerController>());
			Set(body.GetComponent<PlayerAnimatorController>(), "_animator", body.GetComponent<Animator>());
			Set(body.GetComponent<PlayerAnimatorController>(), "_bikeAnimator", bike.GetComponent<Animator>());
			Set(body.GetComponent<PlayerBuilder>(), "_animator", body.GetComponent<Animator>());
			Set(body.GetComponent<PlayerBuilder>(), "_bikeAnimator", bike.GetComponent<Animator>());
			Set(body.GetComponent<PlayerBuilder>(), "_bossbattleController", BossPlayerAnimatorController());
			Set(player.GetComponent<PlayerBehaviour>(), "_camera", Add(player, "PlayerCamera", typeof(Camera)).GetComponent<Camera>());
			Set(view, "_player", player.GetComponent<PlayerBehaviour>());

			// The boss: its body (the fireballs' target, where bullets and crystals start) and
			// its animator.
			var boss = Add(root, "Boss", bossType);
			boss.transform.position = BossPosition;
			var bossBody = Add(boss, "BossBody", typeof(Animator));
			bossBody.GetComponent<Animator>().runtimeAnimatorController = BossAnimatorController();
			var behaviour = boss.GetComponent<BossBehaviour>();
			Set(behaviour, "_boss", bossBody.transform);
			Set(behaviour, "_animator", bossBody.GetComponent<Animator>());
			Set(behaviour, "bulletSpawnPoint", bossBody.transform);
			Set(behaviour, "_lookAtTarget", player.transform);
			var bullet = Add(templates, "Bullet", typeof(BoxCollider));
			bullet.tag = "bullet";
			bullet.GetComponent<Collider>().isTrigger = true;
			Set(behaviour, "_bullet", bullet);
			Set(view, "_boss", behaviour);
			Set(player.GetComponent<PlayerBehaviour>(), "_lookAtTarget", boss.transform);

			// Crystals and quest items fly from the boss along the paths 1..9, each ending at a
			// node (path n at node (n - 1) % 3, past it by 2 units). Their colliders are solid, so
			// they meet the player's trigger and not each other.
			var crystal = Add(templates, "CrystalBB", typeof(CrystalBB), typeof(BoxCollider));
			crystal.tag = "Item";
			Set(crystal.GetComponent<CrystalBB>(), "_crystal", Add(crystal, "Mesh").transform);
			Set(view, "_crystalPrefab", crystal);
			var questItem = Add(templates, "QuestItem", typeof(QuestItem), typeof(BoxCollider));
			questItem.tag = "questItem";
			Set(view, "_questObjectPrefabs", new[] { questItem });
			var paths = Add(root, "CrystalPaths");
			for (int n = 1; n <= 9; n++)
			{
				var path = Add(paths, "Path" + n, typeof(iTweenPath)).GetComponent<iTweenPath>();
				path.pathName = n.ToString();
				Vector3 end = BossNodes[(n - 1) % BossNodes.Length] + Vector3.up;
				path.nodes = new List<Vector3> { BossPosition + Vector3.up, end, end + (end - BossPosition).normalized * 2f };
			}

			// The seal over the boss: appear (its tap window opens part way), solve, disappear.
			var seal = Add(root, "BossSeal", typeof(BossSeal), typeof(Animation), typeof(Camera));
			var animation = seal.GetComponent<Animation>();
			animation["bs_appear"].clip.length = SealAppear;
			animation["bs_appear"].clip.AddEvent(new AnimationEvent { time = SealCheckStart, functionName = "OnSealCheckStart" });
			animation["bs_solve"].clip.length = 0.5f;
			animation["bs_disappear"].clip.length = 0.5f;
			Set(seal.GetComponent<BossSeal>(), "_anim", animation);
			Set(seal.GetComponent<BossSeal>(), "_camera", seal.GetComponent<Camera>());
			Set(seal.GetComponent<BossSeal>(), "_sealDisappearDelay", 1f);
			seal.SetActive(false);
			Set(view, "_bossSeal", seal.GetComponent<BossSeal>());

			// The ring puzzle template (shown over the boss in the in-game panel).
			var puzzle = Add(templates, "BossPuzzle", typeof(BossPuzzle));
			Set(puzzle.GetComponent<BossPuzzle>(), "_innerRing", Add(puzzle, "InnerRing", typeof(UITexture)).GetComponent<UITexture>());
			Set(puzzle.GetComponent<BossPuzzle>(), "_outerRing", Add(puzzle, "OuterRing", typeof(UITexture)).GetComponent<UITexture>());
			Set(view, "_bossPuzzlePrefab", puzzle);

			AddBossHud(root, view);
			AddLevelPopups(root);
		}

		/// <summary>
		/// The campaign HUD as a boss level has it: start, in-game (with the attack button),
		/// tutorial tips, pause, finish (boss results) and defeat panels, and the boss HP bar.
		/// </summary>
		private static void AddBossHud(GameObject root, BossBattleView battle)
		{
			var game = Add(root, "Game", typeof(GameController), typeof(GameView));
			var hud = Add(game, "CampaignHUD", typeof(CampaignHUDController), typeof(CampaignHUDView));
			var hudView = hud.GetComponent<CampaignHUDView>();
			var hpFill = Add(Add(Add(hud, "BossHP"), "BossHPFrame"), "BossHPFill", typeof(tk2dSlicedSprite));
			Set(hudView, "_bossHPFill", hpFill.GetComponent<tk2dSlicedSprite>());
			Set(hudView, "_bossBattleAttackCollider", Add(hud, "BossBattleAttackCollider"));
			AddRunPanels(hud);
			var tutorial = Add(hud, "PanelTutorial", typeof(PanelTutorialController), typeof(PanelTutorialView));
			Set(tutorial.GetComponent<PanelTutorialView>(), "_tipLabel", Add(tutorial, "Tip", typeof(TextMesh)).GetComponent<TextMesh>());
			Set(tutorial.GetComponent<PanelTutorialView>(), "_hand", Add(tutorial, "Hand", typeof(Animation)));
			Set(hudView, "_panelGameTutorial", tutorial.GetComponent<PanelTutorialController>());
			var pause = Add(hud, "PanelPause", typeof(PanelPauseController), typeof(PanelPauseView));
			AddPauseShops(pause);
			Set(pause.GetComponent<PanelPauseView>(), "_levelTask", AddLevelTask(pause, "PauseTask"));
			var finish = AddFinishPanel(hud);
			Set(finish.GetComponent<PanelFinishView>(), "_btnComplete", Add(finish, "BtnComplete"));
			Set(finish.GetComponent<PanelFinishView>(), "_btnNextMission", Add(finish, "BtnNextMission"));
			AddDefeatPanel(hud);
			Add(hud, "PauseHud", typeof(PauseHudController), typeof(PauseHudView));
			battle.HUDView = hudView;
		}

		/// <summary>
		/// The opening cut scene: its clip's events (one every half second from the first second:
		/// turn the player, show the boss...) end with FadeIn, which hands over to the HUD's wait
		/// for the start tap.
		/// </summary>
		private static Component AddBossCutScene(GameObject root, System.Type cutScene, params string[] events)
		{
			var scene = Add(root, "CutSceneBegin", cutScene, typeof(Animation));
			var clip = new AnimationClip("CutSceneBegin") { length = BossCutScene };
			for (int i = 0; i < events.Length; i++)
				clip.AddEvent(new AnimationEvent { time = 1f + i * 0.5f, functionName = events[i] });
			clip.AddEvent(new AnimationEvent { time = BossCutScene - 1f, functionName = "FadeIn" });
			scene.GetComponent<Animation>().clip = clip;
			var component = scene.GetComponent(cutScene);
			Set(component, "CutSceneCustom", scene);
			Set(component, "campaign", root.GetComponentInChildren<CampaignHUDController>().gameObject);
			// The cut scene's own player model: builder, view, animator and the clip it plays.
			var model = Add(scene, "PlayerCustomization", typeof(PlayerView), typeof(PlayerBuilder), typeof(Animator), typeof(Animation));
			Set(model.GetComponent<PlayerView>(), "_builder", model.GetComponent<PlayerBuilder>());
			Set(model.GetComponent<PlayerBuilder>(), "_animator", model.GetComponent<Animator>());
			Set(model.GetComponent<PlayerBuilder>(), "_bikeAnimator", Add(model, "Bike", typeof(Animator)).GetComponent<Animator>());
			Set(component, "playerCustomization", model);
			Set(component, "playerAnimator", model.GetComponent<Animator>());
			Set(component, "bossBattleController", root.GetComponentInChildren<BossBattleController>().gameObject);
			Set(component, "cameraPlayer", root.GetComponentInChildren<PlayerBehaviour>().PlayerCamera);
			Set(component, "cameraCutscene", Add(scene, "CutSceneCamera", typeof(Camera)).GetComponent<Camera>());
			scene.SetActive(false);
			Set(root.GetComponentInChildren<BossBattleView>(), "_cutSceneBegin", scene);
			return component;
		}

		/// <summary>
		/// The win cut scene: its clip's events play the player's win and, at its end, hand back
		/// to the battle controller, which shows the finish panel.
		/// </summary>
		private static Component AddBossWinCutScene(GameObject root, System.Type cutScene)
		{
			var scene = Add(root, "CutSceneEnd", cutScene, typeof(Animation));
			var clip = new AnimationClip("CutSceneEnd") { length = BossWinCutScene };
			clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlayerCustomization_BBEndWin" });
			clip.AddEvent(new AnimationEvent { time = BossWinCutScene, functionName = "OnCutSceneWinEndEvent" });
			scene.GetComponent<Animation>().clip = clip;
			Set(scene.GetComponent(cutScene), "playerAnimator", root.GetComponentInChildren<PlayerBuilder>().GetComponent<Animator>());
			Set(scene.GetComponent(cutScene), "bossBattleController", root.GetComponentInChildren<BossBattleController>().gameObject);
			scene.SetActive(false);
			Set(root.GetComponentInChildren<BossBattleView>(), "_cutSceneEnd", scene);
			return scene.GetComponent(cutScene);
		}

		/// <summary>
		/// The player's boss battle states: an attack trigger leads to its state, whose clip
		/// throws the fireball half way (the event the player's clip calls), then back to Idle.
		/// </summary>
		private static RuntimeAnimatorController BossPlayerAnimatorController()
		{
			var controller = new RuntimeAnimatorController("BossBattle");
			controller.defaultState = "Idle";
			foreach (string attack in new[] { "BBAttack1", "BBAttack2" })
			{
				controller.AddTransition(attack, attack);
				controller.AddBehaviour(attack, new ClipEvent(0.5f, attack == "BBAttack1" ? "OnStrongAttackEvent" : "OnRegularAttackEvent"));
				controller.AddExit(attack, 1f, "Idle");
			}
			foreach (string state in new[] { "BBTakingDamage", "BBSwipeL1", "BBSwipeL2", "BBSwipeR1", "BBSwipeR2" })
			{
				controller.AddTransition(state, state);
				controller.AddExit(state, 0.5f, "Idle");
			}
			return controller;
		}

		/// <summary>
		/// The boss's states: attacks and hit reactions return to Idle; IsDead ends in Dead.
		/// </summary>
		private static RuntimeAnimatorController BossAnimatorController()
		{
			var controller = new RuntimeAnimatorController("Boss");
			controller.defaultState = "Idle";
			controller.AddTransition("Attack1", "Attack_1");
			controller.AddTransition("Attack2", "Attack_2");
			controller.AddExit("Attack_1", 1f, "Idle");
			controller.AddExit("Attack_2", 1f, "Idle");
			foreach (string hit in new[] { "TakingDamageLight", "TakingDamageMedium", "TakingDamageHard" })
			{
				controller.AddTransition(hit, hit);
				controller.AddExit(hit, 0.5f, "Idle");
			}
			controller.AddTransition("IsDead", "Dead");
			return controller;
		}

		/// <summary>
		/// An event in a state's clip: the function is called on the animator's object once the
		/// state has played the given seconds.
		/// </summary>
		private sealed class ClipEvent : StateMachineBehaviour
		{
			private readonly float _time;
			private readonly string _function;
			private float _enteredAt;
			private bool _done;

			public ClipEvent(float time, string function)
			{
				_time = time;
				_function = function;
			}

			public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				_enteredAt = Time.time;
				_done = false;
			}

			public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
			{
				if (_done || Time.time - _enteredAt < _time)
					return;
				_done = true;
				animator.SendMessage(_function, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
