/*
 * One score entry, built empty or copied from a GPScore, with the value shown as a whole number.
 */
using System;

using UnityEngine;

namespace CytaVan.Domain
{
    public class EndlessScore : DomainObject
    {
        public string Category;

        public float Value;

        public ulong Context;

        public DateTime Date;

		public string PlayerId;
		public int Rank;
		public bool IsFriend;
		public string Alias;
		public int MaxRange;

		/// <summary>
		/// Copies only the player id, rank and score; Category, Date, Alias and the rest keep their
		/// defaults.
		/// </summary>
		public EndlessScore ( global::GPScore score ) 
		{
			PlayerId = score.playerId;
			Rank = score.rank;
			Value = score.score;
		}

		public EndlessScore ()
		{
			
		}

        public string FormattedValue
        {
            // Convert.ToInt32 rounds to nearest with ties to even: 2.5 shows as 2, 3.5 as 4 and
            // 2.4 as 2.
            get { return string.Format( "{0}", Convert.ToInt32(this.Value) ); }
        }
    }

}
