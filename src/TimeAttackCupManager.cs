/*
 * Menu controller for choosing a time-attack cup. On enable it resolves the managers and shows the
 * player name, falling back to the PC user name when the nickname is empty. It refreshes saved
 * best times, then shows, submits and categorises the best time of the cup at currentIndexButton.
 * Update follows the hovered button to switch cups. Confirm copies the cup setup into DirectorUp
 * statics and GameManager and opens the next menu, and the secondary button primes Manager_Ranking
 * and opens the ranking menu. savedTimeAttackTimes needs an entry under every cup's name.
 */
using UnityEngine;

public class TimeAttackCupManager : MonoBehaviour
{

    /// <summary>
    /// Aligned with menuBehaviour._buttonMenu: hovering button i selects cups[i].
    /// </summary>
    public CupManager[] cups;
    public UILabel playerName;
    public UILabel playerBestTime;

    GameManager gameManager;
    MenuManager menuManager;
    MenuBehaviour menuBehaviour;
    GameMaster gameMaster;
    DirectorUp directorUp;

    [Space(5)]
    [HideInInspector]
    public string sceneName = "Track_Lake_17";
    /// <summary>
    /// Gates the secondary-button and Cancel branches. At 0 both act normally, and at 1 Cancel only
    /// plays a sound.
    /// </summary>
    int index = 0;
    int currentIndexButton;
    /// <summary>
    /// Reset to -1 on enable, so the first hovered button always counts as a new selection.
    /// </summary>
    int previousIndexButton = -1;

    void OnEnable()
    {
        index = 0;

        gameManager = GameManager.Instance;
        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        menuBehaviour = GetComponent<MenuBehaviour>();
        gameMaster = GameMaster.Instance;
        directorUp = FindObjectOfType<DirectorUp>();

        previousIndexButton = -1;

        gameManager.activeMenu = gameObject.name;


        if (Manager_User._currentUserNickName.Equals(""))
        {
            playerName.text = Manager_User._pcUserName;
        }
        else
        {
            playerName.text = Manager_User._currentUserNickName;
        }



        // --> if we are back from gameplay we restore cup best time saved
        if (gameManager.savedTimeAttackTimesFromActivity)
        {
            // Clears both the flag and the cached times before GetTimeAttackTimes runs.
            gameManager.savedTimeAttackTimesFromActivity = false;
            gameManager.savedTimeAttackTimes = null;
        }

        gameManager.GetTimeAttackTimes(cups); // --> update best times
        
        // Reads entry [0] of the cup's time list. currentIndexButton keeps its value from earlier
        // enables, starting at 0.
        playerBestTime.text = gameManager.FormatTime(gameManager.savedTimeAttackTimes[cups[currentIndexButton].name][0], true, 3f, false);

        // Sent in whole milliseconds: 83.456 s becomes 83456, and the cast truncates any
        // remainder.
        Manager_User.SetCurrentUserScore((int)(gameManager.savedTimeAttackTimes[cups[currentIndexButton].name][0] * 1000)); // --> send user score


        Manager_Ranking.SetCategory(MenuManager.GetCategoryNumByCupName(cups[currentIndexButton].name)); // --> set category


    }

    void Update()
    {
        for (int i = 0; i < menuBehaviour._buttonMenu.Length; i++)
        {
            // si hay un boton seleccionado y no es el mismo que el anterior
            if (menuBehaviour._buttonMenu[i].state == UIButtonColor.State.Hover && previousIndexButton != i)
            {
                // Only a hover that moves to a different button updates the labels and resends the
                // score, so a steady hover does nothing each frame.
                previousIndexButton = i;
                GameMaster._currentRankingBtnIndex = i;

                // LeaderboardLogic.SetLoading reads GameManager.Instance.Cup.difficulty, so the
                // hovered cup decides which board it requests.
                gameManager.Cup = cups[i];
                currentIndexButton = i;



                playerBestTime.text = gameManager.FormatTime(gameManager.savedTimeAttackTimes[cups[currentIndexButton].name][0], true, 3f, false);
                
                Manager_User.SetCurrentUserScore((int)(gameManager.savedTimeAttackTimes[cups[currentIndexButton].name][0] * 1000)); // --> send user score

                Manager_Ranking.SetCategory(MenuManager.GetCategoryNumByCupName(cups[currentIndexButton].name)); // --> set category

            }
        }

        if (menuManager.Confirm())
        {
            DirectorUp._cup = cups[currentIndexButton];
            gameManager.Cup = DirectorUp._cup;
            DirectorUp._gameMode = DirectorUp._cup.gameMode;
            // Outside multiplayer the player count is forced to 1.
            if(GameManager.Instance.GameplayMode != GameMode.Multiplayer)
            {
                DirectorUp._numPlayers = 1;
            }
            DirectorUp._numRacers = DirectorUp._cup.NumRacers;
            // One-lap mode overrides the cup's lap count. Otherwise the first entry of laps is
            // used, together with the first track scene below.
            if (DirectorUp._oneLapCircuits)
                DirectorUp._numLaps = 1;
            else
                DirectorUp._numLaps = DirectorUp._cup.laps[0];
            sceneName = DirectorUp._cup.trackScenes[0];
            DirectorUp._useTriggersCameraFinish = false;

            gameManager.cType = ChampionType.Traditional;
            gameManager.StageName = Localization.instance.Get("LABEL_WORLDRALLYCUP_MENU");
            gameManager.NextScene = sceneName;

            // Only Arcade mode uses the computed lap count. Every other mode runs one lap.
            if (DirectorUp._gameMode == GameMode.Arcade)
            {
                gameManager.Laps = DirectorUp._numLaps;
            }
            else
            {
                gameManager.Laps = 1;
            }
            gameManager.IncludeIA = DirectorUp._cup.includeAI;
            gameManager.GameplayMode = DirectorUp._gameMode;

            menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
        }

        // Opens rankings only while index is 0.
        if (menuManager.SecondaryButton() && index == 0)
        {
            if (MenuManager.managerRanking != null)
            {
                // --> getting Manager_Ranking references
                MenuManager.managerRanking.GetAllReferences();

                // Resets the ranking request and error flags before the ranking menu opens.
                Manager_Ranking.ShowDownloading();
                Manager_Ranking.isRankingRequest = true;
                Manager_Ranking.oneShotReconnect = true;
                Manager_Ranking.oneShotReLogin = true;
                Manager_Ranking.anErrorHasOcurred = false;
                Manager_Ranking.getAllRankingsComplete = false;

                // TIME SCORE
                Manager_Ranking.isTimeScore = true;

            }
            if (MenuManager.rankingMenu != null)
            {
                MenuManager.rankingMenu.GetComponent<MenuBehaviour>()._lastMenu = gameObject;
            }

            menuManager.rankingMenuLabel.text = (gameMaster.gameType == GameType.RALLY) ? Localization.instance.Get("LABEL_WORLDRALLYCUP_MENU") : Localization.instance.Get("LABEL_ARCADE_MENU");
            // The last _nextMenu entry is the ranking menu's target.
            menuManager.ChangeMenu(menuBehaviour._nextMenu[menuBehaviour._nextMenu.Length - 1], true);

            Manager_Ranking.isGetScoreRequest = true;

            // Here the score is parsed back from the label text rather than read from
            // savedTimeAttackTimes, then converted to milliseconds.
            Manager_User.SetCurrentUserScore((int)(gameManager.FormatTimeToFloat(playerBestTime.text) * 1000)); // --> send user score
            Manager_Ranking.SetCategory(MenuManager.GetCategoryNumByCupName(cups[currentIndexButton].name)); // --> set category

            NGUITools.PlaySound(menuManager.confirmSound);

            // If the error panel is still visible, the downloading view is shown again over it.
            if (Manager_Ranking.errorRanking.activeSelf == true)
            {
                Manager_Ranking.ShowDownloading();
            }
        }

        if (menuManager.Cancel())
        {
            if (index == 1)
                NGUITools.PlaySound(menuManager.confirmSound);
            else
                menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
        }
    }

}
