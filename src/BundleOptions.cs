/*
 * Runs the game-bundle selector and then outlives it, carrying the chosen game into its scene and
 * back again. Awake subscribes to scene loads and takes the game count from logos. Start keeps
 * this object and the user and ranking managers across scenes, then creates one looping music
 * channel per clip. Each frame until loading starts, Update reads left/right input into
 * selectedGame, swaps backgrounds, crossfades music and eases logo scales. A confirm press, or an
 * activity launch, hands the chosen index to the per-game arrays (sceneList, titleDirName,
 * saveNamePrefix, initialCategories, activityPrefix), so each array needs an entry for every logo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BundleOptions : MonoBehaviour
{
    public BundleType bundleType;
    /// <summary>
    /// Scene name checked in OnSceneLoaded and loaded again by ReturnToGameSelection.
    /// </summary>
    public string bundleSelectorScene;
    /// <summary>
    /// Scene names indexed by game; CheckInputs logs sceneList[selectedGame] on every move, so it
    /// must be at least as long as logos.
    /// </summary>
    public string[] sceneList;
    public GameObject[] logos;
    public GameObject[] backgrounds;
    public GameObject selectText;

    /// <summary>
    /// The selected logo eases toward selectedScale and the others toward defaultScale; only the x
    /// component is compared when deciding to snap.
    /// </summary>
    public Vector3 selectedScale = new Vector3(1.2f, 1.2f, 1.2f);
    public Vector3 defaultScale = new Vector3(0.85f, 0.85f, 0.85f);
    /// <summary>
    /// Applied to the second ChangeAlpha under each unselected logo; the selected logo gets 255,
    /// fully opaque.
    /// </summary>
    public byte defaultAlpha = 75;
    /// <summary>
    /// Used as the Lerp factor scaleSpeed * deltaTime, so 12 at 60 fps moves 0.2 of the remaining
    /// gap per frame.
    /// </summary>
    [Range(2, 16)]
    public int scaleSpeed = 12;
    /// <summary>
    /// Scale the previously selected logo had when the selection changed; the shrink step in Update
    /// measures its per-frame step from it.
    /// </summary>
    private Vector3 lastSelectedGameScale = Vector3.zero;
    private Vector3 selectedGameScale = Vector3.zero;

    /// <summary>
    /// After a move, input is ignored until CanMoveAgain runs moveDelay seconds later, so a held
    /// stick steps one game every 0.2 s.
    /// </summary>
    private bool canMove = true;
    private float moveDelay = 0.2f;

    [Header("Sound Settings")]
    public AudioClip changeSelectionFx;
    public AudioClip launchGameFx;
    public bool playBackgroundMusic = true;
    /// <summary>
    /// One clip per game; Start builds a matching MusicChannel entry for each, and crossfades index
    /// them by selectedGame.
    /// </summary>
    public AudioClip[] backgroundMusic;
    /// <summary>
    /// Multiplies every fade level, so the full-volume end of a fade is musicVolume, not 1.
    /// </summary>
    [Range(0f, 1f)]
    public float musicVolume = 0.7f;

    [Header("Save Settings")]
    public string[] saveNamePrefix;
    public string[] titleDirName;
    public int[] initialCategories;

    [Header("Rankings")]
    public string gameServerID = "YOUR_GAME_SERVER_ID";
    public string accessKey = "YOUR_ACCESS_KEY";

    [Header("Activity prefixes (PS5)")]
    public string[] activityPrefix;

    /// <summary>
    /// Set to true by both launch paths; they are public for code running in the loaded game.
    /// </summary>
    [HideInInspector]
    public bool fromBundleGameMaster = true;

    [HideInInspector]
    public bool fromBundleGameManager = true;

    // Activity prefixes (activity#prefix)
    public string ActivityPrefix()
    {
        // Indexed by selectedGame, so activityPrefix must have an entry for the current game.
        return activityPrefix[selectedGame];
    }

    /// <summary>
    /// True from LoadGameFromActivity until an activity is launched; while true, Update does not
    /// clear the LevelLoader's black transition.
    /// </summary>
    private bool launchActivity;
    private bool activitiesEnabled;
    /// <summary>
    /// Replaced in Awake by logos.Length, which CheckInputs uses as the right-hand limit.
    /// </summary>
    private int numberOfGames = 2;
    private int selectedGame;
    private int lastSelectedGame;
    /// <summary>
    /// Once a game is launched, Update stops reading input and animating; nothing in this class
    /// sets it back to false.
    /// </summary>
    private bool loading;
    /// <summary>
    /// True until a LevelLoader has been found once and its black transition turned off.
    /// </summary>
    private bool black = true;

    private GameObject manager_user;
    private GameObject manager_ranking;
    private Transform manager_user_transform;
    private Transform manager_ranking_transform;
    private AudioSource AudioChannel;
    /// <summary>
    /// Stays null when music is disabled; every use is guarded by playBackgroundMusic or a null
    /// check.
    /// </summary>
    private AudioSource[] MusicChannel;

    /// <summary>
    /// Handle of the fade coroutine currently driving the music, so a new selection can stop it;
    /// each fade clears it when it finishes.
    /// </summary>
    private Coroutine musicCrossFade;

    private string currentActivity = "";
    public string CurrentActivity
    {
        get { return currentActivity; }
        set { currentActivity = value; }
    }

    /// <summary>
    /// Guards ReturnToGameSelection so repeated calls start only one return.
    /// </summary>
    private bool volviendo;

    void Awake()
    {
        // Subscribed before anything else, so this instance can remove itself when the selector
        // scene is loaded again.
        SceneManager.sceneLoaded += OnSceneLoaded;

        WindowsInputManager.Initialize();
        // Must be set before the first Update, because CheckInputs uses numberOfGames - 1 as the
        // right-hand limit.
        numberOfGames = logos.Length;
        Localization.instance.InitLanguage();
    }

    /// <summary>
    /// An instance whose selectText reads as null (unset, or destroyed along with an earlier scene)
    /// unsubscribes and destroys itself when the selector scene loads, so the copy freshly loaded
    /// with that scene takes over.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == bundleSelectorScene && selectText == null)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
	{
        // Keeps the selector alive through the game scene, so its per-game data and
        // ReturnToGameSelection stay available there.
        DontDestroyOnLoad(gameObject);

        manager_user = GameObject.Find("Manager_User");
        if (manager_user != null)
        {
            // The user manager is kept across scene loads; its transform is moved again by
            // ReturnToGameSelection.
            DontDestroyOnLoad(GameObject.Find("Manager_User").gameObject);
            manager_user_transform = manager_user.transform;
        }

        manager_ranking = GameObject.Find("Manager_Ranking");
        if (manager_ranking != null)
        {
            DontDestroyOnLoad(GameObject.Find("Manager_Ranking").gameObject);
            manager_ranking_transform = manager_ranking.transform;
        }

        // Initialize default logo scale
        logos[selectedGame].transform.localScale = selectedScale;
        // Index 1 takes the second ChangeAlpha in the logo's hierarchy, so each logo needs at
        // least two.
        logos[selectedGame].GetComponentsInChildren<ChangeAlpha>()[1].SetAlpha(255);


        // Música y sonidos
        AudioChannel = gameObject.AddComponent<AudioSource>();
        AudioChannel.playOnAwake = false;
        AudioChannel.loop = false;

        if (backgroundMusic != null && !loading && playBackgroundMusic && backgroundMusic.Length > 0)
        {
            // Every track starts playing at volume 0 and loops, so a selection change only moves
            // volumes and all tracks started together.
            MusicChannel = new AudioSource[backgroundMusic.Length];

            for (int i = 0; i < backgroundMusic.Length; i++)
            {
                MusicChannel[i] = gameObject.AddComponent<AudioSource>();
                MusicChannel[i].clip = backgroundMusic[i];
                MusicChannel[i].volume = 0f;
                MusicChannel[i].playOnAwake = false;
                MusicChannel[i].loop = true;
                MusicChannel[i].Play();
            }

            // Fades in channel 0, matching the initial selectedGame, over 21 steps of 0.1 s, about
            // 2.1 s.
            musicCrossFade = StartCoroutine(MusicFadeOut(MusicChannel[0], 20, true));
        }
        else playBackgroundMusic = false;

        Manager_Input.SetSinglePlayerInput();
    }

    private void Update()
    {
        // Retried every frame until a LevelLoader exists, because it may appear later than this
        // object; skipped while an activity is being launched.
        if (!launchActivity && black)
        {
            if (GameObject.Find("LevelLoader") != null)
            {
                black = false;
                GameObject.Find("LevelLoader").GetComponentInChildren<LevelLoader>().SetBlackTransition(false);
            }
        }

        if (!loading)
        {
            CheckInputs();

            // Runs once per selection change, since lastSelectedGame is set to selectedGame at the
            // end of this block.
            if (lastSelectedGame != selectedGame)
            {
                // Alpha and scale logos
                logos[lastSelectedGame].GetComponentsInChildren<ChangeAlpha>()[1].SetAlpha(defaultAlpha);
                logos[selectedGame].GetComponentsInChildren<ChangeAlpha>()[1].SetAlpha(255);
                // The old logo's scale is captured here so the shrink step can measure a fixed
                // per-frame amount from it.
                lastSelectedGameScale = logos[lastSelectedGame].transform.localScale;
                selectedGameScale = logos[selectedGame].transform.localScale;

                // Moving both background images to their new positions
                Vector3 tempBackgroundPosition = backgrounds[lastSelectedGame].transform.position;
                backgrounds[lastSelectedGame].transform.position = backgrounds[selectedGame].transform.position;
                backgrounds[selectedGame].transform.position = tempBackgroundPosition;

                // Music and sounds
                if (playBackgroundMusic)
                {
                    // Stop old transition if it's ongoing
                    if (musicCrossFade != null) StopCoroutine(musicCrossFade);
                    // Silences any channel left partway through by an interrupted fade; the
                    // crossfade sets the other two.
                    muteUnselectedMusic();

                    // Cross fade both backgrounds
                    musicCrossFade = StartCoroutine(CrossFadeMusic(10, MusicChannel[selectedGame], MusicChannel[lastSelectedGame]));
                }

                if (changeSelectionFx != null)
                {
                    AudioChannel.clip = changeSelectionFx;
                    AudioChannel.Play();
                }

                // We update last selected game
                lastSelectedGame = selectedGame;
            }

            // Runs every frame, so a logo keeps easing after the selection change has been
            // handled.
            for (int i = 0; i < logos.Length; i++)
            {
                if (i == selectedGame)
                {
                    if (logos[i].transform.localScale.x < selectedScale.x)
                    {
                        // Grows by a fraction of the remaining gap and snaps at 95%; with
                        // selectedScale 1.2, once x passes 1.14 it becomes exactly 1.2.
                        logos[i].transform.localScale = Vector3.Lerp(logos[i].transform.localScale, selectedScale, scaleSpeed * Time.deltaTime);
                        if (logos[i].transform.localScale.x > selectedScale.x * 0.95) {
                            logos[i].transform.localScale = selectedScale;
                        }
                    }
                }
                else
                {
                    if (logos[i].transform.localScale.x > defaultScale.x)
                    {
                        // Subtracts (lastSelectedGameScale - defaultScale) * t each frame, a fixed
                        // step; from 1.2 toward 0.85 at t = 0.2 that is 0.07 per frame, and below
                        // 0.8925 it snaps to 0.85.
                        logos[i].transform.localScale = logos[i].transform.localScale + (defaultScale - Vector3.Lerp(defaultScale, lastSelectedGameScale, scaleSpeed * Time.deltaTime));
                        if (logos[i].transform.localScale.x < defaultScale.x * 1.05)
                        {
                            logos[i].transform.localScale = defaultScale;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke after moveDelay; the string must match this method's name.
    /// </summary>
    private void CanMoveAgain()
    {
        canMove = true;
    }

    private void CheckInputs()
    {
        if (canMove)
        {
            // Right stops at the last game and left at 0; a single check handles only one
            // direction per frame.
            if (Manager_Input.ProcessMovement(Manager_Input.AXIS_ACTION.MoveRight) && selectedGame != numberOfGames - 1)
            {
                selectedGame++;
                canMove = false;
                Invoke("CanMoveAgain", moveDelay);

                Debug.Log("SelectedGame: " + selectedGame + " " + sceneList[selectedGame]);
            }
            else if (Manager_Input.ProcessMovement(Manager_Input.AXIS_ACTION.MoveLeft) && selectedGame != 0)
            {
                selectedGame--;
                canMove = false;
                Invoke("CanMoveAgain", moveDelay);

                Debug.Log("SelectedGame: " + selectedGame + " " + sceneList[selectedGame]);
            }
        }

        // Confirm is checked even during the move delay; LoadGame sets loading, so Update stops
        // calling this after the first press.
        if (Manager_Input.GetButton(Manager_Input._confirmButton, false))
        {
            LoadGame(selectedGame);
        }
    }

    /// <summary>
    /// Launches the game at the given index: records its save directory, plays the launch sound,
    /// fades out its music and loads its scene through the LoadGame coroutine.
    /// </summary>
    public void LoadGame(int selection)
    {
        loading = true;

        // Launch selected game
        Debug.Log("Loading: " + sceneList[selection]);

        // Save selection to prepare save/load
        if (manager_user != null)
        {
            // The title directory is set before UpdateTitleDirName so the user manager points save
            // and load at the chosen game.
            manager_user.GetComponent<Manager_User>().titleDirName = titleDirName[selection];
            manager_user.GetComponent<Manager_User>().UpdateTitleDirName();
        }

        // If we are testing ,it var will not be null, so we remove it
        if (GameObject.Find("Manager_Input") != null)
        {
            // Any Manager_Input already in the scene is destroyed before the game scene loads.
            Destroy(GameObject.Find("Manager_Input"));
        }

        if (launchGameFx != null)
        {
            AudioChannel.clip = launchGameFx;
            AudioChannel.Play();
        }

        fromBundleGameMaster = true;
        fromBundleGameManager = true;

        // Background music fade out
        if (playBackgroundMusic)
        {
            // Fades out only the chosen game's channel over 11 steps, then stops it; other
            // channels are already at volume 0.
            StartCoroutine(MusicFadeOut(MusicChannel[selection], 10, false));
        }

        // Reset bundle options before game
        SaveManager.ResetBundleOptions();

        // Load scene game
        StartCoroutine(LoadGame(sceneList[selection]));
    }

    /// <summary>
    /// Launch path for an activity: like LoadGame, but with no launch sound, all music stopped at
    /// once, the activity ID stored, and the scene loaded directly without waiting.
    /// </summary>
    public void LoadGameFromActivity(int selection, string activityID)
    {
        loading = true;
        CurrentActivity = activityID;
        Debug.Log("Load scene " + sceneList[selection] + " from activity: " + activityID);

        // Save selection to prepare save/load
        if (manager_user != null)
        {
            manager_user.GetComponent<Manager_User>().titleDirName = titleDirName[selection];
            manager_user.GetComponent<Manager_User>().UpdateTitleDirName();
        }

        // If we are testing ,it var will not be null, so we remove it
        if (GameObject.Find("Manager_Input") != null)
        {
            Destroy(GameObject.Find("Manager_Input"));
        }

        fromBundleGameMaster = true;
        fromBundleGameManager = true;

        // Background music fade out
        if (MusicChannel != null)
        {
            foreach (AudioSource audioSource in MusicChannel)
            {
                if (audioSource != null)
                    audioSource.Stop();
            }
        }
        // Stops Update from clearing the black transition while the activity scene loads.
        launchActivity = true;

        // Reset bundle options before game
        SaveManager.ResetBundleOptions();

        // Load scene game
        if (GameObject.Find("LevelLoader") != null)
        {
            // Prefers the LevelLoader's activity transition and falls back to a plain synchronous
            // scene load.
            GameObject.Find("LevelLoader").GetComponentInChildren<LevelLoader>().LoadNextLevelFromActivity(sceneList[selection]);
        }
        else
        {
            SceneManager.LoadScene(sceneList[selection]);
        }
    }

    /// <summary>
    /// Loads a scene through the LevelLoader after one frame ends, or else waits for a MenuManager
    /// fade to finish (duration + 0.05 s) with its changes blocked, then loads directly.
    /// </summary>
    IEnumerator LoadGame(string scene)
    {
        if (GameObject.Find("LevelLoader") != null)
        {
            yield return new WaitForEndOfFrame();
            GameObject.Find("LevelLoader").GetComponentInChildren<LevelLoader>().LoadNextLevel(scene);
        }
        else
        {
            MenuManager msgControl = FindObjectOfType(typeof(MenuManager)) as MenuManager;
            if (msgControl != null)
            {
                if (msgControl.fade != null)
                {
                    msgControl.canChange = false;
                    msgControl.fade.PlayReverse();
                    yield return new WaitForSeconds(msgControl.fade.duration + 0.05f);
                }
            }
            SceneManager.LoadScene(scene);
        }
    }

    /// <summary>
    /// Returns from a game to the selector scene once; on reload, OnSceneLoaded decides whether
    /// this instance survives.
    /// </summary>
    public void ReturnToGameSelection()
    {
        if (!volviendo)
        {
            volviendo = true;
            Debug.Log("----VOLVIENDO AL SELECTOR!!");

            if (manager_user != null)
            {
                // Each manager is moved up to its grandparent before the object named Managers is
                // destroyed below; if a manager sits under Managers, this keeps it from being
                // destroyed with it.
                manager_user.transform.parent = manager_user.transform.parent.parent;
            } else Debug.Log("Bundle: Manager_user null");

            if (manager_ranking != null)
            {
                manager_ranking.transform.parent = manager_ranking.transform.parent.parent;
            }
            else
            {
                // The ranking manager may not have existed at Start, so it is looked up again
                // here.
                manager_ranking = GameObject.Find("Manager_Ranking");
                if (manager_ranking != null)
                {
                    manager_ranking.transform.parent = manager_ranking.transform.parent.parent;
                }
                else Debug.Log("Bundle: Manager_ranking null");
            }

            if (GameObject.Find("Managers") != null)
                Destroy(GameObject.Find("Managers"));

            // Reloads the selector scene through the same coroutine as a game launch, including
            // any LevelLoader or fade transition.
            StartCoroutine(LoadGame(bundleSelectorScene));
        }
    }

    // get initial category from array of categories
    public int GetInitialCaregory()
    {
        // Uses the current selectedGame, so it reflects the game chosen before launch.
        return initialCategories[selectedGame];
    }

    // get save name prefix from array of prefixes
    public string GetSaveNamePrefix()
    {
        return saveNamePrefix[selectedGame];
    }

    // true when scene is in bundle
    public bool IsSceneInBundle(string sceneName)
    {
        // Exact, case-sensitive match against the bundle's scene names; an empty sceneList gives
        // false.
        bool exists = false;
        foreach (string scene in sceneList)
        {
            if (sceneName == scene)
            {
                exists = true;
                break;
            }
        }
        return exists;
    }

    /// <summary>
    /// Once a MenuManager exists in the loaded scene, clears launchActivity and, if an activity ID
    /// was stored, looks up its cup in the OffRoad_Rally_Data resource and launches it.
    /// </summary>
    private void LaunchActivity()
    {
        if (FindObjectOfType<MenuManager>() != null)
        {
            launchActivity = false;

            if (CurrentActivity != "")
            {
                CupManager _cupPS5 = Resources.Load<PS5CupData>("OffRoad_Rally_Data").GetCup(CurrentActivity); // OffRoad_Rally_Data
                LaunchGameActivityTest(_cupPS5);
            }
        }
    }

    /// <summary>
    /// Zeroes every channel except the two about to be crossfaded.
    /// </summary>
    private void muteUnselectedMusic()
    {
        for (int i = 0; i < MusicChannel.Length; i++)
        {
            if (i != selectedGame && i != lastSelectedGame)
            {
                MusicChannel[i].volume = 0f;
            }
        }
    }

    /// <summary>
    /// Volumes step linearly over transitionDuration + 1 updates, 0.1 s apart in real time, so
    /// timeScale does not slow them; at step 3 of 10 with musicVolume 0.7, fade-in is 0.21 and
    /// fade-out 0.49.
    /// </summary>
    IEnumerator CrossFadeMusic(int transitionDuration, AudioSource audioSourceFadeIn, AudioSource audioSourceFadeOut)
    {
        // Check if the current audio source is already playing
        if (!audioSourceFadeIn.isPlaying) audioSourceFadeIn.Play();

        for (int i = 0; i < (transitionDuration + 1); i++)
        {
            // Fade in currently new background
            audioSourceFadeIn.volume = i * (1.0f / transitionDuration);

            // Fade out currently unused background
            audioSourceFadeOut.volume = (transitionDuration - i) * (1.0f / transitionDuration);

            // Adjust musics to volume setting
            audioSourceFadeIn.volume *= musicVolume;
            audioSourceFadeOut.volume *= musicVolume;

            yield return new WaitForSecondsRealtime(0.1f);
        }

        // Cleared so a later selection change does not try to stop a finished coroutine.
        musicCrossFade = null;
    }

    /// <summary>
    /// One routine for both directions: fadeIn true raises volume from 0 to musicVolume, false
    /// lowers it to 0 and then stops the source; each of the tiempo + 1 steps waits 0.1 s in real
    /// time.
    /// </summary>
    IEnumerator MusicFadeOut(AudioSource musicChannel, int tiempo, bool fadeIn)
    {
        if (musicChannel != null)
        {
            // When fade IN starts, music can't be stopped
            if (fadeIn && !musicChannel.isPlaying) musicChannel.Play();

            for (int i = 0; i < (tiempo + 1); i++)
            {
                // Fade in currently new background
                musicChannel.volume = (fadeIn) ? i * (1.0f / tiempo) : (tiempo - i) * (1.0f / tiempo);

                // Adjust musics to volume setting
                musicChannel.volume *= musicVolume;

                yield return new WaitForSecondsRealtime(0.1f);

            }

            // Only a fade-out stops playback, so fade-in leaves the track looping.
            if (!fadeIn) musicChannel.Stop();
        }

        musicCrossFade = null;
    }

    #region PS5 functions

    public void EnableActivities()
    {
    }

    /// <summary>
    /// Starts a race for the given cup without the menus, provided a MenuManager and a cup are both
    /// present. It stores the cup and mode on GameManager, selects a car and fills the DirectorUp
    /// static launch settings before MenuManager.LaunchGame(true).
    /// </summary>
    public void LaunchGameActivityTest(CupManager cup)
    {
        MenuManager msgControl = FindObjectOfType<MenuManager>();
        if (msgControl != null && cup != null)
        {
            launchActivity = false;

            // -------TEST
            OnScreenLog.Add("[Activity] Launching activity -test- " + cup.trackNames[0]);

            GameManager.Instance.Cup = cup;
            GameManager.Instance.GameplayMode = cup.gameMode;

            // Time-attack times are generated from this single cup only for Arcade or
            // WorldRallyCup, and only when none exist yet.
            if (GameManager.Instance.GameplayMode == GameMode.Arcade || GameManager.Instance.GameplayMode == GameMode.WorldRallyCup)
            {
                if (GameManager.Instance.savedTimeAttackTimes == null)
                {
                    Debug.Log("PS5Activity: Generando -savedTimeAttackTimes-");
                    CupManager[] cups = new CupManager[] { cup };
                    GameManager.Instance.savedTimeAttackTimesFromActivity = true;
                    GameManager.Instance.GetTimeAttackTimes(cups);
                }
            }

            GameManager.Instance.cType = ChampionType.LastRace;
            GameManager.Instance.SelectCar(1, CarType.Black);

            // Parámetros para ir de forma rápida
            DirectorUp._cup = cup;
            DirectorUp._numPlayers = 1;
            DirectorUp._gameMode = cup.gameMode;
            DirectorUp._useTriggersCameraFinish = true;

            // One-lap mode overrides the cup's lap count; otherwise the first track's lap count is
            // used.
            if (DirectorUp._oneLapCircuits)
            {
                DirectorUp._numLaps = 1;
            }
            else DirectorUp._numLaps = cup.laps[0];

            DirectorUp._numRacers = cup.NumRacers; // 2-6
            DirectorUp._useAutomaticTractionP1 = true;

            // Every setting above must be in place before this call, which launches the race.
            msgControl.LaunchGame(true);
        }
    }

    #endregion
}
