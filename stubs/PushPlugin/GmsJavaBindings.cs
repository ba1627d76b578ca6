// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms...): the classes that the interfaces
// in src/Com/Google/Android/Gms (Result, ResultCallback, Stats, Stats_LoadPlayerStatsResult) name in their
// signatures. Type names only; there is no Java side to call.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
