/*
 * Runs a car-selection menu. Start disables every car button past the number unlocked so far and
 * shows the lock marker for it. Update then waits for the start button, stores the hovered car and
 * its difficulty in GameManager, and opens the next menu. Cancel returns to the previous menu.
 * cars and locs are parallel arrays, so locs[i] is the marker for cars[i].
 */
using UnityEngine;

public class ChampionshipMenu : MonoBehaviour
{
    public UIButton[] cars;
    public GameObject[] locs;

    private GameManager gameManager;
    private GameMaster gameMaster;
    private MenuManager menuManager;
    private MenuBehaviour menuBehaviour;
    /// <summary>
    /// Start always overwrites this from GameMaster.lastUnlock, so the initial 1 only holds before
    /// Start runs.
    /// </summary>
    private int unlockedCars = 1;

    private void Start()
    {
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;

        menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        menuBehaviour = GetComponent<MenuBehaviour>();

        // lastUnlock counts from zero. For example, lastUnlock 0 gives 1 unlocked car (index 0
        // only), and lastUnlock 2 leaves indices 0 to 2 enabled.
        unlockedCars = gameMaster.lastUnlock + 1;

        for (int i = 0; i < cars.Length; i++)
        {
            // Same as i >= unlockedCars. With unlockedCars 3, indices 3 and up are locked.
            if (i > unlockedCars - 1)
            {
                cars[i].state = UIButtonColor.State.Disabled;
                // Turning off the collider also stops pointer hover and clicks, not just the
                // disabled look.
                cars[i].GetComponent<Collider>().enabled = false;

                // locs must have at least as many entries as cars, or this index throws.
                locs[i].SetActive(true);
            }
        }
    }

    private void Update()
    {
        if (menuManager.StartButton())
        {
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].state == UIButtonColor.State.Hover)
                {
                    // The choice depends on the scene object's name, so renaming a car object
                    // changes the result. Names that don't match fall back to Jeep on Easy.
                    switch (cars[i].gameObject.name)
                    {
                        case "Buggy":
                            // Player slot 1 is the one set in every case.
                            gameManager.SelectCar(1, CarType.Buggy);
                            gameManager.DifficultyLevel = Difficulty.Hard;

                            break;

                        case "Jeep":
                            gameManager.SelectCar(1, CarType.Jeep);
                            gameManager.DifficultyLevel = Difficulty.Easy;

                            break;

                        case "Monster":
                            gameManager.SelectCar(1, CarType.MonsterTruck);
                            gameManager.DifficultyLevel = Difficulty.VeryHard;

                            break;

                        case "Land":
                            gameManager.SelectCar(1, CarType.Land);
                            gameManager.DifficultyLevel = Difficulty.Normal;

                            break;

                        case "Speedy":
                            gameManager.SelectCar(1, CarType.Speedy);
                            gameManager.DifficultyLevel = Difficulty.Speedy;

                            break;

                        default:
                            gameManager.SelectCar(1, CarType.Jeep);
                            gameManager.DifficultyLevel = Difficulty.Easy;

                            break;
                    }
                }
            }

            // Runs after the loop whether or not a button was hovered. The return stops the cancel
            // check in the same frame.
            menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);
            return;
        }

        if (menuManager.Cancel())
        {
            menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
        }
    }
}
