using System;
using BloomixQuest.Configuration;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.Game.Triggers;
using BloomixQuest.Pathes;
using BloomixQuest.UI.Game;
using CytaVan;
using PathologicalGames;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// Pursuit levels: the campaign level objects on a longer track, the pursuit monster (its model's
	/// animator, the charging ball in the player's hand, the player's attack and the monster's balls
	/// as pooled prefabs), the boss bar and tip label on the HUD, and the start and battle triggers.
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// ch_01_lvl_04: the track is PursuitTrackLength long; the monster waits in the middle lane at
		/// z 10; the player meets the start trigger at z 5 and the battle trigger at z 40 (both
		/// across all lanes), with three crystals in the middle lane between them.
		/// </summary>
		public const float PursuitTrackLength = 1200f, MonsterZ = 10f, StartPursuitZ = 5f, StartBattleZ = 40f;

		private static void Scene_ch_01_lvl_04(GameObject root)
		{
			AddPursuitLevel(root);
			foreach (float z in new[] { 20f, 24f, 28f })
				AddCrystal(root, 1, z);
			root.transform.Find("PursuitMonster").position = new Vector3(0, 0, MonsterZ);
			AddTrigger(root, "StartPursuit", 1, StartPursuitZ, typeof(TriggerStartPursuit)).transform.localScale = new Vector3(3 * LaneWidth, 1f, 1f);
			AddTrigger(root, "StartBattle", 1, StartBattleZ, typeof(TriggerStartPursuitBattle)).transform.localScale = new Vector3(3 * LaneWidth, 1f, 1f);
		}

		/// <summary>
		/// What every pursuit level scene holds besides its track contents.
		/// </summary>
		private static void AddPursuitLevel(GameObject root)
		{
			AddLevel(root, PursuitTrackLength);

			// The camera rig follows the player from behind and above; the main camera sits in it,
			// so a tap in the middle of the screen points at the monster ahead.
			var player = root.GetComponentInChildren<PlayerController>();
			var ground = Add(player.gameObject, "CameraGround");
			ground.transform.localPosition = new Vector3(0, 2f, -4f);
			var cameraView = root.GetComponentInChildren<CameraView>();
			Set(cameraView, "_groundPosition", ground.transform);
			GameObject.FindWithTag("MainCamera").transform.SetParent(cameraView.transform, false);

			var vertical = player.transform.Find("PivotHorizontal/PivotVertical").gameObject;
			Set(player.GetComponent<PlayerView>(), "_rightHand", Add(vertical, "RightHand").transform);

			// The pools the scene holds (the level's objects pool and an effects pool), with the prefabs
			// they hand out by name.
			var objects = root.transform.Find("ObjectsPool").GetComponent<SpawnPool>();
			var effects = Add(root, "EffectsPool", typeof(SpawnPool)).GetComponent<SpawnPool>();
			var prefabs = Add(root, "Prefabs");
			prefabs.SetActive(false);
			// Each character's fire balls and their explosions, and the prepare effect.
			foreach (var character in GameConfiguration.Instance.CharactersConfigManager.GetCharactersData())
				foreach (var effect in character.properties.Effects.FindAll(e => e.name.Contains("FireBall")))
					effects.CreatePrefabPool(new PrefabPool(Add(prefabs, effect.path, typeof(ParticleSystem)).transform) { preloadAmount = 0 });
			effects.CreatePrefabPool(new PrefabPool(Add(prefabs, "PrepareAttack", typeof(ParticleSystem)).transform) { preloadAmount = 0 });

			var monster = Add(root, "PursuitMonster", typeof(PursuitMonsterMecanim), typeof(PursuitView), typeof(BoxCollider), typeof(TapRecognizer), typeof(Animation));
			monster.tag = "PursuitMonster";
			var body = monster.GetComponent<BoxCollider>();
			body.center = new Vector3(0, 1.5f, 0);
			body.size = new Vector3(3f, 3f, 2f);
			var model = Add(monster, "Model", typeof(Animator));
			model.GetComponent<Animator>().runtimeAnimatorController = MonsterAnimatorController(monster);

			var mecanim = monster.GetComponent<PursuitMonsterMecanim>();
			mecanim.monster = model;
			mecanim.tracks = new[] { root.GetComponentInChildren<TrackDescription>() };
			mecanim.runAnimation = new AnimationClip { name = "run" };
			mecanim.runBackAnimation = new AnimationClip { name = "runBack" };
			mecanim.BossIconName = "icon_boss_pursuit";
			var ball = Add(monster, "FireBall", typeof(PursuitAttackBall));
			mecanim.fireBall = ball.GetComponent<PursuitAttackBall>();
			mecanim.fireBall.paticle1 = Add(ball, "Particles1", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			mecanim.fireBall.paticle2 = Add(ball, "Particles2", typeof(ParticleSystem)).GetComponent<ParticleSystem>();

			var attack = Add(prefabs, "PlayerAttack", typeof(BoxCollider), typeof(PursuitPlayerAttack));
			attack.GetComponent<BoxCollider>().isTrigger = true;
			attack.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
			attack.GetComponent<PursuitPlayerAttack>().speed = 15f;
			attack.GetComponent<PursuitPlayerAttack>().prepareAttackEffectPrefab = prefabs.transform.Find("PrepareAttack");
			mecanim.attackPlayer = attack;
			mecanim.attackMonsterEasy = MonsterAttack(prefabs, objects, "AttackEasy");
			// The middle ball flies down the monster's track at about 6.5 units a second; its ball
			// is a child that the monster moves to the player's lane.
			mecanim.attackMonsterMiddle = Add(prefabs, "AttackMiddle", typeof(SplineAnimatorSimple));
			MonsterAttack(mecanim.attackMonsterMiddle, null, "Ball");
			objects.CreatePrefabPool(new PrefabPool(mecanim.attackMonsterMiddle.transform) { preloadAmount = 0 });
			Set(mecanim, "speedFlyAttackMiddle", 6.5f / PursuitTrackLength);
			mecanim.attackMonsterHeavy = MonsterAttack(prefabs, objects, "AttackHeavy");
			mecanim.attackHeavyTemplates = new[] { HeavyTemplate(monster, "101010101"), HeavyTemplate(monster, "010101010") };

			var crystal = Add(prefabs, "PursuitCrystal", typeof(BoxCollider), typeof(Crystal));
			crystal.GetComponent<BoxCollider>().isTrigger = true;
			// Crystals the monster drops when hit and the player drops when hit.
			Set(root.GetComponentInChildren<CrystalDropper>(), "_crystalPrefab", crystal.transform);
			var view = monster.GetComponent<PursuitView>();
			Set(view, "_crystalPrefab", crystal);
			// The level's cut scenes before and after the chase, where it has them.
			Set(view, "_cutSceneBegin", AddLevelCutScene(root, "0") ?? Removed());
			Set(view, "_cutSceneEnd", AddLevelCutScene(root, "end") ?? Removed());

			// The player's attack clip lets the ball go at the monster as it begins.
			var builder = root.GetComponentInChildren<PlayerBuilder>();
			var controller = CollectAnimatorController();
			controller.name = "BossBattle";
			controller.AddTransition("AttackTrigger", "Attack");
			controller.AddEvent("Attack", 0f, "PlayerAttackBegin", monster);
			controller.AddExit("Attack", 0.5f, "Run");
			Set(builder, "_bossbattleController", controller);

			// The boss bar (icon and HP fill) and the tip label on the HUD.
			var hud = root.GetComponentInChildren<CampaignHUDView>();
			var bossBar = Add(hud.gameObject, "BossBar", typeof(BossIconController), typeof(BossIconView));
			Set(bossBar.GetComponent<BossIconView>(), "bossSprite", Add(bossBar, "BossIcon", typeof(tk2dSprite)).GetComponent<tk2dSprite>());
			Set(hud, "_bossHPFill", Add(Add(bossBar, "BossHPFrame"), "BossHPFill", typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>());
			var tutorial = Add(hud.gameObject, "PanelTutorial", typeof(PanelTutorialController), typeof(PanelTutorialView));
			Set(tutorial.GetComponent<PanelTutorialView>(), "_tipLabel", Add(tutorial, "Tip", typeof(TextMesh)).GetComponent<TextMesh>());
		}

		/// <summary>
		/// The monster model's states: each trigger leads to its state; the attack clips send their
		/// attack event to the monster as they begin.
		/// </summary>
		private static RuntimeAnimatorController MonsterAnimatorController(GameObject monster)
		{
			var controller = new RuntimeAnimatorController("PursuitMonster");
			controller.defaultState = "idle";
			controller.AddEvent("attack", 0f, "AttackExecuterEventAnimation", monster);
			controller.AddEvent("attack2", 0f, "AttackExecuterEventAnimation", monster);
			return controller;
		}

		/// <summary>
		/// A ball the monster throws: the player running into it loses crystals. One the pool hands
		/// out goes back to it on contact; one inside another pooled attack (pool null) stays.
		/// </summary>
		private static GameObject MonsterAttack(GameObject prefabs, SpawnPool pool, string name)
		{
			var attack = Add(prefabs, name, typeof(BoxCollider), typeof(TriggerObject), typeof(ActionCollideWithAttack), typeof(CytaVan.PursuitMonsterAttack));
			attack.tag = "AttackItem";
			attack.GetComponent<BoxCollider>().isTrigger = true;
			attack.GetComponent<TriggerObject>().actionObjects = new Component[] { attack.GetComponent<ActionCollideWithAttack>() };
			attack.GetComponent<ActionCollideWithAttack>().isDestroyAfterCollide = pool != null;
			if (pool != null)
				pool.CreatePrefabPool(new PrefabPool(attack.transform) { preloadAmount = 0 });
			return attack;
		}

		/// <summary>
		/// Rows of three lanes: 1 throws a heavy ball in that lane.
		/// </summary>
		private static AttackHeavyTemplate HeavyTemplate(GameObject monster, string rows)
		{
			var template = Add(monster, "HeavyTemplate", typeof(AttackHeavyTemplate)).GetComponent<AttackHeavyTemplate>();
			template.template = Array.ConvertAll(rows.ToCharArray(), c => c == '1');
			return template;
		}

		/// <summary>
		/// A reference left to a removed object: it compares equal to null as in the engine, and the
		/// stand-in's wiring leaves it (it fills only empty references).
		/// </summary>
		private static GameObject Removed()
		{
			var removed = new GameObject("Removed");
			UnityEngine.Object.DestroyImmediate(removed);
			return removed;
		}
	}
}
