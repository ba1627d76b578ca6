/*
 * Shared string settings: the tags used to find the player, pause controller and pursuit monster
 * objects, the statistics file name and the address queried for a country code.
 */
using UnityEngine;

namespace BloomixQuest.Constants
{
    public static class GameConstants
    {
        public static string playerTag = "Player";
        public static string pauseControllerTag = "PauseController";
        public static string statisticFileName = "playerStat.txt";
        public static string pursuitMonster = "PursuitMonster";
        public static string coutryCodeUrl = "http://appapi.studio.example/platform/helpers/ip.json";
    }
    
}
