/*
 * Serializable prefab together with the position and rotation to spawn it at.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnObject
{
    public GameObject prefabObject;
    public Vector3 position = Vector3.zero;
    public Quaternion rotation = Quaternion.identity;
}
