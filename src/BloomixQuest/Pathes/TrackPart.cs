using System.Collections.Generic;
using UnityEngine;
using CytaVan;

namespace BloomixQuest.Pathes
{
	/// <summary>
	/// Parameter range on the merged spline, inclusive at both ends.
	/// </summary>
	[System.Serializable]
	public class TrackPartInfo
	{
		//Use it if track not radial!
		public float startPosition;
		public float endPosition;

		public bool InThisPosition(float value)
		{
			if (value >= startPosition && value <= endPosition)
				return true;
			return false;
		}
	}

	public class TrackPart : MonoBehaviour
	{
		public TrackPartType trackPartType = TrackPartType.Simple;

		//Only if we are using sectored spline
		public TrackPartInfo trackPartInfo;

		//indexes trackDescriptor uses in this element
		public int minTrackIndex;
		public int maxTrackIndex;

		//If we dont radially use tracks, we should compute in which element
		//player is, to know onto which track he may move.

		//All previous and next elements
		public List<TrackPart> prev = new List<TrackPart>();
		public List<TrackPart> next = new List<TrackPart>();

		[HideInInspector]
		public Spline[] splines;

		public bool IAmFirstElement;

		/// <summary>
		/// Not called by Unity under this name. It runs only through Initialize.
		/// </summary>
		void _Awake()
		{
			//Spline components (one per trackNumber)
			splines = GetComponentsInChildren<Spline>();

			//get prev
			PathConnection conn = GetComponentInChildren<PathConnection>();
			prev = conn.GetPrevNode();

			// Iterates backwards so RemoveAt keeps the remaining indexes valid. Only predecessors
			// under the same parent are kept and linked forward. SkipBefore parts keep all
			// predecessors without linking.
			for (int i = prev.Count - 1; i > -1; i--)
			{
				//Skip before element
				TrackPart trPart = prev[i];
				if (trackPartType == TrackPartType.SkipBefore)
				{
					continue;
				}
				//Add element to parent's next list
				if (trPart.transform.parent == transform.parent)
				{
					trPart.next.Add(this);
					continue;
				}
				prev.RemoveAt(i);
			}
		}

		public void Initialize()
		{
			_Awake();
		}

		public void ClearChildren()
		{
			List<GameObject> children = new List<GameObject>();
			// Children are collected first and destroyed afterwards, rather than while enumerating
			// the transform.
			foreach (Transform child in transform) 
			{
				children.Add(child.gameObject);
			}

			foreach (GameObject child in children) 
			{
				Destroy(child);
			}
		}
	}
}
