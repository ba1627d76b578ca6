using System;
using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
using BloomixQuest.Game.Triggers;
using CytaVan;
using PathologicalGames;
using UnityEngine;

namespace BloomixQuest.Host
{
	/// <summary>
	/// A campaign level with the other hazards and the monsters on its track (ch_01_lvl_03).
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Where things stand on ch_01_lvl_03 (z). The middle lane, where the player starts, holds
		/// nothing that costs; each hazard stands in a side lane, so a run meets it only after a swipe
		/// into that lane. The wide triggers span all lanes.
		/// Left lane: ten crystals from z 8, the impassable object, the road blazer (which sends the
		/// player to the middle or the right lane and keeps it there up to the wide road restriction
		/// at RoadRestrictionZ, which frees all three lanes again), the monster runners' way, the
		/// electric barrier.
		/// Right lane: the insect's cocoon (its trigger at InsectZ), the portal gate, the mastiff
		/// (its run trigger, then its attack trigger), the spit monster's projectile (its trigger at
		/// SpitZ, the monster further on), the rolling object.
		/// Around MonstersZ: the monsters that appear from a portal when their trigger is reached.
		/// The level's three quest items stand in the middle lane from MonstersQuestZ, before the end.
		/// </summary>
		public const float MonstersTrackLength = 500f, ImpassableZ = 20f, InsectZ = 36f, CoconZ = 50f,
			RoadBlazerZ = 80f, RoadRestrictionZ = 95f, PortalZ = 110f, PortalDistance = 20f, PortalSpeed = 10f,
			MastiffRunZ = 140f, MastiffAttackZ = 160f, SpitZ = 200f, SpitProjectileZ = 240f,
			RunnersZ = 260f, RunnersFromZ = 300f, RollingZ = 320f, RollingFromZ = 350f,
			BarrierZ = 400f, MonstersQuestZ = 420f, MonstersZ = 440f, MonstersEndZ = 480f;

		/// <summary>
		/// The pooled chunk's name in the objects pool, and the length of its crossing path.
		/// </summary>
		public const string MonsterChunk = "prf_MonsterChunk";
		public const float CrossingLength = 2f * LaneWidth;

		private static void Scene_ch_01_lvl_03(GameObject root)
		{
			AddLevel(root, MonstersTrackLength);
			AddDroppedCrystal(root);

			for (int i = 0; i < 10; i++)
				AddCrystal(root, 0, 8f + i);
			var impassable = AddTrigger(root, "ImpassableObject", 0, ImpassableZ, typeof(ActionImpassableObject));
			impassable.GetComponent<ActionImpassableObject>().actionObjects = new Component[0];

			AddInsect(root);

			var blazer = AddTrigger(root, "RoadBlazer", 0, RoadBlazerZ, typeof(ActionRoadBlazer)).GetComponent<ActionRoadBlazer>();
			Set(blazer, "blazeRoads", new[] { 0 });
			Set(blazer, "allowedRoads", new[] { 1, 2 });
			var restriction = Add(root, "RoadRestriction", typeof(BoxCollider), typeof(TriggerRoadRestriction));
			restriction.transform.position = new Vector3(0, 0.5f, RoadRestrictionZ);
			restriction.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			restriction.GetComponent<BoxCollider>().isTrigger = true;
			restriction.GetComponent<TriggerRoadRestriction>().maxRightPlayerTrack = 2;

			var portal = AddTrigger(root, "PortalGate", 2, PortalZ, typeof(ActionPortalGate)).GetComponent<ActionPortalGate>();
			portal.distance = PortalDistance;
			portal.speed = PortalSpeed;
			portal.actionObjects = new Component[0];
			var portalOut = Add(root, "PortalOut");
			portalOut.SetActive(false);
			Set(portal, "_portalOut", portalOut);

			AddMastiff(root);
			AddSpitMonster(root);
			AddRunners(root);
			AddRollingObject(root);
			AddElectricBarrier(root);
			AddAppearingMonsters(root);
			AddPooledChunk(root);
			AddQuestItemsAndEnd(root, MonstersQuestZ, MonstersEndZ);
		}

		/// <summary>
		/// A trigger across all three lanes that runs these actions.
		/// </summary>
		private static GameObject AddWideTrigger(GameObject root, string name, float z, params Component[] actions)
		{
			var trigger = Add(root, name, typeof(BoxCollider), typeof(TriggerObject));
			trigger.GetComponent<TriggerObject>().actionObjects = actions;
			trigger.transform.position = new Vector3(0, 0.5f, z);
			trigger.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			return trigger;
		}

		/// <summary>
		/// A monster's animator: it waits in its first state (frozen until its action sets its
		/// speed), and each state sends its clip's event after so long.
		/// </summary>
		private static Animator AddMonsterAnimator(GameObject monster, string first, params object[] stateSecondsEvent)
		{
			var animator = monster.AddComponent<Animator>();
			var controller = new RuntimeAnimatorController(monster.name);
			controller.defaultState = first;
			for (int i = 0; i < stateSecondsEvent.Length; i += 3)
				controller.AddEvent((string)stateSecondsEvent[i], (float)stateSecondsEvent[i + 1], (string)stateSecondsEvent[i + 2]);
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		private static GameObject AddAt(GameObject parent, string name, int lane, float z, params Type[] components)
		{
			var thing = Add(parent, name, components);
			thing.transform.position = new Vector3((lane - 1) * LaneWidth, 0.5f, z);
			return thing;
		}

		/// <summary>
		/// The insect in the right lane: its trigger wakes it, its spit grows the cocoon (hidden
		/// under an inactive holder, at scale 0) on the track; touching the cocoon slows the player.
		/// </summary>
		private static void AddInsect(GameObject root)
		{
			var insect = AddAt(root, "Insect", 2, CoconZ + 6f, typeof(InsectController));
			var animator = AddMonsterAnimator(insect, "Attack", "Attack", 0.3f, "OnAttackPukeEvent");
			var holder = AddAt(root, "CoconHolder", 2, CoconZ);
			var cocon = AddAt(holder, "Cocon", 2, CoconZ, typeof(BoxCollider), typeof(TriggerObject), typeof(ActionInsectCocon));
			cocon.GetComponent<TriggerObject>().actionObjects = new Component[] { cocon.GetComponent<ActionInsectCocon>() };
			cocon.transform.localScale = Vector3.zero;
			holder.SetActive(false);
			Set(insect.GetComponent<InsectController>(), "_animator", animator);
			Set(insect.GetComponent<InsectController>(), "_cocon", cocon.transform);
			AddWideTrigger(root, "InsectTrigger", InsectZ, insect.GetComponent<InsectController>());
		}

		/// <summary>
		/// The mastiff in the right lane: the first trigger starts its run (it appears and runs
		/// toward its destination), the second its attack (in slow motion); the attack clip's event
		/// bites the player if she is in its lane, through its obstacle action.
		/// </summary>
		private static void AddMastiff(GameObject root)
		{
			var container = AddAt(root, "MastiffContainer", 2, MastiffAttackZ + 20f);
			var mastiff = Add(container, "Mastiff", typeof(MastiffController), typeof(ActionCollideWithObsctacle), typeof(SkinnedMeshRenderer));
			mastiff.transform.localPosition = new Vector3(1f, 0, 0);
			mastiff.GetComponent<ActionCollideWithObsctacle>().actionObjects = new Component[0];
			var controller = mastiff.GetComponent<MastiffController>();
			Set(controller, "_needSetupSplineNumber", true);
			Set(controller, "_animator", AddMonsterAnimator(mastiff, "Appearing", "Appearing", 1f, "OnAppearingEndedEvent", "Attack1", 0.3f, "OnAttackEvent"));
			Set(controller, "_renderer", mastiff.GetComponent<SkinnedMeshRenderer>());
			Set(controller, "_actionCollide", mastiff.GetComponent<ActionCollideWithObsctacle>());
			var whirl = Add(mastiff, "Whirl");
			whirl.SetActive(false);
			Set(controller, "_whirlEffect", whirl);
			Set(controller, "_runDestanation", AddAt(root, "MastiffDestination", 2, MastiffAttackZ + 8f).transform);
			Set(controller, "_monsterContainer", container.transform);
			AddWideTrigger(root, "MastiffRun", MastiffRunZ, controller);
			AddWideTrigger(root, "MastiffAttack", MastiffAttackZ, controller);
		}

		/// <summary>
		/// The spit monster: its trigger opens its portal and wakes it; it appears, then spits a
		/// projectile from ahead in the right lane back along it. The projectile (a prefab, kept far
		/// off the track) hits the player through its attack action.
		/// </summary>
		private static void AddSpitMonster(GameObject root)
		{
			var spit = AddAt(root, "SpitMonster", 2, SpitProjectileZ + 5f, typeof(SpitMonsterController));
			var controller = spit.GetComponent<SpitMonsterController>();
			var animator = AddMonsterAnimator(spit, "Appear", "Appear", 0.5f, "OnAppearAnimEndedEvent", "AttackPuke", 0.2f, "OnAttackPukeEvent");
			Set(controller, "_animator", animator);
			var portal = Add(spit, "Portal");
			portal.SetActive(false);
			Set(controller, "_portal", portal);
			var projectile = Add(root, "SpitProjectile", typeof(BoxCollider), typeof(TriggerObject), typeof(ActionCollideWithAttack));
			projectile.transform.position = new Vector3(1000f, 0, 0);
			projectile.GetComponent<TriggerObject>().actionObjects = new Component[] { projectile.GetComponent<ActionCollideWithAttack>() };
			projectile.GetComponent<ActionCollideWithAttack>().actionObjects = new Component[0];
			Set(controller, "_attackPrefab", projectile);
			Set(controller, "_attackSpawnPoint", AddAt(root, "SpitFrom", 2, SpitProjectileZ).transform);
			Set(controller, "_attackDestinationPoint", AddAt(root, "SpitTo", 2, SpitZ).transform);
			AddWideTrigger(root, "SpitTrigger", SpitZ, controller);
		}

		/// <summary>
		/// A waypoint path: one child per point, in order.
		/// </summary>
		private static Transform AddPath(GameObject root, string name, int lane, params float[] zs)
		{
			var path = Add(root, name);
			foreach (float z in zs)
				AddAt(path, "Point", lane, z);
			return path.transform;
		}

		/// <summary>
		/// Road enemies (an araknokulos) that run down the left lane toward the player once their
		/// trigger starts them; one that reaches her stops, takes crystals and goes no further. The
		/// player's collider holds a crystal dropper for them.
		/// </summary>
		private static void AddRunners(GameObject root)
		{
			var body = root.GetComponentInChildren<PlayerBuilder>().gameObject;
			var dropper = Add(body, "CrystalDropper", typeof(CrystalDropper)).GetComponent<CrystalDropper>();
			Set(dropper, "_crystalPrefab", root.transform.Find("PoolTemplates/prf_Crystal"));

			var runner = AddAt(root, "RoadEnemy", 0, RunnersFromZ, typeof(BoxCollider), typeof(Animation), typeof(hoMove), typeof(AraknokulosController), typeof(RoadEnemies));
			runner.GetComponent<Collider>().isTrigger = true;
			Set(runner.GetComponent<AraknokulosController>(), "_animator", AddMonsterAnimator(runner, "Run"));
			var mover = runner.GetComponent<hoMove>();
			mover.pathContainer = AddPath(root, "RunnersPath", 0, RunnersFromZ, RunnersZ - 20f);
			mover.speed = 6f;
			var getDamage = new AnimationClip("getDamage");
			runner.GetComponent<RoadEnemies>().getDamage = getDamage;
			runner.GetComponent<Animation>()["getDamage"].clip = getDamage;
			var trigger = Add(root, "RunnersTrigger", typeof(BoxCollider), typeof(TriggerAraknokulosRunner));
			trigger.transform.position = new Vector3(0, 0.5f, RunnersZ);
			trigger.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			trigger.GetComponent<Collider>().isTrigger = true;
			trigger.GetComponent<TriggerAraknokulosRunner>().monster = new[] { mover };
		}

		/// <summary>
		/// A rolling object: its trigger plays the spawn effect, then the object rolls down the
		/// right lane along its path; it is an obstacle.
		/// </summary>
		private static void AddRollingObject(GameObject root)
		{
			var rolling = Add(root, "RollingObject", typeof(RollingObjectController));
			var ball = AddAt(rolling, "Ball", 2, RollingFromZ, typeof(BoxCollider), typeof(hoMove), typeof(TriggerObject), typeof(ActionCollideWithObsctacle));
			ball.GetComponent<TriggerObject>().actionObjects = new Component[] { ball.GetComponent<ActionCollideWithObsctacle>() };
			ball.GetComponent<ActionCollideWithObsctacle>().actionObjects = new Component[0];
			ball.GetComponent<hoMove>().pathContainer = AddPath(root, "RollingPath", 2, RollingFromZ, RollingZ - 40f);
			ball.GetComponent<hoMove>().speed = 8f;
			ball.SetActive(false);
			Set(rolling.GetComponent<RollingObjectController>(), "rollingObject", ball.GetComponent<hoMove>());
			AddWideTrigger(root, "RollingTrigger", RollingZ, rolling.GetComponent<RollingObjectController>());
		}

		/// <summary>
		/// The electric barrier in the left lane: raised (slide under) at first, then lowered
		/// (jump over) and back every 5 s while the player is far from it. Its beam reaches from
		/// the track up to the raised height.
		/// </summary>
		private static void AddElectricBarrier(GameObject root)
		{
			var barrier = AddAt(root, "ElectricBarrier", 0, BarrierZ, typeof(BoxCollider), typeof(TriggerObject), typeof(ActionCollideWithObsctacle), typeof(ElectricBarrier));
			barrier.transform.localScale = new Vector3(1f, 4.5f, 1f);
			barrier.GetComponent<TriggerObject>().actionObjects = new Component[] { barrier.GetComponent<ActionCollideWithObsctacle>() };
			var action = barrier.GetComponent<ActionCollideWithObsctacle>();
			action.actionObjects = new Component[0];
			action.CanBeSlidedUnder = true;
			Set(barrier.GetComponent<ElectricBarrier>(), "beams", new[] { Add(barrier, "Beam", typeof(ParticleSystem)) });
		}

		/// <summary>
		/// Monsters that wait frozen beside the track and appear when the player reaches their
		/// trigger: the scarablatta (from its portal, then runs toward its destination), the brute
		/// (from its portal), the statue (swings) and the monster of the spawn trigger (appears, then
		/// stings).
		/// </summary>
		private static void AddAppearingMonsters(GameObject root)
		{
			var scarablatta = AddAt(root, "Scarablatta", 0, MonstersZ + 20f, typeof(ScarablattaController));
			Set(scarablatta.GetComponent<ScarablattaController>(), "_animator", AddMonsterAnimator(scarablatta, "Appear", "Appear", 0.5f, "OnAppearAnimEndedEvent"));
			Set(scarablatta.GetComponent<ScarablattaController>(), "_portal", Add(scarablatta, "Portal", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			Set(scarablatta.GetComponent<ScarablattaController>(), "_runDestination", AddAt(root, "ScarablattaDestination", 0, MonstersZ - 20f).transform);
			Set(scarablatta.GetComponent<ScarablattaController>(), "_monsterContainer", scarablatta.transform);

			var brute = AddAt(root, "Brute", 2, MonstersZ + 20f, typeof(BruteMonsterController));
			Set(brute.GetComponent<BruteMonsterController>(), "_animator", AddMonsterAnimator(brute, "Appear", "Appear", 0.5f, "OnAppearAnimEndedEvent"));
			Set(brute.GetComponent<BruteMonsterController>(), "_portal", Add(brute, "Portal", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			Set(brute.GetComponent<BruteMonsterController>(), "_bruteMonsterTrack", 2);

			var statue = AddAt(root, "Statue", 0, MonstersZ + 10f, typeof(StatueController));
			Set(statue.GetComponent<StatueController>(), "_animator", AddMonsterAnimator(statue, "Idle"));

			AddWideTrigger(root, "MonstersTrigger", MonstersZ, scarablatta.GetComponent<ScarablattaController>(),
				brute.GetComponent<BruteMonsterController>(), statue.GetComponent<StatueController>());

			var monster = AddAt(root, "MonsterAI", 2, MonstersZ + 15f, typeof(Animation), typeof(MonsterAI));
			var portal = Add(monster, "Portal", typeof(ParticleSystem));
			portal.SetActive(false);
			Set(monster.GetComponent<MonsterAI>(), "spawnPortal", portal.GetComponent<ParticleSystem>());
			var spawn = Add(root, "MonsterSpawnTrigger", typeof(BoxCollider), typeof(MonsterSpawnTrigger));
			spawn.transform.position = new Vector3(0, 0.5f, MonstersZ);
			spawn.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			spawn.GetComponent<Collider>().isTrigger = true;
			spawn.GetComponent<MonsterSpawnTrigger>().monster = monster.GetComponent<MonsterAI>();
		}

		/// <summary>
		/// A pooled track chunk (an inactive template in the objects pool), as endless levels
		/// spawn them ahead of the player: a trigger across the lanes that wakes an insect (whose
		/// cocoon grows in the right lane), an obstacle that crosses the lanes once spawned, and the
		/// reset that puts the insect back when the chunk returns to the pool. Its parts are set
		/// here, as the pool copies it before the scene's references are filled.
		/// </summary>
		private static void AddPooledChunk(GameObject root)
		{
			var chunk = Add(root.transform.Find("PoolTemplates").gameObject, MonsterChunk, typeof(ResetSpawn));
			var insect = Add(chunk, "Insect", typeof(InsectController));
			insect.transform.localPosition = new Vector3(LaneWidth, 0.5f, 8f);
			var animator = AddMonsterAnimator(insect, "Attack", "Attack", 0.3f, "OnAttackPukeEvent");
			var holder = Add(chunk, "CoconHolder");
			var cocon = Add(holder, "Cocon");
			cocon.transform.localPosition = new Vector3(LaneWidth, 0.5f, 6f);
			cocon.transform.localScale = Vector3.zero;
			holder.SetActive(false);
			var controller = insect.GetComponent<InsectController>();
			Set(controller, "_animator", animator);
			Set(controller, "_cocon", cocon.transform);
			Set(controller, "_smoke", Add(cocon, "Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
			var trigger = Add(chunk, "Trigger", typeof(BoxCollider), typeof(TriggerObject));
			trigger.transform.localPosition = new Vector3(0, 0.5f, 0);
			trigger.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			trigger.GetComponent<TriggerObject>().actionObjects = new Component[] { controller };

			var crosser = Add(chunk, "Crosser", typeof(hoMove), typeof(CrossingRoadObstacleController));
			var path = Add(chunk, "CrossingPath");
			Add(path, "From").transform.localPosition = new Vector3(-LaneWidth, 0.5f, 12f);
			Add(path, "To").transform.localPosition = new Vector3(LaneWidth, 0.5f, 12f);
			crosser.GetComponent<hoMove>().pathContainer = path.transform;
			crosser.GetComponent<hoMove>().speed = 1f;
			Set(crosser.GetComponent<CrossingRoadObstacleController>(), "moveScript", crosser.GetComponent<hoMove>());

			Set(chunk.GetComponent<ResetSpawn>(), "actions", new Component[0]);
			Set(chunk.GetComponent<ResetSpawn>(), "resets", new Component[] { controller });
			root.transform.Find("ObjectsPool").GetComponent<SpawnPool>().CreatePrefabPool(new PrefabPool(chunk.transform));
		}
	}
}
