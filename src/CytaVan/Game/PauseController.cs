/*
 * Pauses or resumes gameplay. It sets the flag, stops or restarts the level timer, and mutes audio
 * according to the saved sound and music preferences. It then runs a routine chosen by level type
 * that blocks input and changes Time.timeScale. Collect and Endless share one routine, and Pursuit
 * and BossBattle each have their own. The pauseGame and unPauseGame callbacks run last and are
 * then cleared, so subscribers must register again for each change.
 */
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;
using UnityEngine;
using System;
namespace CytaVan.Game
{
    public class PauseController : MonoBehaviour
    {
        private bool _isGamePaused;
        /// <summary>
        /// The time scale from before a Collect or Endless pause, kept so that resuming can bring
        /// back a slowed scale.
        /// </summary>
        private float _savedTimeScale;

        /// <summary>
        /// One-shot callbacks: Pause invokes the matching one after all state changes and then sets
        /// it to null.
        /// </summary>
        public Action pauseGame;
        public Action unPauseGame;

        public bool IsGamePaused
        {
            get { return _isGamePaused; }
            private set { _isGamePaused = value; }
        }



        public void Pause(bool isPaused)
        {
            IsGamePaused = isPaused;

            if (IsGamePaused)
            {
                GameTimeUtility.Instance.PauseLevelTimer();
            }
            else
            {
                GameTimeUtility.Instance.ResumeLevelTimer();
            }

            // Audio is muted or unmuted only while the matching preference equals 1, so with sound
            // off, resuming leaves sources untouched too.
            if (PlayerPrefs.GetInt("SoundEnable") == 1)
            {
                // FindObjectsOfType returns only active objects, so sources on inactive objects
                // keep their mute state.
                AudioSourcePro[] pauseableAudioSources = GameObject.FindObjectsOfType<AudioSourcePro>();

                for (int i = 0; i < pauseableAudioSources.Length; i++)
                {
                    if (pauseableAudioSources[i] != null)
                    {
                        pauseableAudioSources[i].mute = isPaused;
                    }
                }

                SoundManager.MuteSFX(isPaused);
            }

            if (PlayerPrefs.GetInt("MusicEnable") == 1)
            {
                SoundManager.MuteMusic(isPaused);
            }

            // The level type comes from AppController, so a level must be loaded before Pause is
            // called.
            switch (AppController.Instance.GetCurrentGameLevel().Type)
            {
                case LevelType.Collect:
                    PauseCollect();
                    break;
                case LevelType.Endless:
                    PauseCollect();
                    break;
                case LevelType.Pursuit:
                    PausePursuit();
                    break;
                case LevelType.BossBattle:
                    PauseBossbattle();
                    break;
                default:
                    // An unknown type leaves input and time scale as they were, although the timer
                    // and audio have already changed.
                    Debug.LogError("Something strange with current LevelType");
                    break;
            }
            if (IsGamePaused)
            {
                if (pauseGame != null)
                {
                    pauseGame();
                }
                pauseGame = null;
            }
            else
            {
                if (unPauseGame != null)
                {
                    unPauseGame();
                }
                unPauseGame = null;
            }
        }

        private void PauseCollect()
        {
            // Pausing blocks both swipe and tap.
            if (IsGamePaused)
            {
                CommonFacade.Instance.View.InputController.SwipeBlocked = true;
                CommonFacade.Instance.View.InputController.TapBlocked = true;
                GameTimeUtility.Instance.PauseLevelTimer();
            }
            else
            {
                GameTimeUtility.Instance.ResumeLevelTimer();
                // On resume, tap is always unblocked, but swipe stays blocked while the player is
                // in puzzle mode.
                if (!CommonFacade.Instance.View.PlayerController.Model.IsPuzzleMode)
                {
                    CommonFacade.Instance.View.InputController.SwipeBlocked = false;
                }

                CommonFacade.Instance.View.InputController.TapBlocked = false;
            }

            // Resume example: a saved 0.5 is restored as 0.5, while a saved 0.95 becomes exactly
            // 1.
            if (IsGamePaused)
            {
                _savedTimeScale = Time.timeScale;
                Time.timeScale = 0;
            }
            else if (_savedTimeScale < 0.9f)
            {
                Time.timeScale = _savedTimeScale;
            }
            else if (_savedTimeScale >= 0.9f)
            {
                Time.timeScale = 1;
            }
        }

        private void PauseBossbattle()
        {
            // Boss battles only toggle the time scale; input is left as it is.
            Time.timeScale = IsGamePaused ? 0 : 1;
        }

        private void PausePursuit()
        {
            if (IsGamePaused)
            {
                CommonFacade.Instance.View.InputController.SwipeBlocked = true;
                CommonFacade.Instance.View.InputController.TapBlocked = true;
                GameTimeUtility.Instance.PauseLevelTimer();
            }
            else
            {
                GameTimeUtility.Instance.ResumeLevelTimer();
                // Unlike the Collect routine, puzzle mode here keeps both swipe and tap blocked
                // after resuming.
                if (!CommonFacade.Instance.View.PlayerController.Model.IsPuzzleMode)
                {
                    CommonFacade.Instance.View.InputController.SwipeBlocked = false;
                    CommonFacade.Instance.View.InputController.TapBlocked = false;
                }

            }

            // Pursuit always resumes at full speed, whatever the scale was before the pause.
            Time.timeScale = IsGamePaused ? 0 : 1;
        }
    }
}
