/*
 * Declares read-only player statistics covering sessions, purchases, spending and churn, and a
 * Stats service whose loadPlayerStats takes an API client and a reload flag and returns a pending
 * result for those figures.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
      float getAverageSessionLength();
      float getChurnProbability();
      int getDaysSinceLastPlayed();
      int getNumberOfPurchases();
      int getNumberOfSessions();
      float getSessionPercentile();
      float getSpendPercentile();
      float getSpendProbability();
      float getHighSpenderProbability();
      float getTotalSpendNext28Days();
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result{
      PlayerStats getPlayerStats();
    }

    public interface Stats{
      Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient googleApiClient, bool forceReload);
    }
}
