/*
 * Keeps one menu screen visible at a time and records which one it is. Awake fills any panel,
 * camera or hint-image reference left empty in the inspector by searching the scene by tag, and
 * Start then shows the press-start screen. Each ChangeTo method calls SwapPanels with a fixed
 * on/off pattern for every panel, the LCD camera and the back and confirm hint images. The chosen
 * MENU_STAT goes into an instance field and a static field, so other code can read it through
 * GetCurrentState without holding a reference.
 */
#region IMPORTS
using UnityEngine;
#endregion

public class Manager_Menu : MonoBehaviour
{
    #region ENUMS
    /// <summary>
    /// One value per screen that SwapPanels can record; each ChangeTo method passes exactly one of
    /// them.
    /// </summary>
    public enum MENU_STAT
    {
        PRESS_START,
        FLAG_SELECTOR,
        MAIN_MENU,
        MENU_CONTROLS,
        MENU_CREDITS,
        MENU_RANKING,
        MENU_OPTIONS,
        MENU_USERS,
        INGAME,
    }
    #endregion

    #region VARIABLES
    public MENU_STAT currentMenuStat;
    /// <summary>
    /// Written together with currentMenuStat on every SwapPanels call; if several Manager_Menu
    /// instances exist, the most recent call from any of them wins.
    /// </summary>
    public static MENU_STAT currentMenuStatStatic;
    public GameObject pnl_PressStart;
    public GameObject pnl_FlagSelector;
    public GameObject pnl_MainMenu;
    public GameObject pnl_MenuControls;
    public GameObject pnl_MenuCredits;
    public GameObject pnl_MenuRanking;
    public GameObject pnl_MenuOptions;
    /// <summary>
    /// Only this panel's hint images are switched on and off; the panel itself is never toggled
    /// here.
    /// </summary>
    public GameObject pnl_InputMenus;
    public GameObject LCDCamera;
    public GameObject img_inputBack;
    public GameObject img_inputConfirm;

    #endregion

    #region METHODS

    #region MONO BEHAVIOR
    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        Debug.Log("Awaking ManagerMenu...");

        // Tag lookup only finds active objects, so it has to run in Awake while the panels are
        // still in their scene state, before Start hides them.
        CheckMissingReferences();
    }

    // Use this for one time initialization
    void Start()
    {
        // Every panel reference that is not null is set to match the press-start pattern, whatever
        // its state in the editor.
        ChangeToPressStartMenu();
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Only fills fields that are still null, so inspector assignments always take priority. A
    /// missing tag just logs and leaves the field null, and SwapPanels then skips it.
    /// </summary>
    private void CheckMissingReferences()
    {
        if (pnl_PressStart == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("PressStart");
            if (aux != null)
            {
                pnl_PressStart = aux;
            }
            else
            {
                Debug.Log("\"PressStart\" GameObject missing on this scene.");
            }
        }

        if (pnl_FlagSelector == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("FlagSelector");
            if (aux != null)
            {
                pnl_FlagSelector = aux;
            }
            else
            {
                Debug.Log("\"FlagSelector\" GameObject missing on this scene.");
            }
        }

        if (pnl_MainMenu == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("MainMenu");
            if (aux != null)
            {
                pnl_MainMenu = aux;
            }
            else
            {
                Debug.Log("\"MainMenu\" GameObject missing on this scene.");
            }
        }

        if (pnl_MenuControls == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("MenuControls");
            if (aux != null)
            {
                pnl_MenuControls = aux;
            }
            else
            {
                Debug.Log("\"MenuControls\" GameObject missing on this scene.");
            }
        }

        if (pnl_MenuCredits == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("MenuCredits");
            if (aux != null)
            {
                pnl_MenuCredits = aux;
            }
            else
            {
                Debug.Log("\"MenuCredits\" GameObject missing on this scene.");
            }
        }

        if (pnl_MenuRanking == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("MenuRanking");
            if (aux != null)
            {
                pnl_MenuRanking = aux;
            }
            else
            {
                Debug.Log("\"MenuRanking\" GameObject missing on this scene.");
            }
        }

        if (pnl_MenuOptions == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("MenuOptions");
            if (aux != null)
            {
                pnl_MenuOptions = aux;
            }
            else
            {
                Debug.Log("\"MenuOptions\" GameObject missing on this scene.");
            }
        }

        if (pnl_InputMenus == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("InputMenus");
            if (aux != null)
            {
                pnl_InputMenus = aux;

                // Includes the panel's own Transform and, by default, only active children. The
                // hint images are searched for only here, so if pnl_InputMenus is assigned in the
                // inspector, the two images must be assigned there as well.
                Transform[] trans = pnl_InputMenus.GetComponentsInChildren<Transform>();

                foreach (Transform tr in trans)
                {
                    // Exact, case-sensitive name match; once a field is set, later children with
                    // the same name are ignored.
                    if (img_inputBack == null && tr.name.Equals("img_InputBack"))
                    {
                        img_inputBack = tr.gameObject;
                    }
                    if (img_inputConfirm == null && tr.name.Equals("img_InputConfirm"))
                    {
                        img_inputConfirm = tr.gameObject;
                    }
                }
            }
            else
            {
                Debug.Log("\"InputMenus\" GameObject missing on this scene.");
            }
        }

        if (LCDCamera == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("LCD_Camera");
            if (aux != null)
            {
                LCDCamera = aux;
            }
            else
            {
                Debug.Log("\"LCD_Camera\" GameObject missing on this scene.");
            }
        }
    }
    #endregion
    /// <summary>
    /// Takes one flag per target, in the parameter order. The state is recorded first, and null
    /// references are skipped, so a missing panel does not stop the others from switching.
    /// </summary>
    public void SwapPanels(MENU_STAT stat, bool pressStart, bool flagSelector, bool mainMenu, bool menuControls, bool menuCredits, bool menuRanking, bool menuOptions, bool lcdCamera, bool inputBack, bool inputConfirm)
    {

        currentMenuStat = stat;
        currentMenuStatStatic = stat;

        if (pnl_PressStart != null)
        {
            pnl_PressStart.SetActive(pressStart);
        }

        if (pnl_FlagSelector != null)
        {
            pnl_FlagSelector.SetActive(flagSelector);
        }

        if (pnl_MainMenu != null)
        {
            pnl_MainMenu.SetActive(mainMenu);
        }

        if (pnl_MenuControls != null)
        {
            pnl_MenuControls.SetActive(menuControls);
        }

        if (pnl_MenuCredits != null)
        {
            pnl_MenuCredits.SetActive(menuCredits);
        }

        if (pnl_MenuRanking != null)
        {
            pnl_MenuRanking.SetActive(menuRanking);
        }

        if (pnl_MenuOptions != null)
        {
            pnl_MenuOptions.SetActive(menuOptions);
        }

        if (LCDCamera != null)
        {
            LCDCamera.SetActive(lcdCamera);
        }

        if (pnl_InputMenus != null)
        {
            // The hint images change only when pnl_InputMenus is set, even if the images
            // themselves were assigned.
            if (img_inputBack != null)
                img_inputBack.SetActive(inputBack);
            if (img_inputConfirm != null)
                img_inputConfirm.SetActive(inputConfirm);
        }
    }

    public void ChangeToPressStartMenu()
    {
        // Only the press-start panel is shown; both hints and the LCD camera are off.
        SwapPanels(MENU_STAT.PRESS_START, true, false, false, false, false, false, false, false, false, false);
    }
    public void ChangeToFlagSelector()
    {
        // The flag selector shows only the confirm hint.
        SwapPanels(MENU_STAT.FLAG_SELECTOR, false, true, false, false, false, false, false, false, false, true);
    }
    public void ChangeToMainMenu()
    {
        // The main menu likewise shows confirm but not back.
        SwapPanels(MENU_STAT.MAIN_MENU, false, false, true, false, false, false, false, false, false, true);
    }
    public void ChangeToMenuControls()
    {
        // Controls, credits and ranking show only the back hint.
        SwapPanels(MENU_STAT.MENU_CONTROLS, false, false, false, true, false, false, false, false, true, false);
    }
    public void ChangeToMenuCredits()
    {
        SwapPanels(MENU_STAT.MENU_CREDITS, false, false, false, false, true, false, false, false, true, false);
    }
    public void ChangeToMenuRanking()
    {
        SwapPanels(MENU_STAT.MENU_RANKING, false, false, false, false, false, true, false, false, true, false);
    }
    public void ChangeToMenuOptions()
    {
        // Options is the one screen that shows both back and confirm.
        SwapPanels(MENU_STAT.MENU_OPTIONS, false, false, false, false, false, false, true, false, true, true);
    }
    public void ChangeToInGame()
    {
        // In game, every menu panel and hint is off and only the LCD camera is on.
        SwapPanels(MENU_STAT.INGAME, false, false, false, false, false, false, false, true, false, false);
    }

    /// <summary>
    /// Changes the hints without touching the panels or the recorded state, using the same guard as
    /// SwapPanels.
    /// </summary>
    public void ChangeInputMenu(bool inputBack, bool inputConfirm)
    {
        if (pnl_InputMenus != null)
        {
            if (img_inputBack != null)
                img_inputBack.SetActive(inputBack);
            if (img_inputConfirm != null)
                img_inputConfirm.SetActive(inputConfirm);
        }
    }

    public static MENU_STAT GetCurrentState()
    {
        return currentMenuStatStatic;
    }
    #endregion
}
