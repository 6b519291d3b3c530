/*
 * Runs a two-state screen: each enable resets it to state 0 and, when canWork is set, asks
 * GameMaster for a user after a short delay. Update waits for SaveManager.MicrosftSaveIsReady. On
 * the first detected input it loads data, resets the game, probes four gamepad slots and moves to
 * state 1, where the loaded flag changes the menu.
 */
using UnityEngine;

public class XboxPressStart : MonoBehaviour
{
    [SerializeField]
    bool canWork;
    MenuManager menuManager;
    bool loaded;
    public int index;
    public GameObject firstIndex;
    public GameObject secondIndex;
    GameMaster gameMaster;
    Manager_User managerUser;


    void Start()
    {
        menuManager = transform.parent.gameObject.GetComponent<MenuManager>();
        gameMaster = GameMaster.Instance;
        loaded = false;
        index = 0;
        gameMaster.DeleteLocalData();
        // After these four calls, secondIndex is shown and firstIndex hidden until the save system
        // reports ready.
        firstIndex.SetActive(true);
        secondIndex.SetActive(false);
        secondIndex.SetActive(true);
        firstIndex.SetActive(false);
        OnScreenLog.Add("XboxPressStart: initialization complete");

    }

    void OnEnable()
    {
        Manager_Input.SetSinglePlayerInput();
        loaded = false;
        index =0;
        firstIndex.SetActive(true);
        secondIndex.SetActive(false);
        secondIndex.SetActive(true);
        firstIndex.SetActive(false);
        OnScreenLog.Add("XboxPressStart: re-initialization complete");
        // OnEnable runs before Start on first activation, when gameMaster is still unset; the
        // delayed RequestUser runs after Start has assigned it.
        if (canWork)
            Invoke("RequestUser", 0.1f);
    }

    void RequestUser()
    {
        gameMaster.PreRequest();
        gameMaster.CallRequestUser();
    }

    void Update()
    {
        if (SaveManager.MicrosftSaveIsReady)
        {
            secondIndex.SetActive(false);
            firstIndex.SetActive(true);
            // Searches by tag each frame until a Manager_User is found, and calls UpdateUserInfo
            // on the frame it is found.
            if(managerUser == null) { 
                GameObject Manager = GameObject.FindGameObjectWithTag("ManagerUser");
                if (Manager != null)
                {
                    managerUser = Manager.GetComponent<Manager_User>();
                }
                if (managerUser) { 
                    managerUser.UpdateUserInfo();
                }
            }
            switch (index)
            {
                case 0:
                    if(!gameMaster.requesting)
                    if (WindowsInputManager.DetectInput())
                    {
                        index = 1;
                        // With loaded set here, state 1 changes the menu on the next frame;
                        // CanLoad can also set the flag.
                        loaded = true;
                        gameMaster.LoadPCData();
                        gameMaster.CallResetGame();
                        for (int i = 0; i < 4; i++)
			                WindowsInputManager.DetectSteamGamepad(i);
                    }
                    break;
                case 1:
                    if(Manager_Input.GetButtonDown(Manager_Input.BUTTON.StartR) || Manager_Input.GetButtonDown(Manager_Input.BUTTON.ButtonRightR))
                    {            
                        gameMaster.CallResetGame();
                    }
                    if(loaded)
                    {
                        OnScreenLog.Add("CAMBIANDO DE MENUUUUUUUUUUUUUU");
                        menuManager.ChangeMenu(GetComponent<MenuBehaviour>()._nextMenu[0],true);
                    }
                    break;
            }
        }
    }

    public void CanLoad()
    {
        loaded = true;
    }
}
