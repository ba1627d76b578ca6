/*
 * On its first ActionLogic call, plays the spawn effect, then after appearingDelay shows the
 * rolling object and starts its movement. Disabling resets the mover, hides it and allows
 * triggering again.
 */
using System.Collections;
using UnityEngine;

public class RollingObjectController : MonoBehaviour, IAction
{
	[SerializeField]
	private ParticleSystem spawnEffect;

	[SerializeField]
	private hoMove rollingObject;

	private bool isTriggered;

	[SerializeField]
	private float appearingDelay = 0.3f;

	public void ActionLogic()
	{
		// Later calls are ignored until the next disable clears the flag.
		if (!isTriggered)
		{
			isTriggered = true;
			spawnEffect.Play();
			StartCoroutine(waitForEffectAndAppear());
		}
	}

	private IEnumerator waitForEffectAndAppear()
	{
		yield return new WaitForSeconds(appearingDelay);
		rollingObject.gameObject.SetActive(true);
		rollingObject.StartMove();
	}

	private void OnDisable()
	{
		rollingObject.Reset();
		rollingObject.gameObject.SetActive(false);
		isTriggered = false;
	}
}
