/*
 * Holds one challenge between two players: its state, issue and completion dates, message, hash
 * and score.
 */
using CytaVan.Domain;
using System;

namespace CytaVan.Domain {
    public class GameServiceChallenge : DomainObject {
        public string IssuingPlayerID;
        public string ReceivingPlayerID;
        public GameServiceChallengeState State;
        public DateTime IssueDate;
        public DateTime CompletionDate;
        public string Message;
        public string Hash;
        public GameServiceScore Score;

        public GameServiceChallenge() {
            // Score starts as an empty object, so callers can set its fields right away without a
            // null check.
            Score = new GameServiceScore();
        }
    }
}
