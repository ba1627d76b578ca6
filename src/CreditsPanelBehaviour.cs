/*
 * Credits popup that moves an object's vertical position from a minimum to a maximum height over a
 * set time, then jumps back and starts again, looping while enabled. Closing raises OnCloseEvent
 * instead of hiding the panel itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.UI;
using BloomixQuest.InAppPurchases;
using UnityEngine;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.Shops;

public class CreditsPanelBehaviour : PopupView
{
    [SerializeField]
    private float _minHeight = -7.5f;

    [SerializeField]
    private float _maxHeight;

    [SerializeField]
    private float _timeScrolling = 1.0f;

    [SerializeField]
    private GameObject _scrollObject;
    
    public Action OnCloseEvent;

    private float currentHeight;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Each enable restarts from the bottom height; Unity stops running coroutines when the
        // object is deactivated.
        currentHeight = _minHeight;
        StartCoroutine(Scroll());
    }

    IEnumerator Scroll()
    {

        var currentTime = 0.0f;
        while (currentTime < _timeScrolling)
        {
            currentTime += Time.deltaTime;
            // Lerp clamps the fraction at 1, so the last step lands on _maxHeight; with a time of
            // 1 and frames of 0.4 s, y goes 40%, 80%, then 100% of the way.
            currentHeight = Mathf.Lerp(_minHeight, _maxHeight, currentTime/_timeScrolling);
            var pos = _scrollObject.transform.position;
            pos.y = currentHeight;
            // Only y changes; x and z keep the object's current world position.
            _scrollObject.transform.position = pos;
            yield return null;
        }

        // ScrollEnd resets the height and starts a fresh coroutine, so the scroll repeats.
        ScrollEnd();
    }

    public void TweenAlpha(tk2dSprite target, float time, Color to)
    {
        // HOTween animates the sprite's color property to the target over the given time.
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop("color", to);
        Holoville.HOTween.HOTween.To(target, time, parms);
    }

    private void ScrollEnd()
    {
        currentHeight = _minHeight;
        StartCoroutine(Scroll());
    }

    public override void Close()
    {
        // The subscriber has to hide the panel, since Close does not deactivate it.
        if (OnCloseEvent != null)
        {
            OnCloseEvent();
        }
    }
}
