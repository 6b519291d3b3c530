/*
 * Runs the championship continue screen. On enable and every frame it reads saved championship
 * progress from GameMaster, using the fields ending in 1 in two-player mode and the plain fields
 * otherwise, and shows the matching track preview, season, laps, track count and leaderboard. The
 * index field walks through up to three panels: step 0 waits for a confirm, step 1 offers training
 * (secondary button) or a race (confirm), and step 2, reached only in two-player mode, confirms
 * that choice. Each launch sets the next scene, the car picks and the AI flag on GameManager,
 * saves through GameMaster and then calls MenuManager.LaunchGame. When GameMaster requests a
 * forced reload, Start first rebuilds the cup state through CupSelector and a LoadChampionship
 * method.
 */
using UnityEngine;


public class F1ChampionshipContinue : MonoBehaviour
{
    public enum MenuType
    {
        CHAMPIONSHIP,
        TRIAL
    }


    /// <summary>
    /// One preview object per circuit index; only the entry whose index equals the current race
    /// circuit is kept active.
    /// </summary>
    public GameObject[] previews;
    public ChampionshipLeaderBoard leaderboard;
    /// <summary>
    /// Panels for steps 0, 1 and 2; every step change turns on exactly one of them and turns off
    /// the other two.
    /// </summary>
    public GameObject firstIndex, secondIndex, thirdIndex;
    public UILabel trackCount, trackLabel, seasonLabel, lapsLabel;

    /// <summary>
    /// Current step: 0 waits for the first confirm, 1 chooses training or race, 2 is the two-player
    /// confirmation.
    /// </summary>
    private int index;
    private GameMaster gameMaster;
    private GameManager gameManager;
    private MenuManager menuManager;
    private MenuBehaviour menuBehaviour;
    /// <summary>
    /// Choice carried from step 1 to step 2: true makes Confirm start a race, false starts a
    /// training session.
    /// </summary>
    private bool toRace;

    // Use this for initialization
    void Start()
    {
        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        menuBehaviour = transform.GetComponent<MenuBehaviour>();
        gameMaster = GameMaster.Instance;

        // gameManager is already set here because Unity calls OnEnable before Start. The flag is
        // cleared first, so the rebuild runs only once per request.
        if (gameMaster.forceReloadGame)
        {
            Debug.Log("FORZANDO RECARGA DE LOS DATOS");
            gameMaster.forceReloadGame = false;
            if (gameMaster.TwoPlayers)
            {
                // Start passes DirectorUp._cup itself, so CupSelector's lap block, which runs only
                // when the cup differs, is skipped on this path. The two-player load then copies
                // circuit, order and points from the fields ending in 1.
                CupSelector(DirectorUp._cup, 2);
                gameManager.Players = 2;
                LoadChampionship2Players();

            }
            else
            {
                CupSelector(DirectorUp._cup, 1);
                LoadChampionship();
            }
        }

        // This season and points split is repeated in OnEnable and Update. All three places must
        // read the same fields, or the labels and points would disagree.
        if (gameMaster.TwoPlayers)
        {
            seasonLabel.text = Localization.instance.Get("LABEL_SEASON") + " " + gameMaster.championshipSession1.ToString();
            gameManager.CupPoints = gameMaster.circuitPoints1;
        }
        else
        {
            seasonLabel.text = Localization.instance.Get("LABEL_SEASON") + " " + gameMaster.championshipSession.ToString();
            gameManager.CupPoints = gameMaster.circuitPoints;
        }
            lapsLabel.text = Localization.instance.Get("LABEL_LAPS") + ":" + GameManager.Instance.Laps.ToString();
        // ActualTrack is zero-based, so one is added for display. With ActualTrack 2 and five
        // track scenes the label reads "3 / 5".
        int trackActual = gameManager.Cup.ActualTrack + 1;
        trackCount.text = Localization.instance.Get("LABEL_TRACK") + " " + trackActual.ToString() + " / " + gameManager.Cup.trackScenes.Length.ToString();

        if (gameMaster.TwoPlayers)
        {
            // The trackNames entry is itself a localization key, so it is passed through
            // Localization a second time to get the shown name.
            trackLabel.text = Localization.instance.Get("LABEL_NEXTGP") + ": " + Localization.instance.Get(gameManager.Cup.trackNames[gameMaster.raceCircuit1]);
        }
        else
        {
            trackLabel.text = Localization.instance.Get("LABEL_NEXTGP") + ": " + Localization.instance.Get(gameManager.Cup.trackNames[gameMaster.raceCircuit]);
        }

        // Only Start resets the step to 0; OnEnable leaves index as it was.
        index = 0;
        leaderboard.GetComponent<ChampionshipLeaderBoard>().Activate();
    }


    /// <summary>
    /// Fills in the GameManager and GameMaster references if they are missing, so Start and Update
    /// can rely on them. It then sets the preview, season and points, reactivates the leaderboard
    /// and saves. The preview here is chosen by raceCircuit; in two-player mode Update reselects it
    /// by raceCircuit1 on the next frame.
    /// </summary>
    void OnEnable()
    {
        if (gameManager == null)
        {
            gameManager = GameManager.Instance;
        }
        if (gameMaster == null)
        {
            gameMaster = GameMaster.Instance;
        }

        for (int i = 0; i < previews.Length; i++)
        {
            if (gameMaster.raceCircuit == i)
            {
                previews[i].SetActive(true);
            }

            else
            {
                previews[i].SetActive(false);
            }
        }

        if (gameMaster.TwoPlayers)
        {
            seasonLabel.text = Localization.instance.Get("LABEL_SEASON") + " " + gameMaster.championshipSession1.ToString();
            gameManager.CupPoints = gameMaster.circuitPoints1;
        }
        else
        {
            seasonLabel.text = Localization.instance.Get("LABEL_SEASON") + " " + gameMaster.championshipSession.ToString();
            gameManager.CupPoints = gameMaster.circuitPoints;
        }

        leaderboard.GetComponent<ChampionshipLeaderBoard>().Activate();
        // Saves only after CupPoints has been copied, so the stored state includes the points just
        // loaded.
        gameMaster.SaveData();
    }
    // Update is called once per frame
    void Update()
    {
        // Labels are rebuilt every frame, so cup or circuit changes made elsewhere appear without
        // re-enabling this object.
        int trackActual = gameManager.Cup.ActualTrack + 1;
        trackCount.text = Localization.instance.Get("LABEL_TRACK") + " " + trackActual.ToString() + " / " + gameManager.Cup.trackScenes.Length.ToString();
        if (gameMaster.TwoPlayers)
        {
            trackLabel.text = Localization.instance.Get("LABEL_NEXTGP") + ": " + Localization.instance.Get(gameManager.Cup.trackNames[gameMaster.raceCircuit1]);
            seasonLabel.text = Localization.instance.Get("LABEL_SEASON") + " " + gameMaster.championshipSession1.ToString();
        }
        else
        {
            trackLabel.text = Localization.instance.Get("LABEL_NEXTGP") + ": " + Localization.instance.Get(gameManager.Cup.trackNames[gameMaster.raceCircuit]);
            seasonLabel.text = Localization.instance.Get("LABEL_SEASON") + " " + gameMaster.championshipSession.ToString();
        }

        // SetActive is called only when a preview's state differs from the wanted one, so
        // unchanged previews are not toggled every frame.
        for (int i = 0; i < previews.Length; i++)
        {


            if (gameMaster.TwoPlayers)
            {
                if (gameMaster.raceCircuit1 == i)
                {
                    if (!previews[i].activeSelf)
                    {
                        previews[i].SetActive(true);
                    }
                }

                else if (previews[i].activeSelf)
                {
                    previews[i].SetActive(false);
                }
            }


            else
            {
                if (gameMaster.raceCircuit == i)
                {
                    if (!previews[i].activeSelf)
                    {
                        previews[i].SetActive(true);
                    }
                }

                else if (previews[i].activeSelf)
                {
                    previews[i].SetActive(false);
                }
            }

        }

        if (index == 0)
        {
            if (menuManager.Confirm())
            {
				NGUITools.PlaySound(menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                index = 1;
                secondIndex.SetActive(true);
                firstIndex.SetActive(false);
                thirdIndex.SetActive(false);
            }

            // Returns to the menu stored in MenuBehaviour._lastMenu; the return skips the rest of
            // this frame's checks.
            if (menuManager.Cancel())
            {
                menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
                return;
            }
        }

        else if (index == 1)
        {
            // The secondary button selects training. In two-player mode it moves to step 2 with
            // toRace false, sets isTraining1 and gives player 1 the black car and player 2 the
            // blue one. In single-player mode it launches at once on the current track scene with
            // no AI.
            if (menuManager.SecondaryButton())
            {

                if (gameMaster.TwoPlayers)
                {
                    index = 2;
                    toRace = false;
                    gameMaster.isTraining1 = true;
                    gameManager.SelectCar(1, CarType.Black);
                    gameManager.SelectCar(2, CarType.Blue);

                    firstIndex.SetActive(false);
                    secondIndex.SetActive(false);
                    thirdIndex.SetActive(true);

                    NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 0.33f);
                }
                else
                {
                    gameMaster.isTraining = true;

                    gameManager.NextScene = gameManager.Cup.ActualTrackScene;
                    gameManager.IncludeIA = false;

                    gameManager.SelectCar(1, CarType.Black);
                    gameManager.IncludeIA = false;

                    gameMaster.SaveData();
                    menuManager.LaunchGame(true);
                }
            }
            // Confirm selects a race. In two-player mode the launch waits for step 2 with toRace
            // true. In single-player mode both training flags are cleared, the scene is taken from
            // trackScenes at the saved circuit, AI is turned on and the game starts.
            if (menuManager.Confirm())
            {

                if (gameMaster.TwoPlayers)
                {
                    index = 2;
                    toRace = true;
                    firstIndex.SetActive(false);
                    secondIndex.SetActive(false);
                    thirdIndex.SetActive(true);

                    NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 0.33f);
                }
                else
                {
                    gameMaster.isTraining = false;
                    gameMaster.isTraining1 = false;
                    if (gameMaster.TwoPlayers)
                    {
                        gameManager.NextScene = gameManager.Cup.trackScenes[gameMaster.raceCircuit1];
                    }
                    else
                    {
                        gameManager.NextScene = gameManager.Cup.trackScenes[gameMaster.raceCircuit];
                    }
                    gameManager.IncludeIA = true;


                    gameMaster.SaveData();
                    menuManager.LaunchGame(true);
                }
            }

            // Cancel saves and goes back to step 0, showing the first panel again.
            if (menuManager.Cancel())
            {
                NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 0.33f);
                gameMaster.SaveData();
                index = 0;
                firstIndex.SetActive(true);
                secondIndex.SetActive(false);
                thirdIndex.SetActive(false);
                return;

            }
        }

        else if (index == 2)
        {
            if (menuManager.Confirm())
            {
                // Race path: both training flags are cleared, cars are assigned per player count,
                // and the scene is trackScenes indexed by the saved circuit, so the saved circuit
                // must be a valid index.
                if (toRace)
                {
                    gameMaster.isTraining = false;
                    gameMaster.isTraining1 = false;
                    if (gameMaster.TwoPlayers)
                    {
                        gameManager.SelectCar(1, CarType.Black);
                        gameManager.SelectCar(2, CarType.Blue);
                        gameManager.NextScene = gameManager.Cup.trackScenes[gameMaster.raceCircuit1];
                    }
                    else
                    {
                        gameManager.SelectCar(1, CarType.Black);
                        gameManager.NextScene = gameManager.Cup.trackScenes[gameMaster.raceCircuit];
                    }
                    gameManager.IncludeIA = true;

                    gameMaster.SaveData();
                    menuManager.LaunchGame(true);
                }
                else
                {
                    // Training path: only the flag for the current player mode is set, and the
                    // cup's current track scene is loaded with AI turned off.
                    if (gameMaster.TwoPlayers)
                    {
                        gameMaster.isTraining1 = true;
                    }
                    else
                    {
                        gameMaster.isTraining = true;
                    }
                    
                    gameManager.NextScene = gameManager.Cup.ActualTrackScene;
                    gameManager.IncludeIA = false;
                    if (gameMaster.TwoPlayers)
                    {
                        
                        gameManager.SelectCar(1, CarType.Black);
                        gameManager.SelectCar(2, CarType.Blue);
                    }
                    else
                    {
                        gameManager.SelectCar(1, CarType.Black);
                    }

                    gameManager.IncludeIA = false;

                    gameMaster.SaveData();
                    menuManager.LaunchGame(true);


                }

                // Plays only after LaunchGame has been called on either path.
                NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 0.33f);

            }

            else if (menuManager.Cancel())
            {
                // Cancel clears toRace and returns to step 1, where training or race can be chosen
                // again.
                toRace = false;
                NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 0.33f);
                index = 1;
                firstIndex.SetActive(false);
                secondIndex.SetActive(true);
                thirdIndex.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Installs the cup on GameManager and copies its game mode, the player count and the AI flag
    /// into the DirectorUp statics. The cup and lap count change only when the cup differs from
    /// DirectorUp._cup: one lap if _oneLapCircuits is set, otherwise the cup's first laps entry.
    /// The racer count is copied from the cup unless the resulting mode is Multiplayer.
    /// </summary>
    private void CupSelector(CupManager cup, int numPlayers)
    {
        gameManager.Cup = cup;
        gameManager.GameplayMode = GameMode.Championship;
        gameManager.GameplayMode = cup.gameMode;
        DirectorUp._gameMode = cup.gameMode;
        gameManager.IncludeIA = true;
        DirectorUp._numPlayers = numPlayers;

        if (DirectorUp._cup != cup)
        {
            DirectorUp._cup = cup;


            if (DirectorUp._oneLapCircuits)
            {
                DirectorUp._numLaps = 1;
            }
            else
            {
                DirectorUp._numLaps = cup.laps[0];
            }
        }

        if (gameManager.GameplayMode != GameMode.Multiplayer)
        { 
            DirectorUp._numRacers = cup.NumRacers;
        }
        

    }

    /// <summary>
    /// Copies the single-player saved circuit, finishing order and points into GameManager; the
    /// two-player version below reads the fields ending in 1 instead.
    /// </summary>
    private void LoadChampionship()
    {
        gameManager.Cup.ActualTrack = gameMaster.raceCircuit;
        gameManager.lastPlayersOrder = gameMaster.circuitOrder;
        gameManager.CupPoints = gameMaster.circuitPoints;
    }
    private void LoadChampionship2Players()
    {
        gameManager.Cup.ActualTrack = gameMaster.raceCircuit1;
        gameManager.lastPlayersOrder = gameMaster.circuitOrder1;
        gameManager.CupPoints = gameMaster.circuitPoints1;
    }

    private void CallSave()
    {
        gameMaster.SaveData();
    }
    
}
