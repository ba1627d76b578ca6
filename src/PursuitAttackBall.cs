/*
 * Oscillates an energy value between 0 and 100 each frame. Both particle sizes scale with it, and
 * CheckDamage maps the energy at call time onto four damage tiers. Enabling the object restarts
 * the cycle from zero, rising.
 */
using UnityEngine;
using BloomixQuest.Configuration;
using CytaVan.Core;

public class PursuitAttackBall : MonoBehaviour
{
  public ParticleSystem paticle1;
  public ParticleSystem paticle2;

  float energyCurrent;
  /// <summary>
  /// energyMin keeps the float default of 0; only energyMax is set to 100.
  /// </summary>
  float energyMin, energyMax = 100;
  float energyRateDirection = 1;
  [SerializeField] float energySpeedRate = 100;

  public float[] borders = new float[3] { 10f, 30f, 70f };
  public float[] damage = new float[4] { 3f, 8f, 12f, 15f };


  void OnEnable ()
  {   

    ResetEnergy();
  }
	
	// Update is called once per frame
	void Update ()
  {
    // Reversal is tested before stepping, so energy can overshoot a bound by one frame's step
    // before it turns back.
    if ((energyRateDirection > 0 && energyCurrent >= energyMax) || (energyRateDirection < 0 && energyCurrent <= energyMin))
    {
      energyRateDirection = -energyRateDirection;
    }

    energyCurrent += energyRateDirection * energySpeedRate * Time.deltaTime;

    // At full energy the sizes are 0.2 and 2.
    paticle1.startSize = energyCurrent * 0.002f;
    paticle2.startSize = energyCurrent * 0.02f;

  }

  public float CheckDamage()
  {
    float damageToDeal = 0;

    // borders must hold three ascending values and damage four. Energy 25 fails the first test
    // (under 10) but is under 30, giving damage[1], which is 8 by default.
    if (energyCurrent < borders[0])
      damageToDeal = damage[0];
    else if (energyCurrent < borders[1])
      damageToDeal = damage[1];
    else if (energyCurrent < borders[2])
      damageToDeal = damage[2];
    else
      damageToDeal = damage[3];

    return damageToDeal;
  }

  public void ResetEnergy ()
  {
    energyCurrent = 0;
    energyRateDirection = 1f;

  }

}
