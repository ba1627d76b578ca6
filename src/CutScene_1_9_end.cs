/*
 * Relays the steps of a boss-battle ending: it sets the player animator's BBEndWin flag, plays
 * named sounds through the sound mediator, and forwards OnCutSceneWinEndEvent under the same name
 * to the boss battle controller.
 */
using BloomixQuest.UI.Game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CutScene_1_9_end : MonoBehaviour {

    [SerializeField]
    private Animator playerAnimator;

    [SerializeField]
    private GameObject soundMediator;

    [SerializeField]
    private GameObject bossBattleController;

    void Dummy () {

    }
    void PlayerCustomization_BBEndWin () {
    playerAnimator.SetBool ("BBEndWin", true);
    }
    void OnCutSceneWinEndEvent(){
        bossBattleController.SendMessage("OnCutSceneWinEndEvent");
    }
    void SoundPlay (string soundName) {
        soundMediator.SendMessage ("PlaySoundSFX", soundName);
    }
}
