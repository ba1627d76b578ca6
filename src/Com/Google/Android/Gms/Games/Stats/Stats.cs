using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats{
	//com.google.android.gms.games.stats.Stats
	public interface Stats{

		//com.google.android.gms.common.api.PendingResult loadPlayerStats(com.google.android.gms.common.api.GoogleApiClient, boolean)
		global::Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
