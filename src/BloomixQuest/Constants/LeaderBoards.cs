/*
 * Holds the leaderboard identifier string as a compile-time constant.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
	public class Leaderboards
	{
        public const string kLeaderBoardEndless01                        = "LEADERBOARD_ID_PLACEHOLDER";
	}
}
