/*
 * Track shapes: Simple (0), Loop (1), and left or right side tracks.
 */
using BloomixQuest.Pathes;


namespace BloomixQuest.Pathes
{
    public enum TrackType
    {
        Simple,
        Loop,
        LeftSideTrack,
        RightSideTrack
    }
}
