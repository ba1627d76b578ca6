using System;
using System.Linq;
using System.Reflection;
using BloomixQuest.Game;
using BloomixQuest.Game.CutScene;
using BloomixQuest.UI.Game;
using UnityEngine;
using WellFired;

namespace BloomixQuest.Host
{
	/// <summary>
	/// Cut scenes in levels: a trigger on the track whose action plays a sequence (uSequencer); the
	/// sequence's timeline switches the cut scene object on and sends it the messages of its
	/// receivers, the last one (FadeIn) hands camera and control back.
	/// </summary>
	public static partial class SceneTable
	{
		/// <summary>
		/// Where the cut scene's timeline stands (seconds): the witch runs, attacks, then the
		/// screen fades out and the run waits for the start tap.
		/// </summary>
		public const float CutSceneLength = 10f, CutSceneFadeIn = 9.5f;

		/// <summary>
		/// ch_01_lvl_07: the pursuit level (ch_01_lvl_04's contents) whose opening cut scene, the
		/// rookie witch's, hands over to the pursuit monster.
		/// </summary>
		private static void Scene_ch_01_lvl_07(GameObject root)
		{
			Scene_ch_01_lvl_04(root);
			var scene = root.GetComponentInChildren<CutScene_1_7_0>(true);
			var cutScene = root.transform.Find("CutScene_1_7_0_Sequence").GetComponent<USSequencer>();
			Set(scene, "SequenceRookieWitch", cutScene.gameObject);
			Set(scene, "rookie_witch_Holder", Add(scene.gameObject, "RookieWitchHolder"));
			Set(scene, "prf_rookie_witch", Add(scene.gameObject, "RookieWitch", typeof(Animator)).GetComponent<Animator>());
			cutScene.AddEvent(2f, () => scene.SendMessage("Witch_Run"));
			cutScene.AddEvent(4f, () => scene.SendMessage("SoundPlay", "RookieWitchLaugh"));
			cutScene.AddEvent(5f, () => scene.SendMessage("Witch_AtackFrontSequence"));
		}

		/// <summary>
		/// The trigger across the lanes at z 0 of its parent that plays the sequence; it
		/// goes off as the sequence begins, so a tap's ray later meets what lies beyond it.
		/// </summary>
		private static GameObject AddCutSceneTrigger(GameObject parent, USSequencer cutScene)
		{
			var trigger = AddTrigger(parent, "CutSceneTrigger", 1, 0f, typeof(ActionPlayUSSequence));
			trigger.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			Set(trigger.GetComponent<ActionPlayUSSequence>(), "playSequenceMode", PlayUSSequence.PLAY);
			Set(trigger.GetComponent<ActionPlayUSSequence>(), "cutScene", cutScene);
			cutScene.AddEvent(0f, () => trigger.SetActive(false));
			return trigger;
		}

		/// <summary>
		/// A level's own cut scene, the class named for the level and part (CutScene_2_2_0 opens
		/// ch_02_lvl_02, CutScene_1_4_end closes ch_01_lvl_04), if the game has one: what
		/// AddCutScene adds, the pursuit monster it hands back to, the level settings that the older
		/// classes read, and its trigger (off, a child of the player, so it meets the player
		/// wherever it is switched on). A class whose sequence ends it gets the FadeIn event.
		/// </summary>
		private static GameObject AddLevelCutScene(GameObject root, string part)
		{
			string[] level = root.name.Split('_');
			string name = "CutScene_" + int.Parse(level[1]) + "_" + int.Parse(level[3]) + "_" + part;
			Type type = Game.GameAssembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (type == null)
				return null;
			var sequence = AddCutScene(root, type, name + "_Sequence");
			var scene = root.transform.Find(name).gameObject;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (field.Name.StartsWith("pursuitMonster", StringComparison.OrdinalIgnoreCase))
					field.SetValue(scene.GetComponent(type), root.transform.Find("PursuitMonster").gameObject);
			Add(root, "LevelSettings", typeof(LevelSettings));
			MethodInfo fadeIn = type.GetMethod("FadeIn", BindingFlags.Instance | BindingFlags.NonPublic);
			if (fadeIn != null && fadeIn.ReturnType == typeof(void))
				sequence.AddEvent(CutSceneFadeIn, () => scene.SendMessage("FadeIn"));
			var trigger = AddCutSceneTrigger(root.GetComponentInChildren<PlayerController>().gameObject, sequence);
			trigger.SetActive(false);
			return trigger;
		}

		/// <summary>
		/// A level's cut scene: its object (off until the sequence's first event switches it on)
		/// with the cut scene camera, the black fade, the sound mediator and the heroine's cut scene
		/// model; and the sequence that drives it, beside it. The fields the cut scene classes share
		/// are set here.
		/// </summary>
		private static USSequencer AddCutScene(GameObject root, Type type, string sequenceName)
		{
			var scene = Add(root, type.Name, type);
			var component = scene.GetComponent(type);
			SetIfAny(component, "CutSceneCustom", scene);
			SetIfAny(component, "cameraPlayer", Camera.main);
			SetIfAny(component, "playerCamera", Camera.main.gameObject);
			SetIfAny(component, "cameraCutscene", Add(scene, "CutSceneCamera", typeof(Camera)).GetComponent<Camera>());
			var fade = Add(scene, "Fade", typeof(tk2dSprite));
			fade.SetActive(false);
			SetIfAny(component, "fadeTexture", fade.GetComponent<tk2dSprite>());
			SetIfAny(component, "campaign", root.GetComponentInChildren<CampaignHUDController>().gameObject);
			SetIfAny(component, "gameController", root.GetComponentInChildren<CampaignHUDController>().gameObject);
			SetIfAny(component, "soundMediator", Add(scene, "SoundMediator", typeof(SoundMediatorForUSequencer)));
			var model = Add(scene, "PlayerCustomization", typeof(PlayerView), typeof(PlayerBuilder), typeof(Animator), typeof(Animation), typeof(PlayerAnimatorController));
			Set(model.GetComponent<PlayerView>(), "_builder", model.GetComponent<PlayerBuilder>());
			Set(model.GetComponent<PlayerBuilder>(), "_animator", model.GetComponent<Animator>());
			Set(model.GetComponent<PlayerBuilder>(), "_bikeAnimator", Add(model, "Bike", typeof(Animator)).GetComponent<Animator>());
			SetIfAny(component, "playerCustomization", model);
			SetIfAny(component, "playerAnimator", model.GetComponent<Animator>());
			SetIfAny(component, "playerAnimator", model);
			// Its other animators, animations, particles and cameras are its own objects.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(Transform) && field.GetValue(component) == null)
					field.SetValue(component, Add(scene, field.Name, field.FieldType).GetComponent(field.FieldType));
			scene.SetActive(false);

			var sequence = Add(root, sequenceName, typeof(USSequencer));
			sequence.GetComponent<USSequencer>().Duration = CutSceneLength;
			sequence.GetComponent<USSequencer>().AddEvent(0f, () => scene.SetActive(true));
			return sequence.GetComponent<USSequencer>();
		}

		/// <summary>
		/// Sets the field where the type has one of that name and type (the cut scene classes share
		/// most of their fields, not all).
		/// </summary>
		private static void SetIfAny(object target, string field, object value)
		{
			FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null && info.FieldType.IsInstanceOfType(value))
				info.SetValue(target, value);
		}
	}
}
