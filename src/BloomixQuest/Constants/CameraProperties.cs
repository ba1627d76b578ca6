/*
 * Numeric camera settings: field-of-view values for run, pursuit and fly, with transition times
 * given only for run and fly.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public class CameraProperties
    {
        public const float runFieldOfView = 72f;
        public const float runTransitionTime = 0.4f;
        public const float pursuitFieldOfView = 80f;
        public const float flyFieldOfView = 90f;
        public const float flyTransitionTime = 0.6f;
    }
}
