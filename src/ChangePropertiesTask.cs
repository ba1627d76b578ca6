/*
 * Serializable record pairing camera properties with a target value and time.
 */
using HutongGames.PlayMaker.MyActions;
using UnityEngine;

[System.Serializable]
public class ChangePropertiesTask
{
	public CameraProperties cameraProperties;
	public float targetValue;
	public float targetTime;
}
