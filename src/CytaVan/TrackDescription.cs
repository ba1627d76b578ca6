/*
 * Merges the child TrackPart objects into one continuous spline for a track segment. Initialize
 * runs once and is skipped when resultSpline is already set. It initializes every part so that
 * prev/next links exist, then picks a start part: the one flagged IAmFirstElement, otherwise the
 * first part with no predecessors. BuildSplines follows next[0] links from that part, copying
 * spline nodes into a new "Track" child. FillStartEndData then walks the same chain, records each
 * part's parameter range on the merged spline and destroys the part's children. GetTrackPart later
 * maps a spline parameter back to its part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan
{
    /// <summary>
    /// this script is used for define order of spline in TrackManager
    /// this script need to describe path segment
    /// Auto find TrackPart in Children
    /// Building Hard independent spline from TrackPart relative
    /// also describe start and end spline segment
    /// </summary>
    public class TrackDescription : MonoBehaviour
    {
        /// <summary>
        /// Sort key in TrackManager; the connection trigger also copies it to the animator as the
        /// next track number.
        /// </summary>
        public int order;
        public TrackType trackType;
        /// <summary>
        /// Horizontal lane positions indexed by lane number; TriggerRoadRestriction moves the
        /// player to these.
        /// </summary>
        public Vector3[] localPos;
        public TrackPart[] elements;
        public Spline resultSpline;

        public void Initialize()
        {
            // Already built, so repeated calls do nothing.
            if (resultSpline != null)
                return;
            var firstElementId = -1;
            elements = GetComponentsInChildren<TrackPart>();

            for (var i = 0; i < elements.Length; i++)
            {
                elements[i].Initialize();
                // When several parts are flagged, the last one in child order wins.
                if (elements[i].IAmFirstElement)
                    firstElementId = i;
            }

            List<TrackPart> first = null;
            if (firstElementId == -1)
            {
                // Parts with an empty prev list are the candidates; only the first is used, and an
                // empty result makes first[0] below throw.
                first = FindElementsWithPrev(elements, null);
            }
            else
            {
                first = new List<TrackPart>();
                first.Add(elements[firstElementId]);
            }

            BuildSplines(first[0]);
        }

        public TrackPart GetTrackPart(float positionOnSpline)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i].trackPartInfo.InThisPosition(positionOnSpline))
                    return elements[i];
            }

            return null;
        }

        public GameObject BuildSplines(TrackPart firstElement)
        {
            var trackContainer = new GameObject("Track");
            trackContainer.transform.parent = transform;
            trackContainer.transform.localPosition = Vector3.zero;
            resultSpline = trackContainer.AddComponent<Spline>();
            var nodeIndex = 0;
            var firstNode = firstElement;
            // The walk stops when next is null, when next is empty, or when next[0] leads back to
            // the start part (a closed loop).
            while (firstNode.next != null)
            {
                for (var i = 0; i < firstNode.splines.Length; i++)
                {
                    // These settings are copied from each source spline in turn, so the last
                    // spline copied decides them.
                    resultSpline.autoClose = firstNode.splines[i].autoClose;
                    resultSpline.interpolationMode = firstNode.splines[i].interpolationMode;
                    resultSpline.rotationMode = firstNode.splines[i].rotationMode;
                    resultSpline.updateMode = firstNode.splines[i].updateMode;
                    resultSpline.tangentMode = firstNode.splines[i].tangentMode;
                    resultSpline.normalMode = firstNode.splines[i].normalMode;
                    // Replaces the copied autoClose: Loop tracks close the spline and every other
                    // type stays open.
                    resultSpline.autoClose =
                            trackType == TrackType.Loop ? true : false;
                    // Drops the last node of each source spline unless the part has no successors;
                    // two chained 4-node parts give 3 + 4 = 7 merged nodes.
                    var size = firstNode.splines[i].SplineNodes.Length - 1;
                    if (firstNode.next.Count < 1)
                        size = size + 1;

                    for (var j = 0; j < size; j++)
                    {
                        nodeIndex++;
                        var node = resultSpline.AddSplineNode();
                        node.transform.parent = trackContainer.transform;
                        node.transform.position = firstNode.splines[i].SplineNodes[j].Position;
                        node.transform.rotation = firstNode.splines[i].SplineNodes[j].Rotation;
                        // Nodes are named pathNode_1, pathNode_2 and so on in build order, across
                        // all parts.
                        node.name = "pathNode_" + nodeIndex;
                    }
                }

                // Only the first successor is followed, so other branches are not merged into this
                // spline.
                if (firstNode.next.Count >= 1 && firstNode.next[0] != firstElement)
                    firstNode = firstNode.next[0];
                else
                    break;
            }

            // Runs after every node exists, so the recorded parameters refer to the finished
            // spline.
            FillStartEndData(firstElement, resultSpline);
            return trackContainer;
        }

        private List<TrackPart> FindElementsWithPrev(TrackPart[] elements, TrackPart prev)
        {
            List<TrackPart> result = new List<TrackPart>();
            foreach (var trackPart in elements)
            {
                if (prev == null && trackPart.prev.Count == 0)
                {
                    result.Add(trackPart);
                    continue;
                }

                if (trackPart.prev.Contains(prev))
                {
                    result.Add(trackPart);
                }
            }

            return result;
        }

        public void FillStartEndData(TrackPart firstElement, Spline originalSpline)
        {
            var firstNode = firstElement;
            while (firstNode.next != null)
            {
                // Only the part's first spline sets its range.
                var curSpline = firstNode.splines[0];
                // Start and end become the merged spline's closest parameters to the first and
                // last nodes of the part's spline.
                firstNode.trackPartInfo.startPosition
                        = originalSpline.GetClosestPointParam(curSpline.SplineNodes[0].Position,
                                5, 0, 1, 0.01f);
                firstNode.trackPartInfo.endPosition
                        =
                                originalSpline.GetClosestPointParam(
                                        curSpline.SplineNodes[curSpline.SplineNodes.Length - 1].Position, 5, 0, 1, 0.01f);
                // The children are destroyed only after their node positions have been read;
                // Unity's Destroy takes effect later in the frame.
                firstNode.ClearChildren();
                if (firstNode.next.Count >= 1 && firstNode.next[0] != firstElement)
                    firstNode = firstNode.next[0];
                else
                    break;
            }
        }
    }
}
