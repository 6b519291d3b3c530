/*
 * Shows the preview that matches the current cup and runs a two-page screen. index tracks the
 * page, and firstIndex and secondIndex are the objects shown for pages 0 and 1. Page 0 can launch
 * the game or go back. In season-championship mode its secondary button opens page 1, where only
 * cancel is handled, taking you back to page 0. OnEnable resets to page 0 each time the screen
 * appears. cups and previews are parallel arrays.
 */
using UnityEngine;

public class ChampionshipPreviewManager : MonoBehaviour
{
    public CupManager[] cups;
    public GameObject[] previews;
    public GameObject firstIndex;
    public GameObject secondIndex;

    private GameManager gameManager;
    private MenuManager menuManager;
    private MenuBehaviour menuBehaviour;
    /// <summary>
    /// 0 is the first page and 1 is the second. Nothing else sets it.
    /// </summary>
    private int index;

    private void Start()
    {
        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        menuBehaviour = transform.GetComponent<MenuBehaviour>();
    }

    private void OnEnable()
    {
        index = 0;
        gameManager = GameManager.Instance;

        if (GameMaster.Instance.gameType == GameType.F1)
        {
            // Logs controller 1's player number and joystick number to the on-screen log.
            OnScreenLog.Add(gameManager.GetController(1).PlayerNumber.ToString() + " and " + gameManager.GetController(1).JoyNum.ToString());

            secondIndex.SetActive(false);
            firstIndex.SetActive(true);
        }

        // The object named "Arcade DifficultySelect" is excluded from this page reset.
        if (GameManager.Instance.cup != null && GameManager.Instance.cup.SeasonChampionship && gameObject.name != "Arcade DifficultySelect")
        {
            secondIndex.SetActive(false);
            firstIndex.SetActive(true);
        }

        if (gameManager == null)
        {
            gameManager = GameManager.Instance;
        }

        // Preview switching runs in a season championship or in any game type other than rally,
        // NASCAR and F1.
        if ((GameManager.Instance.cup != null && GameManager.Instance.cup.SeasonChampionship) || (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR && GameMaster.Instance.gameType != GameType.F1))
        {
            for (int i = 0; i < previews.Length; i++)
            {
                // Matched by cupName, so two cups with the same name would both show. cups must be
                // at least as long as previews.
                if (cups[i].cupName == gameManager.Cup.cupName)
                {
                    if (previews[i] != null)
                    {
                        previews[i].SetActive(true);
                    }
                }
                else if (previews[i] != null)
                {
                    previews[i].SetActive(false);
                }
            }
        }
    }

    private void Update()
    {
        switch (index)
        {
            case 0:
                // Unlike the preview check in OnEnable, F1 is allowed to launch here.
                if ((GameManager.Instance.cup != null && GameManager.Instance.cup.SeasonChampionship) || (GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR))
                {
                    if (menuManager.StartButton())
                    {
                        menuManager.LaunchGame(true);
                    }
                }

                // An F1ChampionshipContinue component on the same object turns off going back from
                // this page.
                if (menuManager.Cancel() && !GetComponent<F1ChampionshipContinue>())
                {
                    menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
                }

                // The secondary button only opens page 1 in a season championship.
                if (GameManager.Instance.cup != null && GameManager.Instance.cup.SeasonChampionship && menuManager.SecondaryButton())
                {
                    index = 1;
                    secondIndex.SetActive(true);
                    firstIndex.SetActive(false);
                }

                break;

            case 1:
                if (menuManager.Cancel())
                {
                    index = 0;
                    firstIndex.SetActive(true);
                    secondIndex.SetActive(false);
                }

                break;
        }
    }
}
