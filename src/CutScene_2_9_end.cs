/*
 * Drives a boss-win cut-scene against the rookie witch. Start plays the camera's Animation and
 * hides the witch's death object. Private hooks set player animator bools, swap the witch for its
 * death object, tint the witch, play the crystal effect, switch the night colours, turn the
 * camera, play sounds and forward the win-end event to the boss battle controller.
 */
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Configuration;
using BloomixQuest.App;
using BloomixQuest.UI.Game;
using DG.Tweening;

public class CutScene_2_9_end : MonoBehaviour
{

    [SerializeField]
    private Camera cameraPlayer;

    [SerializeField]
    private Animator playerAnimator;

    [SerializeField]
    private GameObject bossBattleController;

    [SerializeField]
    private GameObject rookie_witch;

    [SerializeField]
    private Renderer rookie_witch_Renderer;

    [SerializeField]
    private GameObject rookie_witch_Deth;

    [SerializeField]
    private GameObject soundMediator;

    private string soundName;

    [SerializeField]
    private ParticleSystem Crystal_impactLock;

    [SerializeField]
    private GameObject nightMaterials;


    private void Start()
    {
        cameraPlayer.GetComponent<Animation> ().enabled = true;
        // Animation.Play with no clip name plays the component's default clip.
        cameraPlayer.GetComponent<Animation> ().Play ();

        // Hidden from the start until Rookie_witch_Deth_Enable shows it.
        rookie_witch_Deth.SetActive (false);
    }



    private void PlayerCustomization_BBEndWin ()
    {
        playerAnimator.SetBool ("BBEndWin", true);
    }


    private void Player_FlyIdleBossController ()
    {
        playerAnimator.SetBool ("Flight_idle", true);
    }


    private void rookie_witch_Deth_CutseneDeth ()
    {
        // This bool is set on the player's animator, not on a witch animator.
        playerAnimator.SetBool ("CutseneDeth", true);
    }


    private void Rookie_witch_Deth_Enable ()
    {
        rookie_witch_Deth.SetActive (true);
    }
        

    private void Rrookie_witch_Disable ()
    {
        rookie_witch.SetActive (false);
    }




    private void Rrookie_witch_ChangeColor ()
    {
        // Renderer.material gives the witch its own material instance, which tweens to the new
        // colour over 4 s.
        rookie_witch_Renderer.material.DOColor (new Color (0.4f, 0.5f, 0.6f, 1f), 4f);
    }



    private void CrystalImpactLock ()
    {
        Crystal_impactLock.Play ();
    }


    private void NightColorDisable ()
    {
        nightMaterials.SendMessage ("SetDisabledColor");
    }


    private void NightColorEnable ()
    {
        nightMaterials.SendMessage ("SetEnabledColor");
    }


    private void PlayerCameraLookAt ()
    {
        // The target is the witch's position when this runs, so the camera turns toward that point
        // over 4 s and does not follow later movement.
        cameraPlayer.transform.DOLookAt (new Vector3(rookie_witch.transform.position.x,rookie_witch.transform.position.y,rookie_witch.transform.position.z),4f,AxisConstraint.None,Vector3.up);

    }
    

    private void OnCutSceneWinEndEvent ()
    {
        // Forwarded by name; by default SendMessage logs an error if no receiver exists.
        bossBattleController.SendMessage ("OnCutSceneWinEndEvent");
    }


    private void SoundPlay (string soundName)
    {
        soundMediator.SendMessage ("PlaySoundSFX", soundName);
    }
  

}
