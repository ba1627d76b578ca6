/*
 * Plays a pursuit cut scene in two ways: as a fixed timeline of chained coroutines started from
 * Start, and as named steps. The chain dresses the player, starts the opening animations, moves
 * the witch through its animator flags and plays sounds. The named steps start runs, the fireball
 * and the player's slip. Update scales Time.timeScale by the optional curve, tripled after any
 * press. FadeIn blacks out the screen and starts StopCutScene. During the black screen,
 * StopCutScene hides the witch, transforms the player for the boss battle, stops the pursuer,
 * restores cameras, HUD and timeScale, and asks the campaign to wait for a tap.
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
    public class CutScene_2_5_0 : MonoBehaviour {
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
        [SerializeField] private Camera cameraCutscene;

        [SerializeField] private tk2dSprite fadeTexture;
        [SerializeField] private GameObject campaign;

        [SerializeField] private GameObject playerCustomization;
        [SerializeField] private Animator playerAnimator;

        private PlayerBuilder playerBuilder;
        private PlayerView _view;
        private PlayerController playerController;

        [SerializeField] private GameObject soundMediator;

        [SerializeField] private GameObject PursuitMonster;

        [SerializeField] private GameObject witchHolder;
        [SerializeField] private Animator witchAnimator;

        /// <summary>
        /// Every Animation in this array is started together in Action1; an empty array plays
        /// nothing.
        /// </summary>
        [SerializeField] private Animation[] startAnimations;

        [SerializeField] private GameObject rw_AttackMiddle;
        [SerializeField] private GameObject rw_AttackMiddleFireBall;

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
        void Dummy () {

        }
        /// <summary>
        /// Each ActionN waits, does its step and starts the next, so the delays add up. In scaled
        /// time, the suit is set at 0.1 s, the start animations and Climbing_Out at 0.2 s, runBack
        /// and the laugh at 0.3 s, and attack at 0.7 s. The four take_quest_thing_00 sounds play at
        /// 1.3, 1.35, 1.45 and 1.5 s. Without slow motion, a press makes the remaining steps take a
        /// third of the real time.
        /// </summary>
        IEnumerator Action0 () {
            yield return new WaitForSeconds (0.1f);
            _view.Builder.SetSuit (AppController.Instance.Model.MissionSetting.Suit.Type);
            playerBuilder.SetAnimatorController (LevelType.Collect);
            StartCoroutine (Action1 ());
        }
        IEnumerator Action1 () {
            yield return new WaitForSeconds (0.1f);
            foreach (var anim in startAnimations) {
                anim.Play ();
            }
            witchAnimator.SetBool ("Climbing_Out", true);
            StartCoroutine (Action2 ());
        }
        IEnumerator Action2 () {
            yield return new WaitForSeconds (0.1f);
            witchAnimator.SetBool ("runBack", true);
            soundMediator.SendMessage ("PlaySoundSFX", "Witch_laugh");
            StartCoroutine (Action3 ());
        }
        IEnumerator Action3 () {
            yield return new WaitForSeconds (0.4f);
            witchAnimator.SetBool ("attack", true);
            StartCoroutine (Action4 ());
        }
        IEnumerator Action4 () {
            yield return new WaitForSeconds (0.6f);
            soundMediator.SendMessage ("PlaySoundSFX", "take_quest_thing_00");
            StartCoroutine (Action5 ());
        }
        IEnumerator Action5 () {
            yield return new WaitForSeconds (0.05f);
            soundMediator.SendMessage ("PlaySoundSFX", "take_quest_thing_00");
            StartCoroutine (Action6 ());
        }
        IEnumerator Action6 () {
            yield return new WaitForSeconds (0.1f);
            soundMediator.SendMessage ("PlaySoundSFX", "take_quest_thing_00");
            StartCoroutine (Action7 ());
        }
        IEnumerator Action7 () {
            yield return new WaitForSeconds (0.05f);
            soundMediator.SendMessage ("PlaySoundSFX", "take_quest_thing_00");
        }
        /// <summary>
        /// Sends Run to every component on the player object and shows the middle attack object.
        /// SendMessage's default options log an error if nothing handles Run.
        /// </summary>
        void Player_Run () {
            playerCustomization.SendMessage ("Run");
            rw_AttackMiddle.SetActive (true);
        }
        /// <summary>
        /// Shows and plays the fireball, then starts the witch's run both as an animator flag and
        /// as the holder's legacy Animation.
        /// </summary>
        void Witch_Run () {
            rw_AttackMiddleFireBall.SetActive (true);
            rw_AttackMiddleFireBall.GetComponent<Animation> ().Play ();
            soundMediator.SendMessage ("PlaySoundSFX", "witch_shot");
            witchAnimator.SetBool ("run", true);

            witchHolder.GetComponent<Animation> ().Play ();
        }
        void Player_SlipTrigger () {
            playerAnimator.SetTrigger ("SlipTrigger");
        }
        void FadeIn () {
            fadeTexture.transform.gameObject.SetActive (true);
            fadeTexture.color = new Color (0, 0, 0, 0);
            GameUtils.FadeTexture (fadeTexture, new Color (0, 0, 0, 1), 0.5f, null);
            StartCoroutine (StopCutScene ());
        }
        /// <summary>
        /// skiped does not stop the ActionN chain, so any of its steps still pending keep running
        /// during the fade.
        /// </summary>
        IEnumerator StopCutScene () {
            skiped = true;
            yield return new WaitForSeconds (0.5f);
            witchHolder.SetActive (false);
            // While the screen is black, the player switches to the Serenix transformation and the
            // BossBattle controller and the shared camera animator is sent to idle. This happens
            // before the pursuer is told to stop and the cameras are handed back.
            playerBuilder.SetTransformation (TransformType.Serenix);
            playerBuilder.SetAnimatorController (LevelType.BossBattle);
            var cameraController = CommonFacade.Instance.View.CameraController;
            cameraController.View.CameraAnimator.SetTrigger ("idle");
            PursuitMonster.SendMessage ("StopCutScene");
            _hudController.IsCutSceneWork = false;

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            playerCustomization.GetComponent<Animation> ().enabled = false;

            fadeTexture.transform.gameObject.SetActive (false);

            // Update no longer writes timeScale after skiped is set, so timeScale is reset to 1
            // here together with skipScale.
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

            if (slowMotion.ToString () == "enable") {
                Time.timeScale = slowMotionCurve.Evaluate (_time) * skipScale;
            } else {
                Time.timeScale = skipScale;
            }
        }

    }
}
