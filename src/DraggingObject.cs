/*
 * Lets a finger drag this object forward along a spline, from parameter 0 toward 1, and marks key
 * points along the way with effects. OnEnable projects each key point onto the spline, finds the
 * puzzle camera and spawns an initial effect on every point. OnDrag turns finger rays into spline
 * positions, feeds them to a TrailAnimator and swaps the effect on each point passed. Reset, which
 * also runs on disable, returns the object, the visits and the effects to the start.
 * CurrentPosition is the progress that a parent puzzle reads.
 */
using UnityEngine;

public class DraggingObject : MonoBehaviour {
	private Camera cameraMain;

	public Spline spline;

	private float oldPosOnSpline;

	/// <summary>
	/// Spline parameter reached so far; during a drag it only grows, and Reset sets it back to 0.
	/// </summary>
	public float CurrentPosition { get{return oldPosOnSpline;} }

	[SerializeField] private KeyPoint[] keyPoints;
	[SerializeField] private Transform initialEffectOnKeyNode;
	[SerializeField] private Transform hoverEffectOnKeyNode;
	[SerializeField] private TrailAnimator trailAnimator;
	private int dragFingerIndex = -1;
	
	void OnEnable()
	{
		// Подготавливаем начальные параметры Spline траектории
		oldPosOnSpline = 0f;
		for(int i = 0; i < keyPoints.Length; i++)
        {
			// Stores each key point as a spline parameter between 0 and 1 so OnDrag can compare it
			// directly with the drag progress.
			keyPoints[i].posOnSpline = spline.GetClosestPointParam(keyPoints[i].point.position, 3, 0f, 1f, 0.01f);
			keyPoints[i].isVisited = false;
		}

		GameObject cameraTMP = GameObject.FindGameObjectWithTag("PuzzleCamera");
        if (cameraTMP != null && cameraTMP.GetComponent<Camera>() != null)
        {
            cameraMain = cameraTMP.GetComponent<Camera>();
        }
        else
        {
            MonoLog.LogError(MonoLog.Channel.Puzzle, "DraggingObject::Start " + name + " ID: " + gameObject.GetInstanceID() + " puzzle Camera (or object with tag \"PuzzleCamera\") not found");
        }

		for(int i = 0; i < keyPoints.Length; i++)
        {
			if (initialEffectOnKeyNode != null)
			{
				GameObject currentEffect = Instantiate(initialEffectOnKeyNode.gameObject, keyPoints[i].point.position, keyPoints[i].point.rotation) as GameObject;
				currentEffect.transform.parent = keyPoints[i].point;

				keyPoints[i].currentEffect = currentEffect;
			}
			else
			{
				MonoLog.LogError(MonoLog.Channel.Puzzle, "DraggingObject::Start initialEffectOnKeyNode is NULL");
			}
        }
	}

	void OnDisable()
	{
		Reset();
	}

	void OnTap()
	{
		MonoLog.LogError(MonoLog.Channel.Core, "DraggingObject::OnTap receive message but it object not listen it");
	}

	//draging
	void OnDrag(DragGesture gesture)
	{
		float oldZ = transform.position.z;

		FingerGestures.Finger finger = gesture.Fingers[0];
		// Only a drag that starts on this object is tracked, and only the finger that started it
		// moves the object afterwards.
		if ( gesture.Phase == ContinuousGesturePhase.Started ) 
		{
			if (gesture.Selection != gameObject)
				return;

			dragFingerIndex = finger.Index;
		} 
		else
		{
			if (finger.Index == dragFingerIndex)
			{
				if ( gesture.Phase == ContinuousGesturePhase.Updated ) 
				{
					Ray ray = cameraMain.ScreenPointToRay(gesture.Position);
					// The search starts at the current parameter, so the result can't lie behind
					// the object.
					float newPosOnSpline = spline.GetClosestPointParamToRay(ray, 3, oldPosOnSpline, 1f, 0.01f);
					// Steps are accepted only between 0.001 and 0.21: from 0.30, a hit at 0.45
					// moves the object, while a hit at 0.60 is a jump of 0.30 and is ignored.
					if (newPosOnSpline - oldPosOnSpline > 0.001f && newPosOnSpline - oldPosOnSpline < 0.21f)
                    {
						Vector3 newPos = spline.GetPositionOnSpline(newPosOnSpline);
						// Keeps the original depth so only x and y follow the spline.
						newPos.z = oldZ;
						transform.position = newPos;
						oldPosOnSpline = newPosOnSpline;
						// Drives the TrailAnimator's manual mode, which advances its trail up to
						// this parameter.
						trailAnimator.targetPosition = oldPosOnSpline;
					}
				}
				else
				{
					// Any other phase, such as the drag ending, releases the finger.
					dragFingerIndex = -1;
				}
			}
		}

		foreach(KeyPoint keyPoint in keyPoints)
        {
			// isVisited makes each point swap its effect only once; the old effect is destroyed
			// 0.1 seconds later.
			if (keyPoint.posOnSpline <= oldPosOnSpline && !keyPoint.isVisited)
            {
				if (hoverEffectOnKeyNode != null)
				{
					keyPoint.isVisited = true;
					GameObject currentEffect = Instantiate(hoverEffectOnKeyNode.gameObject, keyPoint.point.position, keyPoint.point.rotation) as GameObject;
					currentEffect.transform.parent = keyPoint.point;
					if(keyPoint.currentEffect != null)
						Destroy(keyPoint.currentEffect, 0.1f);
					keyPoint.currentEffect = currentEffect;
				}
				else
				{
					MonoLog.LogError(MonoLog.Channel.Puzzle, "DraggingObject::OnDrag hoverEffectOnKeyNode is NULL");
				}
			}
        }
	}

	public void Reset()
    {
		oldPosOnSpline = 0f;
		float oldZ = transform.position.z;
		Vector3 newPos = spline.GetPositionOnSpline(0f); newPos.z = oldZ;
		transform.position = newPos;
		
		for(int i = 0; i < keyPoints.Length; i++)
        {
			keyPoints[i].isVisited = false;
			
			if(keyPoints[i].currentEffect != null)
				Destroy(keyPoints[i].currentEffect, 0.1f);
			keyPoints[i].currentEffect = null;
		}
	}
}
