// Stand-in for the Xbox One plugin's DataPlatform leaderboards: this console is offline, so every
// leaderboard query finishes with the offline error and no results.
using UnityAOT;
using UnityPlugin;

namespace DataPlatform
{
    public class LeaderboardResultRow
    {
        public string Gamertag;
        public uint Rank;
        string[] columns = new string[0];

        public int Length
        {
            get { return columns.Length; }
        }

        public string this[int index]
        {
            get { return columns[index]; }
        }
    }

    public class LeaderboardResults
    {
        public LeaderboardResultRow[] Rows = new LeaderboardResultRow[0];
    }

    public static class LeaderboardManager
    {
        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardAsync(int userId, string serviceConfigId, string leaderboardName, GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback callback)
        {
            return Offline(callback);
        }

        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardWithSkipToUserAsync(int userId, string serviceConfigId, string leaderboardName, string skipToXboxUserId, uint maxItems, GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback callback)
        {
            return Offline(callback);
        }

        public static GetObjectAsyncOp<LeaderboardResults> GetLeaderboardForSocialGroupWithSkipToUserAsync(int userId, string xboxUserId, string serviceConfigId, string statisticName, string socialGroup, string skipToXboxUserId, string sortOrder, uint maxItems, GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback callback)
        {
            return Offline(callback);
        }

        static GetObjectAsyncOp<LeaderboardResults> Offline(GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback callback)
        {
            return GetObjectAsyncOp<LeaderboardResults>.Finish(false, XboxLive.Offline, new LeaderboardResults(), callback);
        }
    }
}
