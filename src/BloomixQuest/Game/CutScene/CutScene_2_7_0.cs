/*
 * Plays a boss-reveal cut scene for a tree boss. Start marks the HUD busy, swaps to the cut-scene
 * camera and starts Action0 to dress the player and set the run flag. Named steps drive the boss
 * animator's Appearing, SummonBats and IsMoving flags, start leaf particles, play sounds, forward
 * the Sirenix transformation event and switch the player to the BossBattle controller. Update
 * scales Time.timeScale by the optional curve, tripled after any press. FadeIn and StopCutScene
 * disable the player's legacy Animation, free the HUD, restore the cameras and timeScale, and
 * start the campaign's wait for a tap.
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
    public class CutScene_2_7_0 : MonoBehaviour {
        public SlowMotionType slowMotion;
        public AnimationCurve slowMotionCurve;

        public enum SlowMotionType {
            none,
            enable
        }

        private float _time;
        private float timeOffset;
        private bool skiped = false;
        private float skipScale = 1f;

        private CampaignHUDController _hudController;

        [SerializeField] private GameObject CutSceneCustom;

        [SerializeField] private Camera cameraPlayer;
        [SerializeField] private Transform cameraPlayerOrientation;
        [SerializeField] private Camera cameraCutscene;
        [SerializeField] private Camera cameraUI;

        [SerializeField] private tk2dSprite fadeTexture;
        [SerializeField] private GameObject campaign;

        [SerializeField] private GameObject playerCustomization;
        [SerializeField] private Animator playerAnimator;

        private PlayerBuilder playerBuilder;
        private PlayerView _view;
        private PlayerController playerController;

        [SerializeField] private GameObject bossBattleController;

        [SerializeField] private Animator prf_Red_willow;

        [SerializeField] private GameObject soundMediator;
        string soundName;
        /// <summary>
        /// These particle systems are started together by BrunchLeavesStartEmiter. The array's
        /// length also sets how many times the loop in TreeLeafs_particleStartEmiter runs.
        /// </summary>
        [SerializeField] private ParticleSystem[] brunchLeaves;
        [SerializeField] private GameObject prf_TreeLeafs_particle;

        void Start () {
            timeOffset = Time.time;
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;
            _hudController.IsCutSceneWork = true;

            playerBuilder = playerCustomization.GetComponent<PlayerBuilder> ();
            _view = playerCustomization.GetComponent<PlayerView> ();
            playerController = playerCustomization.GetComponent<PlayerController> ();

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;
            StartCoroutine (Action0 ());
        }

        /// <summary>
        /// Waits 0.02 s of scaled time, then sets the suit and the Collect controller before the
        /// run flag.
        /// </summary>
        IEnumerator Action0 () {
            yield return new WaitForSeconds (0.02f);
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
        void Boss_Appearing () {
            prf_Red_willow.SetBool ("Appearing", true);
        }
        /// <summary>
        /// SummonBats and IsMoving are the only boss flags here that are also cleared; Appearing
        /// stays true once set.
        /// </summary>
        void Boss_SummonBatsEnable () {
            prf_Red_willow.SetBool ("SummonBats", true);
        }
        void Boss_SummonBatsDisable () {
            prf_Red_willow.SetBool ("SummonBats", false);
        }
        void Boss_IsMovingEnable () {
            prf_Red_willow.SetBool ("IsMoving", true);
        }
        void Boss_IsMovingDisable () {
            prf_Red_willow.SetBool ("IsMoving", false);
        }
        void BrunchLeavesStartEmiter () {
            foreach (var item in brunchLeaves) {
                item.Play ();
            }
        }
        /// <summary>
        /// Activates prf_TreeLeafs_particle once per brunchLeaves entry, so the repeats change
        /// nothing. With an empty array, it stays inactive.
        /// </summary>
        void TreeLeafs_particleStartEmiter () {
            foreach (var item in brunchLeaves) {
                prf_TreeLeafs_particle.SetActive (true);
            }
        }
        void SoundPlay (string soundName) {
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }
        void SirenixTransformation () {
            bossBattleController.SendMessage ("OnSirenixTransformationEvent");
        }
        /// <summary>
        /// Only the animator controller is switched here; this class has no SetTransformation call,
        /// and StopCutScene does not switch controllers again.
        /// </summary>
        void PlayerAnimator_SetBossBattleControlle () {
            playerBuilder.SetAnimatorController (LevelType.BossBattle);
        }
        void FadeIn () {
            fadeTexture.transform.gameObject.SetActive (true);
            fadeTexture.color = new Color (0, 0, 0, 0);
            GameUtils.FadeTexture (fadeTexture, new Color (0, 0, 0, 1), 0.5f, null);
            StartCoroutine (StopCutScene ());
        }
        /// <summary>
        /// The 0.5 s wait runs at the last timeScale that Update applied, because skiped stops
        /// further changes. Afterwards the fade sprite is hidden, the HUD is freed and timeScale is
        /// reset to 1.
        /// </summary>
        IEnumerator StopCutScene () {
            skiped = true;
            yield return new WaitForSeconds (0.5f);

            playerCustomization.GetComponent<Animation> ().enabled = false;
            fadeTexture.transform.gameObject.SetActive (false);

            _hudController.IsCutSceneWork = false;

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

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

            // With slow motion on, a curve value of 0.25 gives timeScale 0.25, and 0.75 once a
            // press has set skipScale to 3.
            if (slowMotion.ToString () == "enable") {
                Time.timeScale = slowMotionCurve.Evaluate (_time) * skipScale;
            } else {
                Time.timeScale = skipScale;
            }
        }
    }
}
