// Stand-in for Steamworks.NET's SteamUserStats leaderboards and their handles and result structs.
// Leaderboards live for this run: FindLeaderboard finds or creates one by name, an upload keeps the
// user's best score (lower is better: the game uploads times in milliseconds), and downloads return
// the uploaded entries ranked. Results arrive through CallResult<T> on SteamAPI.RunCallbacks();
// while SteamAPI.Offline, each call fails with an IO failure.
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Only KeepBest is defined here, with the value 0; in Steamworks None is 0, KeepBest 1 and
    /// ForceUpdate 2.
    /// </summary>
    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal,
        k_ELeaderboardDataRequestGlobalAroundUser,
        k_ELeaderboardDataRequestFriends,
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;

        public SteamLeaderboard_t(ulong value)
        {
            m_SteamLeaderboard = value;
        }

        public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y)
        {
            return x.m_SteamLeaderboard == y.m_SteamLeaderboard;
        }

        public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is SteamLeaderboard_t && this == (SteamLeaderboard_t)other;
        }

        public override int GetHashCode()
        {
            return m_SteamLeaderboard.GetHashCode();
        }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;

        public SteamLeaderboardEntries_t(ulong value)
        {
            m_SteamLeaderboardEntries = value;
        }
    }

    /// <summary>
    /// Steamworks' entry also has m_cDetails and m_hUGC; this stub keeps no details or attached
    /// content with an entry.
    /// </summary>
    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public static class SteamUserStats
    {
        class Board
        {
            public string name;
            public List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();   // ranked, best first
        }

        static List<Board> boards = new List<Board>();                  // handle = index + 1
        static List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();   // handle = index + 1

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (SteamAPI.Offline)
                return SteamAPI.Complete(null);
            int index = boards.FindIndex(b => b.name == pchLeaderboardName);
            // An unknown name makes a new board here; Steamworks' FindLeaderboard creates none and
            // reports m_bLeaderboardFound as 0, which is what FindOrCreateLeaderboard is for.
            if (index < 0)
            {
                boards.Add(new Board { name = pchLeaderboardName });
                index = boards.Count - 1;
            }

            LeaderboardFindResult_t result = new LeaderboardFindResult_t();
            result.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1);
            result.m_bLeaderboardFound = 1;
            return SteamAPI.Complete(result);
        }

        /// <summary>
        /// The score details array and its count are ignored here; Steam stores up to 64 detail
        /// ints with the entry.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            if (SteamAPI.Offline)
                return SteamAPI.Complete(null);
            LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
            result.m_nScore = nScore;

            Board board = FindBoard(hSteamLeaderboard);
            if (board != null)
            {
                CSteamID user = SteamFriends.localUser;
                int old = board.entries.FindIndex(e => e.m_steamIDUser.m_SteamID == user.m_SteamID);
                bool keepOld = old >= 0 && eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
                    && board.entries[old].m_nScore <= nScore;

                if (!keepOld)
                {
                    if (old >= 0)
                        board.entries.RemoveAt(old);

                    int rank = 0;
                    while (rank < board.entries.Count && board.entries[rank].m_nScore <= nScore)
                        rank++;

                    LeaderboardEntry_t entry = new LeaderboardEntry_t();
                    entry.m_steamIDUser = user;
                    entry.m_nScore = nScore;
                    board.entries.Insert(rank, entry);

                    for (int i = 0; i < board.entries.Count; i++)
                    {
                        LeaderboardEntry_t ranked = board.entries[i];
                        ranked.m_nGlobalRank = i + 1;
                        board.entries[i] = ranked;
                    }
                }

                result.m_bSuccess = 1;
                result.m_bScoreChanged = (byte)(keepOld ? 0 : 1);
                result.m_nGlobalRankNew = board.entries.FindIndex(e => e.m_steamIDUser.m_SteamID == user.m_SteamID) + 1;
            }

            return SteamAPI.Complete(result);
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            Board board = FindBoard(hSteamLeaderboard);
            if (board == null || SteamAPI.Offline)
                return SteamAPI.Complete(null);

            List<LeaderboardEntry_t> entries = board.entries;
            int first = 0;
            int last = entries.Count - 1;

            switch (eLeaderboardDataRequest)
            {
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                    // ranks nRangeStart..nRangeEnd, counted from 1
                    first = System.Math.Max(nRangeStart, 1) - 1;
                    last = System.Math.Min(nRangeEnd, entries.Count) - 1;
                    break;

                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                    // offsets from the user's own entry
                    int own = entries.FindIndex(e => e.m_steamIDUser.m_SteamID == SteamFriends.localUser.m_SteamID);
                    if (own < 0)
                    {
                        last = -1;
                    }
                    else
                    {
                        first = System.Math.Max(own + nRangeStart, 0);
                        last = System.Math.Min(own + nRangeEnd, entries.Count - 1);
                    }
                    break;

                case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                    // the user and the friends: this client's user has no friends
                    entries = entries.FindAll(e => e.m_steamIDUser.m_SteamID == SteamFriends.localUser.m_SteamID);
                    last = entries.Count - 1;
                    break;
            }

            List<LeaderboardEntry_t> range = new List<LeaderboardEntry_t>();
            for (int i = first; i <= last; i++)
                range.Add(entries[i]);
            // Each download stays in this list for the rest of the run, so its handle can still be
            // read at any later time; in Steam it is valid only while the call result's handler
            // runs.
            downloads.Add(range.ToArray());

            LeaderboardScoresDownloaded_t result = new LeaderboardScoresDownloaded_t();
            result.m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count);
            result.m_cEntryCount = range.Count;
            return SteamAPI.Complete(result);
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            // pDetails is never filled here; Steam copies up to cDetailsMax of the entry's details
            // into it.
            pLeaderboardEntry = new LeaderboardEntry_t();
            ulong handle = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            if (handle < 1 || handle > (ulong)downloads.Count)
                return false;

            LeaderboardEntry_t[] entries = downloads[(int)handle - 1];
            if (index < 0 || index >= entries.Length)
                return false;

            pLeaderboardEntry = entries[index];
            return true;
        }

        static Board FindBoard(SteamLeaderboard_t hSteamLeaderboard)
        {
            ulong handle = hSteamLeaderboard.m_SteamLeaderboard;
            if (handle < 1 || handle > (ulong)boards.Count)
                return null;
            return boards[(int)handle - 1];
        }
    }
}
