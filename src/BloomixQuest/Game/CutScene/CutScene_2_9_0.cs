/*
 * Runs a cut-scene in which the player figure is dressed and animated, then hands control back to
 * the campaign. Start switches from the player camera to the cut-scene camera, flags the HUD as
 * busy and hides the witch, and Action0 then sets the suit. Private hooks set animator bools,
 * toggle scene objects and send messages to other objects. FadeIn blacks out the screen and starts
 * StopCutScene, which restores the cameras, time scale and HUD flag before CutSceneEnd hides the
 * cut-scene object. Until then, Update rewrites the global Time.timeScale every frame.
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
    public class CutScene_2_9_0 : MonoBehaviour
    {
        public enum SlowMotionType
        {
            none,
            enable
        }

        public SlowMotionType slowMotion = SlowMotionType.none;

        public AnimationCurve slowMotionCurve;

        /// <summary>
        /// _time is scaled seconds since Start, taken from Time.time, so it runs faster while
        /// Time.timeScale is above 1; timeOffset holds Time.time at Start.
        /// </summary>
        private float _time, timeOffset;

        /// <summary>
        /// Raised at the start of StopCutScene; once true, Update no longer changes Time.timeScale.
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
        private GameObject bossBattleController;

        [SerializeField]
        private GameObject witch;

        [SerializeField]
        private GameObject soundMediator;

        private string soundName;

        [SerializeField]
        private GameObject nightMaterials;

        [SerializeField]
        private GameObject iceThorns;

        /// <summary>
        /// Multiplier on Time.timeScale: 1 until a tap, 3 after it, and back to 1 in StopCutScene.
        /// </summary>
        private float skipScale = 1f;


        private void Start ()
        {
            timeOffset = Time.time;

            // FindObjectOfType returns null when no GameController is loaded, and the View access
            // would then throw, so the scene needs one.
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;

            // Cleared again only in StopCutScene.
            _hudController.IsCutSceneWork = true;

            playerBuilder = playerCustomization.GetComponent<PlayerBuilder> ();
            _view = playerCustomization.GetComponent<PlayerView> ();
            playerController = playerCustomization.GetComponent<PlayerController> ();

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;

            witch.SetActive (false);

            StartCoroutine (Action0 ());
        }


        private IEnumerator Action0 ()
        {

            // WaitForSeconds counts scaled time, and the suit and animator calls below run at
            // least one frame after Start.
            yield return new WaitForSeconds (0.01f);

            _view.Builder.SetSuit (CytaVan.MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type);
            playerBuilder.SetAnimatorController (LevelType.Collect);

        }


        private void PlayerCustomization_IdleTrigger ()
        {
            // Bools set by these hooks stay true, because nothing in this class clears them.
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


        private void PlayerCustomization_BBAttack1 ()
        {
            playerAnimator.SetBool ("BBAttack1", true);
        }




        private void WitchEnable ()
        {
            witch.SetActive (true);
        }



        private void SirenixTransformation ()
        {
            // SendMessage without options uses RequireReceiver, so Unity logs an error if nothing
            // on the target has this method.
            bossBattleController.SendMessage ("OnSirenixTransformationEvent");
        }


        private void NightColorDisable ()
        {
            nightMaterials.SendMessage ("SetDisabledColor");
        }


        private void NightColorEnable ()
        {
            nightMaterials.SendMessage ("SetEnabledColor");
        }



        private void IceThornsDisable ()
        {
            iceThorns.SetActive (false);
        }



        private void SoundPlay (string soundName)
        {
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }


        private void FadeIn ()
        {
            fadeTexture.transform.gameObject.SetActive (true);
            // Starts as fully transparent black so that the tween to opaque black over 0.5 s shows
            // a fade, not a jump.
            fadeTexture.color = new Color (0f, 0f, 0f, 0f);

            GameUtils.FadeTexture (fadeTexture, new Color (0f, 0f, 0f, 1f), 0.5f, null);

            // StopCutScene starts in the same frame, and its 0.5 s wait equals the fade length
            // passed above.
            StartCoroutine (StopCutScene ());


        }


        private IEnumerator StopCutScene ()
        {



            skiped = true;
            // In scaled time: at a scale of 3 this takes about 0.17 real seconds.
            yield return new WaitForSeconds (0.5f);

            playerBuilder.SetAnimatorController (LevelType.BossBattle);
            playerBuilder.SetTransformation (TransformType.Serenix);
            // Disabling the legacy Animation component stops it from moving the player object
            // after the scene.
            playerCustomization.GetComponent<Animation> ().enabled = false;

            fadeTexture.transform.gameObject.SetActive (false);

            _hudController.IsCutSceneWork = false;

            // The overlay is hidden and the cameras are swapped in the same frame, so the next
            // frame rendered already comes from the player camera.
            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            skipScale = 1f;
            // Time.timeScale is global, so it must be back at 1 before campaign play resumes.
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


            // Still updated after the skip, but only the curve lookup below reads it.
            _time = Time.time - timeOffset;

            if (skiped == true)
            {
                return;
            }

            // The first tap triples the speed: from then on the scale set below is three times
            // the curve's value, until StopCutScene sets skiped.
            if ((Input.GetMouseButton (0)) || (Input.touchCount > 0))
            {
                skipScale = 3f;
            }


            // Compares the enum name as text, so this holds only for SlowMotionType.enable;
            // renaming that member would silently send every case to the else branch.
            if (slowMotion.ToString () == "enable")
            {
                // Example: a curve value of 0.5 after a tap gives 0.5 × 3 = 1.5.
                Time.timeScale = (slowMotionCurve.Evaluate (_time)) * skipScale;
            }
            else
            {
                // Without slow motion the scale is simply 1, or 3 after a tap.
                Time.timeScale = skipScale;
            }



        }

    }
}
