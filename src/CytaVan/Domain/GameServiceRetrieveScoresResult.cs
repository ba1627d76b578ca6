/*
 * Pairs a list of scores with the leaderboard category they belong to.
 */
using System.Collections.Generic;

namespace CytaVan.Domain {
    public class GameServiceRetrieveScoresResult {
        public List<GameServiceScore> scores;
        public string category;
    }
}
