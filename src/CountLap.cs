/*
 * Drives the race HUD, which covers the per-player lap counters, the running race timer and two
 * on-screen countdowns, and plays the crowd and countdown sounds that go with them. Start finds
 * the scene managers, sizes the lap-sprite array by game type and reads the last-player time
 * limit. Update waits for cars to exist before PrepareAllCountersLaps binds and tints each lap
 * widget. Each frame it then advances the timer, steps the start countdown from the race manager's
 * count and, in the last-player phase, runs a reverse countdown that can finish the race. The
 * lastCount field is shared by both countdowns.
 */
using RacingGameKit;
using UnityEngine;


public class CountLap : MonoBehaviour {
    /// <summary>
    /// Player slot count set in Start: 8 for OR, otherwise read from DirectorUp. It is static, so a
    /// game type outside the switch keeps whatever value an earlier Start left.
    /// </summary>
    static int globalPlayers;
    /// <summary>
    /// Custom tints that PrepareAllCountersLaps applies to lap sprites by player number.
    /// </summary>
    Color32 customBlack = new Color32(120, 120, 120, 255);
    Color32 customBlue = new Color32(1, 147, 254, 255);
    Color32 customFosforo = new Color32(174, 255, 0, 255);
    Color32 customPurpura = new Color32(152, 46, 109, 255);

    /// <summary>
    /// In time trial this receives each finished lap's time. Start adds one at runtime if none is
    /// assigned.
    /// </summary>
    public TimeTrialLaps timeTrialLaps;
    /// <summary>
    /// One lap-counter widget per player slot; slot i is coloured by the number GetPlayerNumber(i)
    /// returns.
    /// </summary>
    public GameObject[] playerLaps;
    /// <summary>
    /// Optional digit display for total race time. When it is null, Timer does nothing and
    /// CountDown shows or hides the countdown sprite itself.
    /// </summary>
    public GameObject timer;
    public GameObject countDown;
    Race_Manager raceManager;
    GameplayManager gameplayManager;
    GameManager gameManager;
    GameMaster gameMaster;
    SoundBank soundBank;
    /// <summary>
    /// started is set by CountDown(-1) and closes the start-countdown branch in Update. hurryUp
    /// limits the hurry-up voice to one play, and publicStart guards the opening crowd sounds.
    /// </summary>
    bool started;
    bool hurryUp;
    bool publicStart;
    /// <summary>
    /// True while the last-player countdown is showing digits below 10.
    /// </summary>
    public bool countdownStarted;

    /// <summary>
    /// Seconds left in the last-player phase. It is loaded from the cup settings and reduced each
    /// frame of that phase; a value of 0 stops the silent timeout path from ticking.
    /// </summary>
    float lastPlayerTimer;

    int totalLaps;
    /// <summary>
    /// Last whole number shown by either countdown. It starts at -1 so the first count from the
    /// race manager, including 0, registers as a change.
    /// </summary>
    int lastCount = -1;
    /// <summary>
    /// Indexed by player slot and sized to globalPlayers. A slot stays null if no active
    /// "ActualLaps" sprite was found for it.
    /// </summary>
    UISprite[] actualLapsSprite;
    UISprite[] timerItems;
    UISprite countDownSprite;
    /// <summary>
    /// Seconds in the current lap. It grows only while the race runs and is zeroed by ChangeLap and
    /// SetFinalTemp.
    /// </summary>
    float lapTime;

    /// <summary>
    /// Filled lazily by Update from the scene; PrepareAllCountersLaps reads car colours from it.
    /// </summary>
    public CarController[] cars;

    void Start() {
        gameMaster = GameMaster.Instance;
        gameManager = GameManager.Instance;
        // Each case decides how many lap sprites can be stored in actualLapsSprite.
        switch (gameMaster.gameType) {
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

        lastPlayerTimer = DirectorUp._cup.lastplayerTimer;

        // raceManager and gameplayManager are used without null checks later in Start and in every
        // Update, so both objects must be in the scene.
        if (GameObject.Find("_RaceManager")) {
            raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
        }

        if (GameObject.Find("_GameplayManager")) {
            gameplayManager = GameObject.Find("_GameplayManager").GetComponent<GameplayManager>();
        }


        soundBank = gameplayManager.GetComponentInChildren<SoundBank>();

        if (timer != null) {
            timerItems = timer.GetComponentsInChildren<UISprite>();
        }
        countDownSprite = countDown.GetComponent<UISprite>();
        // Blank until CountDown assigns the first digit.
        countDownSprite.spriteName = "";
        lapTime = 0.0f;
        totalLaps = raceManager.RaceLaps;
        // Slots at or beyond globalPlayers are not stored. PrepareAllCountersLaps logs them
        // instead.
        actualLapsSprite = new UISprite[globalPlayers];

        // Training has no start countdown display, and CountDown also refuses to re-show it in
        // this mode.
        if (gameManager.GameplayMode == GameMode.Training) {
            countDown.SetActive(false);
        }

        // Creates a bare TimeTrialLaps with three empty label slots so ChangeLap has a target in
        // time trial. The labels themselves are not filled here.
        if (gameManager.GameplayMode == GameMode.TimeTrial && timeTrialLaps == null) {
            timeTrialLaps = this.gameObject.AddComponent<TimeTrialLaps>();
            timeTrialLaps.labels = new UILabel[3];
            timeTrialLaps.bestLabels = new UILabel[3];
        }
    }

    void Update() {
        // Cars may appear after Start, so the scene is searched every frame until some are found.
        // If the first car still has PlayerNum 0, the array is cleared so the search retries next
        // frame. Otherwise the lap counters are prepared, once.
        if (cars == null || cars.Length == 0) {
            cars = FindObjectsOfType<CarController>();
            if (cars != null && cars.Length > 0) {
                if (cars[0].PlayerNum != 0) {
                    PrepareAllCountersLaps();
                }
                else {
                    cars = null;
                }
            }
        }

        // The timer digits and lap time advance only between race start and race finish.
        if (!raceManager.IsRaceFinished) {
            if (raceManager.IsRaceStarted) {
                Timer();
                lapTime += Time.deltaTime;
            }
        }

        // Before the start, this plays the crowd sounds once and then shows one countdown step
        // each time CountCurrent changes. On the first frame after the start it plays the GO
        // sounds and calls CountDown(-1), which sets started and ends this branch.
        if (!started) {
            if (!raceManager.IsRaceStarted) {
                if (!publicStart) {
                    // The played flag lives on GameplayManager, so these opening sounds play once
                    // for that manager rather than once per instance of this script.
                    if (!gameplayManager.initialSoundsPlayed) {
                        NGUITools.PlaySound(soundBank.publicAmbient, GameMaster.Instance.effectsVolume * 0.75f, 1, true);
                        NGUITools.PlaySound(soundBank.publicStart[Random.Range(0, soundBank.publicStart.Length - 1)], GameMaster.Instance.effectsVolume * 1.5f);
                        gameplayManager.initialSoundsPlayed = true;
                    }

                    publicStart = true;
                }

                // Example: as the count goes 3, 2, 1, each new value is displayed. If it lies
                // within the countDown clip array and is above 0, it plays clip count-1 (clip 2
                // for a count of 3) once at 1.5 times the effects volume.
                if (lastCount != raceManager.CurrentCount && raceManager.isCounting) {
                    lastCount = raceManager.CurrentCount;
                    CountDown(lastCount);
                    if (lastCount <= soundBank.countDown.Length && lastCount > 0) {
                        if (!gameplayManager.countdownSoundsPlayed[lastCount - 1]) {
                            NGUITools.PlaySound(soundBank.bip, GameMaster.Instance.effectsVolume / 2);
                            NGUITools.PlaySound(soundBank.countDown[lastCount - 1], GameMaster.Instance.effectsVolume + GameMaster.Instance.effectsVolume / 2);
                            gameplayManager.countdownSoundsPlayed[lastCount - 1] = true;
                        }
                    }
                }
            }
            else {
                if (!gameplayManager.countdownGOSoundsPlayed) {
                    NGUITools.PlaySound(soundBank.finalBip, GameMaster.Instance.effectsVolume / 2);
                    NGUITools.PlaySound(soundBank.go[Random.Range(0, soundBank.go.Length - 1)], GameMaster.Instance.effectsVolume + GameMaster.Instance.effectsVolume / 2);
                    gameplayManager.countdownGOSoundsPlayed = true;
                }

                CountDown(-1);
            }
        }
        // Last-player phase. While the race is unfinished it counts down; once the race is
        // finished, the countdown sprite fades out via its TweenAlpha.
        if (gameplayManager.LastPlayerCountdown) {
            if (!raceManager.IsRaceFinished) {
                // In single races of Rally or NASCAR with the countdown display off, the limit
                // runs silently and the visible countdown below is skipped by returning. The cast
                // truncates toward zero, so every value from 0.99 down to -0.99 gives 0. The race
                // therefore ends, with a time-out clip, only once the timer reaches -1.
                if (!DirectorUp._showCountDown && !DirectorUp._cup.SeasonChampionship && (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR)) {
                    if (lastPlayerTimer != 0f && gameManager.GameplayMode != GameMode.Multiplayer) {
                        lastPlayerTimer -= Time.deltaTime;
                        if (lastCount != (int)lastPlayerTimer) {
                            lastCount = (int)lastPlayerTimer;
                            if (lastCount < 0) {
                                raceManager.IsRaceFinished = true;
                                NGUITools.PlaySound(soundBank.timeOut[Random.Range(0, soundBank.timeOut.Length - 1)], GameMaster.Instance.effectsVolume + GameMaster.Instance.effectsVolume / 2);
                            }
                        }
                    }
                    return;
                }
                // The fade tween is reset to its start value and the sprite is tinted red on every
                // frame of the visible countdown.
                countDown.GetComponent<TweenAlpha>().ResetToBeginning();
                countDown.GetComponent<UISprite>().color = Color.red;

                // Each new whole-second value refreshes the display. Example: going from 10.02 to
                // 9.98 changes lastCount from 10 to 9, which plays hurry-up once and shows
                // number9. Values of 10 or more blank the sprite and clear countdownStarted.
                lastPlayerTimer -= Time.deltaTime;
                if (lastCount != (int)lastPlayerTimer) {
                    countdownStarted = true;
                    lastCount = (int)lastPlayerTimer;
                    if (lastPlayerTimer < 10) {
                        if (!hurryUp) {
                            NGUITools.PlaySound(soundBank.hurryUp[Random.Range(0, soundBank.hurryUp.Length - 1)], GameMaster.Instance.effectsVolume + GameMaster.Instance.effectsVolume / 2);
                            hurryUp = true;
                        }
                        ReverseCountDown((int)lastPlayerTimer);
                    }
                    else {
                        countdownStarted = false;
                        countDown.GetComponent<UISprite>().spriteName = "";

                    }
                }
                // Below half a second the flag is cleared every frame. The race still finishes
                // through ReverseCountDown once the cast value goes negative.
                if (lastPlayerTimer < 0.5f) {
                    countdownStarted = false;
                    return;
                }
            }
            else {
                countDown.GetComponent<TweenAlpha>().PlayForward();
            }
        }
    }
    /// <summary>
    /// Shows the remaining whole seconds as a number sprite. Counts 3, 2 and 1 play countDown clips
    /// 2, 1 and 0, and 0 shows number0 with no sound. A negative count instead finishes the race
    /// and plays a time-out clip.
    /// </summary>
    void ReverseCountDown(int count) {
        if (count < 0) {
            raceManager.IsRaceFinished = true;
            NGUITools.PlaySound(soundBank.timeOut[Random.Range(0, soundBank.timeOut.Length - 1)], GameMaster.Instance.effectsVolume + GameMaster.Instance.effectsVolume / 2);
        }
        else {
            countDownSprite.spriteName = "number" + count.ToString();
            if (count < 4 && count > 0) {
                NGUITools.PlaySound(soundBank.countDown[count - 1], GameMaster.Instance.effectsVolume + GameMaster.Instance.effectsVolume / 2);
            }
        }
    }
    /// <summary>
    /// Runs once, when Update first finds set-up cars. Each widget slot above the race's player
    /// count is hidden. The active sprites that remain are found by name: "ActualLaps" is stored
    /// for ChangeLap and starts at number1, and "TotalLaps" shows the race's lap count. Every
    /// active sprite is then tinted by game type, mode and player number.
    /// </summary>
    void PrepareAllCountersLaps() {
        for (int i = 0; i < playerLaps.Length; i++) {
            if (i + 1 > raceManager.RacePlayers) {
                playerLaps[i].SetActive(false);
            }
            // A slot hidden just above has no sprites active in the hierarchy, so the loop skips
            // all of them.
            UISprite[] sprites = playerLaps[i].GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in sprites) {
                if (!sprite.gameObject.activeInHierarchy) {
                    continue;
                }
                if (sprite.gameObject.name == "ActualLaps") {
                    if (actualLapsSprite != null && actualLapsSprite.Length > 0 && actualLapsSprite.Length > i) {
                        actualLapsSprite[i] = sprite;
                    }
                    else {
                        if (gameManager.GameplayMode != GameMode.Training) {
                            Debug.Log("CountLap ------- Error actualLapsSprite is NULL or empty! " + sprite.transform.parent.gameObject.name);
                        }
                    }
                    // Set even when the slot could not be stored, so the widget still reads lap 1.
                    sprite.spriteName = "number1";
                }
                else if (sprite.gameObject.name == "TotalLaps") {
                    // For example, a 3-lap race gives number3.
                    sprite.spriteName = "number" + totalLaps;
                }

                // OR gives players 1 to 8 one colour each. Multiplayer F1, Rally and NASCAR use
                // four player colours. Single-player Rally and NASCAR take colours from car data.
                // F1 outside multiplayer pairs players up to 20.
                switch (gameMaster.gameType) {
                    case GameType.OR:
                        switch (gameplayManager.GetPlayerNumber(i)) {
                            case 1:
                                sprite.color = customBlack;
                                break;
                            case 2:
                                sprite.color = customBlue;
                                break;
                            case 3:
                                sprite.color = Color.red;
                                break;
                            case 4:
                                sprite.color = Color.green;
                                break;
                            case 5:
                                sprite.color = Color.yellow;
                                break;
                            case 6:
                                sprite.color = Color.magenta;
                                break;
                            case 7:
                                sprite.color = Color.white;
                                break;
                            case 8:
                                sprite.color = Color.cyan;
                                break;
                            default:
                                // Any player number outside 1 to 8 is tinted black.
                                sprite.color = Color.black;
                                break;
                        }
                        break;
                    case GameType.F1:
                    case GameType.RALLY:
                    case GameType.NASCAR:
                        // In multiplayer, Rally and NASCAR tint players 1 to 4 red, blue, green
                        // and yellow regardless of the slot.
                        if (gameManager.GameplayMode == GameMode.Multiplayer) {
                            switch (gameplayManager.GetPlayerNumber(i)) {
                                case 1:
                                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                                        sprite.color = Color.red;
                                    }
                                    else {
                                        // In F1 the colour applies only to slots with index below
                                        // gameManager.Players. With 2 players, slot index 2 is
                                        // white whatever its player number.
                                        if (gameManager.Players - 1 >= i) {
                                            sprite.color = Color.black;
                                        }
                                        else {
                                            sprite.color = Color.white;
                                        }
                                    }
                                    break;	
                                case 2:
                                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                                        sprite.color = Color.blue;
                                    }
                                    else {
                                        if (gameManager.Players - 1 >= i) {
                                            sprite.color = customBlue;
                                        }
                                        else {
                                            sprite.color = Color.white;
                                        }
                                    }
                                    break;
                                case 3:
                                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                                        sprite.color = Color.green;
                                    }
                                    else {
                                        if (gameManager.Players - 1 >= i) {
                                            sprite.color = Color.red;
                                        }
                                        else {
                                            sprite.color = Color.white;
                                        }
                                    }
                                    break;
                                case 4:
                                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                                        sprite.color = Color.yellow;
                                    }
                                    else {
                                        if (gameManager.Players - 1 >= i) {
                                            sprite.color = Color.green;
                                        }
                                        else {
                                            sprite.color = Color.white;
                                        }
                                    }
                                    break;
                                default:
                                    sprite.color = Color.white;
                                    break;
                            }
                        }
                        else if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

                            // The sprite takes the colour of the car whose PlayerNum equals this
                            // slot's player number. If no car matches, the colour is left
                            // unchanged.
                            int value = gameplayManager.GetPlayerNumber(i);

                            // With car colours enabled, the human player's entry is white and AI
                            // entries use the car's leaderboardColor.
                            if (DirectorUp._UseCarControllerColor) {
                                foreach (CarController car in cars) {
                                    if (value == car.PlayerNum) {
                                        if (car.isPlayer) {
                                            sprite.color = Color.white;
                                        }
                                        else {
                                            sprite.color = car.leaderboardColor;
                                        }
                                    }
                                }
                            }
                            else {
                                foreach (CarController car in cars) {
                                    if (value == car.PlayerNum) {
                                        if ((car.isPlayer)) {
                                            sprite.color = DirectorUp._p1Color;
                                        }
                                        else {
                                            // AI colours are indexed by player number minus one,
                                            // so player 3 uses _IAColor[2]. If the array is too
                                            // short, the car's own colour is used.
                                            if (DirectorUp._IAColor.Length > value - 1) {
                                                sprite.color = DirectorUp._IAColor[value - 1];
                                            }
                                            else {
                                                sprite.color = car.leaderboardColor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            // Consecutive player numbers share a colour: 1-2, 3-4 and so on up to
                            // 19-20. Other numbers keep their current colour.
                            switch (gameplayManager.GetPlayerNumber(i)) {
                                case 1:
                                    sprite.color = customBlack;
                                    break;
                                case 2:
                                    sprite.color = customBlack;
                                    break;
                                case 3:
                                    sprite.color = customBlue;
                                    break;
                                case 4:
                                    sprite.color = customBlue;
                                    break;
                                case 5:
                                    sprite.color = Color.red;
                                    break;
                                case 6:
                                    sprite.color = Color.red;
                                    break;
                                case 7:
                                    sprite.color = Color.green;
                                    break;
                                case 8:
                                    sprite.color = Color.green;
                                    break;
                                case 9:
                                    sprite.color = Color.yellow;
                                    break;
                                case 10:
                                    sprite.color = Color.yellow;
                                    break;
                                case 11:
                                    sprite.color = Color.magenta;
                                    break;
                                case 12:
                                    sprite.color = Color.magenta;
                                    break;
                                case 13:
                                    sprite.color = Color.white;
                                    break;
                                case 14:
                                    sprite.color = Color.white;
                                    break;
                                case 15:
                                    sprite.color = Color.cyan;
                                    break;
                                case 16:
                                    sprite.color = Color.cyan;
                                    break;
                                case 17:
                                    sprite.color = customFosforo;
                                    break;
                                case 18:
                                    sprite.color = customFosforo;
                                    break;
                                case 19:
                                    sprite.color = customPurpura;
                                    break;
                                case 20:
                                    sprite.color = customPurpura;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Shows one start-countdown step; -1 instead marks the start as done by enabling the fade
    /// tween and setting started. Without a timer widget, the sprite is hidden when the count
    /// exceeds the number of countdown clips. Rally and NASCAR hide it above 3, and Training never
    /// re-shows it.
    /// </summary>
    void CountDown(int count) {
        if (count != -1) {
            if (timer == null) {
                if (count > soundBank.countDown.Length) {
                    countDown.SetActive(false);
                }
                else {
                    if (gameManager.GameplayMode != GameMode.Training) {
                        countDown.SetActive(true);
                    }
                }
            }
            string number = DirectorUp._numbers321;
            string numberGo = DirectorUp._numbersGO;
            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                if (count > 3) {
                    countDown.SetActive(false);
                }
                else {
                    if (gameManager.GameplayMode != GameMode.Training) {
                        countDown.SetActive(true);
                    }
                }
            }

            // The sprite name is the DirectorUp prefix followed by the count, so a count of 2
            // gives _numbers321 + "2". At 0 it switches to the GO sprite and, with no timer
            // widget, is resized to 225 by 175.
            countDownSprite.spriteName = number + count;
            if (count == 0) {
                countDownSprite.spriteName = numberGo;
                if (timer == null) {
                    countDown.GetComponent<UISprite>().SetDimensions(225, 175);
                }
            }
        }
        else {
            countDown.GetComponent<TweenAlpha>().enabled = true;
            started = true;
        }
    }

    /// <summary>
    /// Sets a player slot's lap digit and, in time trial for F1, Rally or NASCAR, passes the
    /// finished lap's time to TimeTrialLaps. The lap clock is then restarted in every case. Slots
    /// out of range or never bound are ignored. A lap above totalLaps leaves the digit unchanged,
    /// so in a 3-lap race a call with lap 4 keeps number3.
    /// </summary>
    public void ChangeLap(int player, int lap) {
        if (actualLapsSprite != null && actualLapsSprite.Length > player) {
            if (actualLapsSprite[player] != null) {
                if (lap <= totalLaps) {
                    actualLapsSprite[player].spriteName = "number" + lap;
                }
            }
        }

        if (gameManager.GameplayMode == GameMode.TimeTrial) {
            if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                if (timeTrialLaps != null) {
                    timeTrialLaps.SetLapTime(lapTime);
                }
                else {
                    Debug.Log("CountLap ------ Missing Reference of \"TimeTrialLaps\" script GameObject on this scene (Check Camerarig TimeTrial and CountLap)");
                }
            }
        }
        lapTime = 0.0f;
    }
    /// <summary>
    /// Zeros the lap clock without recording a lap.
    /// </summary>
    public void SetFinalTemp() {
        lapTime = 0.0f;
    }
    /// <summary>
    /// Writes the race total into digit sprites chosen by child name. The formatted time is split
    /// on ':' and the first two characters of three fields are read. The second character of field
    /// 0 drives Minutes, field 1 drives the seconds tens and units, and field 2 drives CentDec and
    /// CentUn. Sprites with other names are not touched.
    /// </summary>
    void Timer() {
        string[] time = gameManager.FormatTime(raceManager.TimeTotal, true, 3).Split(':');
        if (timerItems == null) {
            return;
        }
        for (int i = 0; i < timerItems.Length; i++) {
            if (timerItems[i].name == "CentUn") {
                timerItems[i].spriteName = "number" + time[2][1];
            }
            else if (timerItems[i].name == "CentDec") {
                timerItems[i].spriteName = "number" + time[2][0];
            }
            else if (timerItems[i].name == "Minutes") {
                timerItems[i].spriteName = "number" + time[0][1];
            }
            else if (timerItems[i].name == "SecondsDec") {
                timerItems[i].spriteName = "number" + time[1][0];
            }
            else if (timerItems[i].name == "SecondsUn") {
                timerItems[i].spriteName = "number" + time[1][1];
            }
        }
    }
}
