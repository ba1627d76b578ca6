/*
 * Plain data holder that Unity serializes inline; posOnSpline and isVisited stay hidden from the
 * Inspector.
 */
using UnityEngine;

[System.Serializable]
public class KeyPoint{
	
	public Transform point;
	[HideInInspector]
	public float posOnSpline;
	[HideInInspector]
	public bool isVisited;
	public GameObject currentEffect;
}
