/*
 * Holds an inspector-editable array of eighteen flags, all false initially.
 */
using UnityEngine;

public class AttackHeavyTemplate : MonoBehaviour {

  public bool[] template = new bool[18] ;



}
