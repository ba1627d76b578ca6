using CytaVan.UI;
using UnityEngine;

/// <summary>
/// Forwards bonus timer commands to its view and tracks whether a timer is running. Either start
/// method sets IsActive to true.
/// </summary>
public class BonusTimerController : UIController<BonusTimerView>
{
    /// <summary>
    /// Only Stop sets this back to false. Pausing leaves it unchanged.
    /// </summary>
    public bool IsActive;

    public void DoStart(float sec, string spriteName = "")
    {
        IsActive = true;
        View.DoStart(sec, spriteName);
    }

    public void DoStartShield(int upLimit, int current, string spriteName = "")
    {
        IsActive = true;
        View.DoStartShield(upLimit, current, spriteName);
    }

    public void Pause(bool isPause)
    {
        View.Pause(isPause);
    }

    public void DeductPart()
    {
        View.DeductPart();
    }

    public void Stop()
    {
        View.Stop();
        IsActive = false;
    }
}
