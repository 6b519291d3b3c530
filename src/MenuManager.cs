/*
 * Runs the menu screens: one screen is active at a time and ChangeMenu swaps them. Input polling
 * is gated by canChange, which is closed briefly after each screen change, and by canMove, which
 * starts a cooldown after each directional hit. Start opens either the screen named by
 * GameManager.ActiveMenu or the initial screen with a fade, resets race state on the mode-select
 * screen, and sets up music and ranking references. It also publishes the save IDs and categories
 * to statics for GetCategoryNumByCupName. LaunchGame fades out and schedules ChangeScene, and
 * Update lowers the music while that call is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public bool detectController = true;
    public GameObject initialScreen;

    // fade
    public TweenAlpha fade;
    public TweenAlpha fade_3D;

    // sonidos
    public AudioClip lockedSound;
    public AudioClip cursorSound, confirmSound;
    public AudioClip[] readySound;
    public AudioClip[] letsGoSound;
    public AudioClip[] rockNracing;

    [Header("RANKING Setttings")]
    [Space(5)]
    // menu ranking
    public GameObject rankingPrefab;
    // menu label
    public UILabel rankingMenuLabel;

    [Header(" - Save IDs Collection (NameCupPrefab_RaceName)")]
    [Space(3)]
    public string[] saveIDs;
    public static string[] _saveIDs;

    [Header(" - Ranking Categories Collection (to saveIDs position)")]
    public uint[] rankingCategories;
    public static uint[] _rankingCatergories;

    // temporal variables
    public bool canChange = true;
    bool canMove = true;
    /// <summary>
    /// Seconds a directional hit blocks further directional reads; at 0.2 a held stick registers at
    /// most about five moves per second.
    /// </summary>
    float moveDelay = 0.2f;
    PlayerInput input;
    [SerializeField]
    GameObject prevScreen, actualScreen;

    public static GameObject rankingMenu;
    public static Manager_Ranking managerRanking;

    [Space(10)]
    public bool debug;

    /// <summary>
    /// One flag per player, indexed by player number minus one.
    /// </summary>
    bool[] canUpdateKeys = new bool[] { true, true, true, true };

    private RankingManager rankingManager;

    public AudioSource bgmMainAudioSource;
    /// <summary>
    /// Base music level, multiplied by GameMaster.musicVolume in Start; 0.8 with musicVolume 0.5
    /// plays at 0.4.
    /// </summary>
    public float initial_bgmMainAudioSourceVolume;

    GameManager gameManager;
    GameMaster gameMaster;
    private BundleOptions bundleOptions;

    private void Start()
    {
        // get and apply bundle options if needed
        GameObject refBundleOptions = GameObject.Find("BundleOptions");
        if(refBundleOptions != null)
        {
            bundleOptions = refBundleOptions.GetComponent<BundleOptions>();

        }


        // variables iniciales
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;
        AudioListener.volume = 1f;
        input = new PlayerInput();

        fade.gameObject.SetActive(true);
        if (fade_3D != null)
            fade_3D.gameObject.SetActive(true);

        // comprobamos si tenemos que mostrar un menu diferente
        if (gameManager.ActiveMenu != null && gameManager.ActiveMenu != "")
        {
            // An unknown name falls back to initialScreen, so this is never null as long as
            // initialScreen is set.
            actualScreen = FindScreen(gameManager.ActiveMenu);
            initialScreen.SetActive(false);
            actualScreen.SetActive(true);
        }
        else
        {
            initialScreen.SetActive(true);
            actualScreen = initialScreen;

            // sonido y fade inicial
            Invoke("InitialSound", 0.5f);

            fade.PlayForward();
            if (fade_3D != null)
                fade_3D.PlayForward();
        }

        // reset ghost values
        gameMaster.timeTrialDifference = new float[3];

        #region reset all variables after final race


        // Runs only when Start lands on the mode-select screen, clearing cup, mode, laps, players
        // and previous standings left over from a finished race.
        if (actualScreen.name == "Main ModeSelect")
        {
            DirectorUp._cup = null;
            DirectorUp._gameMode = GameMode.None;
            DirectorUp._numLaps = 0;
            DirectorUp._numPlayers = 0;
            GameManager.Instance.GameplayMode = GameMode.None;
            GameMaster.Instance.previousStanding = 0;
            GameMaster.Instance.previousStanding1 = 0;
            GameMaster.Instance.previousStanding2 = 0;
        }



        #endregion


        bgmMainAudioSource = GetComponent<AudioSource>();

        if (GameObject.Find("Main Screen"))
        {
            Debug.Log("Desactivar audio");
            bgmMainAudioSource.Stop();
        }
        else
        {
            
            Debug.Log("Activar audio");
            bgmMainAudioSource.volume = initial_bgmMainAudioSourceVolume * GameMaster.Instance.musicVolume;
            bgmMainAudioSource.Play();
        }


        gameMaster.LoadPCData();

        #region Manager Ranking

        Managers_SingletonMonoBehaviour mngs = Managers_SingletonMonoBehaviour.singleton;
        // managerRanking is static, so the lookup happens once and the cached reference is reused
        // when later menus start.
        if ((mngs != null) && (managerRanking == null))
        {
            managerRanking = mngs.GetComponentInChildren<Manager_Ranking>();
        }

        if (managerRanking != null)
            managerRanking.GetAllReferences();
        #endregion


        #region Ranking Menu & Foundry

        if (rankingMenu == null)
        {
            // Also cached statically and hidden right away; a destroyed cached object compares
            // equal to null in Unity, so it is searched for again.
            rankingMenu = GameObject.FindGameObjectWithTag("MenuRanking");
            if (rankingMenu == null)
            {
                Debug.Log("MenuManager Can't find GameObject with tag \"MenuRanking\"");

            }
            else
            {
                rankingMenu.SetActive(false);
            }
        }

        _saveIDs = saveIDs;

        if (bundleOptions != null)
        {
            int initialCategory = bundleOptions.GetInitialCaregory();
            for (int i = 0; i < rankingCategories.Length; i++)
            {
                // Shifts every category by the bundle's starting category minus one, in place:
                // with an initial category of 3, an entry of 1 becomes 3.
                rankingCategories[i] += (uint)(initialCategory - 1);
            }

            // Assumes managerRanking was found above whenever bundle options exist.
            managerRanking.gameServerId = refBundleOptions.GetComponent<BundleOptions>().gameServerID;
            managerRanking.accessKey = refBundleOptions.GetComponent<BundleOptions>().accessKey;

           
        }
        // Published after the shift, so static lookups see the adjusted numbers.
        _rankingCatergories = rankingCategories;

        #endregion
    }

    private void StartPresence()
    {
        gameMaster.UpdatePresence("Menus");
    }

    void InitialSound()
    {
        NGUITools.PlaySound(rockNracing[Random.Range(0, rockNracing.Length - 1)]);
    }

    private void Update()
    {
        #region Check keyboard changes
        // A shown applet is handled once: the flag is cleared and controllers are re-checked.
        if ((Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf == true) || Manager_Input.appletShown)
        {
            if (Manager_Input.appletShown)
            {
                Manager_Input.appletShown = false;
                Manager_Input.checkControllerChanges = true;

            }
        }
        #endregion
        // Enforced every frame so nothing can leave a game mode set while this screen is shown.
        if (actualScreen.name == "Main ModeSelect")
        {
            DirectorUp._gameMode = GameMode.None;
            GameManager.Instance.GameplayMode = GameMode.None;
        }


        // A main-menu reload outside car selection forces single-player input and returns to the
        // mode-select screen named by DirectorUp.
        if (Manager_Input._isMainMenuReloaded && !ActualScreen.name.Contains("CarSelect"))
        {
            Manager_Input._isMainMenuReloaded = false;
            detectController = false;
            GameManager.Instance.Players = 0;
            Manager_Input.SetSinglePlayerInput();
            ChangeMenu(FindScreen(DirectorUp._mainModeSelect), true);
        }

        // check for the 'Log Canvas' to block the initial menus
        if ((Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf == true))
            return;

        #region Music volume
        // Lowers the volume by 0.1 each frame while the scene change is pending; from 0.5 it
        // reaches silence in five frames. An open log canvas returns early and skips this.
        if (IsInvoking("ChangeScene"))
        {
            GetComponent<AudioSource>().volume -= 0.1f;
        }
        #endregion
    }

    // busca la referencia completa a una pantalla
    public GameObject FindScreen(string name)
    {
        // Passing true includes inactive screens. Only objects with a MenuBehaviour count, and the
        // first one whose name matches wins.
        MenuBehaviour[] screens = GetComponentsInChildren<MenuBehaviour>(true);
        for (int i = 0; i < screens.Length; i++)
        {
            if (screens[i].gameObject.name == name)
            {
                Debug.Log(name + " found, activating...");
                return screens[i].gameObject;
            }
        }
        Debug.Log(name + " not found, using default...");
        return initialScreen;
    }

    #region CANCEL, CONFIRM, LEFT, RIGHT, UP,DOWN Managers

    // cambia el menu actual, funciones básicas para los botones
    public void ChangeMenu(GameObject screen, bool sound = true)
    {
        // Ignored while closed, so a second press within 0.1 s of a change does nothing.
        if (canChange)
        {
            if (sound)
                NGUITools.PlaySound(confirmSound, NGUITools.soundVolume * 0.33f);

            prevScreen = actualScreen;
            actualScreen = screen;
            prevScreen.SetActive(false);
            actualScreen.SetActive(true);

            // Controller detection is switched off only on car-selection screens.
            if (actualScreen.name.Contains("CarSelect"))
            {
                detectController = false;
            }
            else
            {
                detectController = true;
            }

            canChange = false;
            Invoke("CanChangeAgain", 0.1f);
        }
    }

    public void LaunchGame(bool letsGo = true)
    {
        if (!canChange)
            return;

        // Reversing the fades darkens the screen before the load.
        fade.PlayReverse();
        if (fade_3D != null)
            fade_3D.PlayReverse();


        // CanChangeAgain is not scheduled here, so confirm, cancel and directional reads that need
        // canChange stay refused.
        canChange = false;
        if (letsGo)
        {
            NGUITools.PlaySound(letsGoSound[Random.Range(0, letsGoSound.Length - 1)], NGUITools.soundVolume);
            // The delay covers the fade plus the first clip's length, whichever clip plays: a 0.5
            // s fade and a 1.2 s clip give 1.75 s.
            Invoke("ChangeScene", fade.duration + letsGoSound[0].length + 0.05f);
        }
        else
            Invoke("ChangeScene", 0);
    }

    void ChangeScene()
    {
        string scene_to_load = "LoadingScene";
        // An empty name keeps the default scene and logs an error.
        if (DirectorUp._loadingScene != "")
        {
            scene_to_load = DirectorUp._loadingScene;
        }
        else
        {
            Debug.LogError("Check 'loadingScene' name on DirectorUp");
        }

        SceneManager.LoadSceneAsync(scene_to_load);
    }

    void CanChangeAgain()
    {
        canChange = true;
    }

    void CanMoveAgain()
    {
        canMove = true;
    }

    public bool Left(bool ignore)
    {
        bool left = false;

        // Read as (canChange && canMove) || ignore: ignore skips both gates, but a hit still
        // starts the cooldown.
        if (canChange && canMove || ignore)
        {
            left = input.Left();
            if (left)
            {
                canMove = false;
                Invoke("CanMoveAgain", moveDelay);
            }
        }

        return left;
    }

    public bool Right(bool ignore)
    {
        bool right = false;

        if (canChange && canMove || ignore)
        {
            right = input.Right();
            if (right)
            {
                canMove = false;
                Invoke("CanMoveAgain", moveDelay);
            }
        }

        return right;
    }

    public bool Up(bool ignore)
    {
        bool up = false;

        if (canChange && canMove || ignore)
        {
            up = input.Up();
            if (up)
            {
                canMove = false;
                Invoke("CanMoveAgain", moveDelay);
            }
        }

        return up;
    }

    public bool Down(bool ignore)
    {
        bool down = false;

        if (canChange && canMove || ignore)
        {
            down = input.Down();
            if (down)
            {
                canMove = false;
                Invoke("CanMoveAgain", moveDelay);
            }
        }

        return down;
    }

    public bool Confirm()
    {
        // These button reads check only canChange, not the directional cooldown.
        return (canChange && input.Confirm());
    }

    public bool Cancel()
    {
        return (canChange && input.Cancel());
    }

    public bool StartButton()
    {
        return (canChange && input.Start());
    }

    public bool SecondaryButton()
    {
        return (canChange && input.Secondary());
    }
    #endregion
    /// <summary>
    /// Null until Start has created the PlayerInput.
    /// </summary>
    public PlayerInput pInput
    {
        get
        {
            return input;
        }
    }

    public GameObject PrevScreen
    {
        get
        {
            return prevScreen;
        }
        set
        {
            prevScreen = value;
        }
    }

    /// <summary>
    /// Setting this directly, or PrevScreen, skips ChangeMenu, so no screen is shown or hidden.
    /// </summary>
    public GameObject ActualScreen
    {
        get
        {
            return actualScreen;
        }
        set
        {
            actualScreen = value;
        }
    }

    public static GameObject lastMenuRankingOpened;
    public RankingManager Ranking
    {
        get { return rankingManager; }
    }

    public bool GetCanUpdateKeys(int numPlayer)
    {
        // numPlayer must be 1 to 4; other values fall outside the array.
        return canUpdateKeys[numPlayer - 1];
    }

    public void SetCanUpdateKeys(int numPlayer, bool value)
    {
        canUpdateKeys[numPlayer - 1] = value;
    }

    public void updateKeysAgain(float delay, int numPlayer)
    {
        // Each player has its own coroutine so that delays for different players run
        // independently; numbers outside 1 to 4 do nothing.
        switch (numPlayer)
        {
            case 1:
                StartCoroutine(updateKeysAgainDelayedP1(delay));
                break;
            case 2:
                StartCoroutine(updateKeysAgainDelayedP2(delay));
                break;
            case 3:
                StartCoroutine(updateKeysAgainDelayedP3(delay));
                break;
            case 4:
                StartCoroutine(updateKeysAgainDelayedP4(delay));
                break;
        }
    }

    IEnumerator updateKeysAgainDelayedP1(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Only reopens the flag; the caller clears it through SetCanUpdateKeys.
        canUpdateKeys[0] = true;
    }

    IEnumerator updateKeysAgainDelayedP2(float delay)
    {
        yield return new WaitForSeconds(delay);
        canUpdateKeys[1] = true;
    }

    IEnumerator updateKeysAgainDelayedP3(float delay)
    {
        yield return new WaitForSeconds(delay);
        canUpdateKeys[2] = true;
    }

    IEnumerator updateKeysAgainDelayedP4(float delay)
    {
        yield return new WaitForSeconds(delay);
        canUpdateKeys[3] = true;
    }


    public static uint GetCategoryNumByCupName(string cupName)
    {
        uint result = 0;

        // saveIDs and rankingCategories are parallel arrays; if either is missing or their lengths
        // differ, 0 is returned.
        if (_saveIDs != null && _rankingCatergories != null && _saveIDs.Length == _rankingCatergories.Length)
        {
            // The scan does not stop at a match, so the last matching entry wins. With IDs
            // {"A","B"} and categories {5,7}, "B" gives 7.
            for (int i = 0; i < _saveIDs.Length; i++)
            {
                if (_saveIDs[i].Equals(cupName) && i <= _rankingCatergories.Length)
                {
                    result = _rankingCatergories[i];
                }
            }
        }

        return result;
    }

}
