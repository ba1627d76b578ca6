/*
 * Runs the opening of a fire hydra boss scene and then places the player for the fight. Start
 * swaps to the cut-scene camera, and Action0 flags the HUD as busy, dresses the player and sets
 * its win animation bool. Private hooks drive the hydra's animator, the death explosion, sounds
 * and two forms of black overlay. FadeIn fades to black and starts StopCutScene, which sends the
 * transformation event to the boss battle, restores cameras and time, moves the player to
 * playerPosition and resumes the campaign. CutSceneEnd then hides the cut-scene object, while
 * Update rewrites Time.timeScale until the skip flag is set.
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
    public class CutScene_3_6_begin : MonoBehaviour
    {
        public enum SlowMotionType
        {
            none,
            enable
        }

        public SlowMotionType slowMotion = SlowMotionType.none;

        public AnimationCurve slowMotionCurve;

        /// <summary>
        /// _time is scaled time since Start; timeOffset stores Time.time at Start.
        /// </summary>
        private float _time, timeOffset;

        /// <summary>
        /// Raised by StopCutScene to stop Update from changing Time.timeScale.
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

        /// <summary>
        /// Target transform whose position the player is moved to at the end of StopCutScene.
        /// </summary>
        [SerializeField]
        private Transform playerPosition;

        [SerializeField]
        private Animator boss_FireHydra_anims;

        private PlayerBuilder playerBuilder;

        private PlayerView _view;

        private PlayerController playerController;

        [SerializeField]
        private GameObject bossBattleController;

        [SerializeField]
        private GameObject soundMediator;

        private string soundName;

        [SerializeField]
        private ParticleSystem deathExplosion;

        /// <summary>
        /// Time scale multiplier, raised to 3 by a tap and reset to 1 in StopCutScene.
        /// </summary>
        private float skipScale = 1f;


        private void Start ()
        {


            timeOffset = Time.time;


            // Unlike the other scenes, the HUD flag is not set here; it is set in Action0 after
            // 0.1 s.
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;

            playerBuilder = playerCustomization.GetComponent<PlayerBuilder> ();
            _view = playerCustomization.GetComponent<PlayerView> ();
            playerController = playerCustomization.GetComponent<PlayerController> ();


            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;

            StartCoroutine (Action0 ());


        }


        private IEnumerator Action0 ()
        {
            // A scaled 0.1 s wait, so for the first frames the HUD is not yet flagged as busy.
            yield return new WaitForSeconds (0.1f);

            _hudController.IsCutSceneWork = true;
            _view.Builder.SetSuit (CytaVan.MonoSingleton<AppController>.Instance.Model.MissionSetting.Suit.Type);

            // The Regal call runs after the mission-suit call, so its settings are applied last.
            _view.Builder.SetSuit (SuitType.Regal, LevelType.Collect);

            playerAnimator.SetBool ("EndWinTrigger", true);
        }



        private void Dummy ()
        {

        }




        private void PlayerCustomization_IdleTrigger ()
        {
            playerAnimator.SetBool ("IdleTrigger", true);
        }



        private void PlayerCustomization_StartRunTrigger ()
        {
            playerAnimator.SetBool ("StartRunTrigger", true);
        }


        private void FireHydra_WakeUp ()
        {
            // WakeUp is set and never cleared here, while IsMoving is switched on and off by the
            // next two hooks.
            boss_FireHydra_anims.SetBool ("WakeUp", true);
        }


        private void FireHydra_IsMoving ()
        {
            boss_FireHydra_anims.SetBool ("IsMoving", true);
        }


        private void FireHydra_IsMoving_Disable ()
        {
            boss_FireHydra_anims.SetBool ("IsMoving", false);
        }



        private void DeathExplosion_Play ()
        {
            deathExplosion.Play ();
        }




        private void SoundPlay (string soundName)
        {
            // SendMessage logs an error by default if the mediator has no PlaySoundSFX method.
            soundMediator.SendMessage ("PlaySoundSFX", soundName);
        }

        private void Fade_in ()
        {
            fadeTexture.transform.gameObject.SetActive (true);
            // Shows opaque black at once with no tween, unlike FadeIn below; Fade_out removes it
            // again.
            fadeTexture.color = new Color (0f, 0f, 0f, 1f);

        }


        private void Fade_out ()
        {
            fadeTexture.transform.gameObject.SetActive (false);

        }


        private void FadeIn ()
        {
            fadeTexture.transform.gameObject.SetActive (true);
            // Starts as transparent black so the 0.5 s tween to opaque black shows as a fade.
            fadeTexture.color = new Color (0f, 0f, 0f, 0f);

            GameUtils.FadeTexture (fadeTexture, new Color (0f, 0f, 0f, 1f), 0.5f, null);

            // Started in the same frame; its 0.5 s wait equals the fade length.
            StartCoroutine (StopCutScene ());


        }


        private IEnumerator StopCutScene ()
        {

            skiped = true;
            yield return new WaitForSeconds (0.5f);

            // The transformation event reaches the boss battle while the screen is still black.
            bossBattleController.SendMessage ("OnSirenixTransformationEvent");


            playerCustomization.GetComponent<Animation> ().enabled = false;

            fadeTexture.transform.gameObject.SetActive (false);

            _hudController.IsCutSceneWork = false;

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            skipScale = 1f;
            // Time.timeScale is global, so it returns to 1 before the campaign resumes.
            Time.timeScale = 1f;
            // Position is copied from playerPosition, and only the local rotation is reset to
            // identity.
            playerCustomization.transform.position = playerPosition.position;
            playerCustomization.transform.localRotation = Quaternion.identity;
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


            _time = Time.time - timeOffset;

            if (skiped == true)
            {
                return;
            }

            // GetMouseButton stays true while the button is held, and touchCount counts any touch,
            // so holding or touching sets 3; nothing lowers it before StopCutScene.
            if ((Input.GetMouseButton (0)) || (Input.touchCount > 0))
            {
                skipScale = 3f;
            }


            // Matches only the enum member named enable, by its text.
            if (slowMotion.ToString () == "enable")
            {
                // Example: a curve value of 0.5 after a tap gives a scale of 1.5.
                Time.timeScale = (slowMotionCurve.Evaluate (_time)) * skipScale;
            }
            else
            {
                Time.timeScale = skipScale;
            }



        }

    }
}
