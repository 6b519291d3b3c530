/*
 * Generic menu-page controller, whose _lastMenu and _nextMenu the other menus read. With useInputs
 * on, cancel goes back and confirm opens the single next menu or the hovered button's matching
 * entry. Named mode buttons also set GameplayMode, and quit buttons exit. With
 * useInputsMoveButtons on, up and down move the selection through _buttonMenu with wraparound. The
 * selected index is saved on disable and restored on enable, so a page reopens on the same button.
 * RestartMenuPosition clears it.
 */
using UnityEngine;

public class MenuBehaviour : MonoBehaviour
{
    public bool useInputs = true;
    public bool useInputsMoveButtons = true;
    public bool allJoysticks;
    [HideInInspector]
    public bool allowContinue = true;
    public GameObject _lastMenu;
    /// <summary>
    /// Parallel to _nextMenu: pressing button i opens _nextMenu[i].
    /// </summary>
    public UIButton[] _buttonMenu;
    public GameObject[] _nextMenu;
    public GameObject rankingBackInputButton;
    public bool noSound;

    private static int globalPlayers = 8;
    private MenuManager menuManager;
    private GameObject bundleObject;
    private int buttonCount;
    private int lastCount;

    private void Start()
    {
        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        // Found by object name, and it may be missing. The cancel handler checks it for null.
        bundleObject = GameObject.Find("BundleOptions");
    }

    private void OnEnable()
    {
        buttonCount = lastCount;
    }

    private void OnDisable()
    {
        lastCount = buttonCount;
    }

    public void RestartMenuPosition()
    {
        buttonCount = 0;
        lastCount = 0;
    }

    private void Update()
    {
        if (useInputs)
        {
            // Cancel goes back except on "Main ModeSelect" or "Achievements", or when this page is
            // MenuManager's PrevScreen.
            if (menuManager.Cancel() && _lastMenu != null && gameObject.name != "Main ModeSelect" && this.gameObject != menuManager.PrevScreen && gameObject.name != "Achievements")
            {
                menuManager.ChangeMenu(_lastMenu, true);
            }
            if (menuManager.Cancel() && gameObject.name == "Main ModeSelect")
            {
                if (bundleObject != null)
                {
                    bundleObject.GetComponent<BundleOptions>().ReturnToGameSelection();
                }
            }

            if (menuManager.Confirm())
            {
                // With no buttons, confirm opens the first next menu if there is one.
                if (_buttonMenu.Length == 0)
                {
                    if (_nextMenu.Length != 0)
                    {
                        menuManager.ChangeMenu(_nextMenu[0], true);
                    }
                }
                else
                {
                    for (int i = 0; i < _buttonMenu.Length; i++)
                    {
                        if (_buttonMenu[i].state == UIButtonColor.State.Hover)
                        {
                            // Matched on the button object's name. Any other name leaves
                            // GameplayMode unchanged.
                            switch (_buttonMenu[i].name)
                            {
                                case "btn1 WorldRallyCup":
                                    GameManager.Instance.GameplayMode = GameMode.WorldRallyCup;

                                    break;
                                case "btn2 Championship":
                                    GameManager.Instance.GameplayMode = GameMode.Championship;

                                    break;
                                case "btn3 TimeTrial":
                                    GameManager.Instance.GameplayMode = GameMode.TimeTrial;

                                    break;

                                case "btn4 Multiplayer":
                                    GameManager.Instance.GameplayMode = GameMode.Multiplayer;

                                    break;

                                case "btn5 Training":
                                    GameManager.Instance.GameplayMode = GameMode.Training;

                                    break;
                            }

                            // Any button other than a quit button needs a _nextMenu entry at the
                            // same index.
                            if (_buttonMenu[i].name == "btn7 Quit" || _buttonMenu[i].name == "btn8 Quit")
                            {
                                ApplicationQuit();
                            }
                            else
                            {
                                menuManager.ChangeMenu(_nextMenu[i], true);
                            }

                            if (useInputs)
                            {
                                // Marks only the pressed button as startsSelected, so it is
                                // preselected when the page opens again. Every button needs a
                                // UIKeyNavigation component.
                                for (int j = 0; j < _buttonMenu.Length; j++)
                                {
                                    _buttonMenu[j].gameObject.GetComponent<UIKeyNavigation>().startsSelected = false;
                                }
                                _buttonMenu[i].gameObject.GetComponent<UIKeyNavigation>().startsSelected = true;
                            }
                        }
                    }
                }
            }
        }

        if (useInputsMoveButtons)
        {
            if (_buttonMenu != null && _buttonMenu.Length != 0)
            {
                if (menuManager.Down(false))
                {
                    buttonCount++;

                    if (buttonCount >= _buttonMenu.Length)
                    {
                        // For example, with 3 buttons, Down from index 2 goes to 3 and wraps to 0.
                        buttonCount = 0;
                    }
                    UICamera.selectedObject = _buttonMenu[buttonCount].gameObject;
                }
                if (menuManager.Up(false))
                {
                    buttonCount--;

                    if (buttonCount < 0)
                    {
                        // Up from index 0 wraps to the last button, which is index 2 for 3
                        // buttons.
                        buttonCount = _buttonMenu.Length - 1;
                    }
                    UICamera.selectedObject = _buttonMenu[buttonCount].gameObject;
                }
            }
        }
    }

    public void ApplicationQuit()
    {
        Debug.Log("Manager_Game ---- exit to windows");
        // Has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
