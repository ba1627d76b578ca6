/*
 * Tracks a value between 0 and 100 that starts full in Awake. Add, Remove and SetCurrentValue each
 * cancel any running fill, clamp the value and notify observers. Fill animates toward the maximum
 * over a time that scales with the remaining gap. UpdateTimeToFill also cancels a running fill, so
 * the new duration applies only from the next Fill call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Meter : MonoBehaviour
{
  public delegate void OnMeterChanged(float percent);
  /// <summary>
  /// Receives the current value rather than a fraction, which matches a percentage only while the
  /// maximum stays 100.
  /// </summary>
  public OnMeterChanged onMeterChanged;

  private float _currentValue = 0;
  private float _maximumValue = 100;

  public float timeToFill = 5f;

  public float CurrentValue { get { return _currentValue; } }
  public float MaximumValue { get { return _maximumValue; } }

  void Awake()
  {
    _currentValue = _maximumValue;
  }


  public void Add(float percent)
  {
    _currentValue += percent;
    UpdateCurrentValue();
  }

  public void Remove(float percent)
  {
    _currentValue -= percent;
    UpdateCurrentValue();
  }

  public void SetCurrentValue(float percent)
  {
    _currentValue = percent;
    UpdateCurrentValue();
  }


  public void Fill()
  {
    StartCoroutine(FillMeter(_maximumValue, timeToFill));
  }


  public void UpdateTimeToFill(float time)
  {
    StopAllCoroutines();
    this.timeToFill = time;
  }

  public void Stop()
  {
    StopAllCoroutines();
  }



  private void UpdateCurrentValue()
  {
    // Stopping first ensures a fill in progress cannot overwrite the value set directly.
    StopAllCoroutines();

    ClampValue();
    UpdateObservers();
  }

  private void ClampValue()
  {
    _currentValue = Mathf.Clamp(_currentValue, 0, _maximumValue);
  }

  private void UpdateObservers()
  {
    if (onMeterChanged != null)
      onMeterChanged(_currentValue);
  }

  private IEnumerator FillMeter(float to, float fullInterval)
  {
    // Partial gaps take proportional time. From 40 with timeToFill 5, the wait is 0.6 × 5 = 3
    // seconds. When the meter is already full, the wait is zero and the loop is skipped.
    float timeNeed = (Mathf.Abs(to - _currentValue) / _maximumValue) * fullInterval;

    float expired = 0;
    float initial = _currentValue;

    while (expired < timeNeed)
    {
      expired += Time.deltaTime;
      // Lerp clamps its fraction at 1, so the final frame lands exactly on the target.
      _currentValue = Mathf.Lerp(initial, to, expired / timeNeed);
      UpdateObservers();
      yield return null;
    }

    ClampValue();
  }

}
