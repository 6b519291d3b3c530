/*
 * Loads three leaderboard views for the current user (the global board, the board around the
 * user's own entry, and the user's People social group) and passes their names and scores to the
 * LeaderboardLogic on the "Time Trial Ranking" object. LoadLeaderboard starts all three queries
 * without callbacks and sets the state to LOADING. Update then polls them one after another, in
 * the order global, friends, yours, and allocates result arrays as each succeeds. After all three
 * succeed, the COMPLETE state parses every row, returns to NONE and hands the arrays on. Any
 * failed query drops straight back to NONE.
 */
using System;
using DataPlatform;
using UnityAOT;
using UnityEngine;
using UnityPluginLog;
using UnityTextSystems;
using Users;

using ConsoleUtils;

public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// NONE is idle, LOADING polls the queries, and COMPLETE converts their results during a single
    /// frame.
    /// </summary>
    public enum LeaderboardState
    {
        NONE,
        LOADING,
        COMPLETE
    }

    private LeaderboardState state;
    /// <summary>
    /// Static, so it is shared by every Leaderboard instance; ResetLeaderboard replaces it with a
    /// new value.
    /// </summary>
    private static Guid GameSessionId = Guid.NewGuid();
    private int _category;

    // asynchronous leaderboard queries
    private GetObjectAsyncOp<LeaderboardResults> globalData;
    private GetObjectAsyncOp<LeaderboardResults> yourData;
    private GetObjectAsyncOp<LeaderboardResults> friendsData;

    // leaderboard data
    private string[] globalNames = null;
    private float[] globalScores = null;
    private string[] friendsNames = null;
    private float[] friendsScores = null;
    private string[] yourNames = null;
    private float[] yourScores = null;
    private int[] yourPositions = null;

    //state machine
    private int downloaded;

    // Use this for initialization
    void Start()
    {
        state = LeaderboardState.NONE;
        OnScreenLog.Add("Leaderboard: initialization complete");
    }

    public void ResetLeaderboard()
    {
        state = LeaderboardState.NONE;
        downloaded = 0;

        // asynchronous leaderboard queries
        globalData = null;
        yourData = null;
        friendsData = null;
        
        GameSessionId = System.Guid.NewGuid();

        _category = -1;

        // leaderboard data
        globalNames = null;
        globalScores = null;
        friendsNames = null;
        friendsScores = null;
        yourNames = null;
        yourScores = null;
        yourPositions = null;

        OnScreenLog.Add("Leaderboard: reset successful");
    }

    public void LoadLeaderboard(string name, string friendsName)
    {
        OnScreenLog.Add("Leaderboard: starting to load leaderboard data from leaderboard: " + name);
        // Set before the queries start, so Update begins polling on the next frame even if one of
        // the calls throws.
        state = LeaderboardState.LOADING;

        try
        {
            // All three calls pass a null callback, so completion is only observed by polling
            // IsComplete in Update. This one asks for the People social group on board
            // friendsName, skipping to the user's own entry, in ascending order, requesting 8
            // rows.
            friendsData = LeaderboardManager.GetLeaderboardForSocialGroupWithSkipToUserAsync(GameMaster.Instance.currentUser, UsersManager.FindUserById(GameMaster.Instance.currentUser).UID, ConsoleUtilsManager.PrimaryServiceConfigId(), friendsName, "People", UsersManager.FindUserById(GameMaster.Instance.currentUser).UID, "ascending", 8, (GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback)null);
            globalData = LeaderboardManager.GetLeaderboardAsync(GameMaster.Instance.currentUser, ConsoleUtilsManager.PrimaryServiceConfigId(), name, (GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback)null);
            // Uses the same board as the global query but skips to the current user's entry, so it
            // returns the rows around the user's rank.
            yourData = LeaderboardManager.GetLeaderboardWithSkipToUserAsync(GameMaster.Instance.currentUser, ConsoleUtilsManager.PrimaryServiceConfigId(), name, UsersManager.FindUserById(GameMaster.Instance.currentUser).UID, 8, (GetObjectAsyncOp<LeaderboardResults>.GetObjectAsyncCallback)null);
        }
        catch (Exception ex)
        {
            // Queries assigned before the throw are kept, and the state stays LOADING, so Update
            // keeps waiting on any query that is still null.
            OnScreenLog.Add("Leaderboard: " + ex);
        }
    }

    void Update()
    {
        switch (state)
        {

            case LeaderboardState.NONE:
                // Keeps the counter at 0 so the next LOADING pass starts with the global query.
                downloaded = 0;
                break;

            // The downloaded counter records how many queries have been checked, in order: 0 waits
            // for global, 1 for friends, 2 for your position. A query that is still null or
            // incomplete leaves the counter unchanged, so the same check repeats on the next
            // frame.
            case LeaderboardState.LOADING:
                // waiting for the query to complete
                if (downloaded == 0)
                {
                    if (globalData != null) // query submitted
                    {
                        if (globalData.IsComplete) // query complete
                        {
                            if (globalData.Success) // query succeeded
                            {
                                // Rows.Length is the number of entries returned; moving the
                                // counter to 1 means the friends query is checked from the next
                                // frame on.
                                OnScreenLog.Add("Leaderboard: loading GlobalPosition successful with: " + globalData.ResultObject.Rows.Length + " results");
                                downloaded = 1;

                                //prepare space for results
                                globalNames = new string[globalData.ResultObject.Rows.Length];
                                // The arrays are only sized here; they are filled in the COMPLETE
                                // state from the same rows.
                                globalScores = new float[globalData.ResultObject.Rows.Length];
                            }
                            else
                            {
                                OnScreenLog.Add("Leaderboard: loading GlobalPosition failed");
                                // A failure abandons the whole load, and the friends and
                                // your-position queries are not examined.
                                state = LeaderboardState.NONE;
                            }
                        }
                    }
                }

                else if (downloaded == 1)
                {

                    if (friendsData != null) // query submitted
                    {
                        if (friendsData.IsComplete) // query complete
						{
							if (friendsData.Success) // query succeeded
                            {
                                OnScreenLog.Add("Leaderboard: loading FriendsPosition successful with: " + friendsData.ResultObject.Rows.Length + " results");

                                //prepare space for results
                                friendsNames = new string[friendsData.ResultObject.Rows.Length];
                                friendsScores = new float[friendsData.ResultObject.Rows.Length];

                                downloaded = 2;

                            }
                            else
                            {
                                OnScreenLog.Add("Leaderboard: loading FriendsPosition failed");
                                state = LeaderboardState.NONE;
                            }
                        }
                    }
                }

                else if (downloaded == 2)

                {
                    if (yourData != null) // query submitted
                    {
                        if (yourData.IsComplete) // query complete
						{
							if (yourData.Success) // query succeeded
                            {
                                OnScreenLog.Add("Leaderboard: loading YourPosition successful with: " + yourData.ResultObject.Rows.Length + " results");

                                //prepare space for results
                                yourNames = new string[yourData.ResultObject.Rows.Length];
                                yourScores = new float[yourData.ResultObject.Rows.Length];
                                yourPositions = new int[yourData.ResultObject.Rows.Length];

                                // COMPLETE takes effect on the next frame, where all three results
                                // are converted. Resetting downloaded lets a later load start
                                // again from the global query.
                                state = LeaderboardState.COMPLETE;
                                downloaded = 0;
                            }
                            else
                            {
                                OnScreenLog.Add("Leaderboard: loading YourPosition failed");
                                state = LeaderboardState.NONE;
                            }
                        }
                    }
                }

                break;

            case LeaderboardState.COMPLETE:

                //save global leaderboard data
                for (int j = 0; j < globalData.ResultObject.Rows.Length; j++)
                {
                    LeaderboardResultRow row = globalData.ResultObject.Rows[j];

                    globalNames[j] = row.Gamertag.ToString();
                    // Each column value is appended with a trailing space. With one column, a
                    // value of 95.2 becomes "95.2 ", which float.Parse accepts because its default
                    // style allows trailing whitespace.
                    string scoresString = "";
                    for (int i = 0; i < row.Length; i++)
                    {
                        scoresString += row[i] + " ";
                    }
                    globalScores[j] = float.Parse(scoresString);

                }

                //save your leaderboard data
                for (int j = 0; j < yourData.ResultObject.Rows.Length; j++)
                {
                    LeaderboardResultRow row = yourData.ResultObject.Rows[j];

                    yourNames[j] = row.Gamertag.ToString();
                    string scoresString = "";
                    for (int i = 0; i < row.Length; i++)
                    {
                        scoresString += row[i] + " ";
                    }
                    // Only this view keeps a rank per row, converted from the row's Rank to int.
                    yourPositions[j] = (int)row.Rank;
                    yourScores[j] = float.Parse(scoresString);

                }

                //save friends leaderboard data
                for (int k = 0; k < friendsData.ResultObject.Rows.Length; k++)
                {
                    LeaderboardResultRow row = friendsData.ResultObject.Rows[k];

                    friendsNames[k] = row.Gamertag.ToString();
                    string scoresString = "";
                    for (int i = 0; i < row.Length; i++)
                    {
                        scoresString += row[i] + " ";
                    }
                    friendsScores[k] = float.Parse(scoresString);
                }

                // Returning to NONE before the handoff means the conversion runs once per load,
                // even though Update is called every frame.
                state = LeaderboardState.NONE;
                OnScreenLog.Add("Leaderboard: all work done, sending data to LeaderboardLogic");

                // The receiver is looked up by object name on each call, and the three calls pass
                // global, your and friends data in that order.
                GameObject.Find("Time Trial Ranking").GetComponent<LeaderboardLogic>().GetGlobalData(globalNames, globalScores);
                GameObject.Find("Time Trial Ranking").GetComponent<LeaderboardLogic>().GetYourData(yourNames, yourScores, yourPositions);
                GameObject.Find("Time Trial Ranking").GetComponent<LeaderboardLogic>().GetFriendsData(friendsNames, friendsScores);

                break;
        }
    }
}
