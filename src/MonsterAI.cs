/*
 * Shows the monster through a spawn portal effect, playing its appearing animation followed by a
 * queued sting attack; HidePortal stops and hides the portal.
 */
using UnityEngine;

public class MonsterAI : MonoBehaviour {

	[SerializeField] ParticleSystem spawnPortal;

	public void HidePortal()
	{
		spawnPortal.Stop(true);
		spawnPortal.gameObject.SetActive(false);
	}

	public void ShowMonster()
	{
		spawnPortal.gameObject.SetActive(true);
		spawnPortal.Play(true);
		GetComponent<Animation>().Play("appearing");
		GetComponent<Animation>().PlayQueued("attack_sting");
	}
}
