/*
 * Drives the camera and scenery of a boss-win cut-scene at the red willow. Start plays the
 * camera's Animation and, at the same time, a DOTween sequence that turns the camera toward the
 * player and then the willow. The other private hooks set the player's win bool, recolour the
 * willow, stop particle effects, play sounds and forward the win-end event to the boss battle
 * controller.
 */
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Configuration;
using BloomixQuest.App;
using BloomixQuest.UI.Game;
using DG.Tweening;

public class CutScene_2_7_end : MonoBehaviour
{

    [SerializeField]
    private Transform player;

    [SerializeField]
    private Animator playerAnimator;

    [SerializeField]
    private GameObject camera_Player;

    [SerializeField]
    private Animation camera_Animation;

    [SerializeField]
    private GameObject soundMediator;

    [SerializeField]
    private Renderer red_Willow;

    [SerializeField]
    private GameObject bossBattleController;

    [SerializeField]
    private ParticleSystem prf_AcidBigBall;

    [SerializeField]
    private ParticleSystem[] brunchLeaves;


    private void Start ()
    {
        // DOTween sequences play on their own by default. The two tweens below run back to back: 2
        // s toward a point 1.5 units above the player, then 1 s toward a point 3 units above the
        // willow, 3 s in all.
        Sequence sequence = DOTween.Sequence ();

        camera_Player.GetComponent<Animation> ().enabled = true;
        camera_Animation.Play ();

        sequence.Append (camera_Player.transform.DOLookAt (player.position + new Vector3 (0f, 1.5f, 0f), 2f, AxisConstraint.None, Vector3.up));
        sequence.Append (camera_Player.transform.DOLookAt (red_Willow.transform.position + new Vector3 (0f, 3f, 0f), 1f, AxisConstraint.None, Vector3.up));

    }

    private void CameraPlayer_LookAt_Willow ()
    {

        // Turns toward the player's own position, with no height offset, over 3 s, as a separate
        // tween outside the start sequence.
        camera_Player.transform.DOLookAt (player.position , 3f, AxisConstraint.None, Vector3.up);

    }

    private void PlayerCustomization_BBEndWin ()
    {
        playerAnimator.SetBool ("BBEndWin", true);
    }

    private void WilloW_ChangeColor ()
    {
        // Renderer.material gives this renderer its own material instance, so only this willow
        // fades to the new colour over 3 s.
        red_Willow.material.DOColor (new Color (0.3f, 0.45f, 0.3f, 1f), 3f);
    }

    private void BrunchLeavesStopEmiter ()
    {

        // Stops emission on each leaf system and then the acid ball; with the default stop
        // behaviour, particles already emitted live out their lifetime, and an empty array stops
        // only the ball.
        foreach (ParticleSystem element in brunchLeaves)
        {
            element.Stop ();
        }
        prf_AcidBigBall.Stop ();

    }


    private void OnCutSceneWinEndEvent ()
    {
        // Passes the event on by name; with the default SendMessage option, a missing receiver
        // logs an error.
        bossBattleController.SendMessage ("OnCutSceneWinEndEvent");
    }


    private void SoundPlay (string soundName)
    {
        soundMediator.SendMessage ("PlaySoundSFX", soundName);
    }

}
