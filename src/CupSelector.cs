/*
 * Sits on each cup button. Start decides whether the cup is locked by comparing its difficulty
 * with GameMaster.lastUnlock, using different rules per game type. Update shows the cup's icon or
 * preview while the button is hovered. On confirm it either plays the locked sound or stores the
 * cup and race settings in GameManager and DirectorUp, then opens the next menu. Cancel is handled
 * by every instance, whether hovered or not.
 */
using UnityEngine;

public class CupSelector : MonoBehaviour
{
    public CupManager cup;
    public GameObject cupIcon;
    public GameObject previewCup;
    public GameObject lockPreviewCup;
    public bool showDisabledCups;

    private DirectorUp directorUp;
    private MenuManager menuManager;
    private GameManager gameManager;
    private GameMaster gameMaster;
    private MenuBehaviour menuBehaviour;
    private UIButton button;
    private BoxCollider col;
    /// <summary>
    /// Only set on the off-road and rally paths. In other game types a locked cup is blocked
    /// through the disabled button state instead.
    /// </summary>
    private bool isLocked;

    private void Start()
    {
        directorUp = FindObjectOfType<DirectorUp>();
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;

        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        // If the parent has no MenuBehaviour, the grandparent's is used.
        menuBehaviour = transform.parent.GetComponent<MenuBehaviour>();

        if (menuBehaviour == null)
        {
            menuBehaviour = transform.parent.parent.GetComponent<MenuBehaviour>();
        }

        button = GetComponent<UIButton>();
        col = GetComponent<BoxCollider>();

        // For example, with lastUnlock 1, cups with difficulty values 0 and 1 are open and 2 is
        // locked.
        if ((int)cup.difficulty > gameMaster.lastUnlock)
        {
            if ((GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR) || DirectorUp._isOffRoad)
            {
                // showDisabledCups keeps the collider on, so a disabled cup can still be hovered
                // and show its icon.
                col.enabled = showDisabledCups;
                button.state = UIButtonColor.State.Disabled;

                if (DirectorUp._isOffRoad)
                {
                    if (lockPreviewCup != null)
                    {
                        lockPreviewCup.SetActive(true);
                    }
                    isLocked = true;
                }
            }
            else if (GameMaster.Instance.gameType != GameType.NASCAR)
            {
                if (lockPreviewCup != null)
                {
                    lockPreviewCup.SetActive(true);
                }
                isLocked = true;

                return;
            }
        }
        else if (GameMaster.Instance.gameType == GameType.RALLY)
        {
            if (lockPreviewCup != null)
            {
                lockPreviewCup.SetActive(false);
            }
            isLocked = false;
        }
    }

    private void Update()
    {
        if (button.state == UIButtonColor.State.Hover)
        {
            if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
            {
                cupIcon.SetActive(true);
            }
            else if (previewCup != null)
            {
                previewCup.SetActive(true);
            }

            if (menuManager.Confirm())
            {
                if (isLocked)
                {
                    NGUITools.PlaySound(menuManager.lockedSound, NGUITools.soundVolume * 1);
                }
                else
                {
                    gameManager.Cup = cup;
                    gameManager.GameplayMode = GameMode.Championship;

                    // These game types replace Championship with the cup's own mode and force one
                    // human, AI on and 4 racers. The count of 4 may be replaced by cup.NumRacers
                    // below.
                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1)
                    {
                        gameManager.GameplayMode = cup.gameMode;
                        DirectorUp._gameMode = cup.gameMode;
                        gameManager.IncludeIA = true;
                        DirectorUp._numPlayers = 1;
                        DirectorUp._numRacers = 4;
                        gameManager.cType = ChampionType.LastRace;

                        DirectorUp._useTriggersCameraFinish = true;
                    }

                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR || gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.OR)
                    {
                        // Laps are reset only when a different cup is chosen, so picking the same
                        // cup again keeps the current DirectorUp._numLaps.
                        if (DirectorUp._cup != cup)
                        {
                            DirectorUp._cup = cup;

                            if (DirectorUp._oneLapCircuits)
                            {
                                DirectorUp._numLaps = 1;
                            }
                            else
                            {
                                // Uses the first track's lap count.
                                DirectorUp._numLaps = cup.laps[0];
                            }
                        }
                        // Multiplayer keeps the racer count set earlier.
                        if (gameManager.GameplayMode != GameMode.Multiplayer)
                        {
                            DirectorUp._numRacers = cup.NumRacers;
                        }
                    }

                    menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
                }
            }
        }
        else
        {
            if (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR)
            {
                cupIcon.SetActive(false);
            }
            else if (previewCup != null)
            {
                previewCup.SetActive(false);
            }
        }

        //Return to Main Menu
        if (menuManager.Cancel())
        {
            menuBehaviour.RestartMenuPosition();
            gameManager.DesactivateCupMode();
            menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
        }
    }
}
