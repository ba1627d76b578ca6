/*
 * Describes one link of a track segment. TrackPartInfo holds the part's parameter range on the
 * merged spline, and TrackPart holds its splines and its prev/next links. Initialize gathers the
 * child splines and asks the child PathConnection for previous parts. For parts that are not
 * Simple, predecessors under the same parent gain this part as a next link, and other predecessors
 * are dropped.
 */
using System.Collections.Generic;
using CytaVan;
using UnityEngine;

/// <summary>
/// track part split track segment on chain
/// </summary>


namespace CytaVan
{
    [System.Serializable]
    public class TrackPartInfo
    {
        public float startPosition;
        public float endPosition;

        /// <summary>
        /// Both bounds are inclusive, so a value exactly at a shared boundary matches both
        /// neighbouring parts.
        /// </summary>
        public bool InThisPosition(float value)
        {
            if ((value >= startPosition) && (value <= endPosition))
                return true;
            return false;
        }
    }

    public class TrackPart : MonoBehaviour
    {
        public TrackPartType trackPartType = TrackPartType.Simple;
        public TrackPartInfo trackPartInfo;
        /// <summary>
        /// Lane bounds; TrackManager reads them from a description's first element to clamp left
        /// and right moves.
        /// </summary>
        public int minTrackIndex;
        public int maxTrackIndex;
        [HideInInspector] public Spline[] splines;
        public List<TrackPart> prev = new List<TrackPart>();
        public List<TrackPart> next = new List<TrackPart>();
        public bool IAmFirstElement;

        /// <summary>
        /// Runs only through Initialize; Unity does not call it, because the name is not Awake.
        /// </summary>
        void _Awake()
        {
            splines = GetComponentsInChildren<Spline>();

            // Requires a PathConnection among the children, otherwise connection is null on the
            // next line.
            var connection = GetComponentInChildren<PathConnection>();
            prev = connection.GetPrevNode();
            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (var i = prev.Count - 1; i > -1; i--)
            {
                var p = prev[i];
                // Simple parts keep every predecessor that was found and add no next links.
                if (trackPartType != TrackPartType.Simple)
                {
                    if (p.transform.parent == transform.parent)
                        p.next.Add(this);

                    else
                        prev.RemoveAt(i);
                }
            }
        }

        public void Initialize()
        {
            _Awake();
        }

        public void ClearChildren()
        {
            // Children are collected first so the transform hierarchy is not changed while it is
            // being enumerated.
            List<GameObject> gList = new List<GameObject>();
            foreach (Transform t in transform)
            {
                gList.Add(t.gameObject);
            }

            foreach (GameObject g in gList)
            {
                UnityEngine.GameObject.Destroy(g);
            }
        }
    }
}
