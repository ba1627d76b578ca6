/*
 * Finds neighbouring track parts by overlapping a small sphere at this connector's position. Only
 * colliders with the requested dummy tag that share this connector's grandparent are kept.
 * Previous parts are found through "FrontDummy" colliders and next parts through "BackDummy"
 * colliders, and each match contributes the TrackPart on the dummy's parent.
 */
using System.Collections.Generic;
using UnityEngine;
using BloomixQuest.Pathes;

/// <summary>
/// This is standart connection segment with other . This script define how spline connected.
/// Uses overlap sphere with need tag
/// </summary>
namespace CytaVan
{
    public class PathConnection : MonoBehaviour
    {
        public List<TrackPart> GetPrevNode()
        {
            return GetNodesForColliderWithTag("FrontDummy");
        }

        public List<TrackPart> GetNextNode()
        {
            return GetNodesForColliderWithTag("BackDummy");
        }

        private List<TrackPart> GetNodesForColliderWithTag(string collideTag)
        {
            // Only colliders within 0.5 units of the connector are candidates.
            var chunks = Physics.OverlapSphere(transform.position, 0.5f);
            List<TrackPart> result = new List<TrackPart>();
            for (int i = 0; i < chunks.Length; i++)
            {
                // A hit counts only when it has the tag and its parent's parent is the same object
                // as this connector's parent's parent, which keeps matches inside one grouping.
                if (chunks[i].gameObject != null
                    && chunks[i].gameObject.tag.CompareTo(collideTag) == 0
                    && (transform.parent).transform.parent
                    == (chunks[i].gameObject.transform.parent).transform.parent)
                {
                    // The TrackPart is read from the dummy's parent; if that parent has none, null
                    // is added to the list.
                    var c = (chunks[i].gameObject.transform.parent)
                        .GetComponent<TrackPart>();
                    result.Add(c);
                }
            }

            return result;
        }
    }
}
