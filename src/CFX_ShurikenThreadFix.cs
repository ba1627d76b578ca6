/*
 * In Awake, turns off emission on every child particle system. One frame later it turns emission
 * back on and restarts them all, children included.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {

    private ParticleSystem[] systems;

	void Awake () {

        systems = this.GetComponentsInChildren<ParticleSystem>();

        foreach(ParticleSystem ps in systems) {
            ps.enableEmission = false;
        }

        StartCoroutine("WaitFrame");
	}

    IEnumerator WaitFrame () {

        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}
