/*
 * Drives a leaderboard screen with three lists of rows (global, friends, and the player's own
 * standing) and switches between them by whichever tab button the pointer hovers. Each frame
 * Update reads the hover state into cursor, ShowRanking activates the chosen list's rows, and
 * UpdateData then writes names, formatted times and ranks from LeaderboardLogic into those rows
 * and re-hides rows that have no data. Nothing is shown until LeaderboardLogic reports ready.
 * OnEnable caches the managers and hides every row, so each opening of the menu starts with empty
 * lists. Confirm and cancel input leave the menu through MenuBehaviour's next and last menu
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingMenu : MonoBehaviour
{
    public GameObject[] lists;
    int activeList = -1;

    /// <summary>
    /// Tab buttons, read by array index: index 0 selects the global list, 1 the friends list and 2
    /// the player's own list in ShowRanking; any further index matches no case there.
    /// </summary>
    public UIButton[] buttons;
    public UILabel cupTitle;

    /// <summary>
    /// Rows in display order, top to bottom; in the global list and the short friends list a row's
    /// index plus one is the rank written into it.
    /// </summary>
    public List<RankingItem> globalRanking;
    /// <summary>
    /// The windowed friends path writes rows 0 to 7 by fixed index, so this list needs at least
    /// eight rows when the player ranks ninth or lower.
    /// </summary>
    public List<RankingItem> friendsRanking;
    public List<RankingItem> yourPosition;

    /// <summary>
    /// Tab index 0, 1 or 2 picked from hovered buttons each frame; it falls back to 0 when nothing
    /// is hovered.
    /// </summary>
    int cursor;

    bool dataDone;

    MenuManager menuManager;
    MenuBehaviour menuBehaviour;

    GameManager gameManager;
    LeaderboardLogic leaderboardLogic;

    void OnEnable()
    {
        // Manager references are looked up only on the first enable and reused on later ones.
        if (gameManager == null)
        {
            gameManager = GameManager.Instance;
            menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
            menuBehaviour = GetComponent<MenuBehaviour>();
        }

        // Uses Unity's object truth test, so a destroyed component also counts as missing here.
        if (!leaderboardLogic)
        {
            leaderboardLogic = GetComponent<LeaderboardLogic>();
        }

        // All rows start hidden because ShowRanking shows nothing until the leaderboard data is
        // ready.
        for (int i = 0; i < globalRanking.Count; i++)
            globalRanking[i].gameObject.SetActive(false);

        for (int i = 0; i < friendsRanking.Count; i++)
            friendsRanking[i].gameObject.SetActive(false);

        for (int i = 0; i < yourPosition.Count; i++)
            yourPosition[i].gameObject.SetActive(false);


        dataDone = false;
        // The title is refreshed from the current cup on every enable, so reopening the menu for
        // another cup shows the new name.
        cupTitle.text = gameManager.Cup.cupName;
    }

    void Update()
    {
        #region Check cursor movement
        bool cursorDetected = false;

        // The loop does not stop at the first hovered button, so if several report Hover the one
        // with the highest index wins.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].state == UIButtonColor.State.Hover)
            {
                cursorDetected = true;
                cursor = i;
            }
        }

        // With no hovered button the global list is shown.
        if (!cursorDetected)
            cursor = 0;
        #endregion

        // Order matters: ShowRanking reactivates every row of the selected list, then UpdateData
        // hides rows without data in the same frame before rendering. Reversed, rows past the end
        // of the data would be visible, and the colouring step, which touches only active rows,
        // would miss rows just shown.
        ShowRanking();
        UpdateData();

        #region confirm and cancel
        // Both inputs are checked every frame while this menu is active, and each switches menus
        // through MenuManager.
        if (menuManager.Confirm())
            menuManager.ChangeMenu(menuBehaviour._nextMenu[0]);

        if (menuManager.Cancel())
            menuManager.ChangeMenu(menuBehaviour._lastMenu);
        #endregion
    }

    #region Ranking Managers
    /// <summary>
    /// Only visibility is set here; row contents are written by UpdateData.
    /// </summary>
    public void ShowRanking()
    {
        if (leaderboardLogic.ready)
        {
            // A cursor value outside 0 to 2 leaves every row as it was.
            switch (cursor)
            {
                case 0:
                    for (int i = 0; i < globalRanking.Count; i++)
                        globalRanking[i].gameObject.SetActive(true);
                    for (int i = 0; i < friendsRanking.Count; i++)
                        friendsRanking[i].gameObject.SetActive(false);
                    for (int i = 0; i < yourPosition.Count; i++)
                        yourPosition[i].gameObject.SetActive(false);
                    break;

                case 1:
                    for (int i = 0; i < globalRanking.Count; i++)
                        globalRanking[i].gameObject.SetActive(false);
                    for (int i = 0; i < friendsRanking.Count; i++)
                        friendsRanking[i].gameObject.SetActive(true);
                    for (int i = 0; i < yourPosition.Count; i++)
                        yourPosition[i].gameObject.SetActive(false);
                    break;

                case 2:
                    for (int i = 0; i < globalRanking.Count; i++)
                        globalRanking[i].gameObject.SetActive(false);
                    for (int i = 0; i < friendsRanking.Count; i++)
                        friendsRanking[i].gameObject.SetActive(false);
                    for (int i = 0; i < yourPosition.Count; i++)
                        yourPosition[i].gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            // While data is not ready every row is hidden, so old contents never show during
            // loading.
            for (int i = 0; i < globalRanking.Count; i++)
                globalRanking[i].gameObject.SetActive(false);
            for (int i = 0; i < friendsRanking.Count; i++)
                friendsRanking[i].gameObject.SetActive(false);
            for (int i = 0; i < yourPosition.Count; i++)
                yourPosition[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rewrites all row texts every frame rather than once per data load.
    /// </summary>
    void UpdateData()
    {
        if (leaderboardLogic.ready)
        {
            int position = 0;
            int i;

            // Rows past the number of returned names are hidden. Example: 5 names and 10 rows give
            // ranks 1 to 5 on rows 0 to 4 and hide rows 5 to 9. Scores are read at the same index
            // as names, so leaderboardScores must be at least as long as leaderboardNames.
            for (i = 0; i < globalRanking.Count; i++)
            {
                if (i < leaderboardLogic.leaderboardNames.Length)
                {
                    position = i + 1;
                    globalRanking[i].GetComponent<RankingItem>().nnid.text = leaderboardLogic.leaderboardNames[i];
                    globalRanking[i].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic.leaderboardScores[i]);
                    globalRanking[i].GetComponent<RankingItem>().position.text = position.ToString();
                }
                else
                {
                    globalRanking[i].gameObject.SetActive(false);
                }
            }

            // Finds the player's index in the friends data by exact name match; the last match
            // wins, and if the player is absent the index stays 0 and the short path below is
            // used.
            int selectedPosition = 0;
            for (i = 0; i < leaderboardLogic.finalFriendsNames.Length; i++)
            {
                if (leaderboardLogic.finalFriendsNames[i] == GameMaster.Instance.XboxName)
                {
                    selectedPosition = i;
                }
            }

            // An index above 7 means rank 9 or worse, so a window centred on the player replaces
            // the top of the list.
            if (selectedPosition > 7)
            {
                OnScreenLog.Add("RankingMenu: player is in a position higher than 8");
                int finalPosition;

                //0
                finalPosition = selectedPosition + 1;
                // The player goes on row 4 and the four friends above go on rows 3 to 0. Example:
                // selectedPosition 10 puts rank 11 on row 4 and indices 9, 8, 7, 6 (ranks 10 to 7)
                // on rows 3 to 0; since the index is at least 8, index minus 4 never goes below 4.
                friendsRanking[4].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition];
                friendsRanking[4].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition]);
                friendsRanking[4].GetComponent<RankingItem>().position.text = finalPosition.ToString();

                //1
                finalPosition = selectedPosition + 1 - 1;
                friendsRanking[3].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition - 1];
                friendsRanking[3].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition - 1]);
                friendsRanking[3].GetComponent<RankingItem>().position.text = finalPosition.ToString();

                //2
                finalPosition = selectedPosition + 1 - 2;
                friendsRanking[2].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition - 2];
                friendsRanking[2].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition - 2]);
                friendsRanking[2].GetComponent<RankingItem>().position.text = finalPosition.ToString();

                //3
                finalPosition = selectedPosition + 1 - 3;
                friendsRanking[1].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition - 3];
                friendsRanking[1].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition - 3]);
                friendsRanking[1].GetComponent<RankingItem>().position.text = finalPosition.ToString();

                //4
                finalPosition = selectedPosition + 1 - 4;
                friendsRanking[0].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition - 4];
                friendsRanking[0].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition - 4]);
                friendsRanking[0].GetComponent<RankingItem>().position.text = finalPosition.ToString();

                //5
                if (leaderboardLogic.finalFriendsNames.Length > (selectedPosition + 1))
                {
                    // Rows 5 to 7 hold up to three friends below the player, each only if that
                    // index exists. Example: 12 names and selectedPosition 10 put index 11 (rank
                    // 12) on row 5 and hide rows 6 and 7.
                    finalPosition = selectedPosition + 1 + 1;
                    friendsRanking[5].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition + 1];
                    friendsRanking[5].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition + 1]);
                    friendsRanking[5].GetComponent<RankingItem>().position.text = finalPosition.ToString();
                }
                else
                {
                    // Hides from row 5 to the end of the list, which also covers any rows past row
                    // 7; the checks for rows 6 and 7 then fail too and repeat the hiding.
                    for (i = 5; i < friendsRanking.Count; i++)
                    {
                        friendsRanking[i].gameObject.SetActive(false);
                    }
                }

                //6
                if (leaderboardLogic.finalFriendsNames.Length > (selectedPosition + 2))
                {
                    finalPosition = selectedPosition + 1 + 2;
                    friendsRanking[6].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition + 2];
                    friendsRanking[6].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition + 2]);
                    friendsRanking[6].GetComponent<RankingItem>().position.text = finalPosition.ToString();
                }
                else
                {
                    // Hides row 6 and all rows after it when only one friend ranks below the
                    // player.
                    for (i = 6; i < friendsRanking.Count; i++)
                    {
                        friendsRanking[i].gameObject.SetActive(false);
                    }
                }

                //7
                if (leaderboardLogic.finalFriendsNames.Length > (selectedPosition + 3))
                {
                    finalPosition = selectedPosition + 1 + 3;
                    friendsRanking[7].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[selectedPosition + 3];
                    friendsRanking[7].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic._finalFriendsScores[selectedPosition + 3]);
                    friendsRanking[7].GetComponent<RankingItem>().position.text = finalPosition.ToString();
                }
                else
                {
                    // Hides row 7 and all rows after it when only two friends rank below the
                    // player.
                    for (i = 7; i < friendsRanking.Count; i++)
                    {
                        friendsRanking[i].gameObject.SetActive(false);
                    }
                }

            }
            else
            {
                // For ranks 1 to 8 the friends list is filled from the top, so a player at index 3
                // appears on row 3 with rank 4.
                for (i = 0; i < friendsRanking.Count; i++)
                {
                    if (i < leaderboardLogic.finalFriendsNames.Length)
                    {
                        position = i + 1;
                        friendsRanking[i].GetComponent<RankingItem>().nnid.text = leaderboardLogic.finalFriendsNames[i];
                        friendsRanking[i].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic.finalFriendsScores[i]);
                        friendsRanking[i].GetComponent<RankingItem>().position.text = position.ToString();
                    }
                    else
                    {
                        friendsRanking[i].gameObject.SetActive(false);
                    }
                }
            }

            // Rank text here comes from yourPositions instead of the row index, since these rows
            // show the player's surrounding global standing; times use the FormatTime overload
            // with extra arguments.
            for (i = 0; i < yourPosition.Count; i++)
            {
                if (i < leaderboardLogic.yourNames.Length)
                {
                    yourPosition[i].GetComponent<RankingItem>().nnid.text = leaderboardLogic.yourNames[i];
                    yourPosition[i].GetComponent<RankingItem>().score.text = gameManager.FormatTime(leaderboardLogic.yourScores[i], true, 3);
                    yourPosition[i].GetComponent<RankingItem>().position.text = leaderboardLogic.yourPositions[i].ToString();
                }
                else
                {
                    yourPosition[i].gameObject.SetActive(false);
                }
            }
        }

        #region Text color

        // Colouring runs even when data is not ready, but then ShowRanking has hidden every row so
        // nothing is changed. Active rows whose name equals the player's name turn yellow and all
        // others are reset to white, which matters because rows are reused when data shifts.
        for (int i = 0; i < globalRanking.Count; i++)
        {
            if (globalRanking[i].gameObject.activeSelf)
            {
                if (globalRanking[i].nnid.text == GameMaster.Instance.XboxName)
                {
                    globalRanking[i].nnid.color = Color.yellow;
                    globalRanking[i].score.color = Color.yellow;
                    globalRanking[i].position.color = Color.yellow;
                }
                else
                {
                    globalRanking[i].nnid.color = Color.white;
                    globalRanking[i].score.color = Color.white;
                    globalRanking[i].position.color = Color.white;
                }
            }
        }

        // Applies the same yellow-for-player, white-for-others rule to the friends rows, again
        // touching only active rows.
        for (int i = 0; i < friendsRanking.Count; i++)
        {
            if (friendsRanking[i].gameObject.activeSelf)
            {
                if (friendsRanking[i].nnid.text == GameMaster.Instance.XboxName)
                {
                    friendsRanking[i].nnid.color = Color.yellow;
                    friendsRanking[i].score.color = Color.yellow;
                    friendsRanking[i].position.color = Color.yellow;
                }
                else
                {
                    friendsRanking[i].nnid.color = Color.white;
                    friendsRanking[i].score.color = Color.white;
                    friendsRanking[i].position.color = Color.white;
                }
            }
        }

        // Applies the same colouring to the player's own list, where the player's row is normally
        // among the shown entries.
        for (int i = 0; i < yourPosition.Count; i++)
        {
            if (yourPosition[i].gameObject.activeSelf)
            {
                if (yourPosition[i].nnid.text == GameMaster.Instance.XboxName)
                {
                    yourPosition[i].nnid.color = Color.yellow;
                    yourPosition[i].score.color = Color.yellow;
                    yourPosition[i].position.color = Color.yellow;
                }
                else
                {
                    yourPosition[i].nnid.color = Color.white;
                    yourPosition[i].score.color = Color.white;
                    yourPosition[i].position.color = Color.white;
                }
            }
        }
        #endregion

        #region Check for 'WWWWWWWWWWWWWWWW' xbox names and disable the rank item
        // Rows whose name text is exactly the sixteen-W string are hidden after filling and
        // colouring; since ShowRanking reactivates rows each frame, this check must run every
        // frame after it.
        for (int i = 0; i < friendsRanking.Count; i++)
        {
            if (friendsRanking[i].nnid.text == "WWWWWWWWWWWWWWWW")
            {
                friendsRanking[i].gameObject.SetActive(false);
            }
        }

        // Applies the same hiding to the player's own list.
        for (int i = 0; i < yourPosition.Count; i++)
        {
            if (yourPosition[i].nnid.text == "WWWWWWWWWWWWWWWW")
            {
                yourPosition[i].gameObject.SetActive(false);
            }
        }

        // Applies the same hiding to the global list.
        for (int i = 0; i < globalRanking.Count; i++)
        {
            if (globalRanking[i].nnid.text == "WWWWWWWWWWWWWWWW")
            {
                globalRanking[i].gameObject.SetActive(false);
            }
        }
        #endregion

    }

    #endregion

}
