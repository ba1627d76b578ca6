/*
 * Wraps one particle system on a GameObject whose active state follows playback: playing activates
 * it, and stopping deactivates it either at once or after a delay. SetEffects loads a prefab from
 * Resources, instantiates it under this transform and leaves the object inactive until it is
 * played. OnPlay fires from both Play overloads, and OnStop fires from both Stop overloads.
 */
using CytaVan;
using System.Collections;
using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
    public event System.Action OnPlay;
    public event System.Action OnStop;

    [SerializeField] private ParticleSystem _effect;

    public void SetEffects(string folderPath, string effectName, Vector3 localPos = new Vector3(), Vector3 localRotation = new Vector3())
    {
        // folderPath and effectName are joined with no separator, so folderPath must already end
        // with one when it names a folder.
        var effect = Resources.Load<GameObject>(string.Format("{0}{1}", folderPath, effectName));
        _effect = GameObjectUtils.Instantiate(effect, transform, localPos, localRotation).GetComponent<ParticleSystem>();

        gameObject.SetActive(false);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void Play()
    {
        gameObject.SetActive(true);

        if (_effect != null)
        {
            _effect.Play();
        }

        if (OnPlay != null)
        {
            OnPlay();
        }
    }

    public void Play(float delay)
    {
        gameObject.SetActive(true);
        // The object is activated at once so the coroutine can start. The particles and OnPlay
        // follow after delay seconds.
        StartCoroutine(EPlayWithDelay(delay));
    }

    private IEnumerator EPlayWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Play();
    }

    public void PlayAtPosition(Vector3 newLocalPos)
    {
        _effect.transform.localPosition = newLocalPos;

        gameObject.SetActive(true);

        if (_effect != null)
        {
            _effect.Play();
        }

        // Once the particle system's duration has passed, the effect returns to its local origin.
        // This call does not raise OnPlay.
        StartCoroutine(GameUtils.Waiting(_effect.duration, () =>
        {
            _effect.transform.localPosition = Vector3.zero;
        }));
    }

    public void Stop()
    {
        gameObject.SetActive(false);

        if (_effect != null)
        {
            _effect.Stop();
        }

        if (OnStop != null)
        {
            OnStop();
        }
    }

    public void Stop(float delay)
    {
        // The particles stop and OnStop fires at once; only the deactivation waits. It is skipped
        // when the object is already inactive, because a coroutine cannot start on an inactive
        // object.
        if (_effect != null)
        {
            _effect.Stop();
        }

        if (OnStop != null)
        {
            OnStop();
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        StartCoroutine(GameUtils.Waiting(delay, () =>
        {
            gameObject.SetActive(false);
        }));
    }
}
