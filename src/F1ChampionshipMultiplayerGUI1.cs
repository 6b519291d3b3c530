using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class F1ChampionshipMultiplayerGUI1 : MonoBehaviour
{
    public enum PlayerState
    {
        WAITING,
        JOIN,
        INIT,
        READY
    }

    // New for coming from main menu
    public bool comingFromMainMenu = true;

    public PlayerState[] playerState;
    bool oneReady = false;
    bool anyInit = false;

    Material[] materials;

    MenuManager menuManager;
    DirectorUp directorUp;

	public MultiplayerReferences[] references;
	public UILabel[] waitingLabels;
	public MeshRenderer[] renderers;
	public Texture2D[] textures;

    [Space(10)]
    [Header("Multiplayer References")]
    [Space(2)]
    public Camera uiMainCamera;
    public GameObject singleModeCams;
    public GameObject multiplayerCams;
    private int numOfActivePlayers = 2;

    // Use this for initialization
    void Awake()
    {
       directorUp = FindObjectOfType<DirectorUp>();
    }

    void OnEnable()
    {
        numOfActivePlayers = 2;
        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {

            // New for changing texts when coming from main Menu
            if (comingFromMainMenu)
            {
                waitingLabels[0].text = Localization.instance.Get("LABEL_WAITFORPLAYER1_RACE");
                waitingLabels[1].text = Localization.instance.Get("LABEL_WAITFORPLAYER2_RACE");
                comingFromMainMenu = false;
            }
        }

        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {
            // Reseting the points for this multiplayer mode
            if (GameManager.Instance.needToResetMultiplayerPoints)
            {
                GameManager.Instance.ResetMultiplayerPoints();
            }
        }

        if (menuManager == null)
            menuManager = transform.root.GetComponent<MenuManager>();

        if (directorUp == null)
        {
            directorUp = FindObjectOfType<DirectorUp>();

        }
        playerState = new PlayerState[references.Length];

        if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
        {

            for (int i = 0; i < playerState.Length; i++)
            {
                playerState[i] = PlayerState.WAITING;
            }
            playerState[0] = PlayerState.JOIN;
            materials = new Material[renderers.Length];

            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = renderers[i].material;
                materials[i].SetTexture("_MainTex", textures[i]);
                renderers[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.SetTexture("_MainTex", textures[i]);
            }
        }
        else
        {

            for (int i = 0; i < playerState.Length; i++)
            {
                playerState[i] = PlayerState.WAITING;
            }

            GameManager.Instance.IncludeIA = false;
            DirectorUp._gameMode = GameMode.Multiplayer;
            GameManager.Instance.cType = ChampionType.Traditional;
            GameManager.Instance.GameplayMode = GameMode.Multiplayer;
            if (uiMainCamera != null)
            {
                uiMainCamera.enabled = false;
            }

            if (singleModeCams != null)
            {
                singleModeCams.gameObject.SetActive(false);
            }
            if (multiplayerCams != null)
            {
                multiplayerCams.SetActive(true);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Force to Set Back to the Main Menu because of the Canvas Input
        if (Manager_Input._isMainMenuReloaded)
        {
            Manager_Input._isMainMenuReloaded = false;
            BackMenu();
        }

        // Force to Set 2 Player Mode Control
		if (Manager_Input._isAutoFadeLoadMenu)
		{
			Manager_Input.SetTwoPlayerInput();
			Manager_Input._isAutoFadeLoadMenu = false;
		}

        // Prevent to not handle Player Controllers while Debug Console is Active
        if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf)
            return;

        // Use this code if its not Rally
        if ((GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR))
        {
            // Increment ready counter
            totalReady = 0; // reset ready counter

            // Iterate to find number of ready players in the array			
            for (int i = 0; i < playerState.Length; i++)
            {
                if (playerState[i] == PlayerState.READY)
                {
                    totalReady++; // count one more ready
                    // Saving num of racers
                    DirectorUp._numRacers = totalReady;
                }
            }
        }

        // Evaluate if we have at least one player ready to race (for the Rally)
        oneReady = false; // Supose none
        for (int a = 0; a < playerState.Length; a++)
        {
            if (playerState[a] == PlayerState.READY)
            {
                oneReady = true; // At least one is ready!
                break; // we can exit the loop
            }
        }

        // Evaluate if we have no player in INIT state (that can be seen inverting the boolean)
        anyInit = true; // Supose that we have all the new players
        for (int a = 0; a < playerState.Length; a++)
        {
            if (playerState[a] == PlayerState.INIT)
            {
                anyInit = false; // Someone is still thinking on it...
                break; // we can exit the loop
            }
        }


    }

    public int totalReady = 0;
    public bool coroutineNextMenu = false;

    public void ApplyConfirmByPlayer(int numPlayer)
    {
        totalReady = 0; // reset ready counter

        // Iterate to find number of ready players in the array			
        for (int i = 0; i < playerState.Length; i++)
        {
            if (playerState[i] == PlayerState.READY)
            {
                totalReady++; // count one more ready
            }
        }

        //Unlock Achievement
        if (totalReady >= 4)
        {
            GameMaster.Instance.UnlockAchievement(25);
        }

        int index = numPlayer - 1;
        switch (playerState[index])
        {
            case PlayerState.JOIN:  // Selecting Main Controller

                // AUDIO-> You push the button (for switching to "select controller" to "Ok")
                NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);

                // Changing State to gamer Name
                playerState[index] = PlayerState.INIT;

                // Turning On and OFF Properly the labels and renderers
                references[index].GetComponent<MultiplayerReferences>().SetInit();

                // If not a Rally. Start the code to enable the Order to select more controllers!!
                if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
                {
                    if (index < 3)
                    {
                        playerState[index + 1] = PlayerState.JOIN;
                        references[index + 1].GetComponent<MultiplayerReferences>().SetJoin();
                    }
                }
           
                break;
			case PlayerState.INIT: // Press Key while Selecting the Name

                // AUDIO-> On this state is when we are listening to the race engines and the "Ok" button is being shown

                // Changing State to Ready
                playerState[index] = PlayerState.READY;

                references[index].GetComponent<MultiplayerReferences>().SetReady();

                // Play ready sound
                NGUITools.PlaySound(menuManager.readySound[Random.Range(0, menuManager.readySound.Length - 1)], NGUITools.soundVolume * .33f);

                //Setting the player joystick ID number
				GameManager.Instance.AssignController(index + 1, new PlayerInput(index + 1));
				GameManager.Instance.mpJoy[index] = index + 1;

                break;
            case PlayerState.READY:

                if (totalReady >= numOfActivePlayers)
                {
                    if (!coroutineNextMenu)
                    {
                        StartCoroutine(NextMenuCoroutine());
                        coroutineNextMenu = true;
                    }
                    break;
                }

                break;

            case PlayerState.WAITING:
                NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);
				playerState[index] = PlayerState.INIT;
				// Turning On and OFF Properly the labels and renderers
				references[index].GetComponent<MultiplayerReferences>().SetJoin();
                break;
        }
    }

    public void ApplyCancelByPlayer(int numPlayer)
    {
        int index = numPlayer - 1;
        switch (playerState[index])
        {
            case PlayerState.READY:

                // AUDIO-> You push the button (for switching to "select engine" to "Ok")

                NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);
                playerState[index] = PlayerState.INIT;

                // Turning "Ok" Off and "Text" ON 
                references[index].GetComponent<MultiplayerReferences>().SetInit();
                break;
            case PlayerState.INIT:

                // If its not a Rally return JOIN State.
                if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
                {
                NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);
				playerState[index] = PlayerState.JOIN;
                // Turning image Off
                references[index].GetComponent<MultiplayerReferences>().SetJoin();

                    for (int i = index + 1; i < playerState.Length; i++)
                    {
						playerState[i] = PlayerState.WAITING;
                        references[i].GetComponent<MultiplayerReferences>().SetWaiting();
                    }
                }
                else
                {
                    playerState[index] = PlayerState.WAITING;
                    references[index].GetComponent<MultiplayerReferences>().SetWaiting();

                }
                break;
            case PlayerState.JOIN:
                // if its not a Rally

                if(GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
                {
                    BackMenu();
                }
                else
                {
                    playerState[index] = PlayerState.WAITING;
                    references[index].GetComponent<MultiplayerReferences>().SetWaiting();
                }
                break;
            case PlayerState.WAITING:
                BackMenu();
                break;
        }
    }

    IEnumerator NextMenuCoroutine()
    {
        yield return new WaitForEndOfFrame();

        coroutineNextMenu = false;
        int t = 0;
        for (int i = 0; i < references.Length; i++)
        {
            if (playerState[i] == PlayerState.READY)
            {
                t++; // count one more ready
            }
        }
        DirectorUp._numPlayers = t;
        DirectorUp._numRacers = t;
        GameManager.Instance.Players = t;


        // AUDIO-> You push the button (for switching to "start race")
        NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);

        // Calling to next menu (start race)
        transform.root.GetComponent<MenuManager>().ChangeMenu(GetComponent<MenuBehaviour>()._nextMenu[0], true);



        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR || GameMaster.Instance.gameType == GameType.F1)
        {
            GameManager.Instance.IncludeIA = false;
            DirectorUp._gameMode = GameMode.Multiplayer;

            if (uiMainCamera != null)
            {
                uiMainCamera.enabled = true;
            }

            if (singleModeCams != null)
            {
                singleModeCams.gameObject.SetActive(true);
            }
            if (multiplayerCams != null)
            {
                multiplayerCams.SetActive(false);
            }
        }
    }

    void BackMenu()
    {
        // Reseting game mode variables, so we can't get into the game without pressing another menu button
        GameManager.Instance.Players = 0;


        // AUDIO-> You push the button (for switching to "select car")
        NGUITools.PlaySound(transform.root.GetComponent<MenuManager>().cursorSound, NGUITools.soundVolume * .33f);

        // Calling last menu (select car)
        transform.root.GetComponent<MenuManager>().ChangeMenu(GetComponent<MenuBehaviour>()._lastMenu, true);

        if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR)
        {
            if (uiMainCamera != null)
            {
                uiMainCamera.enabled = true;
            }

            if (singleModeCams != null)
            {
                singleModeCams.gameObject.SetActive(true);
            }
            if (multiplayerCams != null)
            {
                multiplayerCams.SetActive(false);
            }

            GameManager.Instance.needToResetMultiplayerPoints = true;
        }

    }

    void OnGUI()
    {
        int width;
        int height;

        GUIStyle labelStyle = new GUIStyle();

        width = Screen.width;
        height = Screen.height;

        //Testing Player States
        Rect positionLabel1 = new Rect(width * 0.8f, height * 0.9f, width, height);

        string a = "";
        for (int i = 0; i < playerState.Length; i++)
        {
            a = a + "PlayerState[" + i + "]: " + playerState[i] + "\n";
        }

        if (GameMaster.Instance.debug)
            GUI.Label(positionLabel1, a, labelStyle);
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
