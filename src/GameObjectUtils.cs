using UnityEngine;

/// <summary>
/// Instantiation helpers.
/// </summary>
public static class GameObjectUtils
{
	/// <summary>
	/// Instantiates the prefab under parent with the given local position and local Euler
	/// angles; the local scale stays the prefab's.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, Transform parent, Vector3 localPosition = default(Vector3), Vector3 localEulerAngles = default(Vector3))
	{
		GameObject instance = Object.Instantiate(prefab, parent, false);
		instance.transform.localPosition = localPosition;
		instance.transform.localEulerAngles = localEulerAngles;
		return instance;
	}
}
