/*
 * Uploads the player's score to a Steam leaderboard, then downloads three views of that board
 * (top, around the player, and friends) for display, as a chain of asynchronous Steam call
 * results. Setting the state to EXEC_PUTSCORE and calling Update starts the chain. The board name
 * is chosen from the game type and category, the board is looked up, the score is uploaded, and
 * then the top, near and friends downloads run one after another. The callbacks only fill static
 * lists and set commitValues or error; a later Update call pushes the lists into the ranking UI or
 * shows the error panel. UpdateScore and GetLeaderboard do nothing until Initialize has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Steamworks implementation of the leaderboard API.
/// Documentation: https://partner.steamgames.com/doc/api/ISteamUserStats
/// </summary>
public class SteamLeaderboards : MonoBehaviour
{

    #region variableDeclaration

    /// <summary>
    /// One leaderboard row as it appears in the ranking UI.
    /// </summary>
    public class RankDataValues
    {
        public uint score;
        public uint position;
        public string flag;
        public string name;
    }

    //Identifieres:
    static int m_nMaxEntries = 6;
    /// <summary>
    /// Default board name. SetCurrentBoardName overwrites it, and a category with no matching case
    /// leaves the previous name in place.
    /// </summary>
    static string m_leaderboardName = "AtlantaArcade";

    /// <summary>
    /// Makes Initialize build the tables only once. UpdateScore and GetLeaderboard also check this
    /// flag before calling Steam.
    /// </summary>
    static bool m_initialized = false;


    //Callbacks for the steam API
    static CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
    /// <summary>
    /// Each request kind has its own CallResult, so every pending call reports to its own handler.
    /// </summary>
    static CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    /// <summary>
    /// The top, near and friends downloads share one result type but need separate CallResult
    /// objects, because each is bound to a different handler.
    /// </summary>
    static CallResult<LeaderboardScoresDownloaded_t> m_topDownloadResult = new CallResult<LeaderboardScoresDownloaded_t>();
    static CallResult<LeaderboardScoresDownloaded_t> m_nearDownloadResult = new CallResult<LeaderboardScoresDownloaded_t>();
    static CallResult<LeaderboardScoresDownloaded_t> m_friendsDownloadResult = new CallResult<LeaderboardScoresDownloaded_t>();

    /// <summary>
    /// Handle from the last successful lookup; the upload and all three downloads target it.
    /// </summary>
    static SteamLeaderboard_t m_currentLeaderboard;
    /// <summary>
    /// Category id of the current request, used as the key into the per-category tables below.
    /// </summary>
    static int m_currentBoardID;

    /// <summary>
    /// Scratch count and buffer reused by every download handler, so they only ever hold the most
    /// recent download.
    /// </summary>
    static int m_nLeaderboardEntries;
    static LeaderboardEntry_t[] m_leaderboardEntries;

    /// <summary>
    /// With KeepBest, Steam keeps the player's stored score unless the new one ranks better under
    /// the board's sort order.
    /// </summary>
    private const ELeaderboardUploadScoreMethod m_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
    
    /// <summary>
    /// Per-category result lists keyed by category id. Each handler replaces its list for the
    /// current category.
    /// </summary>
    static Dictionary<int, List<RankDataValues>> topData;
    static Dictionary<int, List<RankDataValues>> friendsData;
    static Dictionary<int, List<RankDataValues>> nearData;
    /// <summary>
    /// The player's own row for each category, set from the upload result and used to highlight the
    /// player's name in the UI.
    /// </summary>
    static Dictionary<int, RankDataValues> currentUserData;

    /// <summary>
    /// Set by the friends handler once all three lists for the current category are ready, and
    /// cleared by the next Update that uses it.
    /// </summary>
    static bool commitValues;
    /// <summary>
    /// Set by any failing step, and cleared by the next Update, which then shows the error panel.
    /// </summary>
    static bool error;
    #endregion

    #region logicMethods

    //Initializes leaderboard service
    public static void Initialize()
    {
        if (!m_initialized)
        {
            m_initialized = true;

            topData = new Dictionary<int, List<RankDataValues>>();
            friendsData = new Dictionary<int, List<RankDataValues>>();
            nearData = new Dictionary<int, List<RankDataValues>>();
            currentUserData = new Dictionary<int, RankDataValues>();

            // Only keys 0 to 14 are created here. Ids such as 31 or 51 are added later by indexer
            // assignment in the upload and download handlers, before Update reads them.
            for (int i = 0; i < 15; i++)
            {
                topData.Add(i, null);
                friendsData.Add(i, null);
                nearData.Add(i, null);
                currentUserData.Add(i, null);
            }

            m_nLeaderboardEntries = 0;
            // Caps every downloaded list at six rows, even though each request asks Steam for a
            // wider range.
            m_nMaxEntries = 6;
            commitValues = false;
            error = false;
        }
    }

    /// <summary>
    /// Only the EXEC_PUTSCORE state starts a request. Because state is reset to IDLE on every call,
    /// each request starts just once, and later calls only poll commitValues and error.
    /// </summary>
    public static void Update(ref Manager_Ranking.State state)
    {
        if (state == Manager_Ranking.State.EXEC_PUTSCORE)
        {
            if (SteamManager.Initialized)
            {
                // The category comes from the ranking manager and also becomes m_currentBoardID,
                // the key for all result tables.
                SetCurrentBoardName((int)Manager_Ranking.GetCategory());

                // Returns at once; the rest of the chain continues in OnFindLeaderboard when Steam
                // answers.
                FindLeaderboard(m_leaderboardName);
            }
            else
            {
                Debug.Log("[SteamLeaderboard] Steam not initialized");
                error = true;
                commitValues = false;
            }
        }

        state = Manager_Ranking.State.IDLE;

        // commitValues is only set after the friends download, so by this point all three lists
        // for the current category exist.
        if (commitValues)
        {
            commitValues = false;

            // Each ranking table is cleared and then refilled from the list for the current
            // category.
            Manager_Ranking.ClearRankingBoards(Manager_Ranking.TypeRanking.TOP);
            CommitRankData(topData[m_currentBoardID], ref Manager_Ranking.rankingTopRankDatas);

            Manager_Ranking.ClearRankingBoards(Manager_Ranking.TypeRanking.FRIENDS);
            CommitRankData(friendsData[m_currentBoardID], ref Manager_Ranking.rankingFriendsRankDatas);

            Manager_Ranking.ClearRankingBoards(Manager_Ranking.TypeRanking.NEAR);
            CommitRankData(nearData[m_currentBoardID], ref Manager_Ranking.rankingNearRankDatas);

            Manager_Ranking.ShowRankings();
        }

        // Runs after the commit step and also clears commitValues, so no pending commit survives
        // an error.
        if (error)
        {
            error = false;
            commitValues = false;

            Manager_Ranking.ShowErrorPanel();
        }
    }

    /// <summary>
    /// Writes values into rankData row by row, showing one UI row per entry and clearing the rows
    /// left over.
    /// </summary>
    private static void CommitRankData(List<RankDataValues> values, ref RankData[] rankData)
    {
        // The loop bound is the top board's array length for all three boards, so the near and
        // friends arrays must be at least that long.
        for (int i = 0; i < Manager_Ranking.rankingTopRankDatas.Length; i++)
        {
            // Example: with 4 values and 6 rows, rows 0 to 3 get data and rows 4 and 5 are
            // cleared.
            if (values.Count > i)
            {
                Debug.Log(String.Format("[Leaderboard] Rank Entry {0} {1} {2}", values[i].name, values[i].position, values[i].score));

                rankData[i].txt_nickName.text = values[i].name;
                rankData[i].txt_position.text = values[i].position.ToString();
                rankData[i].txt_score.text = Manager_Ranking.FormatStringTimeByTimeSpan((int)values[i].score);
                rankData[i].gameObject.SetActive(true);

                // Finds the player's own row by comparing display names with the name recorded in
                // OnUploadResult for this category.
                if (values[i].name == currentUserData[m_currentBoardID].name)
                {
                    rankData[i].ActiveAnimationName();
                }
            }
            else
                rankData[i].ClearRankData();
        }
    }

    // Sets the current leaderboard name from the game mode and the category id
    private static void SetCurrentBoardName(int id_category)
    {
        // The raw id is stored before it is mapped, so the result tables are keyed by the id even
        // when no name matches.
        m_currentBoardID = id_category;

        // The first branch maps ids 1 to 6 and 51 to 56; the two flag branches map 1 to 3 and 1 to
        // 6 plus 51 to 56; the rally type maps 1 to 3 and 31 to 39. Any other id or game type
        // leaves m_leaderboardName unchanged.
        switch (DirectorUp._gameType)
        {
            case GameType.NASCAR:
                // This branch runs only when both flags are off; the flag branches below are
                // tested in order.
                if (DirectorUp._isWildTrax == false && DirectorUp._isTrucks == false)
                {
                    switch (m_currentBoardID)
                    {
                        case 1:
                            m_leaderboardName = "OrlandoArcade";
                            break;

                        case 2:
                            m_leaderboardName = "AtlantaArcade";
                            break;

                        case 3:
                            m_leaderboardName = "BostonArcade";
                            break;

                        case 4:
                            m_leaderboardName = "PhoenixArcade";
                            break;

                        case 5:
                            m_leaderboardName = "SacramentoArcade";
                            break;

                        case 6:
                            m_leaderboardName = "SeattleArcade";
                            break;

                        case 51:
                            m_leaderboardName = "OrlandoTT";
                            break;

                        case 52:
                            m_leaderboardName = "AtlantaTT";
                            break;

                        case 53:
                            m_leaderboardName = "BostonTT";
                            break;

                        case 54:
                            m_leaderboardName = "PhoenixTT";
                            break;

                        case 55:
                            m_leaderboardName = "SacramentoTT";
                            break;

                        case 56:
                            m_leaderboardName = "SeattleTT";
                            break;
                    }
                }
                else if (DirectorUp._isWildTrax == true)
                {
                    Debug.Log("WILDTRAX LEADERBOARD CATEGORY: " + id_category.ToString());

                    switch (m_currentBoardID)
                    {
                        case 1:
                            m_leaderboardName = "Hard_Rocks";
                            break;

                        case 2:
                            m_leaderboardName = "Lost_Ruins";
                            break;

                        case 3:
                            m_leaderboardName = "Dinosaur_Canyon";
                            break;
                    }
                }
                else if (DirectorUp._isTrucks == true)
                {
                    Debug.Log("TRUCKS LEADERBOARD CATEGORY: " + id_category.ToString());

                    switch (m_currentBoardID)
                    {
                        case 1:
                            m_leaderboardName = "Arcade_Beginner";
                            break;

                        case 2:
                            m_leaderboardName = "Arcade_Beginner_Dirt";
                            break;

                        case 3:
                            m_leaderboardName = "Arcade_Intermediate";
                            break;

                        case 4:
                            m_leaderboardName = "Arcade_Advanced";
                            break;

                        case 5:
                            m_leaderboardName = "Arcade_Pro";
                            break;

                        case 6:
                            m_leaderboardName = "Arcade_Master";
                            break;

                        case 51:
                            m_leaderboardName = "TT_Beginner";
                            break;

                        case 52:
                            m_leaderboardName = "TT_Beginner_Dirt";
                            break;

                        case 53:
                            m_leaderboardName = "TT_Intermediate";
                            break;

                        case 54:
                            m_leaderboardName = "TT_Advanced";
                            break;

                        case 55:
                            m_leaderboardName = "TT_Pro";
                            break;

                        case 56:
                            m_leaderboardName = "TT_Master";
                            break;
                    }
                }
                break;

            case GameType.RALLY:
                Debug.Log("RALLY LEADERBOARD CATEGORY: " + id_category.ToString());

                switch (m_currentBoardID)
                {
                    case 1:
                        m_leaderboardName = "WRC_Easy";
                        break;

                    case 2:
                        m_leaderboardName = "WRC_Normal";
                        break;

                    case 3:
                        m_leaderboardName = "WRC_Hard";
                        break;

                    case 31:
                        m_leaderboardName = "TT1";
                        break;

                    case 32:
                        m_leaderboardName = "TT2";
                        break;

                    case 33:
                        m_leaderboardName = "TT3";
                        break;

                    case 34:
                        m_leaderboardName = "TT4";
                        break;

                    case 35:
                        m_leaderboardName = "TT5";
                        break;

                    case 36:
                        m_leaderboardName = "TT6";
                        break;

                    case 37:
                        m_leaderboardName = "TT7";
                        break;

                    case 38:
                        m_leaderboardName = "TT8";
                        break;

                    case 39:
                        m_leaderboardName = "TT9";
                        break;
                }
                break;
        }
    }

    //finds leaderboard with specific name pchLeaderboardName
    private static void FindLeaderboard(string pchLeaderboardName)
    {
        Debug.Log("[SteamLeaderboard] Finding leaderboard " + pchLeaderboardName);
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard(pchLeaderboardName);
        // The find result arrives later through OnFindLeaderboard.
        m_findResult.Set(handle, OnFindLeaderboard);
    }

    //Callback function for when FindLeaderboard is called
    private static void OnFindLeaderboard(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        // A missing board or an I/O failure sets error and ends the chain before any score is
        // uploaded.
        if (pCallback.m_bLeaderboardFound == 0 | bIOFailure)
        {
            Debug.Log("[SteamLeaderboard] Leaderboard could not be found");
            error = true;
            commitValues = false;
            return;
        }
        Debug.Log("[SteamLeaderboard]: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        // Stored so the upload and the following downloads all target this board.
        m_currentLeaderboard = pCallback.m_hSteamLeaderboard;

        // The score comes from the user manager and is cast to int for the upload.
        UpdateScore((int)Manager_User.GetCurrentUserScore());
    }

    //Uploads your score to the leaderboard
    public static void UpdateScore(int score)
    {
        if (!m_initialized)
        {
            Debug.Log("[SteamLeaderboard] Can't upload to the leaderboard because isn't loadded yet");
            return;
        }

        Debug.Log("[SteamLeaderboard] uploading score (" + score + ") to steam leaderboard (" + m_leaderboardName + ")");
        // No detail values are attached (null and a count of 0).
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(m_currentLeaderboard, m_leaderboardMethod, score, null, 0);
        m_uploadResult.Set(handle, OnUploadResult);
    }

    //Callback function for when score has been uploaded
    private static void OnUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log("[SteamLeaderboard] UPLOAD: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);

        // Rebuilds the player's row for this category from the upload result's rank and score and
        // the local persona name.
        currentUserData[m_currentBoardID] = new RankDataValues();

        currentUserData[m_currentBoardID].name = SteamFriends.GetPersonaName();
        currentUserData[m_currentBoardID].position = (uint)pCallback.m_nGlobalRankNew;
        currentUserData[m_currentBoardID].score = (uint)pCallback.m_nScore;

        // Continues the chain. Each download handler starts the next request: top, then near, then
        // friends.
        GetLeaderboard(ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal);
    }
        
    private static bool GetLeaderboard(ELeaderboardDataRequest dataRequestMethod)
    {
        // Returns false without starting a download when there is no board or the service is not
        // initialized.
        if (m_currentLeaderboard != null && m_initialized)
        {
            switch (dataRequestMethod)
            {
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                    Debug.Log("[SteamLeaderboard] Requesting global data");
                    // Asks for the range 0 to 7. For the around-user request the range is relative
                    // to the player, so 0 to 7 means the player and the entries below. Each
                    // handler keeps at most m_nMaxEntries rows of what comes back.
                    SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(m_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 7);
                    m_topDownloadResult.Set(handle, OnGetTopLeaderboard);
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                    Debug.Log("[SteamLeaderboard] Requesting near data");
                    SteamAPICall_t handle1 = SteamUserStats.DownloadLeaderboardEntries(m_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 7);
                    m_nearDownloadResult.Set(handle1, OnGetNearLeaderboard);
                    break;
                case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                    Debug.Log("[SteamLeaderboard] Requesting friends data");
                    SteamAPICall_t handle2 = SteamUserStats.DownloadLeaderboardEntries(m_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 7);
                    m_friendsDownloadResult.Set(handle2, OnGetFriendsLeaderboard);
                    break;
            }
            // True only means that a request was started; the results arrive later in the bound
            // handler.
            return true;
        }
        else
        {
            Debug.Log("currentBoard is null or not initialized");
            return false;
        }
    }

    //Callback function for when leaderboard scores have been downloaded
    static void OnGetTopLeaderboard(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        if (!bIOFailure)
        {
            Debug.Log("[SteamLeaderboard] Top Leaderboard read and write");
            // Example: 8 returned entries with a cap of 6 gives 6 rows, and 3 returned entries
            // gives 3.
            m_nLeaderboardEntries = Mathf.Min(pCallback.m_cEntryCount, m_nMaxEntries);
            m_leaderboardEntries = new LeaderboardEntry_t[m_nLeaderboardEntries];

            // A new list replaces this category's previous top list, even if this download turns
            // out shorter.
            topData[m_currentBoardID] = new List<RankDataValues>();

            for (int i = 0; i < m_nLeaderboardEntries; i++)
            {
                int[] details = new int[1];
                // Copies entry i of the downloaded set into the scratch array.
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out m_leaderboardEntries[i], details, 1);

                RankDataValues tempValues = new RankDataValues();

                tempValues.position = (uint)m_leaderboardEntries[i].m_nGlobalRank;
                tempValues.score = (uint)m_leaderboardEntries[i].m_nScore;
                // Each name is looked up through the friends API from the entry's Steam ID.
                tempValues.name = SteamFriends.GetFriendPersonaName(m_leaderboardEntries[i].m_steamIDUser);

                topData[m_currentBoardID].Add(tempValues);
            }

            // A board with no top entries ends the chain here without setting commitValues or
            // error, so Update shows nothing for it.
            if (m_nLeaderboardEntries > 0)
            {
                GetLeaderboard(ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser);
            }
        }
        else
        {
            Debug.Log("[SteamLeaderboard] Top Leaderboard error");

            error = true;
        }
    }

    //Callback function for when leaderboard scores have been downloaded
    static void OnGetNearLeaderboard(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        if (!bIOFailure)
        {
            Debug.Log("[SteamLeaderboard] Near Leaderboard read and write");
            // Capped the same way as the top list.
            m_nLeaderboardEntries = Mathf.Min(pCallback.m_cEntryCount, m_nMaxEntries);
            m_leaderboardEntries = new LeaderboardEntry_t[m_nLeaderboardEntries];

            nearData[m_currentBoardID] = new List<RankDataValues>();

            for (int i = 0; i < m_nLeaderboardEntries; i++)
            {
                int[] details = new int[1];
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out m_leaderboardEntries[i], details, 1);

                RankDataValues tempValues = new RankDataValues();

                tempValues.score = (uint)m_leaderboardEntries[i].m_nScore;
                tempValues.position = (uint)m_leaderboardEntries[i].m_nGlobalRank;
                tempValues.name = SteamFriends.GetFriendPersonaName(m_leaderboardEntries[i].m_steamIDUser);

                nearData[m_currentBoardID].Add(tempValues);
            }

            // Unlike the top handler, this always continues to the friends request, even when no
            // near entries came back.
            GetLeaderboard(ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends);
        }
        else
        {
            Debug.Log("[SteamLeaderboard] Near Leaderboard error");

            error = true;
        }
    }

    //Callback function for when leaderboard scores have been downloaded
    static void OnGetFriendsLeaderboard(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        if (!bIOFailure)
        {
            Debug.Log("[SteamLeaderboard] Friends Leaderboard read and write");
            // Capped the same way as the other lists.
            m_nLeaderboardEntries = Mathf.Min(pCallback.m_cEntryCount, m_nMaxEntries);
            m_leaderboardEntries = new LeaderboardEntry_t[m_nLeaderboardEntries];

            friendsData[m_currentBoardID] = new List<RankDataValues>();

            for (int i = 0; i < m_nLeaderboardEntries; i++)
            {
                int[] details = new int[1];
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out m_leaderboardEntries[i], details, 1);

                RankDataValues tempValues = new RankDataValues();

                tempValues.score = (uint)m_leaderboardEntries[i].m_nScore;
                tempValues.position = (uint)m_leaderboardEntries[i].m_nGlobalRank;
                tempValues.name = SteamFriends.GetFriendPersonaName(m_leaderboardEntries[i].m_steamIDUser);

                friendsData[m_currentBoardID].Add(tempValues);
            }

            // Last step of the chain; it tells the next Update to push all three lists into the
            // UI.
            commitValues = true;
        }
        else
        {
            Debug.Log("[SteamLeaderboard] Friends Leaderboard error");

            // A failure here leaves the top and near lists already stored and sets error for
            // Update to report.
            error = true;
        }
    }

    #endregion
}
