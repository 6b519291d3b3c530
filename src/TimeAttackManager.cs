/*
 * Runs a countdown race clock for the WorldRallyCup and Arcade cup modes. Start reads the time
 * budget and the per-checkpoint extension from DirectorUp._cup, collects the scene's checkpoints
 * and ties bestCheckPointTimes to GameManager.savedTimeAttackTimes. Update then counts totalTime
 * up and currentTime down, beeps once per second near zero, and ends the run when currentTime
 * reaches zero. AddExtraTime is the per-checkpoint entry point: it compares the elapsed time with
 * the stored best, shows the difference, extends the clock and restores the music that the
 * countdown replaced. Audio goes through three PlayMusicEffects methods, and Update finishes the
 * countdown music swap once the fade-out coroutine reports through the fade flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RacingGameKit;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives for one scene. Start resets the static flags and totalTime, so the values from a previous
/// race do not carry over into a reloaded scene.
/// </summary>
public class TimeAttackManager : MonoBehaviour
{
    [Header("Time Settings")]
    [Space(5)]
    public int numPlayer = -1; //If not -1 (starts in 1) this stops Player controls when the timer reaches 0 (Set it in inspector in every main player of all "Game" scenes)
    public float secondsToShowBestTime = 4f; //Set to 0 to disable this behaviour
    public float secondsToShowExtraTime = 2f; //Set to 0 to disable this behaviour
    public Color enabledGameOverColor = Color.white;

    [Space(15)]
    [Header("SOUND Settings")]
    [Space(5)]
    public string nameOfBGMObject = "raceaudio_bgmusic";

    [Space(4)]
    [Header("- CountDown:")]
    [Space(2)]
    public AudioClip[] clipsFXToPlayCountdown;
    public bool randomOneFXSoundOnlyCountDown;

    [Space(2)]
    public AudioClip clipBGMToPlayCountDown; //Background music

    /// <summary>
    /// The countdown threshold in seconds. Start adds 1 to it, so with the default of 10 the beeps
    /// start when currentTime falls to 11.
    /// </summary>
    public float secondToStartSoundsCountDown = 10f;
    /// <summary>
    /// -1 means the countdown is not armed. Otherwise it holds the whole second at which the next
    /// beep fires, stepping down by 1 after each beep.
    /// </summary>
    float nextSecondToPlaySound = -1f;

    /// <summary>
    /// Only the countdown pair of fade durations is read by the shown code: FadeOutMusic uses the
    /// first and FadeInMusic the second.
    /// </summary>
    public float secondsToFadeOutMusicCountdown = 2f;
    public float secondsToFadeInMusicCountDown = 2f;
    public float secondsToFadeOutMusicGameOver = 2f;
    public float secondsToFadeInMusicGameOver = 2f;
    public float secondsToFadeOutMusicFinish = 2f;
    public float secondsToFadeInMusicFinish = 2f;


    [Space(5)]
    [Header("- GameOver:")]
    [Space(2)]
    public AudioClip[] clipsFXToPlayGameOver;
    public bool randomOneFXSoundOnlyGameOver;

    [Space(2)]
    public AudioClip clipBGMToPlayGameOver;
    public bool playGameOverOneShot;

    [Space(5)]
    [Header("- Finish:")]
    [Space(2)]
    public AudioClip[] clipsFXToPlayFinish;
    public bool randomOneFXSoundOnlyFinish;

    [Space(2)]
    public AudioClip clipBGMToPlayFinish;
    public bool playFinishOneShot;

    [Space(5)]
    [Header("UI - NEL GLOW")]
    [Space(5)]
    public UnityEngine.GameObject timeUIMainPanel;
    public UILabel totalTimeLabel;
    public UILabel bestTotalTimeLabel;
    public UILabel bestTimeLabel;
    public UILabel timeLabel;
    public UILabel extraTimeLabel;
    public UILabel timeExtensionLabel;
    public UILabel gameOverLabel;

    [Space(15)]
    [Header("Debug References")]
    [Space(5)]
    public GameManager gameManager;
    public GameplayManager gameplayManager;
    public Race_Manager raceManager;

    [Space(5)]
    public TriggerCheckPoint[] checkPointSceneRefs;

    [Space(5)]
    public static bool[] _checkPointSceneRefs_Passed;
    /// <summary>
    /// Static elapsed run time in unscaled seconds. It is reset in Start and read by AddExtraTime
    /// as the split time at each checkpoint.
    /// </summary>
    public static float totalTime;
    /// <summary>
    /// Remaining time. Update lowers it, each checkpoint adds currentExtraTime to it, and it ends
    /// the run at 0 or below.
    /// </summary>
    public float currentTime;
    public float currentExtraTime;
    /// <summary>
    /// Slot 0 holds the best total time, which Start only reads for bestTotalTimeLabel. Slots 1 to
    /// checkPointSceneRefs.Length hold the best split time for each checkpoint, where 0 means none
    /// is recorded yet.
    /// </summary>
    public float[] bestCheckPointTimes;

    [Space(5)]
    public bool startCountingTime;

    AudioSource[] audioSourcesFX;
    AudioSource audioSourceBGM;
    AudioSource audioSourceBGM_Blending;
    /// <summary>
    /// The first background clip seen before the countdown music replaced it. It is captured once,
    /// guarded by oldClipGotIt, and AddExtraTime puts it back.
    /// </summary>
    public AudioClip oldClipBGM;
    bool oldClipGotIt;
    Race_Audio audioManager;
    /// <summary>
    /// The four fade flags form a handshake. The coroutines set the Ended flags, Update reads them
    /// to take the next step, and AddExtraTime clears all four.
    /// </summary>
    bool fadeOutCoroutineStarted;
    bool fadeInCoroutineStarted;
    bool fadeOutCoroutineEnded;
    bool fadeInCoroutineEnded;
    bool nextSecondGone;
    /// <summary>
    /// bgmChanged stops PlayMusicEffectsCountDown from starting another fade-out on every beep.
    /// oldbgmChanged true blocks the swap block in Update until the next beep clears it.
    /// </summary>
    public bool bgmChanged;
    public bool oldbgmChanged;
    public static bool isRaceFinished;
    public static bool isGameOver;
    public bool finishMusicPlayed;
    bool isExtraCoroutineStarted;
    bool isBestCoroutineStarted;
    /// <summary>
    /// The index of the next checkpoint slot AddExtraTime will fill. It starts at 1, so slot 0
    /// stays reserved for the total time.
    /// </summary>
    int counterCheckPoints;

    DirectorUp directorUp;
    GoalManager goalManager;

    // Setup of references, timers, UI and checkpoints
    void Start()
    {
        // The two named scene objects must exist. Find returns null otherwise, and GetComponent
        // would then throw.
        gameManager = GameManager.Instance;
        gameplayManager = GameObject.Find("_GameplayManager").GetComponent<GameplayManager>();
        raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
        goalManager = FindObjectOfType<GoalManager>();
        directorUp = FindObjectOfType<DirectorUp>();
        //Race timmering
        if (gameManager.GameplayMode != GameMode.Training)
        {
            // The timer budget is loaded only outside Training and only for the two timed cup
            // modes. In every other case currentTime starts at 0.
            if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup ||
                 DirectorUp._cup.gameMode == GameMode.Arcade)
            {
                currentTime = DirectorUp._cup.maxTime;
                currentExtraTime = DirectorUp._cup.extraTime;
            }
        }

        // With the lap counter hidden, the title and laps sprites move up 60 local units to close
        // the gap.
        if (!DirectorUp._cup.showLapCounter)
        {
            for (int i = 0; i < timeUIMainPanel.transform.childCount; i++)
            {
                Transform child = timeUIMainPanel.transform.GetChild(i);
                if (child.name == "Sprite_title")
                {
                    child.localPosition += new Vector3(0f, 60f, 0f);
                }

                if (child.name == "Sprite_laps")
                {
                    child.localPosition += new Vector3(0f, 60f, 0f);
                }
            }
        }

        // This makes the first beep fire one second earlier. See the trace in Update.
        secondToStartSoundsCountDown++; // trick for better sounds playing

        #region "UI SHOW"

        //Time Attack and Arcade

        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup ||
            DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (timeUIMainPanel != null)
            {
                timeUIMainPanel.gameObject.SetActive(true);
            }
        }
        else
        {
            if (timeUIMainPanel != null)
            {
                timeUIMainPanel.gameObject.SetActive(false);
            }
        }

        #endregion

        checkPointSceneRefs = null;

        // NASCAR cups that detect only the initial and final checkpoints use GoalManager's list.
        // Every other cup takes all TriggerCheckPoint objects in the scene, sorted by name so the
        // order is the same on every load.
        if (DirectorUp._gameType == GameType.NASCAR && DirectorUp._cup.checkPointsDetection == CheckPointsDetection.OnlyInitialAndFinal)
        {
            checkPointSceneRefs = goalManager.allCheckPoints.ToArray();
        }
        else
        {
            checkPointSceneRefs = FindObjectsOfType<TriggerCheckPoint>().OrderBy(go=>go.name).ToArray();
        }

        //Array init

        _checkPointSceneRefs_Passed = new bool[checkPointSceneRefs.Length + 1];
        // Both arrays get one extra slot because slot 0 is kept for the total. For example, 5
        // checkpoints give 6 slots, and AddExtraTime fills slots 1 to 5.
        bestCheckPointTimes = new float[checkPointSceneRefs.Length + 1];

        // Starts at 1 and leaves slot 0 at its default value. A new array is already false and 0,
        // so this loop only restates that.
        for (int i = 1; i < checkPointSceneRefs.Length + 1; i++)
        {
            _checkPointSceneRefs_Passed[i] = false;
            bestCheckPointTimes[i] = 0f;
        }

        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup ||
              DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            //Saved time for race: (Start values to 0) and add
            if (gameManager.savedTimeAttackTimes != null)
            {
                if (!gameManager.savedTimeAttackTimes.ContainsKey(DirectorUp._cup.name))
                {
                    // The dictionary stores this same array instance. Later writes to
                    // bestCheckPointTimes in AddExtraTime therefore go straight into the saved
                    // entry.
                    gameManager.savedTimeAttackTimes.Add(DirectorUp._cup.name, bestCheckPointTimes);
                }
                else
                {
                    // The stored array replaces the fresh one. Best times from earlier runs of the
                    // same cup are kept and updated in place, and the new array sized above is
                    // dropped.
                    bestCheckPointTimes = gameManager.savedTimeAttackTimes[DirectorUp._cup.name];

                    // A slot 0 value of 0 means no best total exists, so the label is hidden
                    // instead of showing a zero time.
                    if (bestTotalTimeLabel != null && bestCheckPointTimes[0] != 0)
                    {
                        bestTotalTimeLabel.text = gameManager.FormatTime(bestCheckPointTimes[0], true, 3f, false);
                        bestTotalTimeLabel.color = Color.yellow;
                        bestTotalTimeLabel.enabled = true;
                    }
                    else
                    {
                        if (bestTotalTimeLabel != null)
                        {
                            bestTotalTimeLabel.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }    
        
        // The race starts with one checkpoint already passed, so the first slot AddExtraTime fills
        // is 1.
        counterCheckPoints = 1; //Start in 1 because when player start race, player passed 1 checkpoint
        isRaceFinished = false;
        isGameOver = false;

        totalTime = 0;
    }

    void Update()
    {
        // While no checkpoints were found, every frame starts another coroutine. In Arcade mode it
        // re-reads GoalManager's list after 2 seconds.
        if (checkPointSceneRefs.Length == 0) StartCoroutine(GetAllCheckPoints(2f));

        if (DirectorUp._cup.gameMode != GameMode.WorldRallyCup &&
              DirectorUp._cup.gameMode != GameMode.Arcade) return;

        //Time Attack and Arcade
        if (!isRaceFinished)
        {
            // The clock starts on the first unpaused frame after Race_Manager reports that the
            // race has started. startCountingTime then stays true until the game ends.
            if (!gameplayManager.Pause && raceManager.IsRaceStarted && !startCountingTime)
            {
                startCountingTime = true; //start to count
            }

            if (startCountingTime) //Checkpoint counting (all modes)
            {
                if (!gameplayManager.Pause)
                {
                    // Unscaled delta keeps the clock running at real speed even when
                    // Time.timeScale is changed. Pausing is handled by the Pause check instead.
                    totalTime += Time.unscaledDeltaTime;
                }
            }

            if (startCountingTime)
            {
                if (!gameplayManager.Pause)
                {
                    currentTime -= Time.unscaledDeltaTime;

                    // This works together with the branch at 323 to beep once per whole second.
                    // With a threshold of 11: the first frame at or below 11 arms
                    // nextSecondToPlaySound = 11, and the else branch beeps at once. The next
                    // frame steps it to 10 and sets nextSecondGone. The next beep comes when
                    // currentTime reaches 10, which clears nextSecondGone, and so on. This gives
                    // beeps at 11, 10, and so on down to 1.
                    if (currentTime <= secondToStartSoundsCountDown)
                    {
                        if (nextSecondToPlaySound == -1) nextSecondToPlaySound = secondToStartSoundsCountDown;
                        else if (currentTime <= nextSecondToPlaySound && !nextSecondGone)
                        {
                            nextSecondToPlaySound -= 1;
                            nextSecondGone = true;
                        }
                    }

                    // if currentTime <= 0, game over
                    if (currentTime <= 0)
                    {
                        startCountingTime = false;

                        // Only the values 1 to 4 freeze a player's controls. The default of -1, or
                        // any other value, freezes none.
                        switch (numPlayer)
                        {
                            case 1://Player 1
                                {
                                    DirectorUp._stopControlsPlayer1 = true;
                                    break;
                                }

                            case 2://Player 2
                                {
                                    DirectorUp._stopControlsPlayer2 = true;
                                    break;
                                }
                            case 3://Player 3 ....
                                {
                                    DirectorUp._stopControlsPlayer3 = true;
                                    break;
                                }

                            case 4://Player 4 ....
                                {
                                    DirectorUp._stopControlsPlayer4 = true;
                                    break;
                                }
                        }

                        PlayMusicEffectsGameOver();

                        isRaceFinished = true;
                        isGameOver = true;

                        if (gameOverLabel != null)
                        {
                            gameOverLabel.color = enabledGameOverColor;
                        }

                        // The race is marked finished on the global GameMaster as well as through
                        // the static flags here.
                        GameMaster.Instance.finishedRace = true;
                    }
                    else
                    {
                        // Fires only when currentTime is at or below the armed second, which
                        // happens once per second as traced above. Clearing oldbgmChanged here
                        // lets Update carry on the countdown music swap.
                        if (currentTime <= nextSecondToPlaySound)
                        {
                            timeLabel.color = Color.red;
                            PlayMusicEffectsCountDown();
                            nextSecondGone = false;
                            oldbgmChanged = false;
                        }
                    }
                }
            }
        }
        else
        {
            // Reached only once isRaceFinished is true. The finish audio is skipped for a game
            // over, because PlayMusicEffectsGameOver already ran, and finishMusicPlayed limits it
            // to one call.
            if (!isGameOver && !finishMusicPlayed)
            {
                PlayMusicEffectsFinish();

                finishMusicPlayed = true;
            }
        }

        #region "UI UPDATE"
        if (timeLabel != null) //Update current Time 
        {
            // The cup chooses between a clock-style display and a plain seconds count.
            if (DirectorUp._cup.useClockFormatTimmer)
            {
                timeLabel.text = gameManager.FormatTime(currentTime, true, 3f, false);
            } else
            {
                timeLabel.text = gameManager.FormatTimeSeconds(currentTime); //soft (normal counter timming like 10 points in 10 secs)
            }
        }        

        if (totalTimeLabel != null) //Update current total time 
        {
            totalTimeLabel.text = gameManager.FormatTime(totalTime, true, 3f, false);
        }
        #endregion

        //FX STOP
        if (audioSourcesFX != null)
        {
            // Entries that are null, or whose clip has ended, are destroyed as they are found. In
            // random mode every slot but one was never filled, so those count as finished.
            if (audioSourcesFX.Length != 0)
            {
                bool dest = true;

                foreach (AudioSource fxs in audioSourcesFX)
                {
                    if (fxs == null || !fxs.isPlaying)
                    {
                        Destroy(fxs);
                    }
                    else
                    {
                        dest = false;
                    }
                }

                // When nothing in the array is still playing, every AudioSource on this GameObject
                // is removed. This includes sources from earlier beeps that a newer array no
                // longer references.
                if (dest)
                {
                    AudioSource[] fxss = gameObject.GetComponents<AudioSource>();

                    foreach (AudioSource aui in fxss)
                    {
                        Destroy(aui);
                    }

                    audioSourcesFX = null;
                }
            }
        }

        // Completes the countdown music swap in steps spread over frames.
        // PlayMusicEffectsCountDown starts the fade-out. When FadeOutMusic reports the end, the
        // old clip is saved once and Race_Audio's list and the source are pointed at the countdown
        // clip. FadeInMusic is then started once. When it ends, its flags are cleared.
        if (!oldbgmChanged && clipBGMToPlayCountDown != null)
        {
            Debug.Log("oldbgmChanged");

            if (fadeOutCoroutineStarted && fadeOutCoroutineEnded)
            {
                if (!oldClipGotIt)
                {
                    // Assumes Race_Audio's list has at least one clip. audioManager is set in
                    // PlayMusicEffectsCountDown before fadeOutCoroutineStarted can become true.
                    oldClipBGM = audioManager.BackgroundMusic[0];
                    oldClipGotIt = true;
                }
                
                // Race_Audio's list is replaced with one clip, so nothing else from the old list
                // remains in it.
                audioManager.BackgroundMusic = new AudioClip[1];
                audioManager.BackgroundMusic[0] = clipBGMToPlayCountDown;
                audioSourceBGM.clip = clipBGMToPlayCountDown;

                if (!fadeInCoroutineStarted)
                {
                    StartCoroutine(FadeInMusic(audioSourceBGM, secondsToFadeInMusicCountDown));
                    fadeInCoroutineStarted = true;
                }

                fadeOutCoroutineStarted = false;
                fadeOutCoroutineEnded = false;
            }

            if (fadeInCoroutineStarted && fadeInCoroutineEnded)
            {
                fadeInCoroutineStarted = false;
                fadeInCoroutineEnded = false;
            }
        }
    }

    /// <summary>
    /// Fills the checkpoint list later, and only in Arcade mode, for scenes where none were found
    /// when Start ran.
    /// </summary>
    IEnumerator GetAllCheckPoints(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (DirectorUp._gameMode == GameMode.Arcade)
        {
            checkPointSceneRefs = goalManager.allCheckPoints.ToArray();
        }
    }

    /// <summary>
    /// Lowers the volume from Race_Audio's music volume to 0 over the given seconds, using scaled
    /// delta time. With volume 1 and 2 seconds at 60 fps this takes about 120 frames. A volume of 0
    /// skips the loop and reports the end at once.
    /// </summary>
    IEnumerator FadeOutMusic(AudioSource source, float seconds)
    {
        float lerp = 0f;
        while (Mathf.Lerp(audioManager.BackgroundMusicVolume, 0f, lerp) > 0f)
        {
            lerp += Time.deltaTime / seconds;
            source.volume = Mathf.Lerp(audioManager.BackgroundMusicVolume, 0f, lerp);
            yield return null;
        }
        // Update checks this flag to go on with the clip swap.
        fadeOutCoroutineEnded = true;
    }

    /// <summary>
    /// The mirror of FadeOutMusic. The loop ends once lerp reaches 1, because Mathf.Lerp clamps the
    /// factor and the result then equals the target volume.
    /// </summary>
    IEnumerator FadeInMusic(AudioSource source, float seconds)
    {
        float lerp = 0f;
        while (Mathf.Lerp(0f, audioManager.BackgroundMusicVolume, lerp) < audioManager.BackgroundMusicVolume)
        {
            lerp += Time.deltaTime / seconds;
            source.volume = Mathf.Lerp(0f, audioManager.BackgroundMusicVolume, lerp);
            yield return null;
        }
        fadeInCoroutineEnded = true;
    }

    /// <summary>
    /// The flag is cleared only after the delay. Checkpoints passed during the delay start no new
    /// timer, so the labels hide on the first timer's schedule.
    /// </summary>
    IEnumerator DeactivateLabelExtraAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (extraTimeLabel != null)
        {
            if (extraTimeLabel.enabled) extraTimeLabel.enabled = false;
        }

        if (timeExtensionLabel != null)
        {
            if (timeExtensionLabel.enabled) timeExtensionLabel.enabled = false;
        }

        isExtraCoroutineStarted = false;
    }

    /// <summary>
    /// Works like the extra-time timer, but for the best-time difference label.
    /// </summary>
    IEnumerator DeactivateLabelBestAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (bestTimeLabel != null)
        {
            if (bestTimeLabel.enabled) bestTimeLabel.enabled = false;
        }

        isBestCoroutineStarted = false;
    }

    /// <summary>
    /// Called on every countdown beep. Each call makes a new audioSourcesFX array and adds new
    /// AudioSource components. A new source starts at volume 1, so its volume becomes the effects
    /// setting.
    /// </summary>
    private void PlayMusicEffectsCountDown()
    {
        //FX Sounds
        if (clipsFXToPlayCountdown != null)
        {
            if (clipsFXToPlayCountdown.Length != 0)
            {
                audioSourcesFX = new AudioSource[clipsFXToPlayCountdown.Length];

                if (!randomOneFXSoundOnlyCountDown)
                {
                    for (int i = 0; i < clipsFXToPlayCountdown.Length; i++)
                    {
                        if (clipsFXToPlayCountdown[i] != null)
                        {
                            audioSourcesFX[i] = gameObject.AddComponent<AudioSource>();
                            audioSourcesFX[i].volume = audioSourcesFX[i].volume * GameMaster.Instance.effectsVolume;
                            audioSourcesFX[i].clip = clipsFXToPlayCountdown[i];
                            audioSourcesFX[i].Play();
                        }
                    }
                }
                else
                {
                    // Picks one index across the whole array, including slots whose clip is null.
                    int randomFXSound = Random.Range(0, clipsFXToPlayCountdown.Length);
                    audioSourcesFX[randomFXSound] = gameObject.AddComponent<AudioSource>();
                    audioSourcesFX[randomFXSound].volume = audioSourcesFX[randomFXSound].volume * GameMaster.Instance.effectsVolume;
                    audioSourcesFX[randomFXSound].clip = clipsFXToPlayCountdown[randomFXSound];
                    audioSourcesFX[randomFXSound].Play();
                }
            }
        }

        //BGM Sound
        if (!bgmChanged && clipBGMToPlayCountDown != null)
        {
            //StopSound

            GameObject bgmSoundFX = GameObject.Find(nameOfBGMObject);

            if (bgmSoundFX != null)
            {
                audioSourceBGM = bgmSoundFX.GetComponent<AudioSource>();
                audioManager = raceManager.GetComponent<Race_Audio>();

                if (audioSourceBGM == null)
                {
                    audioSourceBGM = bgmSoundFX.AddComponent<AudioSource>();
                }

                if (audioSourceBGM !=null)
                {
                    if (!fadeOutCoroutineStarted)
                    {
                        // Only the fade-out starts here. The clip swap and the fade-in happen in
                        // Update after the fade-out ends.
                        StartCoroutine(FadeOutMusic(audioSourceBGM, secondsToFadeOutMusicCountdown));
                        fadeOutCoroutineStarted = true;
                    }
                }
            }

            bgmChanged = true;
        }
    }

    private void PlayMusicEffectsGameOver()
    {
        Debug.Log("PlayMusicEffectsGameOver");

        //FX Sounds
        if (clipsFXToPlayGameOver != null)
        {
            if (clipsFXToPlayGameOver.Length != 0)
            {
                // Uses the same effect pattern as the countdown, with the game over clips.
                audioSourcesFX = new AudioSource[clipsFXToPlayGameOver.Length];

                if (!randomOneFXSoundOnlyGameOver)
                {
                    for (int i = 0; i < clipsFXToPlayGameOver.Length; i++)
                    {
                        if (clipsFXToPlayGameOver[i] != null)
                        {
                            audioSourcesFX[i] = gameObject.AddComponent<AudioSource>();
                            audioSourcesFX[i].volume = audioSourcesFX[i].volume * GameMaster.Instance.effectsVolume;
                            audioSourcesFX[i].clip = clipsFXToPlayGameOver[i];
                            audioSourcesFX[i].Play();
                        }
                    }
                }
                else
                {
                    int randomFXSound = Random.Range(0, clipsFXToPlayGameOver.Length);
                    audioSourcesFX[randomFXSound] = gameObject.AddComponent<AudioSource>();
                    audioSourcesFX[randomFXSound].volume = audioSourcesFX[randomFXSound].volume * GameMaster.Instance.effectsVolume;
                    audioSourcesFX[randomFXSound].clip = clipsFXToPlayGameOver[randomFXSound];
                    audioSourcesFX[randomFXSound].Play();
                }
            }
        }

        //BGM Sound
        if (clipBGMToPlayGameOver != null)
        {
            GameObject bgmSoundFX = GameObject.Find(nameOfBGMObject);

            if (bgmSoundFX != null)
            {
                audioSourceBGM = bgmSoundFX.GetComponent<AudioSource>();
                audioManager = raceManager.GetComponent<Race_Audio>();
                

                // In the default mode only the clip lists are changed. In one-shot mode the
                // current music is cleared and the clip is played once on a new AudioSource added
                // to the BGM object.
                if (!playGameOverOneShot)
                {
                    if (audioSourceBGM == null)
                    {
                        audioSourceBGM = bgmSoundFX.AddComponent<AudioSource>();
                    }

                    if (audioSourceBGM != null)
                    {
                        audioManager.BackgroundMusic = new AudioClip[1];
                        audioManager.BackgroundMusic[0] = clipBGMToPlayGameOver;
                        audioSourceBGM.clip = clipBGMToPlayGameOver;
                    }
                }
                else
                {
                    if (audioSourceBGM != null) //stop previous music
                    {
                        if (audioManager != null)
                        {
                            // The list is cleared only when Race_Audio was found on the race
                            // manager.
                            audioManager.BackgroundMusic = new AudioClip[1];
                            audioManager.BackgroundMusic[0] = null;
                            audioSourceBGM.clip = null;
                        }
                    }

                    //playing just one shot music
                    audioSourceBGM = bgmSoundFX.AddComponent<AudioSource>();
                    // A new source starts at volume 1, so this sets it to the music volume
                    // setting.
                    audioSourceBGM.volume *= GameMaster.Instance.musicVolume;
                    audioSourceBGM.PlayOneShot(clipBGMToPlayGameOver);
                }

            }
        }
    }


    private void PlayMusicEffectsFinish()
    {
        Debug.Log("PlayMusicEffectsFinish");

        //FX Sounds
        if (clipsFXToPlayFinish != null)
        {
            if (clipsFXToPlayFinish.Length != 0)
            {
                // Uses the same effect pattern as the countdown, with the finish clips.
                audioSourcesFX = new AudioSource[clipsFXToPlayFinish.Length];

                if (!randomOneFXSoundOnlyFinish)
                {
                    for (int i = 0; i < clipsFXToPlayFinish.Length; i++)
                    {
                        if (clipsFXToPlayFinish[i] != null)
                        {
                            audioSourcesFX[i] = gameObject.AddComponent<AudioSource>();
                            audioSourcesFX[i].volume = audioSourcesFX[i].volume * GameMaster.Instance.effectsVolume;
                            audioSourcesFX[i].clip = clipsFXToPlayFinish[i];
                            audioSourcesFX[i].Play();
                        }
                    }
                }
                else
                {
                    int randomFXSound = Random.Range(0, clipsFXToPlayFinish.Length);
                    audioSourcesFX[randomFXSound] = gameObject.AddComponent<AudioSource>();
                    audioSourcesFX[randomFXSound].volume = audioSourcesFX[randomFXSound].volume * GameMaster.Instance.effectsVolume;
                    audioSourcesFX[randomFXSound].clip = clipsFXToPlayFinish[randomFXSound];
                    audioSourcesFX[randomFXSound].Play();
                }
            }
        }

        //BGM Sound
        if (clipBGMToPlayFinish != null)
        {
            GameObject bgmSoundFX = GameObject.Find(nameOfBGMObject);

            if (bgmSoundFX != null)
            {
                audioSourceBGM = bgmSoundFX.GetComponent<AudioSource>();
                audioManager = raceManager.GetComponent<Race_Audio>();

                if (audioSourceBGM == null)
                {
                    audioSourceBGM = bgmSoundFX.AddComponent<AudioSource>();
                }

                if (audioSourceBGM != null)
                {
                    // The current music is stopped, and the finish clip is left as the only entry
                    // in Race_Audio's list, with looping and random choice turned off. This method
                    // itself starts no playback.
                    audioManager.BackgroundMusicPlayer.Stop();
                    audioManager.BackgroundMusic = new AudioClip[1];
                    audioManager.BackgroundMusic[0] = clipBGMToPlayFinish;
                    audioManager.LoopBackground = false;
                    audioManager.RandomBackground = false;
                }
            }
        }
    }

    /// <summary>
    /// Each call counts as passing the next checkpoint. It records the split time, shows its
    /// difference from the best, adds the time extension and restores the music. It does nothing in
    /// other modes or once time has run out.
    /// </summary>
    public void AddExtraTime()
    {
        if (DirectorUp._cup.gameMode != GameMode.WorldRallyCup &&
              DirectorUp._cup.gameMode != GameMode.Arcade) return;

        if (currentTime > 0)
        {
            float numberDifference = 0f;
            string operationSign = "";

            // Example: a best of 30.5 and a totalTime of 29.2 give " - " 1.3 in green. A totalTime
            // of 32 gives " + " 1.5 in red. A best of 0 is a first run, which gets a blank sign
            // and a difference of 0.
            if (totalTime != bestCheckPointTimes[counterCheckPoints])
            {
                numberDifference = Mathf.Abs(bestCheckPointTimes[counterCheckPoints] - totalTime); //Check best time between current and saved time

                if (totalTime < bestCheckPointTimes[counterCheckPoints])
                {
                    Debug.Log("TimeAttackManager ---- Better saved time for Race: " + SceneManager.GetActiveScene().name + " CheckPointNum: " + counterCheckPoints + " totalTime(new): " + totalTime + " totalTime(old): " + bestCheckPointTimes[counterCheckPoints]);

                    operationSign = " - ";
                }
                else
                {
                    if (bestCheckPointTimes[counterCheckPoints] != 0)
                    {
                        Debug.Log("TimeAttackManager ---- Worse saved time for Race: " + SceneManager.GetActiveScene().name + " CheckPointNum: " + counterCheckPoints + " totalTime(new): " + totalTime + " totalTime(old): " + bestCheckPointTimes[counterCheckPoints]);

                        operationSign = " + ";
                    }
                    else
                    {
                        Debug.Log("TimeAttackManager ---- 1stTime saved time for Race: " + SceneManager.GetActiveScene().name + " CheckPointNum: " + counterCheckPoints + " totalTime(new): " + totalTime + " totalTime(old): " + bestCheckPointTimes[counterCheckPoints]);

                        operationSign = " ";
                        numberDifference = 0;
                    }
                }
            }
            else
            {
                Debug.Log("TimeAttackManager ---- Same saved time for Race: " + SceneManager.GetActiveScene().name + " CheckPointNum: " + counterCheckPoints + " totalTime(new): " + totalTime + " totalTime(old): " + bestCheckPointTimes[counterCheckPoints]);

                operationSign = " = ";
            }

            //Save times

            if (bestCheckPointTimes[counterCheckPoints] == 0 || totalTime < bestCheckPointTimes[counterCheckPoints])
                bestCheckPointTimes[counterCheckPoints] = totalTime;

            if (gameManager.savedTimeAttackTimes == null)
            {
                Debug.Log("------gameManager.savedTimeAttackTimes is null !!!");
            }
            else
            {
                // This writes into the same array that Start linked to this cup's entry, so it
                // keeps the saved value in line with bestCheckPointTimes.
                gameManager.savedTimeAttackTimes[DirectorUp._cup.name][counterCheckPoints] = bestCheckPointTimes[counterCheckPoints];
            }

            _checkPointSceneRefs_Passed[counterCheckPoints] = true;

            if (bestTimeLabel != null && secondsToShowBestTime != 0)
            {
                switch (operationSign)
                {
                    case " = ":
                        bestTimeLabel.color = Color.white;
                        break;

                    case " + ":
                        bestTimeLabel.color = Color.red;
                        break;

                    case " - ":
                        bestTimeLabel.color = Color.green;
                        break;

                    case " ":
                        break;
                }

                bestTimeLabel.text = operationSign + gameManager.FormatTime(numberDifference, true, 3f, false);

                // On a first run the text is set but the label stays hidden, and its color is left
                // unchanged.
                if (!operationSign.Equals(" ")) 
                    bestTimeLabel.enabled = true;

                if (!isBestCoroutineStarted)
                {
                    StartCoroutine(DeactivateLabelBestAfterSeconds(secondsToShowBestTime));
                    isBestCoroutineStarted = true;
                }
            }

            counterCheckPoints++;

            // The extension goes to the remaining time, not to totalTime, which keeps measuring
            // the real elapsed time.
            currentTime += currentExtraTime;

            // The label goes back to white only when the new time is above the threshold. For
            // example, 4.3 plus 20 gives 24.3. A smaller extension keeps it red.
            if (currentTime > secondToStartSoundsCountDown) //normal color when not going to play sounds
            {
                timeLabel.color = Color.white;
            }

            // Disarms the countdown. The beep sequence starts again from the threshold the next
            // time currentTime falls to it.
            nextSecondToPlaySound = -1;

            if (extraTimeLabel != null && DirectorUp._cup.showExtraTimeNumber && secondsToShowExtraTime != 0)
            {
                extraTimeLabel.text = "+" + gameManager.FormatTimeSeconds(currentExtraTime);
                extraTimeLabel.enabled = true;

                // Both extra-time labels share this one timer and flag, so whichever starts it
                // first hides both.
                if (!isExtraCoroutineStarted)
                {
                    StartCoroutine(DeactivateLabelExtraAfterSeconds(secondsToShowExtraTime));
                    isExtraCoroutineStarted = true;
                }
            }

            if (timeExtensionLabel != null && DirectorUp._cup.showExtraTimeLabel && secondsToShowExtraTime != 0)
            {
                timeExtensionLabel.enabled = true;

                if (!isExtraCoroutineStarted)
                {
                    StartCoroutine(DeactivateLabelExtraAfterSeconds(secondsToShowExtraTime));
                    isExtraCoroutineStarted = true;
                }
            }

            //Change to old BGM music
            GameObject bgmSoundFX = GameObject.Find(nameOfBGMObject);

            if (bgmSoundFX != null)
            {
                audioSourceBGM = bgmSoundFX.GetComponent<AudioSource>();
                audioManager = raceManager.GetComponent<Race_Audio>();

                if (audioSourceBGM == null)
                {
                    audioSourceBGM = bgmSoundFX.AddComponent<AudioSource>();
                }

                if (audioSourceBGM != null)
                {
                    // Music is restored only if a clip was saved during the countdown. Without
                    // one, the countdown clip stays in place.
                    if (oldClipBGM != null)
                    {
                        audioManager.BackgroundMusic = new AudioClip[1];
                        audioManager.BackgroundMusic[0] = oldClipBGM;
                        audioSourceBGM.clip = oldClipBGM;
                    }
                }

                // These reset the countdown music state. The next countdown can fade out again,
                // and the swap block in Update stays idle until the next beep clears
                // oldbgmChanged.
                bgmChanged = false;

                oldbgmChanged = true;
                fadeOutCoroutineStarted = false;
                fadeOutCoroutineEnded = false;
                fadeInCoroutineStarted = false;
                fadeInCoroutineEnded = false;
            }
        }
    }
}
