/*
 * Plays a transformation cut scene, which differs from the pursuit scenes in how it hands the view
 * back. Start swaps to the cut-scene camera, hides prickleMonster, marks the HUD busy and starts
 * Action0 to dress the player and set the run flag. Update scales Time.timeScale by the optional
 * curve, and any press triples it. Named steps toggle wind and black-hole particles, show the
 * monster, and forward the Sirenix transformation event to the boss battle controller. The player
 * camera comes back only through SwitchCameras, while FadeIn and StopCutScene free the HUD, reset
 * timeScale and start the campaign's wait for a tap.
 */
using System.Collections;
using CytaVan;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game;
using UnityEngine;

namespace BloomixQuest.Game.CutScene {
    public class CutScene_1_9_0 : MonoBehaviour {
        public SlowMotionType slowMotion;
        public AnimationCurve slowMotionCurve;

        public enum SlowMotionType {
            none,
            enable
        }

        private float _time;
        private float timeOffset;
        /// <summary>
        /// skiped ends Update's control of timeScale once StopCutScene starts. skipScale is 1 until
        /// any press and 3 afterwards.
        /// </summary>
        private bool skiped = false;
        private float skipScale = 1f;

        private CampaignHUDController _hudController;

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

        [SerializeField] private GameObject bossBattleController;
        [SerializeField] private GameObject prickleMonster;

        [SerializeField] private ParticleSystem prf_wind_particle;
        [SerializeField] private ParticleSystem blackHole;

        void Start () {
            timeOffset = Time.time;
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;

            playerBuilder = playerCustomization.GetComponent<PlayerBuilder> ();
            _view = playerCustomization.GetComponent<PlayerView> ();
            playerController = playerCustomization.GetComponent<PlayerController> ();

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;
            // Stays inactive from Start until PrickleMonster_Enable turns it on.
            prickleMonster.SetActive (false);

            _hudController.IsCutSceneWork = true;

            StartCoroutine (Action0 ());
        }

        /// <summary>
        /// Waits 0.02 s of scaled time, applies the suit and the Collect controller, and sets the
        /// run flag last.
        /// </summary>
        IEnumerator Action0 () {

            yield return new WaitForSeconds (0.02f);
            _view.Builder.SetSuit (AppController.Instance.Model.MissionSetting.Suit.Type);
            playerBuilder.SetAnimatorController (LevelType.Collect);

            PlayerCustomization_StartRunTrigger ();
        }
        public void Dummy () {

        }
        void PlayerCustomization_StartRunTrigger () {
            playerAnimator.SetBool ("StartRunTrigger", true);

        }
        void PlayerCustomization_TransformationTrigger () {
            playerAnimator.SetBool ("TransformationTrigger", true);

        }
        void Player_FlyIdleBossController () {
            playerAnimator.SetBool ("Flight_idle", true);

        }
        void PlayerWind_Enable () {
            prf_wind_particle.Play ();

        }
        void PlayerWind_Disable () {
            prf_wind_particle.Stop ();
        }
        void SirenixTransformation () {
            // SendMessage with default options logs an error if no component on
            // bossBattleController handles OnSirenixTransformationEvent.
            bossBattleController.SendMessage ("OnSirenixTransformationEvent");
        }
        void PrickleMonster_Enable () {
            prickleMonster.SetActive (true);
        }
        void BlackHole_Disable () {
            blackHole.Stop ();

        }
        void SoundPlay (string soundName) {
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }
        /// <summary>
        /// StopCutScene in this class leaves the cameras alone, so this is the only place here that
        /// hands rendering back to cameraPlayer.
        /// </summary>
        void SwitchCameras () {
            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;
        }
        void FadeIn () {
            fadeTexture.transform.gameObject.SetActive (true);
            fadeTexture.color = new Color (0, 0, 0, 0);
            GameUtils.FadeTexture (fadeTexture, new Color (0, 0, 0, 1), 0.5f, null);
            StartCoroutine (StopCutScene ());
        }
        /// <summary>
        /// Sends no StopCutScene message and restores no cameras. It resets timeScale to 1 itself,
        /// because Update returns early once skiped is set.
        /// </summary>
        IEnumerator StopCutScene () {
            skiped = true;
            yield return new WaitForSeconds (0.5f);
            _hudController.IsCutSceneWork = false;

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
        void Update () {

            _time = Time.time - timeOffset;

            if (skiped)
                return;

            if (Input.GetMouseButton (0) || Input.touchCount > 0) {
                skipScale = 3f;
            }

            // The enum is compared by its name, so renaming the enable member silently falls back
            // to the plain skipScale branch.
            if (slowMotion.ToString () == "enable") {
                Time.timeScale = slowMotionCurve.Evaluate (_time) * skipScale;
            } else {
                Time.timeScale = skipScale;
            }
        }
    }
}
