/*
 * Keeps a level's lane layouts as lists of TrackDescription objects, one list per road, with the
 * current road chosen by index. On Awake it fills road 0 from its own children. Lookups by number
 * or by spline read the current road's list, which is kept sorted by order. The left and right
 * helpers clamp lane changes to the limits of a track's first part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BloomixQuest.Pathes
{
	public class TrackManager : MonoBehaviour
	{
		private static TrackManager instance;

		//Store description of all tracks in this level
		public List<List<TrackDescription>> roadDescriptors;

		//Which track we want to use
		public int currentRoadIndex;

		public static TrackManager Instance()
		{
			return instance;
		}

		void Awake()
		{
			// Only the first manager becomes the shared instance, but every manager still
			// initializes its own roads.
			if (instance == null)
			{
				instance = this;
			}
			InitializeManager();
		}

		//Fill & sort tracksDescription list
		public void InitializeManager()
		{
			if (roadDescriptors == null)
				roadDescriptors = new List<List<TrackDescription>>();

			FillRoadDescriptions(transform);
		}

		public int FillRoadDescriptions(Transform trackParent, bool isNew = false)
		{
			if (isNew || roadDescriptors.Count == 0)
				roadDescriptors.Add(new List<TrackDescription>());

			// Without isNew this always works on road 0.
			var index = isNew ? roadDescriptors.Count - 1 : 0;
			
			// A road that already has descriptions is only re-sorted, not rescanned, so repeated
			// calls add no duplicates.
			if (roadDescriptors[index].Count == 0)
			{
				roadDescriptors[index].AddRange (trackParent.GetComponentsInChildren<TrackDescription> ());

				foreach (var descriptor in roadDescriptors[index])
				{
					descriptor.Initialize();
				}
			}
			
			SortTracks(index);
			return index;
		}

		public Spline GetSplineInTrack(int trackNumber)
		{
			return roadDescriptors [currentRoadIndex][trackNumber].resultSpline;
		}

		void SortTracks(int index)
		{
			// Sorted ascending by order, so orders 2, 0, 1 become 0, 1, 2, and track numbers index
			// that sorted order.
			roadDescriptors[index].Sort((x, y) => x.order - y.order);
		}

		public TrackDescription GetTrackDescripton(int index)
		{
			return roadDescriptors[currentRoadIndex][index];
		}

		public TrackDescription GetTrackDescripton(Spline splineInput)
		{
			for (int i = 0; i < roadDescriptors[currentRoadIndex].Count; i++)
			{
				if (roadDescriptors[currentRoadIndex][i].resultSpline == splineInput)
				{
					return roadDescriptors[currentRoadIndex][i];
				}
			}
			return null;
		}

		public int GetRightSplineIndex(Spline spline,  int currentTrack)
		{
			var description = GetTrackDescripton(spline);
			var firstElement = description.elements[0];

			// Limits come from the first part only. With maxTrackIndex 2, lane 1 gives 2 and lane
			// 2 stays 2. The spline must belong to the current road, because the lookup returns
			// null otherwise.
			if (currentTrack + 1 > firstElement.maxTrackIndex)
			{
				return firstElement.maxTrackIndex;
			}
			return currentTrack + 1;

		}

		/// <summary>
		/// Get the index of the track we should move to when we switch tracks to the left
		/// </summary>
		/// <returns>The index of the next track</returns>
		public int GetLeftSplineIndex(Spline spline,  int currentTrack)
		{
			var description = GetTrackDescripton(spline);
			var firstElement = description.elements[0];

			if (currentTrack - 1 < firstElement.minTrackIndex)
			{
				return firstElement.minTrackIndex;
			}
			return currentTrack - 1;
			
		}
		public void AddNewTrackDescription(TrackDescription trackDescription)
		{
			AddNewTrackDescription(currentRoadIndex, trackDescription);
		}

		public void AddNewTrackDescription(int roadIndex, TrackDescription trackDescription)
		{
			if (trackDescription != null)
			{
				// Appended without Initialize or re-sorting, so it sits at the end whatever its
				// order.
				roadDescriptors[roadIndex].Add(trackDescription);
			}
		}

		public void SetCurrentRoadIndex(int index)
		{
			// Indexes at or past the road count are ignored, and the current road stays.
			if (roadDescriptors.Count > index)
				currentRoadIndex = index;
		}
	}
}
