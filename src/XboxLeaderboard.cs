/*
 * Holds leaderboard settings as inspector fields with static underscore-prefixed counterparts, and
 * lazily loads the cup data asset for the current main menu scene. CupData loads on first access
 * through InitializeCupData, which picks a Resources asset by DirectorUp._mainMenuScene.
 * GetBoardID then maps a leaderboard category to its position in that asset's leaderboardID array.
 * RowData and GameResult are plain containers, and GameResult can be written as JSON.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class XboxLeaderboard : MonoBehaviour
{
    private static PS4CupData cupData;

    public string[] LeaderboardNames;
    public string[] EventNames;
    public string[] StatNames;
    public static string[] _LeaderboardNames;
    public static string[] _EventNames;
    public static string[] _StatNames;

    public uint maxItemsPerQuery = 8u;
    public static uint _maxItemsPerQuery;
    public bool waitForUserScore = true;
    public static bool _waitForUserScore;
    public int maxRetries = 3;
    public static int _maxRetries;
    public float delayBetweenRetriesInSeconds = 3f;
    public static float _delayBetweenRetriesInSeconds;

    public bool updateScoreBeforeDownloading;
    public static bool _updateScoreBeforeDownloading;
    public bool getStats_debugInfo;
    public static bool _getStats_debugInfo;
    public bool checkAndFixInvalidScores;
    public bool uplodadInvalidScores_debug;
    public bool updateLocalScores;
    public static bool _checkAndFixInvalidScores;
    public static bool _uplodadInvalidScores_debug;
    public static bool _updateLocalScores;
    public float fixMinScore = 100f;
    public static float _fixMinScore;

    private string[] aditionalColumns = new string[] { "Flag" };
    private static string[] _aditionalColumns;
    private static int currentBoard;

    public static uint _noScore = 100000000u;
    private static int currentUserDownloadedScore = 0;
    private static int rankingRetry = 0;

    /// <summary>
    /// Lazily loaded: the first get runs InitializeCupData. While no asset matches, the field stays
    /// null, so every get retries the load.
    /// </summary>
    public static PS4CupData CupData
    {
        get
        {
            if (cupData == null)
            {
                InitializeCupData();
            }
            return cupData;
        }
    }

    /// <summary>
    /// Chooses the asset by exact main menu scene name; the F1 check stands apart, but the names
    /// differ, so at most one asset is loaded. An unknown scene name leaves cupData null and logs
    /// an error.
    /// </summary>
    private static void InitializeCupData()
    {
        if (DirectorUp._mainMenuScene == "OffRoadMainMenuScene")
        {
            cupData = Resources.Load<PS4CupData>("OffroadDataPS4");
        }
        else if (DirectorUp._mainMenuScene == "MainMenu_Trucks")
        {
            cupData = Resources.Load<PS4CupData>("SpeedTrucksDataPS4");
        }
        else if (DirectorUp._mainMenuScene == "NascarMainMenuScene")
        {
            cupData = Resources.Load<PS4CupData>("SpeedwayDataPS4");
        }
        else if (DirectorUp._mainMenuScene == "RallyMainMenuScene")
        {
            cupData = Resources.Load<PS4CupData>("RallyDataPS4");
        }
        else if (DirectorUp._mainMenuScene == "WildMainMenuScene")
        {
            cupData = Resources.Load<PS4CupData>("WildTraxDataPS4");
        }

        if (DirectorUp._mainMenuScene == "F1MainScene")
        {
            cupData = Resources.Load<PS4CupData>("GrandprixDataPS4");
        }

        if (cupData == null)
        {
            Debug.LogError("PS4 Cup Data not defined.");
        }
    }

    /// <summary>
    /// Linear search returning the index of the first leaderboardID equal to category; an unknown
    /// category returns 0, the same as the first board.
    /// </summary>
    private static int GetBoardID(uint category)
    {
        for (int i = 0; i < CupData.leaderboardID.Length; i++)
        {
            if (CupData.leaderboardID[i] == category)
            {
                return i;
            }
        }
        return 0;
    }

    public class RowData
    {
        public uint Rank;
        public string GamerTag;
        public string ColumnValues;
        public string StatName;
        public string StatType;
        public string StatValue;
    }

    [Serializable]
    public struct GameResult
    {
        public float BestTime;

        /// <summary>
        /// JsonUtility serializes public fields, so a BestTime of 12.5 gives {"BestTime":12.5}.
        /// </summary>
        public string ToEventJson()
        {
            return JsonUtility.ToJson(this);
        }
    }
}
