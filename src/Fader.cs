/*
 * Plays a black fade overlay through an Animator. Create must run first: it caches the Animator
 * and gives the sprite a 1x1 black texture. FadeIn activates the object and fires the "FadeIn"
 * trigger, and FadeOut fires "FadeOut". The private completion methods under animation handling
 * run the stored callback, and finishing a fade-out also deactivates the object.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Animator))]
public class Fader : MonoBehaviour
{
    private Animator animator;
    private FaderCallbackFunc fadeInCallback;
    private FaderCallbackFunc fadeOutCallback;

    public delegate void FaderCallbackFunc();

    public void Create()
    {
        animator = GetComponent<Animator>();
        var sprite = gameObject.GetComponent<SpriteRenderer>();

        var tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, Color.black);
        tex.Apply();

        sprite.sprite = Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }

    public void FadeIn(FaderCallbackFunc callback = null)
    {
        gameObject.SetActive(true);
        animator.SetTrigger("FadeIn");
        // A second FadeIn before the first completes replaces the stored callback, so only the
        // latest one runs.
        fadeInCallback = callback;
    }

    public void FadeOut(FaderCallbackFunc callback = null)
    {
        animator.SetTrigger("FadeOut");
        fadeOutCallback = callback;
    }

    // Animation handling..
    private void FadeOutCompleted()
    {
        gameObject.SetActive(false);
        if (fadeOutCallback != null)
        {
            fadeOutCallback();
        }
    }

    private void FadeInCompleted()
    {
        if (fadeInCallback != null)
        {
            fadeInCallback();
        }
    }
}
