/*
 * Runs the multiplayer join screen. Each player slot in playerState moves through WAITING, JOIN,
 * INIT and READY as ApplyConfirmByPlayer and ApplyCancelByPlayer are called, and each change is
 * shown on that slot's MultiplayerReferences panel. Every frame, unless a log canvas is showing,
 * Update counts the states and applies a confirm for players 1 and 2. When the number of READY
 * slots reaches numOfActivePlayers, a coroutine writes the player count into DirectorUp and
 * GameManager and opens the next menu; a cancel from WAITING goes back to the previous menu.
 * OnEnable resets every slot to WAITING and switches GameManager and DirectorUp to multiplayer
 * with AI turned off.
 */
using UnityEngine;
using System.Collections;

public class F1ChampionshipMultiplayerGUI : MonoBehaviour
{
    public enum PlayerState
    {
        WAITING,
        JOIN,
        INIT,
        READY,
    }

    /// <summary>
    /// One state per references entry; the array is reallocated in OnEnable, so any progress is
    /// lost on re-enable.
    /// </summary>
    public PlayerState[] playerState;
    public MultiplayerReferences[] references;
    public UILabel[] waitingLabels;
    /// <summary>
    /// Recomputed in Update: true when at least one slot is READY.
    /// </summary>
    private bool oneReady;
    /// <summary>
    /// Recomputed in Update: set to false as soon as any slot is in INIT, and true otherwise.
    /// </summary>
    private bool anyInit;
    public MeshRenderer[] renderers;
    private Material[] materials;
    public Texture2D[] textures;
    public GarageManager[] garages;
    [Space(10.0f)]
    [Header("Multiplayer References")]
    [Space(2.0f)]
    public Camera uiMainCamera;
    private MenuManager menuManager;
    private DirectorUp directorUp;
    public GameObject singleModeCams;
    public GameObject multiplayerCams;
    private int[] gamepadPlayerIndex = new int[] { -1, -1, -1, -1 };
    /// <summary>
    /// Recounted from playerState on each ApplyConfirmByPlayer call.
    /// </summary>
    public int totalReady;

    /// <summary>
    /// Lets the waiting labels be set only on the first enable; it is then cleared.
    /// </summary>
    public bool comingFromMainMenu = true;
    /// <summary>
    /// Prevents a second NextMenuCoroutine from starting while one is pending; the coroutine clears
    /// it when it resumes.
    /// </summary>
    public bool coroutineNextMenu = false;

    /// <summary>
    /// Number of READY slots needed to advance; reset to 2 on each enable.
    /// </summary>
    int numOfActivePlayers = 2;

    void Awake()
    {
        directorUp = FindObjectOfType<DirectorUp>();
    }

    void OnEnable()
    {
        numOfActivePlayers = 2;
        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {
            if (comingFromMainMenu)
            {
                waitingLabels[0].text = Localization.instance.Get("LABEL_WAITFORPLAYER1_RACE");
                waitingLabels[1].text = Localization.instance.Get("LABEL_WAITFORPLAYER2_RACE");
                comingFromMainMenu = false;

            }
        }


        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {
            // Consumes the reset request that BackMenu raises for Rally and NASCAR.
            if (GameManager.Instance.needToResetMultiplayerPoints)
            {
                GameManager.Instance.ResetMultiplayerPoints();
            }
        }

		if (menuManager == null) {
			menuManager = transform.root.GetComponent<MenuManager> ();
		}

        if (directorUp == null)
        {

            directorUp = FindObjectOfType<DirectorUp>();
        }

        playerState = new PlayerState[references.Length];
        for (int i = 0; i < playerState.Length; i++)
        {
            playerState[i] = F1ChampionshipMultiplayerGUI.PlayerState.WAITING;


        }
        GameManager.Instance.IncludeIA = false;
        DirectorUp._gameMode = GameMode.Multiplayer;



        GameManager.Instance.cType = ChampionType.Traditional;
        GameManager.Instance.GameplayMode = GameMode.Multiplayer;
        

    }

    void Update()
    {
        // Each Manager_Input flag is cleared as it is handled, so it acts once.
        if (Manager_Input._isMainMenuReloaded)
        {
            Manager_Input._isMainMenuReloaded = false;
            BackMenu();
        }
        if (Manager_Input._isAutoFadeLoadMenu)
        {
            Manager_Input.SetTwoPlayerInput();
            Manager_Input._isAutoFadeLoadMenu = false;
            
        }
        
        // While the log canvas is visible, the whole screen stays frozen for that frame.
        if (Manager_Input._logCanvas != null)
        {
            if (Manager_Input._logCanvas.activeSelf) return;
        }
        oneReady = false;
        for (int i = 0; i < playerState.Length; i++)
        {
            if (playerState[i] == F1ChampionshipMultiplayerGUI.PlayerState.READY)
            {
                oneReady = true;
                break;
            }
        }

        anyInit = true;
        for (int i = 0; i < playerState.Length; i++)
        {
            if (playerState[i] == F1ChampionshipMultiplayerGUI.PlayerState.INIT)
            {
                anyInit = false;
                break;
            }
        }

        // Called for players 1 and 2 on every unfrozen frame. A slot starting at WAITING therefore
        // becomes INIT, then READY on the next frame, and after that a READY slot can start
        // NextMenuCoroutine.
        ApplyConfirmByPlayer(1);
        ApplyConfirmByPlayer(2);

    }

    public void ApplyConfirmByPlayer(int numPlayer)
    {
        totalReady = 0;


        for (int r = 0; r < playerState.Length; r++)
        {
            if (playerState[r] == PlayerState.READY)
            {
                totalReady++;
            }
        }
        // The achievement requires four or more READY slots, so at least four references.
        if (totalReady >= 4)
        {
            GameMaster.Instance.UnlockAchievement(25);//AÑADIMOS LOGRO SI HAY 4 ACTIVOS.
        }


        // numPlayer is 1-based and index is 0-based: player 2 uses slot 1.
        int index = numPlayer - 1;
        switch (playerState[index])
        {
            case F1ChampionshipMultiplayerGUI.PlayerState.JOIN:
                // Sounds are skipped on the object with this exact name; the same check appears in
                // every method that plays a sound.
                if (gameObject.name != "ChampionshipF1 2PCarSelect")
                {
                    NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * 0.33f);
                }

                // Pulsado confirm en el mensaje de pulsa confirm y cancel -> Pasa la interfaz a seleccion de coches (INIT)
                playerState[index] = F1ChampionshipMultiplayerGUI.PlayerState.INIT;
                references[index].GetComponent<MultiplayerReferences>().SetInit();
                break;
            case F1ChampionshipMultiplayerGUI.PlayerState.INIT:
                playerState[index] = F1ChampionshipMultiplayerGUI.PlayerState.READY;
                references[index].GetComponent<MultiplayerReferences>().SetReady();
                if (gameObject.name != "ChampionshipF1 2PCarSelect")
                {
                    NGUITools.PlaySound(menuManager.readySound[Random.Range(0, menuManager.readySound.Length)], NGUITools.soundVolume * 0.33f);
                }

                // The controller is assigned under the 1-based player number, and mpJoy stores
                // that same number for the slot.
                GameManager.Instance.AssignController(index + 1, new PlayerInput(index + 1));
                GameManager.Instance.mpJoy[index] = index + 1;
                break;
            case F1ChampionshipMultiplayerGUI.PlayerState.READY:

                totalReady = 0;
                for (int r = 0; r < playerState.Length; r++)
                {
                    if (playerState[r] == PlayerState.READY)
                    {
                        totalReady++;
                    }

                }




                // With numOfActivePlayers at 2, the second READY slot starts the coroutine, and
                // the flag blocks further starts until it runs.
                if (totalReady >= numOfActivePlayers && !coroutineNextMenu)
                {


                    StartCoroutine(NextMenuCoroutine());
                    coroutineNextMenu = true;
                }
                break;
            case F1ChampionshipMultiplayerGUI.PlayerState.WAITING:
                if (gameObject.name != "ChampionshipF1 2PCarSelect")
                {
                    NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * 0.33f);
                }
                // Activar interfaz (JOIN)
                playerState[index] = F1ChampionshipMultiplayerGUI.PlayerState.INIT;
                references[index].GetComponent<MultiplayerReferences>().SetJoin();





                break;
        }
    }

    /// <summary>
    /// Moves a slot one step back. READY becomes INIT and also unassigns the controller and
    /// decrements Players, clamped at 0. INIT and JOIN become WAITING, and a cancel in WAITING
    /// leaves the screen through BackMenu.
    /// </summary>
    public void ApplyCancelByPlayer(int numPlayer)
    {
        int index = numPlayer - 1;
        switch (playerState[index])
        {
            
            case F1ChampionshipMultiplayerGUI.PlayerState.READY:
                if (gameObject.name != "ChampionshipF1 2PCarSelect")
                {
                    NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * 0.33f);
                }

                playerState[index] = F1ChampionshipMultiplayerGUI.PlayerState.INIT;
                references[index].GetComponent<MultiplayerReferences>().SetInit();

                if (GameManager.Instance != null)
                {
                    GameManager.Instance.UnassignController(numPlayer);
                    GameManager.Instance.Players--;
                    if (GameManager.Instance.Players < 0)
                    {
                        GameManager.Instance.Players = 0;
                    }
                }
                break;
            case F1ChampionshipMultiplayerGUI.PlayerState.INIT:
                playerState[index] = F1ChampionshipMultiplayerGUI.PlayerState.WAITING;
                references[index].GetComponent<MultiplayerReferences>().SetWaiting();
                break;
            case F1ChampionshipMultiplayerGUI.PlayerState.JOIN:
                // Pulsado cancelar  en el mensaje de pulsa confirm y cancel -> Salimos del menu de seleccion de coche (WAITING)
                playerState[index] = F1ChampionshipMultiplayerGUI.PlayerState.WAITING;
                references[index].GetComponent<MultiplayerReferences>().SetWaiting();
                break;
            case F1ChampionshipMultiplayerGUI.PlayerState.WAITING:

                
                
                BackMenu();
                break;
        }
    }


    /// <summary>
    /// Waits until the end of the frame, clears the guard and counts READY slots. With two of four
    /// slots READY, _numPlayers, _numRacers and Players all become 2. It then opens the first entry
    /// of _nextMenu.
    /// </summary>
    private IEnumerator NextMenuCoroutine()
    {
        yield return new WaitForEndOfFrame();
        coroutineNextMenu = false;
        int numPlayers = 0;

        for (int i = 0; i < references.Length; i++)
        {
            if (playerState[i] == PlayerState.READY)
            {
                numPlayers++;
            }
        }
        DirectorUp._numPlayers = numPlayers;
        DirectorUp._numRacers = numPlayers;
        GameManager.Instance.Players = numPlayers;

        if (gameObject.name != "ChampionshipF1 2PCarSelect")
        {
            NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * 0.33f);
        }
        transform.root.GetComponent<MenuManager>().ChangeMenu(GetComponent<MenuBehaviour>()._nextMenu[0], true);
        // For Rally, NASCAR and F1 this re-forces multiplayer with AI off after the menu change.
        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR || GameMaster.Instance.gameType == GameType.F1)
        {
            GameManager.Instance.IncludeIA = false;
            DirectorUp._gameMode = GameMode.Multiplayer;
        }

    


    }

    /// <summary>
    /// Zeroes Players, returns to _lastMenu and, for Rally and NASCAR, flags the multiplayer points
    /// for reset on the next OnEnable.
    /// </summary>
    private void BackMenu()
    {

        // Para la puntuacion en los modos multiplayer
        GameManager.Instance.Players = 0;


          if (gameObject.name != "ChampionshipF1 2PCarSelect")
          {
              NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * 0.33f);
          }
          transform.root.GetComponent<MenuManager>().ChangeMenu(GetComponent<MenuBehaviour>()._lastMenu, true);

        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {
            GameManager.Instance.needToResetMultiplayerPoints = true;
        }

    }

    /// <summary>
    /// Builds one line per slot on every GUI call, but draws it only when GameMaster's debug flag
    /// is on, anchored at 80% width and 90% height of the screen.
    /// </summary>
    void OnGUI()
    {

        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(w * 0.8f, h * 0.9f, w, h);
        string text = "";
        for (int i = 0; i < playerState.Length; i++)
        {
            text += "PlayerState[" + i.ToString() + "]: " + playerState[i].ToString() + "\n";
        }


        if (GameMaster.Instance.debug)
        {
            GUI.Label(rect, text, style);

        }

    }


    bool Confirm(uint joystickId)
    {

        return false;


    }

    bool Cancel(uint joystickId)
    {

        return false;
    }


}
