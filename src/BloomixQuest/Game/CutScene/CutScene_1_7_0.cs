/*
 * Plays a scripted cut scene and hands control back to the campaign when it ends. Start swaps
 * rendering from the player camera to the cut-scene camera, marks the campaign HUD as busy and
 * starts Action0, which dresses the player and sets the run flag. Each frame, Update drives
 * Time.timeScale from an optional slow-motion curve, and any press triples it. The other private
 * methods set animator flags, play sounds or message scene objects; Unity can reach private
 * methods by name through SendMessage or animation events, so their names matter. FadeIn blacks
 * out the screen and starts StopCutScene, which restores cameras, HUD and timeScale, asks the
 * campaign to wait for a tap, and then deactivates the cut-scene root.
 */
using System.Collections;
using CytaVan;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game;
using DG.Tweening;
using UnityEngine;

namespace BloomixQuest.Game.CutScene {
    public class CutScene_1_7_0 : MonoBehaviour {
        /// <summary>
        /// Update decides by comparing this value's name text with "enable", so renaming that
        /// member silently turns slow motion off.
        /// </summary>
        public SlowMotionType slowMotion;
        public AnimationCurve slowMotionCurve;

        public enum SlowMotionType {
            none,
            enable
        }

        /// <summary>
        /// Scaled seconds since Start (Time.time minus timeOffset), used as the x value for
        /// slowMotionCurve.
        /// </summary>
        private float _time;
        private float timeOffset;

        private bool skiped = false;
        /// <summary>
        /// Multiplier for timeScale: 1 until a press sets it to 3, and reset to 1 in StopCutScene.
        /// For example, a curve value of 0.4 gives timeScale 0.4, or 1.2 after a press.
        /// </summary>
        private float skipScale = 1f;

        private CampaignHUDController _hudController;

        [SerializeField] private GameObject SequenceRookieWitch;
        [SerializeField] private GameObject CutSceneCustom;

        [SerializeField] private Camera cameraPlayer;
        [SerializeField] private Camera cameraCutscene;

        [SerializeField] private tk2dSprite fadeTexture;
        [SerializeField] private GameObject campaign;

        [SerializeField] private GameObject playerCustomization;
        [SerializeField] private Animator playerAnimator;

        private PlayerBuilder playerBuilder;
        private PlayerView _view;
        private PlayerController playerController;

        [SerializeField] private GameObject soundMediator;

        [SerializeField] private GameObject rookie_witch_Holder;
        [SerializeField] private Animator prf_rookie_witch;

        [SerializeField] private GameObject PursuitMonster;

        [SerializeField] private GameObject magic_archive_mirror_001;

        void Start () {
            timeOffset = Time.time;

            // FindObjectOfType returns null when the scene has no GameController, and the chained
            // access then throws.
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;

            playerBuilder = playerCustomization.GetComponent<PlayerBuilder> ();
            _view = playerCustomization.GetComponent<PlayerView> ();
            playerController = playerCustomization.GetComponent<PlayerController> ();

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;

            _hudController.IsCutSceneWork = true;

            StartCoroutine (Action0 ());
        }
        /// <summary>
        /// Waits 0.05 s of scaled time. It then applies the mission's suit and the Collect animator
        /// controller, and sets the run flag only after the controller switch.
        /// </summary>
        IEnumerator Action0 () {

            yield return new WaitForSeconds (0.05f);
            _view.Builder.SetSuit (AppController.Instance.Model.MissionSetting.Suit.Type);
            playerBuilder.SetAnimatorController (LevelType.Collect);
            PlayerCustomization_StartRunTrigger ();

        }
        void PlayerCustomization_IdleTrigger () {
            playerAnimator.SetBool ("IdleTrigger", true);
        }
        void PlayerCustomization_StartRunTrigger () {
            playerAnimator.SetBool ("StartRunTrigger", true);

        }
        void PlayerCustomization_TransformationTrigger () {
            playerAnimator.SetBool ("TransformationTrigger", true);

        }
        void PlayerCustomization_Transformation () {
            playerBuilder.SetTransformation (TransformType.Serenix);
            playerBuilder.SetAnimatorController (LevelType.BossBattle);
            var cameraController = CommonFacade.Instance.View.CameraController;
            cameraController.View.CameraAnimator.SetTrigger ("idle");
        }
        void Player_FlyForwardBossController () {
            playerAnimator.SetTrigger ("StartRunTrigger");
        }
        void Player_FlyIdleBossController () {
            playerAnimator.SetBool ("Flight_idle", true);

        }
        void Witch_AtackFrontSequence () {
            prf_rookie_witch.SetBool ("AtackFrontSequence", true);

        }
        void Witch_Run () {
            prf_rookie_witch.SetBool ("run", true);

        }
        void Magic_archive_mirror_Open () {
            magic_archive_mirror_001.SendMessage ("ActionLogic");

        }
        void SoundPlay (string soundName) {
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }
        /// <summary>
        /// FadeTexture is given 0.5 s, which matches the 0.5 s wait at the top of StopCutScene.
        /// Each call to FadeIn starts another StopCutScene.
        /// </summary>
        void FadeIn () {
            fadeTexture.transform.gameObject.SetActive (true);
            fadeTexture.color = new Color (0, 0, 0, 0);
            GameUtils.FadeTexture (fadeTexture, new Color (0, 0, 0, 1), 0.5f, null);
            StartCoroutine (StopCutScene ());

        }
        /// <summary>
        /// Setting skiped first stops Update from writing timeScale, so the 0.5 s wait runs at the
        /// last scale applied. After a press with no curve, that is scale 3, or about 0.17 real
        /// seconds. Time.timeScale is reset to 1 below because Update no longer will.
        /// </summary>
        IEnumerator StopCutScene () {
            skiped = true;
            yield return new WaitForSeconds (0.5f);
            PursuitMonster.SendMessage ("StopCutScene");
            SequenceRookieWitch.SetActive (false);
            _hudController.IsCutSceneWork = false;

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            // Turns off the legacy Animation on the player object; if that component is missing,
            // GetComponent returns null and this line throws.
            playerCustomization.GetComponent<Animation> ().enabled = false;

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
        /// Once StopCutScene sets skiped, Update never changes timeScale again.
        /// </summary>
        void Update () {

            _time = Time.time - timeOffset;

            if (skiped)
                return;

            // Any press or touch triples playback from this frame on.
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
