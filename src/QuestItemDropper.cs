/*
 * Serializable data: destroy settings, quest item objects, damage borders and follow flags.
 */
using UnityEngine;

[System.Serializable]
public class QuestItemDropper
{
  public bool   isDestroy;
  public float  timeBeforeDestroy; 
  public GameObject[] questItems;
  public float[] damageBorders;
  public bool[] isFollow;
}
