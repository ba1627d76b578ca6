/*
 * Plays a pursuit cut scene with no player setup. Start marks the campaign HUD busy and swaps to
 * the cut-scene camera. Each frame, Update sets Time.timeScale from the optional slow-motion curve
 * times skipScale. Named steps hide the lizard holder and play sounds. FadeIn blacks out the
 * screen and starts StopCutScene, which tells the lizard pursuer to stop, restores cameras, HUD
 * and timeScale, asks the campaign to wait for a tap, and deactivates the cut-scene root 0.1 s
 * later.
 */
using System.Collections;
using CytaVan;
using BloomixQuest.UI.Game;
using DG.Tweening;
using UnityEngine;

namespace BloomixQuest.Game.CutScene {
    public class CutScene_2_2_0 : MonoBehaviour {
        public SlowMotionType slowMotion;
        public AnimationCurve slowMotionCurve;

        public enum SlowMotionType {
            none, enable
        }

        private float _time;
        private float timeOffset;
        private bool skiped = false;

        /// <summary>
        /// 1 until any press and 3 afterwards. Update multiplies the curve value by it, so a curve
        /// value of 0.5 becomes timeScale 1.5 after a press.
        /// </summary>
        float skipScale = 1f;

        private CampaignHUDController _hudController;

        [SerializeField] private GameObject CutSceneCustom;

        [SerializeField] private Camera cameraPlayer;
        [SerializeField] private Camera cameraCutscene;

        [SerializeField] private tk2dSprite fadeTexture;
        [SerializeField] private GameObject campaign;

        [SerializeField] private GameObject soundMediator;

        [SerializeField] private GameObject pursuitMonsterLizard;

        [SerializeField]
        private GameObject lizard_Holder;

        void Start () {
            timeOffset = Time.time;

            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;
            _hudController.IsCutSceneWork = true;

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;
        }
        void Dummy () {

        }
        void Lizard_Holder_Disable () {
            lizard_Holder.SetActive (false);

        }
        void SoundPlay (string soundName) {
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }
        void FadeIn () {
            fadeTexture.transform.gameObject.SetActive (true);
            fadeTexture.color = new Color (0, 0, 0, 0);
            GameUtils.FadeTexture (fadeTexture, new Color (0, 0, 0, 1), 0.5f, null);
            StartCoroutine (StopCutScene ());

        }
        /// <summary>
        /// The lizard pursuer is told to stop before the HUD flag is cleared and the cameras swap
        /// back. timeScale is reset to 1 here because Update has stopped setting it.
        /// </summary>
        IEnumerator StopCutScene () {
            skiped = true;
            yield return new WaitForSeconds (0.5f);
            pursuitMonsterLizard.SendMessage ("StopCutScene");

            _hudController.IsCutSceneWork = false;

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            fadeTexture.transform.gameObject.SetActive (false);

            skipScale = 1f;
            Time.timeScale = 1f;
            campaign.SendMessage ("StartWaitForTap");
            StartCoroutine (CutSceneEnd ());

        }
        IEnumerator CutSceneEnd () {
            yield return new WaitForSeconds (0.1f);
            CutSceneCustom.SetActive (false);
        }

        /// <summary>
        /// A tap sets skipScale to 3 for the rest of the scene; Update stops adjusting timeScale once
        /// StopCutScene sets skiped.
        /// </summary>
        void Update () {

            // Time.time is scaled time, so after a press _time advances three times as fast per
            // real second and reaches later points of the curve sooner.
            _time = Time.time - timeOffset;

            if (skiped)
                return;

            if (Input.GetMouseButton (0) || Input.touchCount > 0) {
                skipScale = 3f;
            }

            if (slowMotion.ToString () == "enable") {
                Time.timeScale = slowMotionCurve.Evaluate (_time) * skipScale;
            } else {
                Time.timeScale = skipScale;
            }
        }
    }
}
