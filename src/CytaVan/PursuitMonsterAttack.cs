/*
 * Restarts particle playback when the object is spawned and halts it when despawned. It can also
 * spawn a pooled effect, which is despawned five seconds later. On each event, a particle system
 * on this object is handled alone. Only when there is none does it handle every system found in
 * its children.
 */
using UnityEngine;

namespace CytaVan
{
  public class PursuitMonsterAttack : MonoBehaviour
  {
		public GameObject spawnEffectPrefab;
		public Transform spawnEffectTransform;

    void OnSpawned ()
    {
 
      // Simulate(0, true, true) rewinds to time zero with restart, so a reused object does not
      // resume mid-effect.
      if (this.GetComponent<ParticleSystem> () != null) {
        this.GetComponent<ParticleSystem>().Simulate(0, true, true);
        this.GetComponent<ParticleSystem>().Play(true); 
      } else {
          var ps = GetComponentsInChildren<ParticleSystem>();
          foreach (var item in ps) {
            item.Simulate(0, true, true);
            item.Play(true);
         }
      }

			if(spawnEffectPrefab!=null && spawnEffectTransform!=null) {
				// The pool item is looked up by the prefab's name under spawnEffectTransform, so
				// the name must match a pooled entry.
				Transform effect= GameUtils.SpawnItem (spawnEffectPrefab.name, "EffectsPool", Vector3.zero, Quaternion.identity, spawnEffectTransform);
				GameUtils.DeSpawnItem (spawnEffectPrefab.name, "EffectsPool", effect, 5f);
			}
    }

    void OnDespawned ()
    {
      // Rewinding before Stop clears live particles immediately rather than letting them fade out.
      if (this.GetComponent<ParticleSystem> () != null) {
        this.GetComponent<ParticleSystem>().Simulate(0, true, true);
        this.GetComponent<ParticleSystem>().Stop(); 
      } else {
        var ps = GetComponentsInChildren<ParticleSystem>();
        foreach (var item in ps) {
            item.Simulate(0, true, true);
            item.Stop();
        }
      }
      
            
    }
  }
}
