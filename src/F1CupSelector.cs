/*
 * Assigns fixed car types to the player slots at scene start (black for player 1, plus blue for
 * player 2 in two-player mode) and clears the difficulty setting.
 */
using UnityEngine;

public class F1CupSelector : MonoBehaviour
{
    private GameManager gameManager;

    private void Start()
    {
        gameManager = GameManager.Instance;
        if (GameMaster.Instance.TwoPlayers)
        {
            gameManager.SelectCar(1, CarType.Black);
            gameManager.SelectCar(2, CarType.Blue);
        }
        else
        {
            gameManager.SelectCar(1, CarType.Black);
        }
        gameManager.DifficultyLevel = Difficulty.None;
    }
}
