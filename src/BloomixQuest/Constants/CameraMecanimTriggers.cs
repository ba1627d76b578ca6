/*
 * Holds camera trigger names as string constants, with begin and end names for slip and jump
 * alongside idle, run, left, right, collide, finishWin and fly.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public class CameraMecanimTriggers
    {
        public const string idle = "idle";
        public const string run = "run";
        public const string left = "left";
        public const string right = "right";
        public const string slipBegin = "slipBegin";
        public const string slipEnd = "slipEnd";
        public const string jumpBegin = "jumpBegin";
        public const string jumpEnd = "jumpEnd";
        public const string collide = "collide";
        public const string finishWin = "finishWin";
        public const string fly = "fly";
    }
}
