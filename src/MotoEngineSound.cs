/*
 * Starts a looping engine sound picked by bike type and bends its pitch every frame to follow the
 * player's spline speed.
 */
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Game;
using BloomixQuest.Configuration;
using BloomixQuest.UI.Game;

public class MotoEngineSound : MonoBehaviour
{
    private PlayerSplineAnimator playerSplineAnimator;

    private AudioSource engineSound;

    void Start()
    {
        playerSplineAnimator = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator;

        if (AppController.Instance.Model.MissionSetting.Bike.Type == BikeType.WindRider)
        {
            engineSound = SoundManager.PlaySFX("windRider", true, 0f, float.MaxValue, float.MaxValue);
            // Pitch starts at zero, so the sound is silent until the first Update sets it.
            engineSound.pitch = 0f;
        }
        else
        {
            engineSound = SoundManager.PlaySFX("simple", true, 0f, float.MaxValue, float.MaxValue);
            engineSound.pitch = 0f;
        }

        engineSound.loop = true;

        engineSound.volume = 0.6f;

        engineSound.Play();
    }

    void Update()
    {
        // A missing player animator or a failed sound request stops pitch updates without raising
        // errors.
        if (playerSplineAnimator != null && engineSound != null)
        {
            // Pitch tracks speed linearly; speed 9 gives normal pitch 1.0, speed 4.5 gives 0.5 and
            // speed 18 gives 2.0.
            engineSound.pitch = playerSplineAnimator.Speed/9f;
        }
    }
}
