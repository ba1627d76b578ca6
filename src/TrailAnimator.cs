/*
 * Moves a TrailRenderer object along a spline, offset by depth on z. In AUTO mode it loops on its
 * own at a speed in world units per second. In MANUAL mode it steps forward until passedTime
 * reaches targetPosition, which DraggingObject sets. ResetPosition stops it and puts it at the
 * spline start.
 */
using UnityEngine;
using CytaVan;

/// <summary>
/// Данный испльзуется для трейла в кувет с жидкостью
/// Не трогать
/// За использование времено этого скрипта на обыхных сплайнах вы будете убиты!!!
/// </summary>
[RequireComponent(typeof(TrailRenderer))]
public class TrailAnimator : MonoBehaviour
{
	#region Update

	[SerializeField] private TrailMode trailMode;
	[SerializeField] private Spline spline;
	[SerializeField] private WrapMode wrapMode = WrapMode.Once;

	public float speed = 1;
	public float targetPosition = 0f;
	[SerializeField] private float depth = 0;
	public float passedTime = 0f;
	private float positionOnSpline = 0f;
	[SerializeField] private bool isStartAnimator = false;

	private TrailRenderer trailRenderer;

	#endregion Update
	
	public WrapMode WrapMode { get { return wrapMode; } set {wrapMode = value;} }
	public bool StartAnimator {get{return isStartAnimator;} set{ isStartAnimator = value;} }

	void OnEnable()
	{
		trailRenderer = GetComponent<TrailRenderer>();
	}

	void Start()
	{
		ResetPosition();
	}

	void Update()
	{
		if (!isStartAnimator)
			return;

		if(spline == null)
		{
			MonoLog.LogError(MonoLog.Channel.Puzzle, "TrailAnimator::Update spline is NULL");
			return;
		}

		if (trailMode == TrailMode.AUTO)
			AutoMode();

		if (trailMode == TrailMode.MANUAL)
			ManualMode();
	}

	#region methods

	void AutoMode()
	{
		// Dividing by the spline length turns speed into world units per second: speed 1 on a
		// spline of length 10 adds 0.1 per second, so one pass takes 10 seconds.
		passedTime += Time.deltaTime * speed / spline.Length;
		positionOnSpline = GameUtils.WrapValue(passedTime, 0f, 1f, wrapMode);

		// At the end it stops, waits the trail's time, hides the renderer, jumps back to the start
		// with the depth offset and then restarts.
		if (positionOnSpline >= 1f) 
		{
			positionOnSpline = 0f;
			passedTime = 0;
			isStartAnimator = false;

			StartCoroutine(GameUtils.Waiting(trailRenderer.time, null, new GameUtils.SimpleCallBack(() => {
				trailRenderer.enabled = false;
				transform.position = spline.GetPositionOnSpline(0f); Vector3 newPosition1 = transform.position; newPosition1.z += depth; transform.position = newPosition1;
				isStartAnimator = true;
				if (trailRenderer != null)
					trailRenderer.enabled = true;
			})));
		}
		
		// Depth is removed before interpolation and added back after, so the smoothing works on
		// spline coordinates.
		Vector3 curPosition = transform.position; curPosition.z -= depth;
		// A factor of 10 times deltaTime makes the object follow the spline point gradually
		// instead of jumping to it.
		Vector3 newPosition = Vector3.Slerp(curPosition, spline.GetPositionOnSpline(positionOnSpline), 10 * Time.deltaTime); newPosition.z += depth;
		transform.position = newPosition;
		transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);
	}
	void ManualMode()
	{
		// Steps of 0.035 per frame run until the target is reached and may pass it: a target of
		// 0.1 from 0 goes 0.035, 0.07, 0.105, then stops.
		if (targetPosition - passedTime < 0.00001f)
			return;

		passedTime += 0.035f;
		positionOnSpline = GameUtils.WrapValue(passedTime, 0f, 1f, wrapMode);
		
		Vector3 curPosition = transform.position; curPosition.z -= depth;
		// With 1000 times deltaTime, the factor is clamped to 1 at usual frame rates, so the
		// object snaps to the point.
		Vector3 newPosition = Vector3.Slerp(curPosition, spline.GetPositionOnSpline(positionOnSpline), 1000 * Time.deltaTime); newPosition.z += depth;
		transform.position = newPosition;
		transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);
	}

	public void ResetPosition()
	{
		StartAnimator = false;
		// No depth offset is added here.
		if(spline != null)
			transform.position = spline.GetPositionOnSpline (0f);
	}
	
	#endregion methods
}
