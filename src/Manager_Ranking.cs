using System;
using UnityEngine;

// The online ranking (on the object "Manager_Ranking" of the Managers). A menu asks for the
// ranking of a category with the static flags; the manager then sends the user's score to that
// board and fills the ranking menu (tag "MenuRanking") with the boards that come back: its
// children "pnl_TOP", "pnl_FRIENDS" and "pnl_NEAR" hold the RankData rows, the object with
// LoadingRanking shows while downloading and "pnl_ErrorRanking" on an error.
public class Manager_Ranking : MonoBehaviour
{
    public enum State
    {
        IDLE,
        EXEC_PUTSCORE
    }

    public enum TypeRanking
    {
        TOP,
        FRIENDS,
        NEAR
    }

    public string gameServerId;
    public string accessKey;

    public static bool isRankingRequest;
    public static bool isGetScoreRequest;
    public static bool isTimeScore;
    public static bool oneShotReconnect;
    public static bool oneShotReLogin;
    public static bool anErrorHasOcurred;
    public static bool getAllRankingsComplete;

    public static GameObject errorRanking;
    public static RankData[] rankingTopRankDatas = new RankData[0];
    public static RankData[] rankingFriendsRankDatas = new RankData[0];
    public static RankData[] rankingNearRankDatas = new RankData[0];

    private static GameObject downloadingRanking;
    private static uint category;
    private static State state = State.IDLE;

    void Awake()
    {
        SteamLeaderboards.Initialize();
    }

    void Update()
    {
        // A put-score starts only when both flags are set. Both are cleared in the same frame, so
        // one pair of requests starts exactly one run.
        if (isRankingRequest && isGetScoreRequest)
        {
            isRankingRequest = false;
            isGetScoreRequest = false;
            state = State.EXEC_PUTSCORE;
        }

        // state goes by reference every frame, also while IDLE, so SteamLeaderboards.Update can
        // change it.
        SteamLeaderboards.Update(ref state);
    }

    // Finds the ranking menu of the scene and its boards.
    public void GetAllReferences()
    {
        // FindGameObjectWithTag finds only an active object, so an inactive menu is reached only
        // through MenuManager.rankingMenu.
        GameObject menu = MenuManager.rankingMenu != null ? MenuManager.rankingMenu : GameObject.FindGameObjectWithTag("MenuRanking");
        if (menu == null)
        {
            Debug.Log("\"MenuRanking\" GameObject missing on this scene.");
            // When the menu is missing, the boards, the loading object and the error panel keep
            // their earlier values.
            return;
        }

        rankingTopRankDatas = GetRankDatas(menu, TypeRanking.TOP);
        rankingFriendsRankDatas = GetRankDatas(menu, TypeRanking.FRIENDS);
        rankingNearRankDatas = GetRankDatas(menu, TypeRanking.NEAR);

        LoadingRanking loading = menu.GetComponentInChildren<LoadingRanking>(true);
        downloadingRanking = loading != null ? loading.gameObject : null;
        errorRanking = FindChild(menu, "pnl_ErrorRanking");
    }

    public static void SetCategory(uint newCategory)
    {
        category = newCategory;
    }

    public static uint GetCategory()
    {
        return category;
    }

    public static void ShowDownloading()
    {
        ClearRankingBoards(TypeRanking.TOP);
        ClearRankingBoards(TypeRanking.FRIENDS);
        ClearRankingBoards(TypeRanking.NEAR);
        SetActive(errorRanking, false);
        SetActive(downloadingRanking, true);
    }

    public static void ShowRankings()
    {
        getAllRankingsComplete = true;
        SetActive(downloadingRanking, false);
    }

    // An error sends the request once more, then shows the error panel.
    public static void ShowErrorPanel()
    {
        // The flag is cleared before the retry, so a second error in a row reaches the panel. It
        // must be set again for the next request to get its retry.
        if (oneShotReconnect)
        {
            oneShotReconnect = false;
            state = State.EXEC_PUTSCORE;
            return;
        }

        anErrorHasOcurred = true;
        SetActive(downloadingRanking, false);
        SetActive(errorRanking, true);
    }

    public static void ClearRankingBoards(TypeRanking type)
    {
        foreach (RankData rankData in GetBoard(type))
        {
            rankData.ClearRankData();
        }
    }

    // A score in milliseconds as "mm:ss:fff" (a plain number when the ranking is not of times).
    public static string FormatStringTimeByTimeSpan(int score)
    {
        if (!isTimeScore)
        {
            return score.ToString();
        }

        TimeSpan time = TimeSpan.FromMilliseconds(score);
        // TotalMinutes keeps minutes past 59: 83456 ms gives "01:23:456", and 3723000 ms gives
        // "62:03:000".
        return string.Format("{0:00}:{1:00}:{2:000}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds);
    }

    private static RankData[] GetBoard(TypeRanking type)
    {
        switch (type)
        {
            case TypeRanking.TOP: return rankingTopRankDatas;
            case TypeRanking.FRIENDS: return rankingFriendsRankDatas;
            // Any value other than TOP and FRIENDS reads the NEAR board.
            default: return rankingNearRankDatas;
        }
    }

    private static RankData[] GetRankDatas(GameObject menu, TypeRanking type)
    {
        // The child name is built from the enum name, e.g. "pnl_TOP", so renaming a TypeRanking
        // member breaks the lookup.
        GameObject board = FindChild(menu, "pnl_" + type);
        // Inactive rows are included. A missing board gives an empty array, so clearing it does
        // nothing.
        return board != null ? board.GetComponentsInChildren<RankData>(true) : new RankData[0];
    }

    private static GameObject FindChild(GameObject root, string childName)
    {
        // Searches the root itself and every descendant, inactive ones included. The first match
        // wins.
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == childName)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    private static void SetActive(GameObject target, bool active)
    {
        // Null targets are skipped, so a menu without a loading or error panel raises no error.
        if (target != null)
        {
            target.SetActive(active);
        }
    }
}
