/*
 * Each FadeIn or FadeOut call builds a new full-screen sprite object and fades it between black
 * and clear over duration seconds, ramping the mixer's MusicVolume with it. Create stretches a
 * white sprite to the camera and loads the master mixer once into a shared static field. It also
 * sets music and sound volume to full before the coroutine starts. FadeAsync runs the loop, then
 * calls the callback and destroys the object if asked. By default a fade-in is destroyed
 * afterwards, while a fade-out leaves the black overlay in place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class SceneFader : MonoBehaviour
{
    private enum Method
    {
        In,
        Out
    }

    private float duration = 0.2f; //seconds
    private int sortingOrder = 1000;

    private bool destroyNeeded;
    private Fader.FaderCallbackFunc faderCallback;
    private SpriteRenderer rend;

    /// <summary>
    /// Shared by all faders: it is loaded from Resources on the first Create that finds it null,
    /// then kept.
    /// </summary>
    public static AudioMixer masterMixer = null;

    public static void FadeIn(Fader.FaderCallbackFunc callback = null, bool destroyAfter = true)
    {
        SceneFader.Create().Fade(Method.In, callback, destroyAfter);
    }

    public static void FadeOut(Fader.FaderCallbackFunc callback = null, bool destroyAfter = false)
    {
        SceneFader.Create().Fade(Method.Out, callback, destroyAfter);
    }

    private static SceneFader Create()
    {
        var instance = new GameObject
        {
            name = typeof(SceneFader).Name,
            layer = LayerMask.NameToLayer("UI")
        };

        var sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

        var renderer = instance.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        instance.AddComponent<Stretch>();

        if (masterMixer == null)
        {
            masterMixer = Resources.Load<AudioMixer>("Sounds/MasterMixer");
        }

        if (masterMixer != null)
        {
            // Lerp at t = 1 returns the upper bound, so both exposed parameters are set to 0 dB.
            masterMixer.SetFloat("MusicVolume", Mathf.Lerp(-80.0f, 0.0f, 1.0f));
            masterMixer.SetFloat("SoundVolume", Mathf.Lerp(-80.0f, 0.0f, 1.0f));
        }

        return instance.AddComponent<SceneFader>();
    }

    private void Fade(SceneFader.Method method, Fader.FaderCallbackFunc callback, bool destroyAfter)
    {
        destroyNeeded = destroyAfter;
        faderCallback = callback;
        StartCoroutine(FadeAsync(method));
    }

    void UpdateVolume(float t)
    {
        if (masterMixer != null)
        {
            masterMixer.SetFloat("MusicVolume", Mathf.Lerp(-80.0f, 0.0f, 1.0f * t));
        }
    }

    private IEnumerator FadeAsync(SceneFader.Method method)
    {
        rend = gameObject.GetComponent<SpriteRenderer>();
        rend.sortingOrder = sortingOrder;

        var inv_d = 1f / duration;
        var step = 0.01f;

        if (method == SceneFader.Method.In)
        {
            var t = 0.0f;
            while (t < duration)
            {
                // With a 0.2 s duration and 0.01 s steps, p runs 0, 0.05, ... up to about 0.95
                // over about 20 passes. The colour goes from black toward clear and MusicVolume
                // from -80 dB toward 0.
                var p = t * inv_d;
                rend.color = Color.Lerp(Color.black, Color.clear, p);
                UpdateVolume(p);
                yield return new  WaitForSeconds(step);

                t += step;
            }
            // The loop ends before p reaches 1, so full volume is set explicitly here.
            UpdateVolume(1.0f);
        }
        else if (method == SceneFader.Method.Out)
        {
            // Counts down from duration, so p falls from 1 to 0: the overlay goes from clear to
            // black and the music fades to -80 dB.
            var t = duration;
            while (t >= 0f)
            {
                var p = t * inv_d;
                rend.material.color = Color.Lerp(Color.black, Color.clear, p);
                UpdateVolume(p);
                yield return new WaitForSeconds(step);

                t -= step;
            }
            UpdateVolume(0.0f);
        }

        if (faderCallback != null)
        {
            faderCallback();
        }

        // Destruction is the last step, after the callback has run.
        if (destroyNeeded)
        {
            Destroy(gameObject);
        }
    }
}
