/*
 * Forwards hooks for a boss-win cut-scene: it sets the player's BBEndWin bool, passes the win-end
 * event to the boss battle controller and plays sound effects through the sound mediator.
 */
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Configuration;
using BloomixQuest.App;
using BloomixQuest.UI.Game;
using DG.Tweening;

public class CutScene_3_6_end : MonoBehaviour
{

    [SerializeField]
    private Animator playerAnimator;

    [SerializeField]
    private GameObject soundMediator;

    [SerializeField]
    private GameObject bossBattleController;


    private void Dummy()
    {

    }


    private void PlayerCustomization_BBEndWin ()
    {
        playerAnimator.SetBool ("BBEndWin", true);
    }


    private void OnCutSceneWinEndEvent ()
    {
        bossBattleController.SendMessage ("OnCutSceneWinEndEvent");
    }


    private void SoundPlay (string soundName)
    {
        soundMediator.SendMessage ("PlaySoundSFX", soundName);
    }

}
