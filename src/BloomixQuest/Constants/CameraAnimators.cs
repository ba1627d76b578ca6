/*
 * Collects the camera animation names as string constants, one per camera move: run, left and
 * right swipes, a slip with its three stage names, run fall, jump, end win and flight.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public class CameraAnimators
    {
        public const string run = "camera_run";
        public const string swipeLeft = "camera_swipe_l";
        public const string swipeRight = "camera_swipe_r";
        public const string slip = "camera_slip";
        public const string slipStart = "camera_slip1";
        public const string slipProcess = "camera_slip2";
        public const string slipEnd = "camera_slip3";
        public const string runFall = "camera_run_fall";
        public const string jump = "camera_jump";
        public const string endWin = "camera_end_win";
        public const string fly = "camera_flight";
    }
}
