/*
 * Holds one leaderboard score, built empty, from a GPScore, or from a Unity social-platform
 * IScore, and shows its value as a whole number.
 */
using System;
using CytaVan.Domain;

namespace CytaVan.Domain {
	public class GameServiceScore : DomainObject {
		public string Category;
		public float Value;
		public ulong Context;
		public DateTime Date;
		public String PlayerId;
		public int Rank;
		public bool IsFriend;
		public string Alias;
		public int MaxRange;

		public GameServiceScore() {}

		public GameServiceScore(GPScore score) {
			PlayerId = score.PlayerId;
			Rank = score.Rank;
			Value = score.LongScore;
		}
		public GameServiceScore(UnityEngine.SocialPlatforms.IScore score) {
			PlayerId = score.userID;
			Rank = score.rank;
			Value = score.value;
		}

		public string FormattedValue {
			get {
				// Convert.ToInt32 rounds halves to even, so 2.5 shows as "2" and 3.5 as "4";
				// values outside the int range throw OverflowException.
				return string.Format("{0}", Convert.ToInt32(Value));
			}
		}
	}
}
