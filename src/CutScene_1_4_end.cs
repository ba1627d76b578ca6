/*
 * Places the boss portal and boss-appearing particle effects at a marker on Start. It exposes
 * steps that play both effects, set the queen animator's death flag and play a named sound through
 * the sound mediator.
 */
using CytaVan;
using BloomixQuest.UI.Game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CutScene_1_4_end : MonoBehaviour {
    [SerializeField]
    private GameObject soundMediator;

    [SerializeField]
    private Animator scarablatta_Queen_mecanim;
    [SerializeField]
    private Transform portalPosition;
    [SerializeField]
    private ParticleSystem prf_BossPotal;
    [SerializeField]
    private ParticleSystem prf_BossAppearing;

    private void Start () {
        // The positions are copied once, so later movement of portalPosition is not followed.
        prf_BossPotal.transform.position = portalPosition.position;
        prf_BossAppearing.transform.position = portalPosition.position;
    }
    public void Scarablata_Death () {
        scarablatta_Queen_mecanim.SetBool ("death", true);
    }
    public void BossPotalAppearing_Play () {
        prf_BossPotal.Play ();
        prf_BossAppearing.Play ();
    }

    private void SoundPlay (string soundName) {
        soundMediator.SendMessage ("PlaySoundSFX", soundName);
    }
}
