using CytaVan.Core;
using CytaVan.UI;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Draws a bonus bar by scaling a fill sprite from FillAmount on every frame. A timed bonus uses a
/// HOTween tween to run FillAmount from 1 down to 0. A shield bonus instead sets the fill directly,
/// and each DeductPart call removes one step of it.
/// </summary>
public class BonusTimerView : UIView
{
    
    [SerializeField]
    private tk2dSlicedSprite _sprtFill;
    
    [SerializeField]
    private tk2dSprite _bonusTypeSprt;
    
    [HideInInspector]
    public float FillAmount;
    
    /// <summary>
    /// This is the size of one shield step. It is set only by DoStartShield.
    /// </summary>
    private float _amountPart;

    public void DoStart(float sec, string spriteName = "")
    {
        // Any tween already running is killed first, so two tweens never drive FillAmount at the
        // same time.
        if(HOTween.IsTweening(this))
        {
            Stop();
        }

        if (!string.IsNullOrEmpty(spriteName))
        {
            _bonusTypeSprt.SetSprite(spriteName);
        }

        FillAmount = 1.0f;

        // The field is animated by its name, which is why FillAmount has to stay a public field.
        HOTween.To(this, sec, new TweenParms().Prop("FillAmount", 0f));

    }
    
    public void DoStartShield(int upLimit, int current, string spriteName = "")
    {
        if(HOTween.IsTweening(this))
        {
            Stop();
        }

        // This check only logs a warning and does not stop the method. The fill then goes above 1.
        if (current > upLimit)
        {
            Debug.LogWarning("current value can't be bigger than up limit");
        }

        if (!string.IsNullOrEmpty(spriteName))
        {
            _bonusTypeSprt.SetSprite(spriteName);
        }
        
        _amountPart = 1f / upLimit;
        // Worked example with upLimit 4 and current 3: one part is 0.25, and the fill is 1 − 0.25
        // × 1, which is 0.75.
        FillAmount = 1 - _amountPart*(upLimit - current);
    }

    public void Pause(bool isPause)
    {
        if (isPause)
        {
            HOTween.Pause(this);
        }
        else
        {
            HOTween.Play(this);
        }
    }

    public void DeductPart()
    {
        // No clamp is applied here, so repeated deductions can drive the fill below zero.
        FillAmount -= _amountPart;
    }

    private void Update()
    {
        _sprtFill.scale = new Vector3(FillAmount, 1, 1);
    }

    public void Stop()
    {
        HOTween.Kill(this);
    }
}
