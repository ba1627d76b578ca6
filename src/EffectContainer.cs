/*
 * Holds the player's particle effects and optional sound players, and exposes show and hide calls
 * that turn them on and off together. Each Show method activates its effect's GameObject before
 * playing it. Each Hide method deactivates it, clears live particles and stops it with its
 * children. The sound fields may be left empty, because every use checks them for null. The
 * particle fields have no such check and must be assigned in the inspector.
 */
using UnityEngine;
using BloomixQuest.App;
using CytaVan.Core;
using System.Linq;

public class EffectContainer : MonoBehaviour
{
	[SerializeField] private ParticleSystem stepLeftEffect;
	[SerializeField] private ParticleSystem stepRightEffect;
	[SerializeField] private ParticleSystem fallEffect;
    [SerializeField]
    private ParticleSystem collideEfect;
    [SerializeField]
    private ParticleSystem slipEffect;
    [SerializeField]
    private ParticleSystem jumpEndEffect;
    [SerializeField]
    private ParticleSystem _shieldLostEffect;
    [SerializeField]
    private GameObject _shieldEffect;
    [SerializeField]
    private GameObject _magnetStick;
    /// <summary>
    /// Step sounds are split by setting; the current level's scene name picks which set plays.
    /// </summary>
    [SerializeField]
    private ActionPlaySounds stepSoundsInDoor;
    [SerializeField]
    private ActionPlaySounds stepSoundsOutDoor;
    [SerializeField]
    private ActionPlaySounds glideSounds;
    [SerializeField]
    private ActionPlaySounds fallSounds;

    public ParticleSystem ShieldLostEffect
    {
        get
        {
            return _shieldLostEffect;
        }
    }

    public GameObject ShieldEffect
    {
        get
        {
            return _shieldEffect;
        }
    }


    public GameObject MagnetStick
    {
        get
        {
            return _magnetStick;
        }
    }

    public void ShowStepLeftEffect()
	{
		stepLeftEffect.Play ();
        // Scene names containing "ch_02_lvl", such as "ch_02_lvl_03", play the outdoor steps;
        // every other scene plays the indoor ones. The current level and its Scene must be
        // non-null.
        if (AppController.Instance.GetCurrentGameLevel().Scene.Name.Contains("ch_02_lvl"))
        {
            if (stepSoundsOutDoor != null) stepSoundsOutDoor.ActionLogic();

        }
        else
        {
            if (stepSoundsInDoor != null) stepSoundsInDoor.ActionLogic();
        }
	}

	public void ShowStepRightEffect()
	{
		stepRightEffect.Play ();
        if (AppController.Instance.GetCurrentGameLevel().Scene.Name.Contains("ch_02_lvl"))
        {
            if (stepSoundsOutDoor != null) stepSoundsOutDoor.ActionLogic();
        }
        else
        {
            if (stepSoundsInDoor != null) stepSoundsInDoor.ActionLogic();
        }
	}

    public void ShowSlipEffect()
    {
        slipEffect.gameObject.SetActive(true);
        // Passing true also plays child particle systems under slipEffect.
        slipEffect.Play(true);
        if (glideSounds != null) glideSounds.ActionLogic();
    }

    /// <summary>
    /// Stops the glide sound first, then deactivates the effect, clears remaining particles and
    /// stops it with children, so the next Show starts from an empty emitter.
    /// </summary>
    public void HideSlipEfefct()
    {
        if (glideSounds != null) glideSounds.StopPlay();
        slipEffect.gameObject.SetActive(false);
        slipEffect.Clear();
        slipEffect.Stop(true);
    }

    public void ShowFallEffect()
	{
		fallEffect.gameObject.SetActive (true);
		fallEffect.Play ();
        if (fallSounds != null) fallSounds.ActionLogic();
    }

    public void HideFallEffect()
    {
        fallEffect.gameObject.SetActive(false);
        fallEffect.Clear();
        fallEffect.Stop(true);
        if (fallSounds != null) fallSounds.StopPlay();
    }

    public void ShowJumpEndEffect()
    {
        jumpEndEffect.gameObject.SetActive(true);
        jumpEndEffect.Play();
    }

    public void HideJumpEndEfefct()
    {
        jumpEndEffect.gameObject.SetActive(false);
        jumpEndEffect.Clear();
        jumpEndEffect.Stop(true);
    }

    public void ShowCollideEffect()
    {
        collideEfect.gameObject.SetActive(true);
        collideEfect.Play();
        
    }

    public void HideCollideEffect()
    {
        collideEfect.gameObject.SetActive(false);
        collideEfect.Clear();
        collideEfect.Stop(true);
    }

    /// <summary>
    /// Resets slip, collide and fall together; the step, jump-end, shield and magnet effects are
    /// left as they are.
    /// </summary>
    public void HideAllEffects()
    {
        HideSlipEfefct();
        HideCollideEffect();
        HideFallEffect();
    }

    // Animation events
    public void ResetStatesToRun()
    {
    }

    public void EndCollideEvent()
    {
    }

    public void EndTransformEvent()
    {
    }
}
