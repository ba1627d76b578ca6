using System.Collections.Generic;
using UnityEngine;

namespace CytaVan
{
    /// <summary>
    /// TrackManager is use for describing all possible segment in the game
    /// for now it is using TrackDescription to describe order of segments and local position
    /// </summary>
    public class TrackManager : MonoBehaviour
    {
        /// <summary>
        /// The first instance to wake wins; later TrackManagers never replace it.
        /// </summary>
        private static TrackManager instance;
        public List<TrackDescription> roadDescriptors;

        public static TrackManager Instance()
        {
            return instance;
        }

        void Awake()
        {
            if (instance == null)
                instance = this;
        }

        public void InitializeManager()
        {
            // Children are only gathered and initialized when the list is empty. Descriptors set
            // in the inspector are trusted to initialize themselves.
            if (roadDescriptors.Count == 0)
            {
                roadDescriptors.AddRange(GetComponentsInChildren<TrackDescription>());

                foreach (var road in roadDescriptors)
                {
                    road.Initialize();
                }
            }

            SortTracks();
        }

        /// <summary>
        /// Indexing by list position is only meaningful after SortTracks has ordered the list by
        /// order.
        /// </summary>
        public Spline GetSplineInTrack(int trackNumber)
        {
            return roadDescriptors[trackNumber].resultSpline;
        }

        /// <summary>
        /// sort tracks to relative order in test
        /// each track has content spline describing track segment 
        /// and order to define transition between segments
        /// also has description for local position define branch
        /// </summary>
        private void SortTracks()
        {
            // Subtracting orders is fine for small values but could overflow for extreme ints.
            roadDescriptors.Sort(delegate(TrackDescription x, TrackDescription y)
            {
                return (x.order - y.order);
            });
        }

        public TrackDescription GetTrackDescripton(int index)
        {
            return roadDescriptors[index];
        }

        public TrackDescription GetTrackDescripton(Spline splineInput)
        {
            for (int i = 0; i < roadDescriptors.Count; i++)
            {
                if (roadDescriptors[i].resultSpline == splineInput)
                {
                    return roadDescriptors[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Lane limits come from the first part of the current track only. Example: max 2, current
        /// 2 stays 2.
        /// </summary>
        public int GetRightSplineIndex(Spline spline, int currentTrack)
        {
            // Throws if the spline belongs to no registered description.
            TrackDescription curInfo = GetTrackDescripton(spline);
            var element = curInfo.elements[0];
            if (currentTrack + 1 > element.maxTrackIndex)
                return element.maxTrackIndex;
            return currentTrack + 1;
        }

        public int GetLeftSplineIndex(Spline spline, int currentTrack)
        {
            TrackDescription curInfo = GetTrackDescripton(spline);
            var element = curInfo.elements[0];


            if (currentTrack - 1 < element.minTrackIndex)
                return element.minTrackIndex;
            return currentTrack - 1;
        }

        public void AddNewTrackDescription(TrackDescription trackDescription)
        {
            if (trackDescription != null)
                roadDescriptors.Add(trackDescription);
        }
    }
}
