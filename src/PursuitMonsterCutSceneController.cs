/*
 * Spawns two copies of the prepare-attack effect, one on each bone. Each copy is placed at its
 * bone's origin, started, and destroyed after ten seconds. Nothing happens unless the prefab and
 * both bones are set.
 */
using UnityEngine;

public class PursuitMonsterCutSceneController : MonoBehaviour {
  public GameObject effectPrepareAttackPrf;
  public Transform bone1;
  public Transform bone2;

    void PrepareEffectEventAnimation () {
      if (effectPrepareAttackPrf != null && bone1 != null && bone2 != null)
      {
        GameObject g1 = Instantiate(effectPrepareAttackPrf) as GameObject;
        GameObject g2 = Instantiate(effectPrepareAttackPrf) as GameObject;

        // Setting parent keeps the world position, so local position is reset afterwards to snap
        // onto the bone.
        g1.transform.parent = bone1.transform;
        g2.transform.parent = bone2.transform;

        g1.transform.localPosition = Vector3.zero;
        g2.transform.localPosition = Vector3.zero;

        // The prefab needs a ParticleSystem on its root.
        g1.GetComponent<ParticleSystem>().Play();
        g2.GetComponent<ParticleSystem>().Play();

        Destroy(g1, 10);
        Destroy(g2, 10);
      }
    }
	
}
