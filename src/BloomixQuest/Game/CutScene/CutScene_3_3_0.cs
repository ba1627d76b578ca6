/*
 * Plays a chase cut-scene with a fire breather and a pursuing monster, then returns control to the
 * campaign. Start takes the cut-scene camera, flags the HUD as busy and activates the fire
 * breather's animator object, and Action0 dresses the player and sets it running. Private hooks
 * set player and fire breather animator bools, toggle the fire breather and play sounds. FadeIn
 * fades to black and starts StopCutScene, which resets the camera animator, player, monster,
 * cameras, time scale and HUD, after which CutSceneEnd hides the cut-scene object. Until then,
 * Update rewrites the global Time.timeScale every frame.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Configuration;
using BloomixQuest.App;
using BloomixQuest.UI.Game;
using DG.Tweening;

namespace BloomixQuest.Game.CutScene
{
    public class CutScene_3_3_0 : MonoBehaviour
    {
        public enum SlowMotionType
        {
            none,
            enable
        }

        public SlowMotionType slowMotion = SlowMotionType.none;

        public AnimationCurve slowMotionCurve;

        /// <summary>
        /// _time counts scaled seconds from Start; timeOffset is Time.time at Start.
        /// </summary>
        private float _time, timeOffset;

        /// <summary>
        /// Raised by StopCutScene, after which Update leaves Time.timeScale alone.
        /// </summary>
        private bool skiped = false;

        private CampaignHUDController _hudController;

        [SerializeField]
        private GameObject CutSceneCustom;

        [SerializeField]
        private Camera cameraPlayer;

        [SerializeField]
        private Camera cameraCutscene;

        [SerializeField]
        private tk2dSprite fadeTexture;

        [SerializeField]
        private GameObject campaign;

        [SerializeField]
        private GameObject playerCustomization;

        [SerializeField]
        private Animator playerAnimator;

        private PlayerBuilder playerBuilder;

        private PlayerView _view;

        private PlayerController playerController;

        [SerializeField]
        private GameObject soundMediator;

        [SerializeField]
        private GameObject fireBreather;

        [SerializeField]
        private Animator fireBreatherAnimator;

        [SerializeField]
        private GameObject PursuitMonster;

        [SerializeField]
        private GameObject prf_Bloom_FireBallLarge;

        private string soundName;

        /// <summary>
        /// Time scale multiplier: 3 once the screen is tapped, and 1 otherwise and after
        /// StopCutScene.
        /// </summary>
        private float skipScale = 1f;


        private void Start ()
        {
            timeOffset = Time.time;

            // Throws if no GameController is loaded, since FindObjectOfType then returns null.
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;

            _hudController.IsCutSceneWork = true;

            playerBuilder = playerCustomization.GetComponent<PlayerBuilder> ();
            _view = playerCustomization.GetComponent<PlayerView> ();
            playerController = playerCustomization.GetComponent<PlayerController> ();


            // Activates the object that carries the fire breather's animator, separately from the
            // fireBreather object toggled by the hooks below.
            fireBreatherAnimator.transform.gameObject.SetActive (true);

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;

            StartCoroutine (Action0 ());
        }


        private IEnumerator Action0 ()
        {

            // A scaled 0.05 s wait, so dressing happens at least one frame after Start.
            yield return new WaitForSeconds (0.05f);


            _view.Builder.SetSuit (CytaVan.MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type);

            // This Regal call comes after the mission-suit call, so whatever it sets is applied
            // last.
            _view.Builder.SetSuit (SuitType.Regal, LevelType.Collect);

            // The run bool is set only after both suit calls.
            playerAnimator.SetBool ("StartRunTrigger", true);
        }


        private void PlayerCustomization_IdleTrigger ()
        {
            // Bools set by these hooks are never cleared in this class.
            playerAnimator.SetBool ("IdleTrigger", true);
        }


        private void PlayerCustomization_StartRunTrigger ()
        {
            playerAnimator.SetBool ("StartRunTrigger", true);
        }


        private void PlayerCustomization_TransformationTrigger ()
        {
            playerAnimator.SetBool ("TransformationTrigger", true);
        }




        private void SoundPlay (string soundName)
        {
            // SendMessage uses RequireReceiver by default, so a missing handler logs an error.
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }



        private void FireBreather_Enable ()
        {
            fireBreather.SetActive (true);
        }


        private void FireBreather_Disable ()
        {
            fireBreather.SetActive (false);
        }


        private void FireBreather_Run ()
        {
            fireBreatherAnimator.SetBool ("run", true);
        }


        private void FadeIn ()
        {
            fadeTexture.transform.gameObject.SetActive (true);
            // Starts as transparent black so the 0.5 s tween to opaque black is visible.
            fadeTexture.color = new Color (0f, 0f, 0f, 0f);

            GameUtils.FadeTexture (fadeTexture, new Color (0f, 0f, 0f, 1f), 0.5f, null);

            // StopCutScene's 0.5 s wait matches the fade length above.
            StartCoroutine (StopCutScene ());


        }


        private IEnumerator StopCutScene ()
        {



            skiped = true;
            yield return new WaitForSeconds (0.5f);

            // The camera controller comes from the CommonFacade singleton, not from a serialized
            // field.
            CameraController cameraController = CommonFacade.Instance.View.CameraController;
            cameraController.View.CameraAnimator.SetTrigger ("idle");


            playerBuilder.SetAnimatorController (LevelType.BossBattle);
            playerBuilder.SetTransformation (TransformType.Serenix);

            // The pursuit monster is told to stop its cut-scene behaviour while the screen is
            // still black.
            PursuitMonster.SendMessage ("StopCutScene");

            playerCustomization.GetComponent<Animation> ().enabled = false;

            // Hiding the overlay and swapping the cameras happen in one frame, so no frame is
            // rendered from the wrong camera.
            fadeTexture.transform.gameObject.SetActive (false);

            _hudController.IsCutSceneWork = false;

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            skipScale = 1f;
            // Time.timeScale is global and must be 1 again before campaign play resumes.
            Time.timeScale = 1f;
            campaign.SendMessage ("StartWaitForTap");



            StartCoroutine (CutSceneEnd ());

        }


        private IEnumerator CutSceneEnd ()
        {

            yield return new WaitForSeconds (0.1f);

            // Runs 0.1 s of scaled time after StartWaitForTap has been sent.
            CutSceneCustom.SetActive (false);

        }


        private void Update ()
        {


            // Computed every frame, even after skipping.
            _time = Time.time - timeOffset;

            if (skiped == true)
            {
                return;
            }

            // A tap triples the speed, and the curve is still followed at three times its value.
            if ((Input.GetMouseButton (0)) || (Input.touchCount > 0))
            {
                skipScale = 3f;
            }


            // True only when the enum's name text is exactly "enable".
            if (slowMotion.ToString () == "enable")
            {
                // Example: a curve value of 0.4 with a tap gives 0.4 × 3 = 1.2.
                Time.timeScale = (slowMotionCurve.Evaluate (_time)) * skipScale;
            }
            else
            {
                Time.timeScale = skipScale;
            }



        }

    }
}
