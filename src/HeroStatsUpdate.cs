/*
 * On enable, records a hero win or loss through the game master, may unlock an achievement, and in
 * two-player wins names the champion on a label.
 */
using UnityEngine;

public class HeroStatsUpdate : MonoBehaviour
{

 	public bool win;
	public UILabel playerText;
	private GameManager gameManager;
	private GameMaster gameMaster;

	void OnEnable()
	{
		gameManager = GameManager.Instance;
		gameMaster = GameMaster.Instance;

		// Runs on each enable, so re-enabling counts another result.
		if (win)
			gameMaster.AddWinsHeroStat();
		else
			gameMaster.AddLosesHeroStat();
		
		// Requires the first player car to be the car type one below the difficulty's integer
		// value.
		if (GameMaster.Instance.gameType == GameType.F1 && gameManager.DifficultyLevel == Difficulty.Speedy && gameManager.PlayerCars[0] == (CarType)((int)gameManager.DifficultyLevel - 1))
		{
			gameMaster.UnlockAchievement((int)gameManager.DifficultyLevel);	
		}

		if (GameMaster.Instance.TwoPlayers && win)
		{
			// The lower position wins, and a tie goes to Player 2.
			if (GameMaster.Instance.finalPosition < GameMaster.Instance.finalPosition2)
				playerText.text = "Player 1 win the Championship!";
			else
			playerText.text = "Player 2 win the Championship!";
		}
	}
}
