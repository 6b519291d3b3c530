/*
 * Sets up a one-player training run. On enable it takes the number of controller slots to clear
 * from the game type. For RALLY and NASCAR it prepares DirectorUp and GameManager for a single
 * one-lap training race. For other types Update waits for Start, configures training itself, picks
 * the car from the hovered button and launches.
 */
using System;
using UnityEngine;

public class TrainingMenu : MonoBehaviour
{
	private void OnEnable()
	{
		this.debug_mode = DirectorUp._debug_training_mode;
		this.gameManager = GameManager.Instance;
		this.gameMaster = GameMaster.Instance;
		this.directorUp = UnityEngine.Object.FindObjectOfType<DirectorUp>();
		GameType gameType = this.gameMaster.gameType;
		// OR uses 8, while F1 and RALLY/NASCAR read racer counts from DirectorUp. Any other type
		// keeps the static value left by the previous enable.
		if (gameType != GameType.OR)
		{
			if (gameType != GameType.F1)
			{
				if (gameType == GameType.RALLY || gameType == GameType.NASCAR)
				{
					// This is read before _numRacers is set to 1 further down.
					TrainingMenu.globalPlayers = DirectorUp._numRacers;
				}
			}
			else
			{
				TrainingMenu.globalPlayers = DirectorUp._numRacersF1;
			}
		}
		else
		{
			TrainingMenu.globalPlayers = 8;
		}
		this.menuManager = (UnityEngine.Object.FindObjectOfType(typeof(MenuManager)) as MenuManager);
		this.menuBehaviour = base.GetComponent<MenuBehaviour>();
		if (this.gameMaster.gameType == GameType.RALLY || this.gameMaster.gameType == GameType.NASCAR)
		{
			this.carSelector = base.GetComponentInChildren<CarSelector>();
			if (this.carSelector != null)
			{
				this.carSelector.globalPlayers = 1;
				this.carSelector.isSelected = false;
				this.carSelector.playerInit = true;
				this.carSelector.cursor.SetActive(true);
			}
			DirectorUp._cup = this.cup;
			DirectorUp._gameMode = GameMode.Training;
			DirectorUp._numPlayers = 1;
			DirectorUp._numRacers = 1;
			DirectorUp._numLaps = 1;
			DirectorUp._useTriggersCameraFinish = false;
			DirectorUp._haveWrongWaySign = false;
			this.gameManager.IncludeIA = false;
			// A non-empty sceneName selects the fixed training track. Otherwise a random scene of
			// the cup is used, and Range excludes its upper bound so any array index can come up.
			if (this.sceneName != string.Empty)
			{
				this.gameManager.StageName = Localization.instance.Get("LABEL_TRAININGTRACK");
				this.gameManager.NextScene = this.sceneName;
			}
			else if (this.cup != null)
			{
				this.gameManager.StageName = this.cup.cupName;
				this.gameManager.NextScene = this.cup.trackScenes[UnityEngine.Random.Range(0, this.cup.trackScenes.Length)];
			}
			this.gameManager.Laps = 1;
			this.gameManager.GameplayMode = GameMode.Training;
		}
	}

	private void Update()
	{
		if (this.gameMaster.gameType != GameType.RALLY && this.gameMaster.gameType != GameType.NASCAR)
		{
			if (this.menuManager.StartButton())
			{
				this.gameManager.DesactivateCupMode();
				// Controller slots count from 1, so slots 1 to globalPlayers are freed before
				// player 1 is set up alone.
				for (int i = 1; i <= TrainingMenu.globalPlayers; i++)
				{
					this.gameManager.UnassignController(i);
				}
				this.gameManager.IncludeIA = false;
				this.gameManager.Players = 1;
				this.gameManager.NextScene = "Track_Training";
				this.gameManager.StageName = Localization.instance.Get("LABEL_TRAINING_MENU");
				this.gameManager.GameplayMode = GameMode.Training;
				DirectorUp._cup = this.cup;
				for (int j = 0; j < this.cars.Length; j++)
				{
					// Only the hovered car button picks a car. Known names map to car types and
					// continue past the fallback, and any other name gets Jeep.
					if (this.cars[j].state == UIButtonColor.State.Hover)
					{
						string name = this.cars[j].gameObject.name;
						if (name != null)
						{
							if (name == "Buggy")
							{
								this.gameManager.SelectCar(1, CarType.Buggy);
								continue;
							}
							if (name == "Jeep")
							{
								this.gameManager.SelectCar(1, CarType.Jeep);
								continue;
							}
							if (name == "Monster")
							{
								this.gameManager.SelectCar(1, CarType.MonsterTruck);
								continue;
							}
							if (name == "Land")
							{
								this.gameManager.SelectCar(1, CarType.Land);
								continue;
							}
							if (name == "Speedy")
							{
								this.gameManager.SelectCar(1, CarType.Speedy);
								continue;
							}
						}
						this.gameManager.SelectCar(1, CarType.Jeep);
					}
				}
				this.menuManager.LaunchGame(true);
				// Returning here skips the Cancel check in the frame the game launches.
				return;
			}
			if (this.menuManager.Cancel())
			{
				this.menuManager.ChangeMenu(this.menuBehaviour._lastMenu, true);
			}
		}
	}

	public UIButton[] cars;

	public bool debug_mode;

	public CupManager cup;

	private MenuManager menuManager;

	private GameManager gameManager;

	private GameMaster gameMaster;

	private MenuBehaviour menuBehaviour;

	private DirectorUp directorUp;

	private CarSelector carSelector;

	private static int globalPlayers;

	public string sceneName = "Track_Rush_00_Training";

	public string sceneName_debug = "Track_Rush_00_Training_debug";
}
