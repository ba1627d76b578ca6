/*
 * A challenge record passed between two player ids, with its state, dates, message, hash and an
 * attached score.
 */
using System;
namespace CytaVan.Domain
{
    public class EndlessChallenge : DomainObject
    {
        public string IssuingPlayerID;
        public string ReceivingPlayerID;
        public EndlessChallengeState State;
        public DateTime IssueDate;
        public DateTime CompletionDate;
        public string Message;
        public string Hash;
        public EndlessScore Score;

        /// <summary>
        /// Score is created here, so a new challenge never has a null Score.
        /// </summary>
        public EndlessChallenge()
        {
            this.Score = new EndlessScore();
        }
    }
}
