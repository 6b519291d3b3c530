/*
 * Runs the championship menu that offers continuing a saved championship or starting a new one,
 * for one player or two. The objects in index1Objects form the first panel, and those in
 * index2Objects form a confirmation shown before an in-progress championship is overwritten; index
 * records which panel is shown and ChangeScreens swaps them. On confirm, Update reads the hovered
 * button and calls CupSelector to make the one- or two-player cup current, then loads or resets
 * the standings saved on GameMaster before changing menu. Two-player mode uses the GameMaster
 * fields ending in 1, plus those ending in 2 for the second car.
 */
using UnityEngine;
using UnityEngine.UI;

public class F1ChampionshipSetup : MonoBehaviour {

    public bool comingFromMainMenu = true;

    private int numOfActivePlayers = 2;


    /// <summary>
    /// Racer count chosen in Start from the game type. NewChampionship and NewChampionship2Players
    /// overwrite it with the championship sizes before using it as a loop bound.
    /// </summary>
    int globalPlayers;

	public CupManager cup;
	public CupManager cup2players;
	
	/// <summary>
	/// Holds 0 while the continue/new panel is shown and 1 while the overwrite confirmation panel
	/// is shown; Update's confirm and cancel handling branches on it.
	/// </summary>
	int index;
	public UILabel[] playerLabels;
    public UILabel player2ReadyLabel;
	public GameObject[] index1Objects;
	public GameObject[] index2Objects;
	
	MenuManager menuManager;
    GameManager gameManager;
    GameMaster gameMaster;
    MenuBehaviour menuBehaviour;

	bool[] playerState;

    public bool coroutineNextMenu;
	
	
	/// <summary>
	/// Caching the singletons here matters because Unity calls OnEnable after Awake but before
	/// Start, so OnEnable's gameMaster check already finds it set on the first activation.
	/// </summary>
	void Awake()
	{
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;
	}
	
	// Use this for initialization
	void Start () 
	{
		
		gameManager = GameManager.Instance;
		menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;

		menuBehaviour = GetComponent<MenuBehaviour>();
        gameMaster = GameMaster.Instance;
        // OR uses a fixed 8 racers and F1, rally and NASCAR read their counts from DirectorUp; any
        // other type leaves globalPlayers unchanged.
        switch (gameMaster.gameType)
        {
            case GameType.OR:
                globalPlayers = 8;
                break;
            case GameType.F1:
                globalPlayers = DirectorUp._numRacersF1;
                break;
            case GameType.RALLY:
            case GameType.NASCAR:
                globalPlayers = DirectorUp._numRacers;
                break;
        }

        if (gameMaster.TwoPlayers)
        {
            // Starts with the second object of index1Objects selected when the saved championship
            // has no finished race (circuit 0 and session 0 or 1), and with the first object
            // otherwise; two-player mode checks its own saved fields.
            if (gameMaster.raceCircuit1 == 0 && gameMaster.championshipSession1 <= 1)
            {
                index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = false;
                index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = true;
                index1Objects[1].GetComponent<UIKeyNavigation>().CheckStartsSelected();
            }
            else
            {
                index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = true;
                index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = false;
                index1Objects[0].GetComponent<UIKeyNavigation>().CheckStartsSelected();
            }

        }
        else
        {
            if (gameMaster.raceCircuit == 0 && gameMaster.championshipSession <= 1)
            {
                index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = false;
                index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = true;
                index1Objects[1].GetComponent<UIKeyNavigation>().CheckStartsSelected();
            }
            else
            {
                index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = true;
                index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = false;
                index1Objects[0].GetComponent<UIKeyNavigation>().CheckStartsSelected();
            }
        }
        // Always opens on the first panel, whatever state the screen was left in.
        index = 0;
		for(int i = 0; i < index2Objects.Length; i++)
		{
			index2Objects[i].SetActive(false);
		}
		for(int i = 0; i < index1Objects.Length; i++)
		{
			index1Objects[i].SetActive(true);
		}
	}

    /// <summary>
    /// Repeats Start's selection and panel reset each time the menu is re-enabled, since Start runs
    /// only once per object; the null check skips the selection step if no GameMaster was cached.
    /// </summary>
    void OnEnable()
    {
        if (gameMaster != null)
        {
            if (gameMaster.TwoPlayers)
            {
                if (gameMaster.raceCircuit1 == 0 && gameMaster.championshipSession1 <= 1)
                {
                    index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = false;
                    index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = true;
                    index1Objects[1].GetComponent<UIKeyNavigation>().CheckStartsSelected();
                }
                else
                {
                    index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = true;
                    index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = false;
                    index1Objects[0].GetComponent<UIKeyNavigation>().CheckStartsSelected();
                }

            }
            else
            {
                if (gameMaster.raceCircuit == 0 && gameMaster.championshipSession <= 1)
                {
                    index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = false;
                    index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = true;
                    index1Objects[1].GetComponent<UIKeyNavigation>().CheckStartsSelected();
                }
                else
                {
                    index1Objects[0].GetComponent<UIKeyNavigation>().startsSelected = true;
                    index1Objects[1].GetComponent<UIKeyNavigation>().startsSelected = false;
                    index1Objects[0].GetComponent<UIKeyNavigation>().CheckStartsSelected();
                }
            }
        }

        index = 0;
        for (int i = 0; i < index2Objects.Length; i++)
        {
            index2Objects[i].SetActive(false);
        }
        for (int i = 0; i < index1Objects.Length; i++)
        {
            index1Objects[i].SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		// Confirm is ignored until the MenuBehaviour allows continuing.
		if (menuBehaviour.allowContinue && menuManager.Confirm())
		{
			switch (index)
			{
			case 0:
				{
                    // Button 1 starts a new championship. Session 1 with circuit 0 means one was
                    // created but no race has finished, so it is reused without a reset. Session 0
                    // means none exists, so one is created at once. Any other state holds progress
                    // that a reset would zero, so the confirmation panel is shown instead.
                    if (menuBehaviour._buttonMenu[1].state == UIButtonColor.State.Hover)
                    {
                        if (gameMaster.TwoPlayers)
                        {
                            if (gameMaster.championshipSession1 == 1 && gameMaster.raceCircuit1 == 0)
                            {
                                index = 0;
                                ChangeScreens(index);
                                CupSelector(cup2players, 2);
                                gameManager.Players = 2;
                                // Prepared for jumping the championship menu
                                menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);
                            }
                            else
                            {
                                if (gameMaster.championshipSession1 == 0)
                                {
                                    index = 0;
                                    ChangeScreens(index);
                                    CupSelector(cup2players, 2);
                                    gameManager.Players = 2;
									// ResetCup and Reset2PlayersMasterCup run before
									// NewChampionship2Players, which then zeroes the standings,
									// marks session 1 and saves.
									gameManager.Cup.ResetCup();
                                    gameMaster.Reset2PlayersMasterCup();

                                    NewChampionship2Players();

                                    // Prepared for jumping the championship menu
                                    menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);
                                }
                                else
                                {
                                    // A championship is in progress, so confirmation is asked for
                                    // instead of overwriting it; the next confirm is handled by
                                    // case 1.
                                    index = 1;
                                    ChangeScreens(index);
                                }
                            }

                        }
                        else
                        {


                            if (gameMaster.championshipSession == 1 && gameMaster.raceCircuit == 0)
                            {
                                index = 0;
                                ChangeScreens(index);
                                CupSelector(cup, 1);


                                // Prepared for jumping the championship menu
                                menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);

                            }
                            else
                            {
                                if (gameMaster.championshipSession == 0)
                                {
                                    index = 0;
                                    ChangeScreens(index);
                                    CupSelector(cup, 1);
									gameManager.Cup.ResetCup();
                                    gameMaster.ResetMasterCup();

                                    NewChampionship();

                                    // Prepared for jumping the championship menu
                                    menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);
                                }
                                else
                                {
                                    index = 1;
                                    ChangeScreens(index);
                                }
                            }

                        }
                    }
                    else if (menuBehaviour._buttonMenu[0].state == UIButtonColor.State.Hover)
                    {
                        // Button 0 continues the saved championship; CupSelector must run first
                        // because LoadChampionship writes into the GameManager.Cup it sets.
                        if (gameMaster.TwoPlayers)
                        {
                            index = 0;
                            ChangeScreens(index);
                            CupSelector(cup2players, 2);
                            gameManager.Players = 2;
                            LoadChampionship2Players();
                            menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
                        }
                        else
                        {
                            index = 0;
                            ChangeScreens(index);
                            CupSelector(cup, 1);
                            LoadChampionship();
                            menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
                        }
                    }

                    break;
				}
			// Overwrite confirmed, so this takes the same reset path as starting with no
			// championship and then opens the new-championship menu.
			case 1:
				{
					if(gameMaster.TwoPlayers)
					{
						index = 0;
						ChangeScreens(index);
						CupSelector(cup2players, 2);
                        gameManager.Players = 2;
                        gameManager.Cup.ResetCup();
                        gameMaster.Reset2PlayersMasterCup();

                        NewChampionship2Players();

                        // Prepared for jumping the championship menu
                        menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);

					}
					else
					{
						index = 0;
						ChangeScreens(index);
						CupSelector(cup, 1);
						gameManager.Cup.ResetCup();
                        gameMaster.ResetMasterCup();
						
						NewChampionship();

                        // Prepared for jumping the championship menu
                        menuManager.ChangeMenu(menuBehaviour._nextMenu[1], true);
					}
				break;
				}
			}
			
		}
		
		// Cancel from the first panel leaves cup mode and returns to the previous menu; from the
		// confirmation panel it only returns to the first panel.
		if (menuManager.Cancel())
		{
			switch (index)
			{
				case 0:
				{
					ChangeScreens(index);
                   
                    gameManager.DesactivateCupMode();
					
					menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
				break;
				}
				case 1:
				{
					index = 0;
					ChangeScreens(index);
				break;
				}
			}
		}
	}
	
	/// <summary>
	/// An index of 1 shows the confirmation objects and hides the first-panel objects; any other
	/// value does the reverse.
	/// </summary>
	void ChangeScreens(int index)
	{
		bool x = index == 1;
		for(int i = 0; i < index1Objects.Length; i++)
		{
			index1Objects[i].SetActive(!x);
		}
		for(int i = 0; i < index2Objects.Length; i++)
		{
			index2Objects[i].SetActive(x);
		}
	}

    /// <summary>
    /// Makes the given cup current for both GameManager and the static DirectorUp settings, and
    /// sets the player count used by the retire menu. The gameplay mode ends up as the cup's own
    /// mode.
    /// </summary>
    void CupSelector(CupManager cup, int numPlayers)
    {
        gameManager.Cup = cup;
        gameManager.GameplayMode = GameMode.Championship;

        gameManager.GameplayMode = cup.gameMode;

        DirectorUp._gameMode = cup.gameMode;


        gameManager.IncludeIA = true;

        // Saving the number of players for the Retire Menu
        DirectorUp._numPlayers = numPlayers;

        // Checking if its the first time, to load Player prefs instead of Designer prefs
        if (DirectorUp._cup != cup)
        {
            // Laps are reset only when a different cup becomes current, so reselecting the same
            // cup keeps the lap count already stored. One-lap circuits force 1; otherwise the
            // cup's first lap entry is used.
            DirectorUp._cup = cup;

            // Save lap number
            if (DirectorUp._oneLapCircuits)
            {
                DirectorUp._numLaps = 1;
            }
            else
            {
                DirectorUp._numLaps = cup.laps[0];
            }
        }

        // New way of saving the number of players
        if (gameManager.GameplayMode != GameMode.Multiplayer)
        {
            // In multiplayer mode the racer count is left as set elsewhere rather than taken from
            // the cup.
            DirectorUp._numRacers = cup.NumRacers;
        }
    }


    /// <summary>
    /// Clears the player count, plays the cursor sound and returns to the menu set as _lastMenu.
    /// </summary>
    void BackMenu()
    {
        // Reseting game mode variables, so we can't get into the game without pressing another menu button
        GameManager.Instance.Players = 0;


        // AUDIO-> You push the button (for switching to "select car")
        NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);

        // Calling last menu (select car)
        transform.root.GetComponent<MenuManager>().ChangeMenu(GetComponent<MenuBehaviour>()._lastMenu, true);
    }
	
	/// <summary>
	/// Restores the single-player championship from GameMaster: current track, finishing order and
	/// points. GameManager.Cup must already be set by CupSelector.
	/// </summary>
	void LoadChampionship()
	{
        gameManager.Cup.ActualTrack = gameMaster.raceCircuit;
        gameManager.lastPlayersOrder = gameMaster.circuitOrder;
        gameManager.CupPoints = gameMaster.circuitPoints;
	}

    void LoadChampionship2Players()
    {
        gameManager.Cup.ActualTrack = gameMaster.raceCircuit1;
        gameManager.lastPlayersOrder = gameMaster.circuitOrder1;
        gameManager.CupPoints = gameMaster.circuitPoints1;
    }

    /// <summary>
    /// Starts a fresh single-player championship. It zeroes the first globalPlayers order and point
    /// entries, which needs both collections to be at least _championshipPlayers long, then returns
    /// to track 0, sets session 1, resets the car upgrades and saves.
    /// </summary>
    void NewChampionship()
    {
        // Reinit the new arrays for the amount of players
        globalPlayers = DirectorUp._championshipPlayers;

        gameMaster.raceCircuit = 0;
        
        for (int P = 0; P < globalPlayers; P++)
        {
            gameMaster.circuitOrder[P] = 0;
            gameMaster.circuitPoints[P] = 0;
        }
        gameManager.Cup.ActualTrack = 0;

        // Session 1 with circuit 0 is the state that Update treats as a new championship it can
        // reuse without resetting.
        gameMaster.championshipSession = 1;

        // Upgrade points go back to 0 and each car stat goes back to 1.
        gameMaster.saveCarPoints = 0;
        gameMaster.saveCarMaxSpeed = 1;
        gameMaster.saveCarAcceleration = 1;
        gameMaster.saveCarBrake = 1;
        gameMaster.saveCarKers = 1;
        gameMaster.saveCarDrag = 1;
        gameMaster.saveCarTraction = 1;

        // Setting stage name when not clicking on the select track button
        gameManager.StageName = gameManager.Cup.ActualTrackName;
        Debug.Log(gameManager.Cup.ActualTrackName);

        gameManager.lastPlayersOrder = gameMaster.circuitOrder;
        gameManager.CupPoints = gameMaster.circuitPoints;
        gameMaster.SaveData();
    }

    /// <summary>
    /// Two-player version of NewChampionship: the championship uses the fields ending in 1 and is
    /// sized by _championshipPlayers2pMode.
    /// </summary>
    void NewChampionship2Players()
    {
        // Reinit the new arrays for the amount of players
        globalPlayers = DirectorUp._championshipPlayers2pMode;

        gameMaster.raceCircuit1 = 0;
       
        for (int P = 0; P < globalPlayers; P++)
        {
            gameMaster.circuitOrder1[P] = 0;
            gameMaster.circuitPoints1[P] = 0;
        }
        gameManager.Cup.ActualTrack = 0;

        gameMaster.championshipSession1 = 1;

        // The fields ending in 1 and those ending in 2 each get points 0 and every stat set to 1.
        gameMaster.saveCarPoints1 = 0;
        gameMaster.saveCarMaxSpeed1 = 1;
        gameMaster.saveCarAcceleration1 = 1;
        gameMaster.saveCarBrake1 = 1;
        gameMaster.saveCarKers1 = 1;
        gameMaster.saveCarDrag1 = 1;
        gameMaster.saveCarTraction1 = 1;

        gameMaster.saveCarPoints2 = 0;
        gameMaster.saveCarMaxSpeed2 = 1;
        gameMaster.saveCarAcceleration2 = 1;
        gameMaster.saveCarBrake2 = 1;
        gameMaster.saveCarKers2 = 1;
        gameMaster.saveCarDrag2 = 1;
        gameMaster.saveCarTraction2 = 1;

        // Setting stage name when not clicking on the select track button
        gameManager.StageName = gameManager.Cup.ActualTrackName;
        Debug.Log(gameManager.Cup.ActualTrackName);

        gameManager.lastPlayersOrder = gameMaster.circuitOrder1;
        gameManager.CupPoints = gameMaster.circuitPoints1;
        gameMaster.SaveData();
    }
}
