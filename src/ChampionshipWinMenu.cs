/*
 * Shown after a cup is won. Start shows the icon for the cup's difficulty and asks GameMaster to
 * unlock the next cup. It then either enables DisableCupMode (outside a season championship) or
 * rewinds the cup to its first track. Update waits for confirm. If something was unlocked and the
 * difficulty isn't Speedy, the first confirm swaps the icon for the unlock screen and the second
 * opens the next menu. In the other cases a single confirm moves on. cupIcons and winMenus are
 * indexed by the difficulty's integer value.
 */
using UnityEngine;

public class ChampionshipWinMenu : MonoBehaviour
{
    public GameObject[] winMenus;
    public GameObject[] cupIcons;
    private GameManager gameManager;
    private GameMaster gameMaster;
    private MenuManager menuManager;
    private MenuBehaviour menuBehaviour;
    /// <summary>
    /// Becomes true once the unlock screen is shown, so the next confirm leaves the menu.
    /// </summary>
    private bool unlocksScreen;
    /// <summary>
    /// Holds the result of UnlockCup. Start always overwrites it.
    /// </summary>
    private bool hasToDo = true;
    private int aux;

    private void Start()
    {
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;
        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        menuBehaviour = GetComponent<MenuBehaviour>();

        // For example, a cup whose difficulty value is 2 shows cupIcons[2] and requests cup 3
        // below.
        cupIcons[(int)gameManager.Cup.difficulty].SetActive(true);

        int nextCup = (int)gameManager.Cup.difficulty + 1;

        Debug.Log("ChampionshipWinMenu: calling unlock for cup" + nextCup.ToString());

        hasToDo = GameMaster.Instance.UnlockCup((int)gameManager.Cup.difficulty + 1);

        if (hasToDo)
        {
            OnScreenLog.Add("UnlockCup returned true");
        }
        else
        {
            OnScreenLog.Add("UnlockCup returned false");
        }

        if (!gameManager.cup.SeasonChampionship)
        {
            OnScreenLog.Add("ChampionshipWinMenu: after all, disabled cup mode");
            // Cup mode is switched off in DisableCupMode.OnDisable, so it only happens when that
            // component or this object is disabled later.
            GetComponent<DisableCupMode>().enabled = true;
        }
        else
        {
            // Puts the cup back on its first track, so the next season starts from track 0.
            gameManager.Cup.actualTrack = 0;
            gameManager.Cup.ActualTrackName = gameManager.Cup.trackNames[0];

            OnScreenLog.Add("SE HA CAMBIADO BIEN");
        }
    }

    private void Update()
    {
        if (menuManager.Confirm())
        {
            if (gameManager.Cup.difficulty != Difficulty.Speedy)
            {
                if (hasToDo)
                {
                    if (!unlocksScreen)
                    {
                        // An out-of-range difficulty index is logged on screen instead of throwing
                        // out of Update.
                        try
                        {
                            // Set before the array accesses, so the next confirm moves on even if
                            // showing the screen failed.
                            unlocksScreen = true;
                            cupIcons[(int)gameManager.Cup.difficulty].SetActive(false);
                            winMenus[(int)gameManager.Cup.difficulty].SetActive(true);

                            OnScreenLog.Add("ChampionshipMenu: going to unlocks");

                            for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++)
                            {
                                gameManager.lastPlayersOrder[i] = 0;
                            }
                        }
                        catch (System.Exception e)
                        {
                            OnScreenLog.Add("ChampionshipWinMenu: " + e);
                        }
                    }

                    else
                    {
                        OnScreenLog.Add("ChampionshipMenu: ya ha estado en unlocks");

                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                        {
                            // For rally and NASCAR, PC data is reloaded before leaving the unlock
                            // screen.
                            gameMaster.LoadPCData();
                        }
                        menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
                    }
                }
                else
                {
                    OnScreenLog.Add("ChampionshipMenu: no desbloqueado nada");
                    menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
                }
            }
            else
            {
                OnScreenLog.Add("ChampionshipMenu: difficulty Speedy, unlocking last cup");
                // Speedy skips the unlock screen whatever UnlockCup returned, but still clears the
                // last player order.
                for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++)
                {
                    gameManager.lastPlayersOrder[i] = 0;
                }

                menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
            }
        }
    }
}
