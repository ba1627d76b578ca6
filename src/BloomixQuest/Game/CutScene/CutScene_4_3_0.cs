/*
 * Plays a wolf intro cut-scene on a fixed timer, then hands control back to the campaign. Start
 * swaps to the cut-scene camera and flags the HUD as busy. A chain of coroutines then plays the
 * intro sound, shows dust, waits, fades to black and runs StopCutScene, which stops the wolf's
 * cut-scene, restores cameras and time and resumes the campaign. CutSceneEnd finally hides the
 * cut-scene object. Every wait is in scaled time, so the time scale that Update sets, and a tap
 * that triples it, shortens the whole chain.
 */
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
    public class CutScene_4_3_0 : MonoBehaviour
    {
        public enum SlowMotionType
        {
            none,
            enable
        }

        public SlowMotionType slowMotion = SlowMotionType.none;

        public AnimationCurve slowMotionCurve;

        /// <summary>
        /// _time is scaled time since Start; timeOffset is Time.time at Start.
        /// </summary>
        private float _time, timeOffset;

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

        public GameObject soundMediator;

        public GameObject dust;

        public GameObject pursuitMonsterWolf;

        /// <summary>
        /// Time scale multiplier, raised to 3 by a tap and reset to 1 in StopCutScene.
        /// </summary>
        private float skipScale = 1f;


        private void Start ()
        {
            timeOffset = Time.time;

            // Throws if no GameController is loaded, since FindObjectOfType then returns null.
            _hudController = FindObjectOfType<GameController> ().View.CampaignHUDController;

            _hudController.IsCutSceneWork = true;

            cameraPlayer.enabled = false;
            cameraCutscene.enabled = true;

            StartCoroutine (Action1 ());
        }


        private IEnumerator Action1()
        {
            // A zero wait still returns control, so the sound plays in a later frame than Start.
            yield return new WaitForSeconds (0f);

            soundMediator.SendMessage ("PlaySoundSFX", "Wolf_intro");

            StartCoroutine (Action2 ());

        }

        private IEnumerator Action2 ()
        {

            // Chain timing in scaled seconds: 0 + 0.75 + 3.3 before the fade, then 0.5 and 0.1. At
            // a held scale of 3, the 4.05 s before the fade takes about 1.35 real seconds.
            yield return new WaitForSeconds (0.75f);

            dust.SetActive (true);

            StartCoroutine (FadeIn ());
        }



        private IEnumerator FadeIn ()
        {

            yield return new WaitForSeconds (3.3f);

            fadeTexture.transform.gameObject.SetActive (true);

            // Starts as transparent black so the 0.5 s tween to opaque black is visible.
            fadeTexture.color = new Color (0f, 0f, 0f, 0f);

            GameUtils.FadeTexture (fadeTexture, new Color (0f, 0f, 0f, 1f), 0.5f, null);

            StartCoroutine (StopCutScene ());

        }


        private IEnumerator StopCutScene ()
        {


            skiped = true;

            yield return new WaitForSeconds (0.5f);


            pursuitMonsterWolf.SendMessage ("StopCutScene");

            _hudController.IsCutSceneWork = false;
            fadeTexture.transform.gameObject.SetActive (false);

            cameraPlayer.enabled = true;
            cameraCutscene.enabled = false;

            skipScale = 1f;
            // Time.timeScale is global and must be 1 again before the campaign resumes.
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


            _time = Time.time - timeOffset;

            if (skiped == true)
            {
                return;
            }

            // The first tap triples the speed for the rest of the scene.
            if ((Input.GetMouseButton (0)) || (Input.touchCount > 0))
            {
                skipScale = 3f;
            }


            // True only for the enum member whose name is exactly enable.
            if (slowMotion.ToString () == "enable")
            {
                Time.timeScale = (slowMotionCurve.Evaluate (_time)) * skipScale;
            }
            else
            {
                Time.timeScale = skipScale;
            }



        }

    }
}
