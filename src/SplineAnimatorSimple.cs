using UnityEngine;
using CytaVan;

/// <summary>
/// Moves its object along a spline. passedTime is the normalized progress and grows by speed
/// each second; past the end the object stays at the spline's end unless wrapMode says otherwise.
/// </summary>
public class SplineAnimatorSimple : MonoBehaviour
{
	public Spline spline;
	public float speed;
	public float passedTime;
	public WrapMode wrapMode = WrapMode.Clamp;

	void Update()
	{
		if (spline == null)
			return;

		passedTime += Time.deltaTime * speed;
		float param = GameUtils.WrapValue(passedTime, 0.0f, 1.0f, wrapMode);

		transform.position = spline.GetPositionOnSpline(param);
		transform.rotation = spline.GetOrientationOnSpline(param);
	}
}
