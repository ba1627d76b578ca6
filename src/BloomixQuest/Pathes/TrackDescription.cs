/*
 * Joins a track's child TrackPart pieces into one combined Spline, then records which span of that
 * spline each piece covers. Initialize links the parts, picks the starting part and calls
 * BuildSplines, which walks the chain through each part's next[0] and copies spline nodes.
 * FillStartEndData walks the same chain, stores start and end parameters on each part and clears
 * the part's children. GetTrackPart depends on those stored ranges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BloomixQuest.Pathes
{
	public class TrackDescription : MonoBehaviour
	{
		public int order;

		public TrackType trackType;
		public Vector3[] localPos;

		public TrackPart[] elements;
		public Spline resultSpline;

		public void Initialize()
		{
			// A built spline means Initialize has already run. Running it again would append each
			// part to its neighbours' next lists a second time and build a second Track object.
			if (resultSpline != null)
				return;
			
			int firstIndex = -1;
			elements = GetComponentsInChildren<TrackPart>();

			for (int i = 0; i < elements.Length; i++)
			{
				elements [i].Initialize();

				if (elements[i].IAmFirstElement)
					firstIndex = i;
			}
		
			List<TrackPart> firstElementsPart = null;

			// With no flagged part, the start is a part with an empty prev list. At least one such
			// part must exist, or indexing the empty list below throws.
			if (firstIndex == -1)
				firstElementsPart = FindElementsWithPrev (elements, null);
			else
			{
				firstElementsPart = new List<TrackPart> ();
				firstElementsPart.Add (elements [firstIndex]);
			}

			BuildSplines(firstElementsPart[0]);
		}

		public TrackPart GetTrackPart(float positionOnSpline)
		{
			for (int i = 0; i < elements.Length; i++)
			{
				// Ranges include both ends, so a position on a shared boundary returns whichever
				// part comes first in elements.
				if (elements [i].trackPartInfo.InThisPosition (positionOnSpline))
					return elements [i];
			}
			return null;
		}

		public GameObject BuildSplines(TrackPart firstElement)
		{
			GameObject resultSplineObj = new GameObject ("Track");
			resultSplineObj.transform.parent = transform;
			resultSplineObj.transform.localPosition = Vector3.zero;

			resultSpline = resultSplineObj.AddComponent <Spline> ();

			int nodeIndex = 0;

			TrackPart tmpObject = firstElement;

			while (tmpObject.next != null)
			{
				for (int j = 0; j < tmpObject.splines.Length; j++)
				{
					// These settings are overwritten for every source spline, so the last one
					// copied wins, except autoClose, which is then forced from trackType.
					resultSpline.autoClose = tmpObject.splines [j].autoClose;
					resultSpline.interpolationMode = tmpObject.splines [j].interpolationMode;
					resultSpline.rotationMode = tmpObject.splines [j].rotationMode;
					resultSpline.updateMode = tmpObject.splines [j].updateMode;
					resultSpline.tangentMode = tmpObject.splines [j].tangentMode;
					resultSpline.normalMode = tmpObject.splines [j].normalMode;

					resultSpline.autoClose = trackType == TrackType.Loop ? true : false;

					// Each spline's last node is skipped unless the part has no next part. For
					// example, 4-node splines give 3 nodes for every part except the final one,
					// which gives 4. On a Loop the last part also drops its end node, and
					// autoClose joins back to the start.
					int nodesCount = tmpObject.splines [j].SplineNodes.Length - 1;

					if (tmpObject.next.Count < 1)
					{
						nodesCount++;
					}

					for (int k = 0; k < nodesCount; k++)
					{
						// Incremented before naming, so node names start at pathNode_1.
						nodeIndex++;
						
						GameObject node = resultSpline.AddSplineNode();
						node.transform.parent = resultSplineObj.transform;
						node.transform.position = tmpObject.splines[j].SplineNodes[k].Position;
						node.transform.rotation = tmpObject.splines[j].SplineNodes[k].Rotation;
						node.name = "pathNode_" + nodeIndex;
					}
				}

				// Only next[0] is followed. The walk stops at a dead end or when the chain returns
				// to the first part.
				if (tmpObject.next.Count < 1 || tmpObject.next[0] == firstElement)
					break;

				tmpObject = tmpObject.next [0];
			}

			FillStartEndData(firstElement, resultSpline);

			return resultSplineObj;
		}

		List<TrackPart> FindElementsWithPrev(TrackPart[] elements, TrackPart prev)
		{
			List<TrackPart> result = new List<TrackPart>();
			
			foreach(TrackPart element in elements)
			{
				if (prev == null && element.prev.Count == 0)
					result.Add(element);
				
				if(element.prev.Contains(prev))
					result.Add(element);
			}
			
			return result;
		}

		public void FillStartEndData(TrackPart firstElement, Spline originalSpline)
		{
			TrackPart element = firstElement;

			while (element.next != null)
			{
				Spline elementSpline = element.splines [0];

				var closestPoint = originalSpline.GetClosestPointParam (elementSpline.SplineNodes [0].Position, 5, 0, 1, 0.01f);

				element.trackPartInfo.startPosition = closestPoint;
				
				closestPoint = originalSpline.GetClosestPointParam (elementSpline.SplineNodes [elementSpline.SplineNodes.Length - 1].Position, 5, 0, 1, 0.01f);

				element.trackPartInfo.endPosition = closestPoint;
				
				// Children are cleared only after this part's start and end have been measured
				// above.
				element.ClearChildren ();
				if (element.next.Count < 1 || element.next[0] == firstElement)
					break;

				element = element.next [0];
			}
		}
	}
}
