/*
 * Every half second, checks whether the attached particle system, including its children, has
 * finished. Once it has, it either deactivates the object or destroys it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {

    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive () {

        while(true) {

            yield return new WaitForSeconds(0.5f);

            // Passing true to IsAlive also counts child particle systems, so nested effects keep
            // the object alive until they end.
            if(!GetComponent<ParticleSystem>().IsAlive(true)) {

                if(OnlyDeactivate) {

                    this.gameObject.SetActive(false);
                }
                else {

                    GameObject.Destroy(gameObject);
                }

                // Stops the coroutine after one deactivation. Enabling the object again runs
                // OnEnable, which starts a fresh check.
                break;
            }
        }
    }

}
