/*
 * Plain data pairing an integer track with an elapsed-time float.
 */
using UnityEngine;

public class TrainingSwipePursuitInfo
{
  public int   track;
  public float passedTime;
}
