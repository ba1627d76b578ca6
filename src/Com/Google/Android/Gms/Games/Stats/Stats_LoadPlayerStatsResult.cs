/*
 * Declares the player-stats load result, which adds getPlayerStats to the getStatus it inherits
 * from Result.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result{

		//com.google.android.gms.games.stats.PlayerStats getPlayerStats()
		global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
