using BloomixQuest.Game;
using BloomixQuest.Game.Actions;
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
		/// ch_01_lvl_07: the campaign track with the opening cut scene (the rookie witch) on a
		/// trigger where the player stands at the start, and the end trigger.
		/// </summary>
		private static void Scene_ch_01_lvl_07(GameObject root)
		{
			AddLevel(root);
			// A pursuit level runs the player on the boss battle controller; its run state is the
			// collect one's (no pursuer sets another speed on this track).
			Set(root.transform.Find("Player").GetComponentInChildren<PlayerBuilder>(), "_bossbattleController", CollectAnimatorController());
			var cutScene = AddCutScene(root, typeof(CutScene_1_7_0), "SequenceRookieWitch");
			var scene = root.GetComponentInChildren<CutScene_1_7_0>(true);
			Set(scene, "SequenceRookieWitch", cutScene.gameObject);
			// The pursuer told to end its cut scene part; no pursuit monster runs on this track.
			Set(scene, "PursuitMonster", Add(root, "PursuitMonster"));
			Set(scene, "rookie_witch_Holder", Add(scene.gameObject, "RookieWitchHolder"));
			Set(scene, "prf_rookie_witch", Add(scene.gameObject, "RookieWitch", typeof(Animator)).GetComponent<Animator>());
			cutScene.AddEvent(2f, () => scene.SendMessage("Witch_Run"));
			cutScene.AddEvent(4f, () => scene.SendMessage("SoundPlay", "RookieWitchLaugh"));
			cutScene.AddEvent(5f, () => scene.SendMessage("Witch_AtackFrontSequence"));
			cutScene.AddEvent(CutSceneFadeIn, () => scene.SendMessage("FadeIn"));

			var trigger = AddTrigger(root, "CutSceneTrigger", 1, 0f, typeof(ActionPlayUSSequence));
			trigger.transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
			Set(trigger.GetComponent<ActionPlayUSSequence>(), "playSequenceMode", PlayUSSequence.PLAY);
			Set(trigger.GetComponent<ActionPlayUSSequence>(), "cutScene", cutScene);
			AddTrigger(root, "EndTrigger", 1, EndTriggerZ, typeof(ActionEndGame)).transform.localScale = new Vector3(3 * LaneWidth, 4f, 1f);
		}

		/// <summary>
		/// A level's cut scene: its object (off until the sequence's first event switches it on)
		/// with the cut scene camera, the black fade, the sound mediator and the heroine's cut scene
		/// model; and the sequence that drives it, beside it. The fields the cut scene classes share
		/// are set here.
		/// </summary>
		private static USSequencer AddCutScene(GameObject root, System.Type type, string sequenceName)
		{
			var scene = Add(root, type.Name, type);
			var component = scene.GetComponent(type);
			Set(component, "CutSceneCustom", scene);
			Set(component, "cameraPlayer", Camera.main);
			Set(component, "cameraCutscene", Add(scene, "CutSceneCamera", typeof(Camera)).GetComponent<Camera>());
			var fade = Add(scene, "Fade", typeof(tk2dSprite));
			fade.SetActive(false);
			Set(component, "fadeTexture", fade.GetComponent<tk2dSprite>());
			Set(component, "campaign", root.GetComponentInChildren<CampaignHUDController>().gameObject);
			Set(component, "soundMediator", Add(scene, "SoundMediator", typeof(SoundMediatorForUSequencer)));
			var model = Add(scene, "PlayerCustomization", typeof(PlayerView), typeof(PlayerBuilder), typeof(Animator), typeof(Animation));
			Set(model.GetComponent<PlayerView>(), "_builder", model.GetComponent<PlayerBuilder>());
			Set(model.GetComponent<PlayerBuilder>(), "_animator", model.GetComponent<Animator>());
			Set(model.GetComponent<PlayerBuilder>(), "_bikeAnimator", Add(model, "Bike", typeof(Animator)).GetComponent<Animator>());
			Set(component, "playerCustomization", model);
			Set(component, "playerAnimator", model.GetComponent<Animator>());
			scene.SetActive(false);

			var sequence = Add(root, sequenceName, typeof(USSequencer));
			sequence.GetComponent<USSequencer>().Duration = CutSceneLength;
			sequence.GetComponent<USSequencer>().AddEvent(0f, () => scene.SetActive(true));
			return sequence.GetComponent<USSequencer>();
		}
	}
}
