/*
 * Drives one race car, human or AI, from spawn to the end of its race. Awake caches the car's own
 * components and the scene's race objects found by name, then picks the waypoint route. The player
 * number, grid position and input are resolved lazily: Start forces it, while Update and the
 * properties retry until Racer_Register reports a standing. Each frame Update tracks the nearest
 * waypoint, starts the race once Race_Manager reports it, handles the pause, counts laps, ends the
 * race and feeds input to the engine. State is shared through DirectorUp's statics (cup settings,
 * per-pad stop flags) and GameManager's per-pad finished flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;
using RacingGameKit.RGKCar;
using RacingGameKit.Racers;

// The part of CarController that drives the car: a human car reads its player's input and drives
// its engine, an AI car is driven by its RGK_Racer_Pro_AI; laps, recover, pause and race end.
public partial class CarController
{
    public enum CarVibrationMode { defaultSettings }

    [Header("Car Identity")]
    [Space(5)]
    public string idCarName = "";
    public int idCarSelectorOrder = -1;
    public string leaderboardName = "";
    public Color leaderboardColor = Color.white;
    /// <summary>
    /// Highest gear a manual shift in DriveCar can reach; the lowest is -1 (reverse), so with 6 the
    /// player steps through -1 to 6.
    /// </summary>
    public int maxEngineGears = 6;

    [HideInInspector]
    public float originalIAFinalGear;

    [HideInInspector]
    public string debug_checkpoint_info = "";

    /// <summary>
    /// RecoverCarInSeconds clears this list once a delayed recover has run.
    /// </summary>
    public List<IEnumerator> coroutinesRecover = new List<IEnumerator>();

    /// <summary>
    /// Set once InitPlayer has found the grid position, player number and input; after that,
    /// InitPlayer returns at once.
    /// </summary>
    private bool playerInitialized;
    /// <summary>
    /// Starts far in the past, so PlayerRespawn's cooldown check does not hold back the first
    /// respawn.
    /// </summary>
    private float lastRespawnTime = -1000f;
    /// <summary>
    /// Up and Down as read last frame; PauseInput compares them with this frame so that a held
    /// stick moves the pause cursor once, not every frame.
    /// </summary>
    private bool pauseUpHeld;
    private bool pauseDownHeld;
    /// <summary>
    /// Set by Confirm in the pause; only a ConfirmPause after it resumes, so resuming takes both in
    /// order. Cleared whenever the game is not paused.
    /// </summary>
    private bool pauseConfirmPressed;
    /// <summary>
    /// Seconds passed to GoalManager.EnableNextCheckPoint after an arcade checkpoint is crossed;
    /// the checkpoint opened at the race start uses 0.
    /// </summary>
    private float arcadeCheckPointDelay = 3f;

    // Player number in the race (1 = first human); 0 until the car is registered in the race
    public int PlayerNum
    {
        get
        {
            // Each read retries InitPlayer, because the number exists only after the race has
            // given the racer a standing.
            InitPlayer(false);
            return playerNum;
        }
    }

    // Grid position (0 = first)
    public int InitialPos
    {
        get
        {
            InitPlayer(false);
            return initialPos;
        }
    }

    // Pad of the human driver (1..4), 0 for an AI car
    public int joystickNum
    {
        get
        {
            InitPlayer(false);
            return input != null ? input.JoyNum : 0;
        }
    }

    // Km/h, as the engine gives it
    public float Speed
    {
        // Update divides this by 3.6 to get metres per second for the travelled distance.
        get { return engine != null ? engine.SpeedAsKM : 0f; }
    }

    void Awake()
    {
        thisTransform = transform;

        // A reference already set in the inspector is kept; only an empty one is looked up on this
        // object.
        if (engine == null)
        {
            engine = GetComponent<RGKCar_Engine>();
        }
        if (carSetup == null)
        {
            carSetup = GetComponent<RGKCar_Setup>();
        }
        if (racerRegister == null)
        {
            racerRegister = GetComponent<Racer_Register>();
        }
        if (rigidBody == null)
        {
            rigidBody = GetComponent<Rigidbody>();
        }
        if (carAudioAdvanced == null)
        {
            carAudioAdvanced = GetComponent<RGKCar_CarAudioAdvanced>();
        }
        // These three are always looked up here, replacing any value already set. Update fetches
        // the wheel material again when reloadMaterials is set.
        pro_AI = GetComponent<RGK_Racer_Pro_AI>();
        lightsSetup = GetComponent<LightsSetup>();
        material = GetComponentInChildren<WheelMaterial>();

        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;

        // In a scene without "_RaceManager", raceManager stays null and Update returns before
        // doing anything.
        GameObject raceManagerObject = GameObject.Find("_RaceManager");
        if (raceManagerObject != null)
        {
            raceManager = raceManagerObject.GetComponent<Race_Manager>();
            raceAudio = raceManagerObject.GetComponent<Race_Audio>();
        }

        GameObject gameplayManagerObject = GameObject.Find("_GameplayManager");
        if (gameplayManagerObject != null)
        {
            gameplayManager = gameplayManagerObject.GetComponent<GameplayManager>();
            soundBank = gameplayManagerObject.GetComponentInChildren<SoundBank>();
        }

        if (racerRegister != null && isPlayer)
        {
            racerRegister.IsPlayer = true;
        }

        // Route: the race's waypoints, or the Ex route ("_WayPointsEx")
        if (pointsContainerNormal == null)
        {
            // Race_Manager's own waypoints win over an object named "_WayPoints".
            if (raceManager != null && raceManager.Waypoints != null)
            {
                pointsContainerNormal = raceManager.Waypoints.transform;
            }
            else if (GameObject.Find("_WayPoints") != null)
            {
                pointsContainerNormal = GameObject.Find("_WayPoints").transform;
            }
        }
        if (pointsContainerEx == null && GameObject.Find("_WayPointsEx") != null)
        {
            pointsContainerEx = GameObject.Find("_WayPointsEx").transform;
        }
        // Both routes are read once here, so children added to a container later are not in the
        // arrays. SetWaypoints then picks the route the car follows.
        WaypointArrayNormal = GetWaypoints(pointsContainerNormal);
        WaypointArrayEx = GetWaypoints(pointsContainerEx);
        SetWaypoints();
    }

    void Start()
    {
        // Forced: a car the race has not registered yet gets player 1 (or the playerNum it already
        // has) and grid position playerNum - 1, so a human car has its input before its first
        // Update.
        InitPlayer(true);

        // A new race: the human driver has not finished it yet
        if (input != null)
        {
            // Pad numbers outside 1 to 4, including 0 for an AI car, change no flag.
            switch (joystickNum)
            {
                case 1:
                    gameManager.isPlayer1finished = false; break;
                case 2:
                    gameManager.isPlayer2finished = false; break;
                case 3:
                    gameManager.isPlayer3finished = false; break;
                case 4:
                    gameManager.isPlayer4finished = false; break;
            }
        }

        if (GameObject.Find("_UI") != null)
        {
            gameplayUI = GameObject.Find("_UI").GetComponent<GameplayUIManager>();
        }
        countLap = FindObjectOfType<CountLap>();
        goalManager = FindObjectOfType<GoalManager>();
        sparksManager = FindObjectOfType<SparksManager>();

        // A human drives: its AI driver waits for the race end
        if (pro_AI != null)
        {
            // An AI car keeps its driver on; a human car's driver stays off until EndRaceLogic
            // turns it on.
            pro_AI.enabled = input == null;
        }
    }

    // Finds the car's grid position, player number and input once the race has registered it
    void InitPlayer(bool force)
    {
        if (playerInitialized)
        {
            return;
        }

        // RacerStanding counts from 1. For example, standing 3 gives initialPos 2, and when
        // GameplayManager returns no number above 0 for that position, playerNum becomes 3.
        if (racerRegister != null && racerRegister.RacerStanding > 0)
        {
            initialPos = racerRegister.RacerStanding - 1;
            int number = gameplayManager != null ? gameplayManager.GetPlayerNumber(initialPos) : -1;
            playerNum = number > 0 ? number : initialPos + 1;
        }
        else if (force)
        {
            if (playerNum <= 0)
            {
                playerNum = 1;
            }
            initialPos = playerNum - 1;
        }
        else
        {
            // Not registered and not forced: nothing is stored, and the next call tries again.
            return;
        }

        // Only a player car gets an input: GameManager's controller for this player number,
        // otherwise a new PlayerInput whose first argument is true in every mode except
        // Multiplayer.
        if (isPlayer && input == null)
        {
            input = gameManager.GetController(playerNum);
            if (input == null)
            {
                input = new PlayerInput(DirectorUp._gameMode != GameMode.Multiplayer, playerNum);
            }
        }

        playerInitialized = true;
    }

    void Update()
    {
        // Retried each frame until the race has given the racer a standing.
        InitPlayer(false);

        if (raceManager == null || engine == null)
        {
            return;
        }

        if (reloadMaterials)
        {
            material = GetComponentInChildren<WheelMaterial>();
            reloadMaterials = false;
        }

        // Runs for AI and human cars alike, so playerCurrentWaypoint is current when RecoverCar or
        // ChangeWaypoints reads it.
        UpdateWaypoint();

        // hasStarted makes this block run once, in the first frame the race counts as started.
        if (raceManager.IsRaceStarted && !hasStarted)
        {
            hasStarted = true;
            nitroInicialization = true;
            // The first-lap goal text is set only when the goal list has more than two entries.
            if (input != null && goalManager != null && goalManager.goalTexts != null && goalManager.goalTexts.Count > 2)
            {
                goalManager.ChangeFirstGoalText(gameManager.GameplayMode, 1, raceManager.RaceLaps);
            }
            // Arcade: the first checkpoint opens with the race
            if (input != null && goalManager != null)
            {
                StartCoroutine(goalManager.EnableNextCheckPoint(0f));
            }
        }

        if (input != null)
        {
            // While the game is paused the rest of the frame is skipped, so a paused car neither
            // counts laps nor drives.
            if (PauseInput())
            {
                return;
            }
        }

        if (!racerFinished)
        {
            if (input != null)
            {
                CheckLap();
            }

            // An ended time attack stops only human cars; AI cars go on until they finish or the
            // race does.
            bool timeAttackOver = input != null && IsTimeAttack() && TimeAttackManager.isGameOver;
            if ((racerRegister != null && racerRegister.IsRacerFinished) || raceManager.IsRaceFinished || timeAttackOver)
            {
                // EndRaceLogic sets racerFinished, so this branch runs once.
                EndRaceLogic();
            }
        }

        if (input != null && !racerFinished)
        {
            DriveCar();

            if (input.ReSpawnButton())
            {
                PlayerRespawn();
            }

            if (raceManager.IsRaceStarted)
            {
                // km/h over 3.6 is m/s, and times the frame time gives metres: at 108 km/h and a
                // 0.02 s frame, 30 × 0.02 = 0.6 m.
                gameManager.TraveledDistance += Speed / 3.6f * Time.deltaTime;
            }
        }

        currentSpeed = Speed;
        currentSteering = engine.steer;
    }

    // Start opens and closes the pause; in the pause the player moves and confirms; at the race end
    // Confirm leaves. Returns true while the game is paused.
    bool PauseInput()
    {
        if (gameplayUI == null || gameplayManager == null)
        {
            return false;
        }

        int player = PlayerNum;
        bool up = input.Up();
        bool down = input.Down();
        // True only in the frame the button goes from released to pressed.
        bool upPressed = up && !pauseUpHeld;
        bool downPressed = down && !pauseDownHeld;
        pauseUpHeld = up;
        pauseDownHeld = down;

        // One action per frame, in this order: Start goes to ActivePause, Confirm arms the resume,
        // ConfirmPause after a Confirm resumes, and Up or Down moves the cursor by -1 or 1.
        if (gameplayManager.Pause)
        {
            if (input.Start())
            {
                gameplayUI.ActivePause(player);
            }
            else if (input.Confirm())
            {
                pauseConfirmPressed = true;
            }
            else if (pauseConfirmPressed && input.ConfirmPause())
            {
                pauseConfirmPressed = false;
                gameplayUI.Resume(player);
            }
            else if (upPressed)
            {
                gameplayUI.MousePauseCursor(-1, player);
            }
            else if (downPressed)
            {
                gameplayUI.MousePauseCursor(1, player);
            }
            // True even with no button pressed, so Update stops here for the whole pause.
            return true;
        }

        pauseConfirmPressed = false;

        // Once the UI reports finished, Start no longer pauses and Confirm asks the UI to exit.
        if (gameplayUI.finished)
        {
            if (input.Confirm())
            {
                gameplayUI.Exit = true;
            }
        }
        else if (input.Start() && CanPause(player))
        {
            // Returning true skips the rest of this frame, just as a pause already open does.
            gameplayUI.ActivePause(player);
            return true;
        }
        return false;
    }

    bool CanPause(int player)
    {
        // Player numbers outside 1 to 4 can never pause.
        switch (player)
        {
            case 1:
                return gameplayUI.canPauseP1;
            case 2:
                return gameplayUI.canPauseP2;
            case 3:
                return gameplayUI.canPauseP3;
            case 4:
                return gameplayUI.canPauseP4;
        }
        return false;
    }

    bool ControlsStopped()
    {
        // Keyed by pad, not by player number; an AI car (pad 0) is never stopped by these flags.
        switch (joystickNum)
        {
            case 1:
                return DirectorUp._stopControlsPlayer1;
            case 2:
                return DirectorUp._stopControlsPlayer2;
            case 3:
                return DirectorUp._stopControlsPlayer3;
            case 4:
                return DirectorUp._stopControlsPlayer4;
        }
        return false;
    }

    void SetStopControls(bool stop)
    {
        // Pad 0, or any pad above 4, changes no flag.
        switch (joystickNum)
        {
            case 1:
                DirectorUp._stopControlsPlayer1 = stop; break;
            case 2:
                DirectorUp._stopControlsPlayer2 = stop; break;
            case 3:
                DirectorUp._stopControlsPlayer3 = stop; break;
            case 4:
                DirectorUp._stopControlsPlayer4 = stop; break;
        }
    }

    // The player's input drives the engine: throttle, brake, steering, handbrake, nitro, gears, lights
    void DriveCar()
    {
        // Before the start, every input is zeroed except the handbrake, which keeps its last
        // value.
        if (!raceManager.IsRaceStarted)
        {
            engine.throttle = 0f;
            engine.brake = 0f;
            engine.steer = 0f;
            engine.UseNitro = false;
            return;
        }

        // playerHasToStop brakes fully and pulls the handbrake; the DirectorUp stop flag only cuts
        // throttle and steering and lets the car roll.
        if (playerHasToStop || ControlsStopped())
        {
            engine.throttle = 0f;
            engine.steer = 0f;
            engine.UseNitro = false;
            engine.brake = playerHasToStop ? 1f : 0f;
            engine.handbrake = playerHasToStop ? 1f : 0f;
            SetLights();
            return;
        }

        // The special turbo (TriggerTurbo) holds the throttle down while it lasts
        if (!engine.UseSpecialNitro)
        {
            engine.throttle = input.GetXboxForwardIntensity(0);
        }
        engine.brake = -input.GetXboxBackwardIntensity(0);

        // The analog stick wins. The digital Left and Right give full lock only while the stick
        // reads exactly 0.
        float steer = Manager_Input.GetAnalogStickValue(joystickNum, Manager_Input.ANALOG_SIDE.Left, Manager_Input.ANALOG_AXIS.X);
        if (steer == 0f)
        {
            if (input.Left())
            {
                steer = -1f;
            }
            else if (input.Right())
            {
                steer = 1f;
            }
        }
        engine.steer = steer;

        // DirectorUp._cup is read here without a check, so a human car needs a cup once the race
        // has started.
        engine.handbrake = DirectorUp._cup.useHandBrake && input.HandBrake() ? 1f : 0f;

        // Nitro while the button is held and some is left; once empty, the button has to be released
        bool nitroPressed = input.Nitrous();
        // For example, holding the button until NitroLeft reaches 0 sets hasToReleaseNitroButton;
        // nitro that comes back later is ignored until a frame in which the button is up.
        if (!nitroPressed)
        {
            hasToReleaseNitroButton = false;
        }
        bool nitroLeft = carSetup != null && carSetup.Nitro.NitroLeft > 0f;
        engine.UseNitro = nitroPressed && nitroLeft && DirectorUp._cup.haveNitrous && !hasToReleaseNitroButton;
        if (nitroPressed && !nitroLeft)
        {
            hasToReleaseNitroButton = true;
        }

        // Manual gears (the engine shifts the automatic ones)
        if (carSetup != null && !carSetup.EngineData.Automatic)
        {
            // One gear per frame in which the button reads pressed; GearUp wins when both are
            // pressed.
            if (input.GearUp() && engine.Gear < maxEngineGears)
            {
                engine.Gear++;
            }
            else if (input.GearDown() && engine.Gear > -1)
            {
                engine.Gear--;
            }
        }

        // Each Lights press toggles the headlights; SetLights then updates the brake and reverse
        // lights.
        if (input.Lights() && carSetup != null)
        {
            carSetup.LightsData.LightsOn = !carSetup.LightsData.LightsOn;
            if (lightsSetup != null)
            {
                lightsSetup.SetupFrontLights(carSetup.LightsData.LightsOn);
            }
        }
        SetLights();
    }

    void SetLights()
    {
        if (lightsSetup != null)
        {
            // Brake lights show any brake above 0; reverse lights show gear -1.
            lightsSetup.SetBreakLights(engine.brake > 0f);
            lightsSetup.SetReverseLights(engine.Gear == -1);
        }
    }

    // The lap counter follows the racer's laps
    void CheckLap()
    {
        if (racerRegister == null)
        {
            return;
        }

        int lap = racerRegister.GamerCurrentLap;
        if (lap == currentLap)
        {
            return;
        }

        // The first change from lap 0 only records the lap. The counter, the goal text and the
        // final-lap sound start with the next change, for example from 1 to 2.
        bool firstLap = currentLap == 0;
        currentLap = lap;
        if (firstLap)
        {
            return;
        }

        if (countLap == null)
        {
            countLap = FindObjectOfType<CountLap>();
        }
        if (countLap != null)
        {
            // The counter's slots start at 0, so player 1 uses slot 0.
            countLap.ChangeLap(PlayerNum - 1, lap);
        }

        if (goalManager != null && goalManager.goalTexts != null && goalManager.goalTexts.Count > 0)
        {
            goalManager.ChangeGoalText(gameManager.GameplayMode, lap, raceManager.RaceLaps);
        }

        // Plays once, when the counted lap equals the race's lap total, for example lap 3 of 3.
        if (lap == raceManager.RaceLaps && soundBank != null && soundBank.finalLap != null && soundBank.finalLap.Length > 0)
        {
            NGUITools.PlaySound(soundBank.finalLap[Random.Range(0, soundBank.finalLap.Length)], gameMaster.effectsVolume);
        }
    }

    bool IsTimeAttack()
    {
        return DirectorUp._cup != null &&
            (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade);
    }

    // The racer's race is over (finished, or out when the race ends): its result goes to the race
    // UI, and a human car is handed over to its AI driver as the cup says.
    public void EndRaceLogic()
    {
        // racerFinished is set first, so the method runs once per car, even when other cars call
        // it on this one.
        if (racerFinished)
        {
            return;
        }
        racerFinished = true;

        if (raceManager == null)
        {
            return;
        }

        bool human = input != null;
        bool finished = racerRegister != null && racerRegister.IsRacerFinished;
        // A car that did not finish gets 99999 in place of the race time.
        float time = finished ? raceManager.TimeTotal : 99999f;

        // At the race end the cars that have not finished are placed in their standing order:
        // the ones ahead of this car end their race first
        if (!finished && raceManager.IsRaceFinished && racerRegister != null)
        {
            // Recursive: each car ahead ends first and in turn ends the cars ahead of it. For
            // example, with standings 2, 3 and 4 unfinished, ending 4 reports 2, then 3, then 4,
            // whatever order the search returns.
            foreach (CarController other in FindObjectsOfType<CarController>())
            {
                if (!other.racerFinished && other.racerRegister != null && !other.racerRegister.IsRacerFinished &&
                    other.racerRegister.RacerStanding < racerRegister.RacerStanding)
                {
                    other.EndRaceLogic();
                }
            }
        }

        if (human)
        {
            if (finished)
            {
                if (countLap == null)
                {
                    countLap = FindObjectOfType<CountLap>();
                }
                if (countLap != null)
                {
                    // The counter is moved one past currentLap when the human finishes.
                    countLap.ChangeLap(PlayerNum - 1, currentLap + 1);
                }

                // Only players 1 and 2 have a finished flag on GameMaster.
                if (PlayerNum == 1)
                {
                    gameMaster.finishedRace = true;
                }
                else if (PlayerNum == 2)
                {
                    gameMaster.finishedRace2 = true;
                }
            }

            switch (joystickNum)
            {
                case 1:
                    gameManager.isPlayer1finished = true; break;
                case 2:
                    gameManager.isPlayer2finished = true; break;
                case 3:
                    gameManager.isPlayer3finished = true; break;
                case 4:
                    gameManager.isPlayer4finished = true; break;
            }

            if (IsTimeAttack())
            {
                racerFinishedTimeAttack = true;
                TimeAttackManager.isRaceFinished = true;
            }

            // The whole race ends when the time attack is over, or when the cup stops the race
            // after a human finish.
            if (TimeAttackManager.isGameOver || (DirectorUp._cup != null && DirectorUp._cup.stopRaceAfterRaceFinish))
            {
                raceManager.IsRaceFinished = true;
            }
        }

        if (finished && gameplayManager != null)
        {
            gameplayManager.IsRaceFinished();
        }

        string position = "";
        if (gameplayUI != null)
        {
            // RacerFinished returns the place as text; "1" picks the winner clips below.
            position = gameplayUI.RacerFinished(PlayerNum.ToString(), GetRacerName(), time, human);
        }

        // Time attack: a finished run keeps its time if it is the best (and unlocks the cup's prize)
        if (human && finished && IsTimeAttack() && !TimeAttackManager.isGameOver)
        {
            gameManager.SetTimeAttackTimes(TimeAttackManager.totalTime, false);
        }

        if (human)
        {
            if (finished && soundBank != null)
            {
                AudioClip[] clips = position == "1" ? soundBank.winner : soundBank.endRace;
                if (clips != null && clips.Length > 0)
                {
                    NGUITools.PlaySound(clips[Random.Range(0, clips.Length)], gameMaster.effectsVolume);
                }
            }

            // Hand the car over to its AI driver
            wasPlayer = true;
            // isPlayer goes false, but input stays set, so the checks on input still treat the car
            // as human: it keeps the pause, but Update no longer drives it.
            isPlayer = false;
            engine.throttle = 0f;
            engine.brake = 0f;
            engine.steer = 0f;
            engine.UseNitro = false;
            if (pro_AI != null)
            {
                pro_AI.enabled = true;
            }

            if (DirectorUp._cup != null)
            {
                if (DirectorUp._cup.disablePlayerCarSoundsOnFinish)
                {
                    DisableCarSounds();
                }
                // Started only while the object is active, since Unity cannot start a coroutine on
                // an inactive object.
                if (DirectorUp._cup.secondsToStopCarFinish > 0f && gameObject.activeInHierarchy)
                {
                    StartCoroutine(StopCarAfterFinish(DirectorUp._cup.secondsToStopCarFinish));
                }
            }
        }
        else if (DirectorUp._cup != null && DirectorUp._cup.disableAICarSoundsOnFinish)
        {
            // AI cars lose their sounds only when the cup asks for it.
            DisableCarSounds();
        }
    }

    string GetRacerName()
    {
        if (input != null)
        {
            // With more than one player, each is named by the localized "PLAYER" word and the
            // player number, for example "PLAYER 2".
            if (gameManager.Players > 1)
            {
                return Localization.instance.Get("PLAYER") + " " + PlayerNum;
            }
            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)
            {
                // An empty nickname falls back to the PC user name.
                return Manager_User._currentUserNickName.Equals("") ? Manager_User._pcUserName : Manager_User._currentUserNickName;
            }
            return gameMaster.XboxName != null ? gameMaster.XboxName : "Player";
        }

        // For AI cars, the car's leaderboard name comes first, then the GameManager name at slot
        // PlayerNum - 1, then the object's name.
        if (DirectorUp._aiNamesFromCarController && !string.IsNullOrEmpty(leaderboardName))
        {
            return leaderboardName;
        }

        string[] aiNames = gameManager.AInames;
        if (aiNames != null && PlayerNum >= 1 && PlayerNum <= aiNames.Length && !string.IsNullOrEmpty(aiNames[PlayerNum - 1]))
        {
            return aiNames[PlayerNum - 1];
        }
        return name;
    }

    void DisableCarSounds()
    {
        carSoundsDisabled = true;
        if (carAudioAdvanced != null)
        {
            carAudioAdvanced.enabled = false;
        }
    }

    // The car brakes to a stop, then it is fixed in place
    IEnumerator StopCarAfterFinish(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // Once the wait is over, the AI driver is switched off and the car brakes hard; after
        // enableKinematicFinishDelay more seconds, the body is frozen in place.
        if (pro_AI != null)
        {
            pro_AI.enabled = false;
        }
        engine.throttle = 0f;
        engine.brake = 1f;
        engine.handbrake = 1f;
        engine.UseNitro = false;

        yield return new WaitForSeconds(DirectorUp._cup.enableKinematicFinishDelay);

        if (rigidBody != null)
        {
            rigidBody.velocity = Vector3.zero;
            rigidBody.angularVelocity = Vector3.zero;
            rigidBody.isKinematic = true;
        }
    }

    // ---- Waypoints ----

    Transform[] GetWaypoints(Transform container)
    {
        // No container gives a null array, which every waypoint method treats as "no route".
        if (container == null)
        {
            return null;
        }
        // Children are taken in hierarchy order, which is the order the route follows.
        Transform[] points = new Transform[container.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = container.GetChild(i);
        }
        return points;
    }

    void SetWaypoints()
    {
        // The Ex route is used only when it is both asked for and present; otherwise the normal
        // route is used.
        if (useWaypointsEx && pointsContainerEx != null)
        {
            pointsContainer = pointsContainerEx;
            WaypointArray = WaypointArrayEx;
        }
        else
        {
            pointsContainer = pointsContainerNormal;
            WaypointArray = WaypointArrayNormal;
        }
    }

    // Follows the route that useWaypointsEx selects
    public void ChangeWaypoints()
    {
        SetWaypoints();
        if (WaypointArray != null && WaypointArray.Length > 0)
        {
            // After a route switch the car jumps to the nearest point on the new route, and the
            // point it had before is kept as the last one.
            playerLastCurrentWaypoint = playerCurrentWaypoint;
            playerCurrentWaypoint = GetClosestWP(WaypointArray, transform.position);
        }
    }

    void UpdateWaypoint()
    {
        if (WaypointArray == null || WaypointArray.Length == 0)
        {
            return;
        }
        int closest = GetClosestWP(WaypointArray, transform.position);
        if (closest != playerCurrentWaypoint)
        {
            playerLastCurrentWaypoint = playerCurrentWaypoint;
            playerCurrentWaypoint = closest;
        }
    }

    // Index of the waypoint nearest to the position
    public int GetClosestWP(Transform[] waypoints, Vector3 position)
    {
        // An empty array, or one holding only null entries, gives 0; callers check the length
        // before they index with it.
        int closest = 0;
        float distance = Mathf.Infinity;
        if (waypoints == null)
        {
            return closest;
        }
        for (int i = 0; i < waypoints.Length; i++)
        {
            if (waypoints[i] == null)
            {
                continue;
            }
            float currentDistance = Vector3.Distance(position, waypoints[i].position);
            if (currentDistance < distance)
            {
                distance = currentDistance;
                closest = i;
            }
        }
        return closest;
    }

    // ---- Recover ----

    void PlayerRespawn()
    {
        // Ignored while respawning is off, while a respawn is already pending, or before the
        // start.
        if (!canCarRespawn || playerRespawnPressed || !raceManager.IsRaceStarted)
        {
            return;
        }
        // After that come a start delay on race time and a cooldown on game time: with
        // isPlayerRespawnTime at 5, a press 3 s after the last respawn is ignored.
        if (raceManager.TimeTotal < DirectorUp._secondsToEnableRespawnOnStartRace || Time.time - lastRespawnTime < isPlayerRespawnTime)
        {
            return;
        }
        lastRespawnTime = Time.time;
        StartCoroutine(PlayerRespawnInSeconds(DirectorUp._useDelayedRespawn ? DirectorUp._secondsDelayedRespawn : 0f));
    }

    IEnumerator PlayerRespawnInSeconds(float seconds)
    {
        // Blocks further presses until the recover has run.
        playerRespawnPressed = true;
        if (seconds > 0f)
        {
            yield return new WaitForSeconds(seconds);
        }
        RecoverCar(true);
        playerRespawnPressed = false;
    }

    // Recovers the car after some seconds (the out-of-bounds triggers keep these in coroutinesRecover)
    public IEnumerator RecoverCarInSeconds(float seconds, bool reposition)
    {
        yield return new WaitForSeconds(seconds);

        RecoverCar(reposition);

        // Afterwards, controls come back to the car's pad and the pending recovers are dropped.
        SetStopControls(false);
        coroutineRecoverCarStarted = false;
        coroutinesRecover.Clear();
    }

    // Puts the car on the closest waypoint of its route (or only straightens it), facing the route
    public void RecoverCar(bool reposition)
    {
        if (WaypointArray == null || WaypointArray.Length == 0)
        {
            return;
        }

        int closest = GetClosestWP(WaypointArray, transform.position);
        Transform point = WaypointArray[closest];
        // The next index wraps, so from the last waypoint the car faces the first, as on a closed
        // circuit.
        Transform next = WaypointArray[(closest + 1) % WaypointArray.Length];

        bool human = isPlayer || input != null;
        // The respawn setting for humans or for AI cars decides whether the car is moved at all or
        // only turned.
        bool onlyRotation = human ? DirectorUp._respawnOnlyCarRotation : DirectorUp._respawnIAOnlyCarRotation;
        if (reposition && !onlyRotation)
        {
            transform.position = point.position;
        }

        // Height is removed, so the car faces along the ground even where the route climbs.
        Vector3 forward = next.position - point.position;
        forward.y = 0f;
        // Two waypoints at the same place give a zero direction, which LookRotation cannot use;
        // the waypoint's own rotation is used then.
        if (DirectorUp._respawnLookingNextWaypoint && forward != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(forward);
        }
        else
        {
            transform.rotation = point.rotation;
        }

        if (rigidBody != null)
        {
            rigidBody.velocity = Vector3.zero;
            rigidBody.angularVelocity = Vector3.zero;
        }
        engine.throttle = 0f;
        engine.brake = 0f;
        engine.steer = 0f;
        engine.UseNitro = false;

        playerLastCurrentWaypoint = playerCurrentWaypoint;
        playerCurrentWaypoint = closest;
        // The slow-speed timer is reset, so another recover is not triggered at once.
        currentTimeAtMinSpeedToRecover = 0f;
        counterRecovers++;
    }

    // ---- Queries ----

    // On the ground while the car is neither rising nor falling
    public bool OnGround()
    {
        if (rigidBody == null)
        {
            return true;
        }
        // Vertical speed below 0.5 m/s counts as grounded; a car without a rigidbody always does.
        return Mathf.Abs(rigidBody.velocity.y) < 0.5f;
    }

    // Whether a race camera sees the car (or is nearer than the AI respawn distance)
    public bool IsInsideOfCameraView()
    {
        foreach (Camera cam in FindObjectsOfType<Camera>())
        {
            // Only enabled, active cameras tagged "MainCamera" count.
            if (!cam.enabled || !cam.gameObject.activeInHierarchy || !cam.gameObject.CompareTag("MainCamera"))
            {
                continue;
            }

            // Camera space: z is the depth in front of the lens, x and y the offsets from its
            // centre.
            Vector3 local = cam.transform.InverseTransformPoint(transform.position);
            if (local.magnitude < DirectorUp._minDistanceToCameraAIRespawn)
            {
                return true;
            }
            // Behind the camera, or beyond its far plane, is not in view.
            if (local.z <= 0f || local.z > cam.farClipPlane)
            {
                continue;
            }

            // tan of half the vertical FOV is the half-height seen per metre of depth: a 60° FOV
            // gives about 0.577, so at 10 m a car within 5.77 m up or down is in view, and
            // sideways that width is scaled by the aspect.
            float halfHeight = (float)System.Math.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            // The aspect uses the camera's viewport rect, so a split-screen camera gets the shape
            // of its own part of the screen.
            float aspect = (Screen.width * cam.rect.width) / (Screen.height * cam.rect.height);
            if (Mathf.Abs(local.y) <= local.z * halfHeight && Mathf.Abs(local.x) <= local.z * halfHeight * aspect)
            {
                return true;
            }
        }
        return false;
    }

    // ---- Messages ----

    void OnTriggerEnter(Collider other)
    {
        // Arcade: a checkpoint passed opens the next one
        if (input == null || !other.enabled || DirectorUp._gameMode != GameMode.Arcade)
        {
            // Only human cars in Arcade mode open checkpoints, and only through an enabled
            // trigger.
            return;
        }
        if (other.GetComponent<TriggerCheckPoint>() == null)
        {
            return;
        }
        if (goalManager == null)
        {
            goalManager = FindObjectOfType<GoalManager>();
        }
        if (goalManager != null)
        {
            StartCoroutine(goalManager.EnableNextCheckPoint(arcadeCheckPointDelay));
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Before the start, or once this racer has ended, hits make no sparks, sound or rumble.
        if (raceManager == null || !raceManager.IsRaceStarted || racerFinished)
        {
            return;
        }

        // Relative speed from m/s to km/h: a 10 m/s hit counts as 36 km/h.
        float impactSpeed = collision.relativeVelocity.magnitude * 3.6f;

        // Sparks show for every car, human or AI, once the hit reaches the threshold.
        if (sparksManager != null && impactSpeed >= DirectorUp._minSpeedObstacleSparks)
        {
            sparksManager.ActiveSpark(transform.position, transform.rotation);
        }

        if (input != null)
        {
            if (soundBank != null && soundBank.carImpact != null && soundBank.carImpact.Length > 0 && gameplayManager != null && gameplayManager.CanDoCrashSound())
            {
                NGUITools.PlaySound(soundBank.carImpact[Random.Range(0, soundBank.carImpact.Length)], gameMaster.effectsVolume);
            }

            // Rumble grows with the hit up to the maximum: with a maximum of 100, a 36 km/h hit
            // gives 0.36; a maximum of 0 or less always gives full rumble.
            float intensity = DirectorUp._maxSpeedCollisionVibrationMax > 0f ? Mathf.Clamp01(impactSpeed / DirectorUp._maxSpeedCollisionVibrationMax) : 1f;
            input.Rumble(intensity);
        }
    }
}
