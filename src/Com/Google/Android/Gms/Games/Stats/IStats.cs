/*
 * loadPlayerStats returns a pending result for an api client. Stats_LoadPlayerStatsResult extends
 * Result, so it carries a status alongside getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
        PlayerStats getPlayerStats();
	}
}
