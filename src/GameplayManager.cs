/*
 * Sets up and runs one race scene. Awake copies scene-level overrides into the static DirectorUp
 * and Manager_Boost settings, builds one post-process profile per player count and sizes the
 * grid-order arrays. It then fills Race_Manager's AIRacerPrefab slots with human and AI car
 * prefabs in grid order. Update applies the initial post-process profile once a camera is found,
 * swaps to the finish profile after the race ends (rally and NASCAR only), and schedules the real
 * race start preRaceCounter seconds after Race_Manager reports ready. GetPlayerNumber reads the
 * playersOrder and lastPlayersOrder arrays that GeneratePlayers fills during Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;
using RTLTMPro;
using System;
using UnityStandardAssets.Effects;
using UnityEngine.Rendering.PostProcessing;

public class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Number of grid slots, chosen in Awake by game type: 8 for OR, 4 for rally multiplayer,
    /// otherwise DirectorUp._numRacers. Being static, it keeps the value from an earlier Awake when
    /// the game type matches no case.
    /// </summary>
    private static int globalPlayers;
    /// <summary>
    /// Delay in seconds between Race_Manager first reporting IsRaceReady and the call to
    /// RaceDefinitive, which actually starts the race.
    /// </summary>
    public float preRaceCounter;
    /// <summary>
    /// For OR races, IncludePlayer maps the chosen CarType to a human prefab and IncludeIA maps the
    /// difficulty to an AI prefab. The F1 pair is also the fallback for rally and NASCAR when no
    /// matching prefab is found.
    /// </summary>
    public GameObject aiPrefabVeryHard, humanPrefabVeryHard;
    public GameObject aiPrefabHard, humanPrefabHard;
    public GameObject aiPrefabMedium, humanPrefabMedium;
    public GameObject aiPrefabEasy, humanPrefabEasy;
    public GameObject aiPrefabSpeedy, humanPrefabSpeedy;
    public GameObject aiPrefabF1, humanPrefabF1;
    /// <summary>
    /// Indexed by player number minus one in GetPlayerColor, so player 1 uses element 0.
    /// </summary>
    public List<Texture> playerColors;

    public List<int> playerPoints;


    [Space(5)]
    public bool showFPS;


    [Space(20)]
    public bool turnOnCarsLights;



    [Space(20)]
    [Header("POSTPROCESSING:")]
    [Space(2)]
    public PostProcessProfile initialPostProcessProfile; //This one wont be used if initialPostProcessProfileArray contains something
    public PostProcessProfile finishPostProcessProfile; //This one wont be used if finishPostProcessProfileArray contains something
     [Header("multiplayer")]
    [Space(2)]
    public PostProcessProfile[] initialPostProcessProfileArray;  
    public PostProcessProfile[] finishPostProcessProfileArray;

    
    /// <summary>
    /// Set once the matching profile has been assigned to mainPostProcessVolume, so Update assigns
    /// each profile at most once per scene.
    /// </summary>
    private bool initialPostProcessProfileApplied;
    private bool finalPostProcessProfileApplied;

    /// <summary>
    /// Nothing in this class sets this to true, so Update only swaps to the finish profile after
    /// some other script enables it.
    /// </summary>
    [HideInInspector]
    public bool enableFinalPostProcessing;


    /// <summary>
    /// When overridingDirectorUpSettings is true, Awake resets DirectorUp and then copies every
    /// field in this block into DirectorUp's static fields of the same name.
    /// </summary>
    [Space(20)]
    [Header("DirectorUp OVERRRIDE Settings (by Scene):")]
    [Space(2)]
    public bool overridingDirectorUpSettings;
    //CAMERAS
    [Space(5)]
    [Header("CAMERAS Settings")]
    [Space(5)]
    public bool changeLayerCullDistancesCamera;
    public float layerCullDistance_VeryLarge;
    public float layerCullDistance_Large;
    public float layerCullDistance_Medium;
    public float layerCullDistance_Small;
    public float layerCullDistance_VerySmall;
    [Space(2)]
    public float layerCullDistance_AI;
    public float layerCullDistance_Obstacle;
    public float layerCullDistance_AI_Obstacle;
    public float layerCullDistance_Ignore;
    public float layerCullDistance_MaterialDetection;

    [Space(10)]
    [Header("POSTPROCESSING Settings")]
    [Space(5)]
    public bool changePostProcessing;
    public bool usePostProcessingBlending;



    [Space(20)]
    [Header("Manager_Boost OVERRRIDE Settings (by Scene):")]
    [Space(2)]
    public bool overridingManagerBoostSettings;

    [Space(5)]
    [Header("Boost Mode Settings")]
    [Space(2)]
    public int boostWidth;
    public int boostHeight;
    public int boostHz;
    public string boostQualityName;

    [Space(10)]
    [Header("Normal Mode Settings")]
    [Space(2)]
    public int normalWidth;
    public int normalHeight;
    public int normalHz;
    public string normalQualityName;


    [Space(20)]
    [SerializeField]
    private DirectorUp directorUp;
    GameManager gameManager;
    GameMaster gameMaster;
    Race_Manager raceManager;
    Race_Audio raceAudio;
    SoundBank soundbank;


    /// <summary>
    /// Grid order: the element at a slot index holds the 1-based player number starting there.
    /// GeneratePlayers fills and rearranges it, and GetPlayerNumber reads it.
    /// </summary>
    public int[] playersOrder;
    /// <summary>
    /// Becomes true in IsRaceFinished once the finish condition for the game type is met; nothing
    /// here clears it.
    /// </summary>
    bool lastPlayerCountdown;
    bool pause;
    GameObject fireworks;


    [Space(20)]
    [Header("DEBUG Referneces:")]
    [Space(2)]
    public PostProcessVolume mainPostProcessVolume;
    /// <summary>
    /// Previous race's order taken from GameManager for championship grids; an array of all zeros
    /// means there is no earlier result.
    /// </summary>
    public int[] lastPlayersOrder;
    [Space(5)]
    public int percentageOfMinDistancePointsToCountLap = 25;



    private CameraRig cameraRig;
    /// <summary>
    /// Cleared by CanDoCrashSound and set again two seconds later by CanCrashSoundAgain.
    /// </summary>
    private bool canCrashSound = true;

    [HideInInspector]
    public bool initialSoundsPlayed;

    /// <summary>
    /// One flag per countdown step, sized in Start from Race_Manager.TimerCountdownFrom.
    /// </summary>
    public bool[] countdownSoundsPlayed;

    public bool countdownGOSoundsPlayed;

    /// <summary>
    /// Starts true. Awake sets it to false when any entry of the previous order is positive, and
    /// forces it back to true on the first track of a championship.
    /// </summary>
    public bool firstRace = true;


    /// <summary>
    /// The order of steps matters. Overrides and profile arrays come first, then scene lookups and
    /// the cup, array sizes and globalPlayers, then the championship order and firstRace.
    /// GeneratePlayers needs all of these before it fills the prefab slots.
    /// </summary>
    private void Awake()
    {
        directorUp = FindObjectOfType<DirectorUp>();
        cameraRig = null;
        done = false;
        gameMaster = GameMaster.Instance;
        if (DirectorUp._useGameplayerManagerPercentage)
        {
            // Lets the scene's value replace DirectorUp's lap-counting percentage only when
            // DirectorUp allows it.
            DirectorUp._percentageOfMinDistancePointsToCountLap = percentageOfMinDistancePointsToCountLap;
        }
        // Cleared on each Awake so the static flag does not carry state from a previous scene into
        // this one.
        DirectorUp._culldistancesApplied = false;
        if (overridingDirectorUpSettings)
        {
            // Reset first so the values copied below are applied on top of DirectorUp's reset
            // parameters.
            Managers_SingletonMonoBehaviour.singleton.GetComponentInChildren<DirectorUp>().ResetParametersToOverride();

            DirectorUp._changeLayerCullDistancesCamera = changeLayerCullDistancesCamera;
            DirectorUp._layerCullDistance_VeryLarge = layerCullDistance_VeryLarge;
            DirectorUp._layerCullDistance_Large = layerCullDistance_Large;
            DirectorUp._layerCullDistance_Medium = layerCullDistance_Medium;
            DirectorUp._layerCullDistance_Small = layerCullDistance_Small;
            DirectorUp._layerCullDistance_VerySmall = layerCullDistance_VerySmall;
            DirectorUp._layerCullDistance_AI = layerCullDistance_AI;
            DirectorUp._layerCullDistance_Obstacle = layerCullDistance_Obstacle;
            DirectorUp._layerCullDistance_AI_Obstacle = layerCullDistance_AI_Obstacle;
            DirectorUp._layerCullDistance_Ignore = layerCullDistance_Ignore;
            DirectorUp._layerCullDistance_MaterialDetection = layerCullDistance_MaterialDetection;

            DirectorUp._changePostProcessing = changePostProcessing;
            DirectorUp._usePostProcessingBlending = usePostProcessingBlending;

        }
        if (overridingManagerBoostSettings)
        {


            Managers_SingletonMonoBehaviour.singleton.GetComponentInChildren<Manager_Boost>().OverrideBoostModeSettings(boostWidth, boostHeight, boostHz, boostQualityName);
            Managers_SingletonMonoBehaviour.singleton.GetComponentInChildren<Manager_Boost>().OverrideNormalModeSettings(normalWidth, normalHeight, normalHz, normalQualityName);
        }

        // Example: with 2 players and an empty array, a new 2-entry array is filled with
        // initialPostProcessProfile. If that single profile is null, the entries stay null and
        // Update never applies an initial profile. An array already holding enough entries is kept
        // as is.
        if(initialPostProcessProfileArray.Length < DirectorUp._numPlayers)
        {
            initialPostProcessProfileArray = new PostProcessProfile[DirectorUp._numPlayers];
            if (initialPostProcessProfile != null)
            {
                for (int i = 0; i < initialPostProcessProfileArray.Length; ++i) initialPostProcessProfileArray[i] = initialPostProcessProfile;
            }
          
        }
        if (finishPostProcessProfileArray.Length < DirectorUp._numPlayers)
        {
            finishPostProcessProfileArray = new PostProcessProfile[DirectorUp._numPlayers];
            if (finishPostProcessProfile != null)
            {
                for (int i = 0; i < finishPostProcessProfileArray.Length; ++i) finishPostProcessProfileArray[i] = finishPostProcessProfile;
            }
        }
        gameManager = GameManager.Instance;
        // Both lookups need a scene object named "_RaceManager". GameObject.Find returns null when
        // none exists, and the GetComponent call on it then throws a NullReferenceException.
        raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
        raceAudio = GameObject.Find("_RaceManager").GetComponent<Race_Audio>();
        fireworks = GameObject.Find("Lanzador_Fireworks");
        soundbank = GetComponentInChildren<SoundBank>();

        // Makes sure a cup exists before the code below reads DirectorUp._cup.NumRacers.
        if (DirectorUp._cup == null)
        {
            gameManager.setCupOnDirector();
        }


        if (raceAudio != null)
        {
            raceAudio.BackgroundMusicVolume = gameMaster.musicVolume;
            raceAudio.EffectsSoundVolume = gameMaster.effectsVolume;
        }

        // Runs after setCupOnDirector, so rally training always ends up on the training cup.
        if (gameMaster.gameType == GameType.RALLY)
        {
            if (gameManager.GameplayMode == GameMode.Training)
            {
                DirectorUp._cup = DirectorUp._trainingCup;
            }
        }

        switch (gameMaster.gameType)
        {
            case GameType.OR:
                playersOrder = new int[8];
                lastPlayersOrder = new int[8];
                break;
            default:
                playersOrder = new int[DirectorUp._cup.NumRacers];
                lastPlayersOrder = new int[DirectorUp._cup.NumRacers];
                break;
        }

        // Sets the number of grid slots that GeneratePlayers, IncludeIA and IsRaceFinished work
        // from.
        switch (gameMaster.gameType)
        {
            case GameType.OR:
                globalPlayers = 8;
                break;
            case GameType.RALLY:
                if (gameManager.GameplayMode != GameMode.Multiplayer)
                {
                    globalPlayers = DirectorUp._numRacers;
                }
                else
                {
                    globalPlayers = 4;
                }
                break;
            case GameType.F1:
                globalPlayers = DirectorUp._numRacers;
                break;
            case GameType.NASCAR:
                globalPlayers = DirectorUp._numRacers;
                break;
        }
        // Final sizing. Multiplayer uses globalPlayers (for example 4 in rally multiplayer) and
        // every other mode uses the cup's NumRacers; these arrays replace the ones allocated in
        // the switch above.
        if (DirectorUp._gameMode == GameMode.Multiplayer)
        {
            playersOrder = new int[globalPlayers];
            lastPlayersOrder = new int[globalPlayers];
        }
        else
        {
            playersOrder = new int[DirectorUp._cup.NumRacers];
            lastPlayersOrder = new int[DirectorUp._cup.NumRacers];
        }

        // Training skips the start and countdown clips and starts the race straight away with a
        // zero countdown. As a result, Start creates an empty countdownSoundsPlayed array.
        if (gameManager.GameplayMode == GameMode.Training)
        {
            raceManager.GetComponent<Race_Audio>().RaceStart = null;
            raceManager.GetComponent<Race_Audio>().RaceCountDown = null;
            raceManager.TimerCountdownFrom = 0;
            raceManager.StartRace();
        }

        // With AI every slot is raced. Without AI only the human players are.
        if (gameManager.IncludeIA)
        {
            raceManager.RacePlayers = globalPlayers;
        }
        else
        {
            raceManager.RacePlayers = gameManager.Players;
        }

        // Every championship type except AlwaysLast takes the previous race's order as the base
        // for this grid.
        if (gameManager.cType != ChampionType.AlwaysLast)
        {
            lastPlayersOrder = gameManager.lastPlayersOrder;
            // LastRaceI reverses the previous order. With globalPlayers 4, [3,1,4,2] becomes
            // [2,4,1,3]. The array length must equal globalPlayers for the index globalPlayers - 1
            // - i to stay in range.
            if (gameManager.cType == ChampionType.LastRaceI)
            {
                int[] tmpArray = new int[lastPlayersOrder.Length];
                for (int i = 0; i < tmpArray.Length; i++)
                {
                    tmpArray[globalPlayers - 1 - i] = lastPlayersOrder[i];
                }
                lastPlayersOrder = tmpArray;
            }
            // Any positive entry means earlier results exist, so this is not the first race. An
            // all-zero array leaves firstRace true.
            for (int i = 0; i < lastPlayersOrder.Length; i++)
            {
                if (firstRace)
                {
                    if (lastPlayersOrder[i] > 0)
                    {
                        firstRace = false;
                        break;
                    }
                }
            }
            if(gameManager.GameplayMode == GameMode.Championship)
            {
                if (gameManager.Cup.ActualTrack == 0)
                {
                    firstRace = true;
                }
            }
        }

        // Both calls rely on the arrays, globalPlayers, firstRace and the cup prepared above.
        GeneratePlayers();
        RaceInit();
        // A camera rig is instantiated for the player count unless the scene supplies its own
        // camera.
        if (!DirectorUp._useCameraFromScene)
            DirectorUp.InstantiateCameraRigByNumPlayers();

        AudioListener.volume = 1f;
        if (gameManager.GameplayMode != GameMode.Training)
        {
            // The welcome sound plays half a second after Awake, except in training.
            Invoke("InitialSound", 0.5f);
        }


    }

    /// <summary>
    /// Re-enables controls for all four player slots and turns off TiltShift on every camera in
    /// split-screen races with AI. It also resets the sound flags used during the start sequence.
    /// </summary>
    private void Start()
    {
        DirectorUp._stopControlsPlayer1 = false;
        DirectorUp._stopControlsPlayer2 = false;
        DirectorUp._stopControlsPlayer3 = false;
        DirectorUp._stopControlsPlayer4 = false;

        // The outer test also admits TwoPlayers games without AI, but the inner IncludeIA check
        // means cameras are only changed when AI is included.
        if ((gameManager.IncludeIA && gameManager.Players > 1) || gameMaster.TwoPlayers)
        {
            if (gameManager.IncludeIA)
            {
                Camera[] listCameras = FindObjectsOfType<Camera>();
                foreach (Camera cam in listCameras)
                {
                    UnityStandardAssets.ImageEffects.TiltShift tilt = cam.GetComponent<UnityStandardAssets.ImageEffects.TiltShift>();
                    if (tilt)
                    {
                        tilt.enabled = false;
                    }
                }
            }
        }

        initialSoundsPlayed = false;
        countdownGOSoundsPlayed = false;
        // Example: with TimerCountdownFrom 3 there are three flags. In training the count is 0, so
        // the array is empty.
        countdownSoundsPlayed = new bool[raceManager.TimerCountdownFrom];
        for(int i=0; i<countdownSoundsPlayed.Length; i++)
        {
            countdownSoundsPlayed[i] = false;
        }
    }

    void InitialSound()
    {
        // Picks a random welcome clip and plays it at 1.5 times the effects volume; an effects
        // volume of 0.8 gives 1.2.
        NGUITools.PlaySound(soundbank.welcome[UnityEngine.Random.Range(0, soundbank.welcome.Length - 1)], GameMaster.Instance.effectsVolume + (GameMaster.Instance.effectsVolume / 2f));
    }

    void Update()
    {
        // While the log canvas is shown, the whole Update is skipped, including post-process
        // handling and race-start scheduling.
        if(Manager_Input._logCanvas != null)
        {
            if (Manager_Input._logCanvas.activeSelf)
            {
                return;
            }
        }
        // Post-process profile switching only applies to rally and NASCAR scenes.
        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
        {

            // The search repeats each frame while no rig is known and no initial profile is
            // applied. Once a rig is found, the outer check stops any further search, even if no
            // profile could be set.
            if (cameraRig == null)
            {
                if (!initialPostProcessProfileApplied)
                {
                    cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers();
                    // Prefers the post-process volume under the rig's first camera. If the rig is
                    // missing or has no usable camera, it falls back to the object tagged
                    // MainCamera.
                    if (cameraRig != null && cameraRig.gameCameras != null && cameraRig.gameCameras.Length > 0 && cameraRig.gameCameras[0] != null)
                    {
                        mainPostProcessVolume = cameraRig.gameCameras[0].GetComponentInChildren<PostProcessVolume>();
                    }
                    else
                    {
                        GameObject myCamera = GameObject.FindGameObjectWithTag("MainCamera");
                        if (myCamera != null)
                        {
                            mainPostProcessVolume = myCamera.GetComponentInChildren<PostProcessVolume>();
                        }
                    }
                    // Applies the profile for the current player count: with 3 players, element 2
                    // is used.
                    if (mainPostProcessVolume != null && initialPostProcessProfileArray[DirectorUp._numPlayers - 1] != null)
                    {
                        mainPostProcessVolume.profile = initialPostProcessProfileArray[DirectorUp._numPlayers - 1];
                        initialPostProcessProfileApplied = true;
                    }
                }
            }

            // The finish profile is applied once, only after the race is finished, when
            // enableFinalPostProcessing is true, a volume was found and a profile exists for this
            // player count.
            if (raceManager.IsRaceFinished)
            {
                if (enableFinalPostProcessing)
                {
                    if (!finalPostProcessProfileApplied)
                    {
                        if (mainPostProcessVolume != null && finishPostProcessProfileArray[DirectorUp._numPlayers - 1] != null)
                        {

                            if (gameManager.GameplayMode != GameMode.Multiplayer || (gameManager.GameplayMode == GameMode.Multiplayer && raceManager.IsRaceFinished == true))
                            {
                                mainPostProcessVolume.profile = finishPostProcessProfileArray[DirectorUp._numPlayers - 1];
                                finalPostProcessProfileApplied = true;
                            }
                        }
                    }
                }
            }

        }











        // done makes sure RaceDefinitive is scheduled only once, even though this condition stays
        // true every frame during the preRaceCounter delay.
        if (raceManager.IsRaceReady && !raceManager.IsRaceStarted)
        {
            if (!done)
            {
                done = true;
                Invoke("RaceDefinitive", preRaceCounter);
            }
        }
    }

    /// <summary>
    /// Starts the race, clears GameManager's points variation, and plays the "Semaforo_Start" clip
    /// on a scene object named "Semaforo" if that object and its Animation are present.
    /// </summary>
    void RaceDefinitive()
    {
        raceManager.StartRace();

        gameManager.ResetPointsVariation();

        if (GameObject.Find("Semaforo") != null)
        {
            if (GameObject.Find("Semaforo").GetComponent<Animation>() != null)
            {
                GameObject.Find("Semaforo").GetComponent<Animation>().Play("Semaforo_Start");
            }
        }
    }

    /// <summary>
    /// Pausing halves the listener volume, freezes time and stops pad vibration. Unpausing restores
    /// full volume and returns time to Manager_Boost._timeScale rather than 1.
    /// </summary>
    public void PauseGame(bool pause)
    {
        this.pause = pause;
        if (pause)
        {
            AudioListener.volume = 0.5f;
            Time.timeScale = 0f;
            Manager_Input.StopAllPadVibration();
        }
        else
        {
            // Car rigidbodies are made non-kinematic again only once the race has started, so cars
            // still waiting on the grid stay kinematic.
            Rigidbody[] rigidbodys = FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody rb in rigidbodys)
            {
                if (rb.gameObject.GetComponent<CarController>() != null)
                {
                    if (raceManager.IsRaceStarted)
                    {
                        rb.isKinematic = false;
                    }
                }
            }
            AudioListener.volume = 1f;
            Time.timeScale = Manager_Boost._timeScale;
        }
    }

    /// <summary>
    /// Builds the starting grid and assigns a prefab to each Race_Manager slot. It first lists
    /// players that have a controller, then those without one. Example: globalPlayers 4 with
    /// controllers for 1 and 3 gives [1,3,2,4]. playersOrder must hold at least globalPlayers
    /// entries.
    /// </summary>
    void GeneratePlayers()
    {
        int cont = 0;
        for (int i = 1; i <= globalPlayers; i++)
        {
            if (gameManager.GetController(i) != null)
            {
                playersOrder[cont] = i;
                cont++;
            }
        }
        for (int i = 1; i <= globalPlayers; i++)
        {
            if (gameManager.GetController(i) == null)
            {
                playersOrder[cont] = i;
                cont++;
            }
        }
        if (gameManager.Players > 1)
        {
            // More than one human, in multiplayer or championship training1: the humans take the
            // first slots and AI fill the rest.
            if (gameManager.GameplayMode == GameMode.Multiplayer || (gameManager.GameplayMode == GameMode.Championship && gameMaster.isTraining1))
            {
                if (gameManager.GameplayMode == GameMode.Multiplayer)
                {
                    // Fisher–Yates shuffle over the human entries only. Random.Range with ints
                    // excludes its maximum, so rand stays within i to Players - 1.
                    for (int i = 0; i < gameManager.Players; ++i)
                    {
                        int tmp_ = playersOrder[i];
                        int rand = UnityEngine.Random.Range(i, gameManager.Players);
                        playersOrder[i] = playersOrder[rand];
                        playersOrder[rand] = tmp_;
                    }
                }
                // Humans take slots 0 to Players - 1, and IncludeIA fills slots Players to
                // globalPlayers - 1.
                for (int i = 0; i < gameManager.Players; ++i)
                {
                    IncludePlayer(gameManager.PlayerCar(playersOrder[i]), i);
                }
                if (gameManager.IncludeIA)
                {
                    IncludeIA(gameManager.Players, globalPlayers);
                }
            }
            else
            {
                if (gameManager.IncludeIA)
                {
                    // The list is reversed so that the first two entries take the last two slots.
                    // With 6 slots, [1,2,3,4,5,6] becomes [6,5,4,3,2,1]; player 1 starts last and
                    // player 2 second to last. AI fill slots 0 to globalPlayers - 3.
                    if (firstRace || gameManager.cType == ChampionType.AlwaysLast)
                    {
                        int[] tmpArray = new int[globalPlayers];
                        for (int i = 0; i < tmpArray.Length; i++)
                        {
                            tmpArray[globalPlayers - 1 - i] = playersOrder[i];
                        }
                        playersOrder = tmpArray;
                        IncludePlayer(gameManager.PlayerCar(playersOrder[globalPlayers - 1]), globalPlayers - 1);
                        IncludePlayer(gameManager.PlayerCar(playersOrder[globalPlayers - 2]), globalPlayers - 2);
                        IncludeIA(0, globalPlayers - 2);
                    }
                    else
                    {
                        // The previous order is reused as the grid. Player numbers 1 and 2 get
                        // human prefabs and every other number gets an AI champion car for its
                        // slot.
                        playersOrder = lastPlayersOrder;
                        for (int i = 0; i < playersOrder.Length; ++i)
                        {
                            int id = playersOrder[i] - 1;
                            int pos = i + 1;
                            if (playersOrder[i] - 1 == 0)
                            {
                                Debug.Log("Info: Added Player ID " + id + " in position " + pos);
                                IncludePlayer(gameManager.PlayerCar(playersOrder[i]), i);
                            }
                            else if (playersOrder[i] - 1 == 1)
                            {
                                Debug.Log("Info: Added Player ID " + id + " in position " + pos);
                                IncludePlayer(gameManager.PlayerCar(playersOrder[i]), i);
                            }
                            else
                            {
                                Debug.Log("Info: Added CPU ID " + id + " in position " + pos);
                                IncludeIAChampion(i);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Exactly one human. Multiplayer places the human first, and the other modes place the
            // human at the back.
            if (gameManager.IncludeIA)
            {
                if (gameManager.GameplayMode == GameMode.Multiplayer)
                {
                    for (int i = 0; i < gameManager.Players; ++i)
                    {
                        IncludePlayer(gameManager.PlayerCar(playersOrder[i]), i);
                    }
                    if (gameManager.IncludeIA)
                    {
                        IncludeIA(gameManager.Players, globalPlayers);
                    }
                }
                else
                {
                    // Rally and NASCAR rotate the order left: [1,2,3,4] becomes [2,3,4,1]. Other
                    // types reverse it to [4,3,2,1]. Either way playersOrder[0] ends in the last
                    // slot, which gets the human prefab, and AI fill the slots before it.
                    if (firstRace || gameManager.cType == ChampionType.AlwaysLast || gameManager.GameplayMode == GameMode.Arcade)
                    {
                        int[] tmpArray = new int[globalPlayers];
                        for (int i = 0; i < tmpArray.Length; i++)
                        {
                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
                            {
                                if (i == tmpArray.Length - 1)
                                {
                                    tmpArray[i] = playersOrder[0];
                                }
                                else
                                {
                                    tmpArray[i] = playersOrder[i + 1];
                                }
                            }
                            else
                            {
                                tmpArray[globalPlayers - 1 - i] = playersOrder[i];
                            }
                        }
                        playersOrder = tmpArray;
                        IncludePlayer(gameManager.PlayerCar(playersOrder[globalPlayers - 1]), globalPlayers - 1);
                        IncludeIA(0, globalPlayers - 1);
                    }
                    else
                    {
                        // The previous order is reused. Player number 1 is the human, and other
                        // positive numbers get AI champion cars. A slot whose number is 0 or less
                        // gets no prefab from this loop.
                        playersOrder = lastPlayersOrder;
                        for (int i = 0; i < playersOrder.Length; ++i)
                        {
                            int id = playersOrder[i] - 1;
                            int pos = i + 1;
                            if (playersOrder[i] - 1 == 0)
                            {

                                if (i >= 0)
                                {
                                    if (id >= 0)
                                    {
                                        Debug.Log("Info: Added Player ID " + id + " in position " + pos);
                                        IncludePlayer(gameManager.PlayerCar(playersOrder[i]), i);
                                    }
                                }

                            }
                            else
                            {
                                if (id >= 0)
                                {
                                    if (id >= 0)
                                    {
                                        Debug.Log("Info: Added CPU ID " + id + " in position " + pos);
                                        IncludeIAChampion(i);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                // Without AI the single human starts alone in slot 0.
                IncludePlayer(gameManager.PlayerCar(playersOrder[0]), 0);
            }
        }
    }

    /// <summary>
    /// Maps a 0-based grid position to a 1-based player number, or returns -1 when the position is
    /// past the end of the array it reads. Rally and NASCAR championship races after the first,
    /// outside training, read lastPlayersOrder.
    /// </summary>
    public int GetPlayerNumber(int playerPosition)
    {
        int num = -1;
        if ((gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
            && gameManager.GameplayMode == GameMode.Championship
            && !firstRace && !gameMaster.isTraining && !gameMaster.isTraining1) //si es el primer circuito solo se considera el orden de salida
        {
            if (lastPlayersOrder != null && lastPlayersOrder.Length > 0 && playerPosition < lastPlayersOrder.Length)
            {
                num = lastPlayersOrder[playerPosition];
            }
        }
        else
        {
            if (playersOrder != null && playersOrder.Length > 0 && playerPosition < playersOrder.Length)
            {
                num = playersOrder[playerPosition];
            }
            else
            {
                if (gameManager.GameplayMode != GameMode.Training)
                {
                    Debug.Log("GameplayManager ------ Error playersOrder is NULL or empty!");
                }
            }
        }
        return num;
    }

    /// <summary>
    /// playerNumber is 1-based. Passing 0, or the -1 that GetPlayerNumber can return, is outside
    /// the list and throws ArgumentOutOfRangeException.
    /// </summary>
    public Texture GetPlayerColor(int playerNumber)
    {
        return playerColors[playerNumber - 1];
    }

    /// <summary>
    /// Writes one human prefab into a slot. OR maps car types to its human prefabs. Rally and
    /// NASCAR look for a prefab in DirectorUp._humanCarPrefabs whose CarController idCarName
    /// matches the enum name exactly; for example CarType.Buggy matches "Buggy". The first match
    /// wins, and humanPrefabF1 is the fallback.
    /// </summary>
    void IncludePlayer(CarType carType, int position)
    {

        switch (gameMaster.gameType)
        {
            case GameType.OR:
                switch (carType)
                {
                    case CarType.Buggy:
                        raceManager.AIRacerPrefab[position] = humanPrefabHard;
                        break;
                    case CarType.Jeep:
                        raceManager.AIRacerPrefab[position] = humanPrefabEasy;
                        break;
                    case CarType.Land:
                        raceManager.AIRacerPrefab[position] = humanPrefabMedium;
                        break;
                    case CarType.MonsterTruck:
                        raceManager.AIRacerPrefab[position] = humanPrefabVeryHard;
                        break;
                    case CarType.Speedy:
                        raceManager.AIRacerPrefab[position] = humanPrefabSpeedy;
                        break;
                    default:
                        raceManager.AIRacerPrefab[position] = humanPrefabHard;
                        break;
                }
                break;
            case GameType.F1:
                raceManager.AIRacerPrefab[position] = humanPrefabF1;
                break;
            case GameType.RALLY:
                CarController c;
                bool asigned = false;
                foreach (GameObject p in DirectorUp._humanCarPrefabs)
                {
                    c = p.GetComponent<CarController>();
                    Debug.Log(carType.ToString());
                    if (c != null)
                    {
                        if (!c.idCarName.Equals(""))
                        {
                            if (c.idCarName.Equals(carType.ToString()))
                            {
                                raceManager.AIRacerPrefab[position] = p;
                                asigned = true;
                                break;
                            }
                        }
                    }
                }
                if (!asigned)
                {
                    raceManager.AIRacerPrefab[position] = humanPrefabF1;
                }
                break;
            case GameType.NASCAR:
                bool asignedNas = false;
                foreach (GameObject p in DirectorUp._humanCarPrefabs)
                {
                    CarController pCar = p.GetComponent<CarController>();
                    Debug.Log(carType.ToString());
                    if (pCar != null)
                    {
                        if (!pCar.idCarName.Equals(""))
                        {
                            if (pCar.idCarName.Equals(carType.ToString()))
                            {
                                raceManager.AIRacerPrefab[position] = p;
                                asignedNas = true;
                                break;
                            }
                        }
                    }
                }
                if (!asignedNas)
                {
                    raceManager.AIRacerPrefab[position] = humanPrefabF1;
                }
                break;
        }
    }
    /// <summary>
    /// Fills AI prefabs into slots init up to but not including end. Rally and NASCAR take the
    /// cup's aiCarPrefabs entry with the same index as the slot, so that array needs at least end
    /// entries when it is not empty. aiPrefabF1 is used when the cup has none.
    /// </summary>
    void IncludeIA(int init, int end)
    {
        Debug.Log("GameplayManager -------- Including IA");
        List<GameObject> lit = new List<GameObject>();
        switch (gameMaster.gameType)
        {
            case GameType.OR:
                // The pool is built only for Random difficulty, and each slot then draws from it
                // on its own, so prefabs may repeat.
                if (gameManager.DifficultyLevel == Difficulty.Random)
                {
                    lit.Add(aiPrefabEasy);
                    lit.Add(aiPrefabMedium);
                    lit.Add(aiPrefabHard);
                    lit.Add(aiPrefabVeryHard);
                    lit.Add(aiPrefabSpeedy);
                }
                for (int i = init; i < end; ++i)
                {
                    switch (gameManager.DifficultyLevel)
                    {
                        case Difficulty.Easy:
                            raceManager.AIRacerPrefab[i] = aiPrefabEasy;
                            break;
                        case Difficulty.Normal:
                            raceManager.AIRacerPrefab[i] = aiPrefabMedium;
                            break;
                        case Difficulty.Hard:
                            raceManager.AIRacerPrefab[i] = aiPrefabHard;
                            break;
                        case Difficulty.VeryHard:
                            raceManager.AIRacerPrefab[i] = aiPrefabVeryHard;
                            break;
                        case Difficulty.Speedy:
                            raceManager.AIRacerPrefab[i] = aiPrefabSpeedy;
                            break;
                        case Difficulty.Random:
                            raceManager.AIRacerPrefab[i] = lit[UnityEngine.Random.Range(0, lit.Count)];
                            break;
                        default:
                            raceManager.AIRacerPrefab[i] = aiPrefabHard;
                            break;
                    }
                }
                break;
            case GameType.F1:
                for (int i = init; i < end; ++i)
                {
                    raceManager.AIRacerPrefab[i] = aiPrefabF1;
                }
                break;
            case GameType.RALLY:
                for (int i = init; i < end; ++i)
                {
                    if (gameManager.Cup.aiCarPrefabs != null)
                    {
                        if (gameManager.Cup.aiCarPrefabs.Length > 0)
                        {
                            raceManager.AIRacerPrefab[i] = gameManager.Cup.aiCarPrefabs[i];
                        }
                        else
                        {
                            raceManager.AIRacerPrefab[i] = aiPrefabF1;
                        }
                    }
                    else
                    {
                        raceManager.AIRacerPrefab[i] = aiPrefabF1;
                    }
                }
                break;
            case GameType.NASCAR:
                for (int i = init; i < end; ++i)
                {
                    if (gameManager.Cup.aiCarPrefabs != null)
                    {
                        if (gameManager.Cup.aiCarPrefabs.Length > 0)
                        {
                            raceManager.AIRacerPrefab[i] = gameManager.Cup.aiCarPrefabs[i];
                        }
                        else
                        {
                            raceManager.AIRacerPrefab[i] = aiPrefabF1;
                        }
                    }
                    else
                    {
                        raceManager.AIRacerPrefab[i] = aiPrefabF1;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Fills one AI slot for a grid built from a previous result. Rally and NASCAR pick the cup
    /// prefab by the slot's player number minus two: number 2 uses entry 0 and number 5 uses entry
    /// 3.
    /// </summary>
    void IncludeIAChampion(int position)
    {
        Debug.Log("GameplayManager -------- Including IA Champion");
        List<GameObject> lit = new List<GameObject>();
        switch (gameMaster.gameType)
        {
            case GameType.OR:
                if (gameManager.DifficultyLevel == Difficulty.Random)
                {
                    lit.Add(aiPrefabEasy);
                    lit.Add(aiPrefabMedium);
                    lit.Add(aiPrefabHard);
                    lit.Add(aiPrefabVeryHard);
                    lit.Add(aiPrefabSpeedy);
                }
                switch (gameManager.DifficultyLevel)
                {
                    case Difficulty.Easy:
                        raceManager.AIRacerPrefab[position] = aiPrefabEasy;
                        break;
                    case Difficulty.Normal:
                        raceManager.AIRacerPrefab[position] = aiPrefabMedium;
                        break;
                    case Difficulty.Hard:
                        raceManager.AIRacerPrefab[position] = aiPrefabHard;
                        break;
                    case Difficulty.VeryHard:
                        raceManager.AIRacerPrefab[position] = aiPrefabVeryHard;
                        break;
                    case Difficulty.Speedy:
                        raceManager.AIRacerPrefab[position] = aiPrefabSpeedy;
                        break;
                    case Difficulty.Random:
                        raceManager.AIRacerPrefab[position] = lit[UnityEngine.Random.Range(0, lit.Count)];
                        break;
                    default:
                        raceManager.AIRacerPrefab[position] = aiPrefabHard;
                        break;
                }
                break;
            case GameType.F1:
                raceManager.AIRacerPrefab[position] = aiPrefabF1;
                break;
            case GameType.RALLY:
                if (gameManager.Cup.aiCarPrefabs != null)
                {
                    if (gameManager.Cup.aiCarPrefabs.Length > 0)
                    {
                        raceManager.AIRacerPrefab[position] = gameManager.Cup.aiCarPrefabs[playersOrder[position] - 2];
                    }
                    else
                    {
                        raceManager.AIRacerPrefab[position] = aiPrefabF1;
                    }
                }
                else
                {
                    raceManager.AIRacerPrefab[position] = aiPrefabF1;
                }
                break;
            case GameType.NASCAR:
                if (gameManager.Cup.aiCarPrefabs != null)
                {
                    if (gameManager.Cup.aiCarPrefabs.Length > 0)
                    {
                        raceManager.AIRacerPrefab[position] = gameManager.Cup.aiCarPrefabs[playersOrder[position] - 2];
                    }
                    else
                    {
                        raceManager.AIRacerPrefab[position] = aiPrefabF1;
                    }
                }
                else
                {
                    raceManager.AIRacerPrefab[position] = aiPrefabF1;
                }
                break;
        }
    }

    /// <summary>
    /// Non-championship races use DirectorUp._numLaps. Championship training runs one lap, and
    /// other championship races use GameManager's lap count.
    /// </summary>
    void RaceInit()
    {
        if (gameManager.GameplayMode != GameMode.Championship)
        {
            raceManager.RaceLaps = DirectorUp._numLaps;
        }
        else if (gameMaster.isTraining || gameMaster.isTraining1)
        {
            raceManager.RaceLaps = 1;
        }
        else
        {
            raceManager.RaceLaps = gameManager.Laps;
        }
    }

    public bool LastPlayerCountdown
    {
        get
        {
            return lastPlayerCountdown;
        }
    }
    /// <summary>
    /// Counts racers still running by subtracting each finished one from globalPlayers, and notes
    /// whether any finished racer is a human. With 8 slots, one finisher leaves 7, which meets the
    /// globalPlayers - 1 threshold.
    /// </summary>
    public void IsRaceFinished()
    {
        int finished = globalPlayers;

        bool isPlayer = false;
        foreach (Racer_Detail r in raceManager.RegisteredRacers)
        {
            if (r.RacerFinished)
            {
                finished--;
                // A racer counts as human when its name contains the localized "PLAYER" text or
                // equals one of the user-name fields. If the current nickname is empty, the PC
                // user name is compared instead.
                if ((r.RacerName != null && r.RacerName.Contains(Localization.instance.Get("PLAYER"))) || r.RacerName == gameMaster.XboxName || r.RacerName == (Manager_User._currentUserNickName.Equals("") ? Manager_User._pcUserName : Manager_User._currentUserNickName))
                {
                    isPlayer = true;
                }
            }
        }

        switch (gameMaster.gameType)
        {
            // OR celebrates as soon as anyone finishes. Other game types also require a finished
            // human.
            case GameType.OR:
                if (finished <= globalPlayers - 1)
                {
                    if (fireworks != null)
                    {
                        // Starts the sound and the particle systems only when they are not already
                        // playing, so repeated calls do not restart effects that are running.
                        if (!fireworks.GetComponent<AudioSource>().isPlaying)
                        {
                            fireworks.GetComponent<AudioSource>().volume = fireworks.GetComponent<AudioSource>().volume * gameMaster.effectsVolume;
                            fireworks.GetComponent<AudioSource>().Play();
                        }
                        ParticleSystem[] ps = fireworks.GetComponentsInChildren<ParticleSystem>();
                        foreach (ParticleSystem p in ps)
                        {
                            if (!p.isPlaying)
                            {
                                p.Play();
                            }
                        }
                    }
                    lastPlayerCountdown = true;
                }
                break;

            default:
                if ((finished <= globalPlayers - 1) && isPlayer)
                {
                    if (fireworks != null)
                    {
                        if (!fireworks.GetComponent<AudioSource>().isPlaying)
                        {
                            fireworks.GetComponent<AudioSource>().volume = fireworks.GetComponent<AudioSource>().volume * GameMaster.Instance.effectsVolume;
                            fireworks.GetComponent<AudioSource>().Play();
                        }
                        ParticleSystem[] ps = fireworks.GetComponentsInChildren<ParticleSystem>();
                        foreach (ParticleSystem p in ps)
                        {
                            if (!p.isPlaying)
                            {
                                p.Play();
                            }
                        }
                    }
                    lastPlayerCountdown = true;
                }
                break;
        }
    }
    /// <summary>
    /// Guards the single scheduling of RaceDefinitive in Update. It is reset in Awake.
    /// </summary>
    private bool done = false;
    /// <summary>
    /// Setting this property changes only the flag; unlike PauseGame, it leaves time scale, audio
    /// and vibration unchanged.
    /// </summary>
    public bool Pause
    {
        get
        {
            return pause;
        }
        set
        {
            pause = value;
        }
    }



    /// <summary>
    /// Returns true at most once per two seconds. For example, calls at 0 s and 1 s give true then
    /// false, and a call after 2 s gives true again. Invoke runs on scaled time, so the gate stays
    /// closed while time scale is 0.
    /// </summary>
    public bool CanDoCrashSound()
    {
        if (canCrashSound)
        {
            canCrashSound = false;
            Invoke("CanCrashSoundAgain", 2f);
            return true;
        }
        else
        {
            return false;
        }
    }

    void CanCrashSoundAgain()
    {
        canCrashSound = true;
    }
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval

    /// <summary>
    /// Draws an FPS label only when GameMaster debug and showFPS are on and time scale is exactly
    /// 1. Nothing here resets timeleft, accum or frames, so after the first sample the label shows
    /// the mean of all samples taken so far.
    /// </summary>
    public void OnGUI()
    {
        if (GameMaster.Instance.debug)
        {
            if (showFPS)
            {
                if (Time.timeScale == 1)
                {
                    // Calc FPS
                    timeleft -= Time.deltaTime;
                    accum += Time.timeScale / Time.deltaTime;
                    ++frames;

                    // Interval ended - update GUI text
                    if (timeleft <= 0.0)
                    {
                        // Example: accum of 300 over 5 samples gives "60.00 FPS".
                        float fps = accum / frames;
                        string format = System.String.Format("{0:F2} FPS", fps);
                        GUI.color = Color.green;
                        // The label sits 150 pixels from the right edge of the screen and 90
                        // percent of the way down.
                        GUI.Label(new Rect(Screen.width - 150, Screen.height * 0.9f, 90, 90), format);
                    }
                }
            }
        }
    }



}
