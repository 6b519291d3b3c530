/*
 * Runs the UI of one race scene, from the opening track banner to the results screen and the scene
 * change that follows. Start reads the race setup from GameManager, GameMaster and DirectorUp to
 * fill the track, lap and best-time labels and to choose the pause buttons. Finishers arrive
 * through RacerFinished, which keeps four parallel lists sorted by time; once there are as many
 * entries as raceManager.RacePlayers, RaceEnd builds the results, gives points and submits stats.
 * The Exit and Restart setters only work after CanExit has run, and they raise flags that Update
 * turns into a fade and a delayed ChangeLevel. The pause, cursor and confirm methods answer only
 * the player stored in playerPaused, or any player after PauseAll.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;

public class GameplayUIManager : MonoBehaviour {

	/// <summary>
	/// Racer count passed to AddCupPoints and used to size lastPlayersOrder on restart. Start sets
	/// it from the game type: OR uses 8, multiplayer rally uses 4, and the others take a DirectorUp
	/// count. Because it is static it keeps its value across scene loads, so a game type with no
	/// case in Start's switch reuses the previous value.
	/// </summary>
	static int globalPlayers = 0;

	int frameMovementDelay = 12;

	public GameObject playerList;
	public GameObject timeList;
	public GameObject positionList;
	public GameObject endPanel;

	public UILabel offTvText;
	public TweenAlpha fade;

	public GameObject pauseMenu;
	public UIButton[] pauseButtons;

	public GameObject trackInfoPanel;
	public UILabel trackNameLabel;
	public UILabel lapsLabel;

	public UIPanel championshipLeaderboard;

	public GameObject	continueButton;
	public GameObject	exitButton;
	public GameObject timeTrialPanel;

	public UILabel timeTrialPanel_Title;

	public GameObject confirmMenu;
	public UIButton[] confirmButtons;

	public UILabel timeTrialBestTime;
	public UILabel timeTrialTrackCounter;
	public UILabel championshipTrackCounter;
	public UILabel finishLabel;

	/// <summary>
	/// Read by ActiveTimeAttackFinishUI to decide whether to schedule the new-record label; Start
	/// sets it to false and nothing in this class sets it to true.
	/// </summary>
	[HideInInspector]
	public bool activateNewRecordLabel  = false;
	public UILabel newRecordLabel;

	public GameObject cButton;
	public GameObject rButton;
	public GameObject eButton;


	public GameObject endContainer;

	/// <summary>
	/// Filled in RaceEnd from the children of playerList, timeList and positionList. Index x in
	/// each array is used as results row x, so the child order under each list must match the row
	/// order.
	/// </summary>
	UILabel[] playerLabels;
	UILabel[] timeLabels;
	UILabel[] positionLabels;

	UISprite offTVIcon;

	/// <summary>
	/// Request flags that Update consumes once per set. The Exit and Restart properties only write
	/// them after CanExit, but as public fields they can also be written directly.
	/// </summary>
	public bool exit, restart;
	/// <summary>
	/// Becomes true only in CanExit, which is invoked 2 seconds after RaceEnd or after the
	/// championship leaderboard slides in; until then the Exit and Restart setters ignore their
	/// values.
	/// </summary>
	bool exitActive = false;
	/// <summary>
	/// Set once a pause-menu exit or restart has started a scene change. After that, cursor moves,
	/// ExitButton and RestartButton do nothing, so a second confirm cannot start another change.
	/// </summary>
	bool changedByPause = false;
	/// <summary>
	/// In championships the first exit slides the results away and shows the championship
	/// leaderboard, setting this flag; the next exit then fades out and changes level.
	/// </summary>
	bool leaderBoard = false;
	/// <summary>
	/// Set by VolumeOut; while it is true and the race is finished, Update lowers
	/// AudioListener.volume by 0.005 per frame until it reaches DirectorUp._raceFinishMusicVolume.
	/// </summary>
	bool volumeOut = false;

	DirectorUp directorUp;
	GameManager gameManager;
	RacingGameKit.Race_Manager raceManager;
	GameplayManager gameplayManager;

	/// <summary>
	/// Number of the player who opened the pause menu, or 0 when nobody has. Calls from other
	/// players to the cursor, confirm and resume methods are ignored unless pausedAll is set.
	/// </summary>
	public int playerPaused = 0;
	/// <summary>
	/// ids, names, times and players are parallel: RacerFinished appends to all four together and
	/// SortPlayers swaps all four together, so index i always describes the same racer.
	/// </summary>
	public List<string> ids = new List<string>();
	public List<string> names = new List<string>();
	public List<string> standings = new List<string>();
	public List<float> times = new List<float>();
	public List<bool> players = new List<bool>();

	bool confirmed = false;
	/// <summary>
	/// Indices of the highlighted entry in pauseButtons and confirmButtons; MousePauseCursor wraps
	/// them at both ends of the array.
	/// </summary>
	int pauseCursor = 0, confirmCursor = 0;
	/// <summary>
	/// Counts frames while the game is paused; every pause toggle and cursor move resets it to 0.
	/// </summary>
	int frameCounter = 0;

	/// <summary>
	/// customWhite is the grey that RaceEnd gives to multiplayer results rows whose slot has no
	/// human player.
	/// </summary>
	Color32 customWhite = new Color32(160, 160, 160, 255);
	Color32 customFosforo = new Color32(174, 255, 0, 255);
	Color32 customPurpura = new Color32(152, 46, 109, 255);

	/// <summary>
	/// Sum of three stored time trial track times for the current cup, loaded in Start. RaceEnd
	/// schedules the new-record label when this is 0 or when it is larger than the leaderboard
	/// total.
	/// </summary>
	public float bestTimeValue;  

	/// <summary>
	/// Next free slot in gameManager.lastPlayersOrder; RacerFinished advances it as each racer
	/// finishes a last-race championship.
	/// </summary>
	int lastOrderCounter = 0;

	GameObject cameraMain;
	bool useAA;
	GameMaster gameMaster;
	/// <summary>
	/// True after PauseAll. It lets any player move the cursor, confirm or resume, because each of
	/// those checks accepts pausedAll in place of a match with playerPaused.
	/// </summary>
	bool pausedAll = false;

	/// <summary>
	/// Set by RaceEnd and cleared in Start; the finished property exposes it.
	/// </summary>
	bool _finished = false;


    /// <summary>
    /// Start sets all four from DirectorUp._canPauseOnPresentationCamera and RaceEnd clears them;
    /// nothing in this class reads them.
    /// </summary>
    public bool canPauseP1;
    public bool canPauseP2;
    public bool canPauseP3;
    public bool canPauseP4;

	/// <summary>
	/// Set when a finished Arcade or WorldRallyCup time attack has already chosen the credits scene
	/// and the next menu. While it is set, Update's exit keeps that choice instead of sending the
	/// player to the arcade difficulty select.
	/// </summary>
	private bool isFinishTimeAttack = false;

	/// <summary>
	/// Looked up on first use through DirectorUp.FindAndGetCameraRigByNumPlayers by each method
	/// that needs it, and kept afterwards.
	/// </summary>
	CameraRig cameraRig;

	/// <summary>
	/// Filled by Update while empty. RaceEnd reads cars[0] and cars[1] as the first two players'
	/// cars, in whatever order the search returned them.
	/// </summary>
	public CarController[] cars;

	/// <summary>
	/// Clears an appletShown flag left from before this scene, so that Update does not treat it as
	/// a new overlay and pause the race on its first frame.
	/// </summary>
	void Awake(){

	if (Manager_Input.appletShown) {

			Manager_Input.appletShown = false;
		}
	}

	// Use this for initialization
	void Start () {
            // The managers are found by object name, so the scene needs objects called
            // _RaceManager and _GameplayManager; if either is missing, the chained GetComponent
            // call throws.
            raceManager = GameObject.Find("_RaceManager").GetComponent<RacingGameKit.Race_Manager>();
         gameplayManager = GameObject.Find("_GameplayManager").GetComponent<GameplayManager>();
		 directorUp 	 = FindObjectOfType<DirectorUp>();

		gameManager = GameManager.Instance;
		gameMaster = GameMaster.Instance;
		// Training races always show a single lap; every other race shows the lap count from
		// GameManager.
		if (gameMaster.isTraining || gameMaster.isTraining1) {
			lapsLabel.text = "1 " + Localization.instance.Get("LABEL_LAP");
		} else {
			lapsLabel.text = gameManager.Laps.ToString() + " " + Localization.instance.Get("LABEL_LAPS");
		}


		// The banner uses the current cup's track name when a cup exists; otherwise it falls back
		// to gameManager.StageName, because the cup is only created further down.
		if (DirectorUp._cup != null) {
			trackNameLabel.text = DirectorUp._cup.ActualTrackName;
		} else {
			trackNameLabel.text = gameManager.StageName;
		}

		// Resets time scale
		pausedAll = false;

		// UI and effects
		endPanel.SetActive (false);
		_finished = false;
		// At the start of a race, all four per-player pause flags follow the same DirectorUp
		// setting.
		if (!DirectorUp._canPauseOnPresentationCamera) {
			canPauseP1 = false;
			canPauseP2 = false;
			canPauseP3 = false;
			canPauseP4 = false;
		} else {
			canPauseP1 = true;
			canPauseP2 = true;
			canPauseP3 = true;
			canPauseP4 = true;
		}

		// Entity caching

	
			switch (gameMaster.gameType) {
			// OR always counts 8 racers. F1 and NASCAR read the count from DirectorUp. Rally reads
			// DirectorUp unless the mode is multiplayer, which uses 4.
			case GameType.OR:
				globalPlayers = 8;
				break;
			case GameType.F1:
            globalPlayers = DirectorUp._numRacersF1; 
				break;
			case GameType.RALLY:
            if (gameManager.GameplayMode != GameMode.Multiplayer)
                  globalPlayers = DirectorUp._numRacers;
            else
               globalPlayers = 4;
            break;
        case GameType.NASCAR:
           globalPlayers = DirectorUp._numRacers;
            break;
			}

         // Hides the off-TV text and, when one exists, the UI_Gamepad object.
         offTvText.gameObject.SetActive(false);
         if ((GameObject.Find("UI_Gamepad")))
                GameObject.Find("UI_Gamepad").SetActive(false);

         // Plays the screen fade forward at the start of the scene; every scene change below plays
         // it in reverse.
         fade.PlayForward();

		// But the track name!
		Invoke("RemoveTrackInfo", 4f); // If not lap info was already removed

		// Makes sure DirectorUp._cup exists before the lines below read its game mode and flags.
		if (DirectorUp._cup == null) {
			gameManager.setCupOnDirector();
		}

		// Outside training, the cup's game mode replaces the current mode, so every branch below
		// and all later mode checks follow the cup.
		if (gameManager.GameplayMode != GameMode.Training) {
			gameManager.GameplayMode = DirectorUp._cup.gameMode;
			DirectorUp._gameMode = DirectorUp._cup.gameMode;
		}

		// But it's time to print TimeTrial times.
		if (gameManager.GameplayMode == GameMode.TimeTrial) {
			if (timeTrialPanel_Title != null) {
				timeTrialPanel_Title.text = Localization.instance.Get("LABEL_TIMETRIAL_MENU");
			}

			// Chooses which stored time trial set holds the best time: the cup difficulty, or the
			// cup's track number for rally and NASCAR. Values 0 to 9 select timeTrial1 to
			// timeTrial10 and add up their three entries; for example numTrack 2 sums
			// timeTrial3[0] + [1] + [2]. Any other value leaves the best time at 0.
			int gameCup = (int)gameManager.Cup.difficulty;
			if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
				gameCup = gameManager.Cup.numTrack;
			}

			float tmpBestTime = 0f;
			OnScreenLog.Add ("LOADED BEST TIME TRIAL FOR CUP: " + gameManager.Cup.difficulty.ToString ());
			switch (gameCup) {
			case 0:
				tmpBestTime = gameMaster.timeTrial1 [0] + gameMaster.timeTrial1 [1] + gameMaster.timeTrial1 [2];
				break;
			case 1:
				tmpBestTime = gameMaster.timeTrial2 [0] + gameMaster.timeTrial2 [1] + gameMaster.timeTrial2 [2];
				break;
			case 2:
				tmpBestTime = gameMaster.timeTrial3 [0] + gameMaster.timeTrial3 [1] + gameMaster.timeTrial3 [2];
				break;
			case 3:
				tmpBestTime = gameMaster.timeTrial4 [0] + gameMaster.timeTrial4 [1] + gameMaster.timeTrial4 [2];
				break;
			case 4:
				tmpBestTime = gameMaster.timeTrial5 [0] + gameMaster.timeTrial5 [1] + gameMaster.timeTrial5 [2];
				break;
			case 5:
				tmpBestTime = gameMaster.timeTrial6 [0] + gameMaster.timeTrial6 [1] + gameMaster.timeTrial6 [2];
				break;
			case 6:
				tmpBestTime = gameMaster.timeTrial7 [0] + gameMaster.timeTrial7 [1] + gameMaster.timeTrial7 [2];
				break;
			case 7:
				tmpBestTime = gameMaster.timeTrial8 [0] + gameMaster.timeTrial8 [1] + gameMaster.timeTrial8 [2];
				break;
			case 8:
				tmpBestTime = gameMaster.timeTrial9 [0] + gameMaster.timeTrial9 [1] + gameMaster.timeTrial9 [2];
				break;
			case 9:
				tmpBestTime = gameMaster.timeTrial10 [0] + gameMaster.timeTrial10 [1] + gameMaster.timeTrial10 [2];
				break;
			}

			bestTimeValue = tmpBestTime;

			timeTrialBestTime.text = gameManager.FormatTime (bestTimeValue);

			// Gather track count
			if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
				timeTrialTrackCounter.text = gameManager.Cup.ActualTrackName;
			} else {
				// F1, rally and NASCAR show the track name. Other types show a counter built from
				// the zero-based ActualTrack plus one and the number of track names, so the second
				// of five tracks reads as the localized track word followed by 2 / 5.
				timeTrialTrackCounter.text = Localization.instance.Get("LABEL_TRACK") + " " + (gameManager.Cup.ActualTrack + 1).ToString () + " / " + gameManager.Cup.trackNames.Length.ToString ();  
			}
		}else if (gameManager.GameplayMode == GameMode.Championship) { // Print Championship Values
			championshipTrackCounter.text =  Localization.instance.Get("LABEL_TRACK")+" "+(gameManager.Cup.ActualTrack + 1).ToString()+" / "+gameManager.Cup.trackNames.Length.ToString();
		}
		else if (gameManager.GameplayMode == GameMode.Training) {
			this.lapsLabel.gameObject.SetActive(false);
		} else if (gameManager.GameplayMode == GameMode.Arcade ||gameManager.GameplayMode == GameMode.WorldRallyCup) {
			if (timeTrialPanel_Title != null) {
				timeTrialPanel_Title.text = DirectorUp._cup.ActualTrackName;
			}
		}

		// A cup can hide the lap label whatever the mode is.
		if (!DirectorUp._cup.showIntroLapLabel) {
			this.lapsLabel.gameObject.SetActive(false);
		}

		isFinishTimeAttack = false;

		// In season championships outside training, the rButton is hidden, cButton and eButton are
		// moved to recentre them, and pauseButtons is rebuilt with only those two. Pause index 1
		// then points to eButton, which matches YesButton sending index 1 to ExitButton for season
		// cups.
		if(gameManager.GameplayMode == GameMode.Championship && DirectorUp._cup.SeasonChampionship)
		{
			if (gameMaster.TwoPlayers) {
				if (!gameMaster.isTraining1) {
					rButton.SetActive (false);
					cButton.transform.localPosition = new Vector3 (0f, 15f, 0f);
					eButton.transform.localPosition = new Vector3 (0f, -85f, 0f);
					pauseButtons = new UIButton[2];
					pauseButtons [0] = cButton.GetComponent<UIButton> ();
					pauseButtons [1] = eButton.GetComponent<UIButton> ();
				}
			} else if (!gameMaster.isTraining) {
				rButton.SetActive (false);
				cButton.transform.localPosition = new Vector3 (0f, 15f, 0f);
				eButton.transform.localPosition = new Vector3 (0f, -85f, 0f);
				pauseButtons = new UIButton[2];
				pauseButtons [0] = cButton.GetComponent<UIButton> ();
				pauseButtons [1] = eButton.GetComponent<UIButton> ();
			}
		}

		// Cleared here so that the first method that needs the camera rig looks it up in this
		// scene.
		cameraRig = null;

		activateNewRecordLabel = false;

		// Resets the continue label to the localized continue text; RaceEnd may replace it with
		// Play Again.
		continueButton.GetComponentInChildren<UILabel> ().text = Localization.instance.Get ("BUTTON_CONTINUE");
	}

	/// <summary>
	/// Each frame does the following, in order: fill the car list, react to an overlay that
	/// appeared mid-race, handle a main-menu reload request, and then, unless the log canvas is
	/// open, fade the volume, act on exit or restart requests and count paused frames.
	/// </summary>
	void Update () {
		// Searches for cars every frame until at least one is found, because the car list is read
		// here and in RaceEnd.
		if (cars == null || cars.Length==0) {
			cars = FindObjectsOfType<CarController> ();
		}


		// && binds tighter than ||, so this block runs when the log canvas is active or when an
		// applet was shown; only the applet case does anything inside.
		if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf || Manager_Input.appletShown) {


			// While the race is still running, the game is paused for player 1, but only if no
			// human car has finished yet.
			if (Manager_Input.appletShown) {

				// If finish, no need to check this
				if (!raceManager.IsRaceFinished && !TimeAttackManager.isGameOver && !TimeAttackManager.isRaceFinished) {

					bool noPlayerFinished=true;

					// A car counts as human when isPlayer is set or it has an input. Its
					// joystickNum, 1 to 4, selects the matching finished flag on gameManager; any
					// other number counts as not finished.
					foreach (CarController car in cars) {
						if (car.isPlayer || car.input != null) {
							bool finishPlayer = false;
							switch (car.joystickNum) {
							case 1:
								finishPlayer = gameManager.isPlayer1finished;
								break;
							case 2:
								finishPlayer = gameManager.isPlayer2finished;
								break;
							case 3:
								finishPlayer = gameManager.isPlayer3finished;
								break;
							case 4:
								finishPlayer = gameManager.isPlayer4finished;
								break;
							}

							if (finishPlayer) {
								noPlayerFinished = false;
								break;
							}
						}
					}

					// If the game is not paused, it is paused as player 1. If it is already
					// paused, the first call resumes it under playerPaused's ownership, and the
					// second call pauses it again, so control of the menu passes to player 1.
					if (noPlayerFinished) {
						//We suspend the game.
						if (!gameplayManager.Pause) {
							ActivePause (1);

						} else {

							ActivePause (playerPaused);
							ActivePause (1);

						}
					}

				}

					// Cleared whether or not a pause happened, so each overlay is handled only
					// once.
					Manager_Input.appletShown = false;
			}
		} 

		// A reload request stores the main menu scene and the mode-select menu in gameManager,
		// then fades out and calls ChangeLevel after 0.2 seconds.
		if (Manager_Input._isMainMenuReloaded) {
			Manager_Input._isMainMenuReloaded = false;
			gameManager.NextScene= DirectorUp._mainMenuScene;
			gameManager.ActiveMenu = DirectorUp._mainModeSelect;
			fade.PlayReverse ();
			Invoke ("ChangeLevel", 0.2f);
		}

		// While the log canvas is open nothing below runs, so exit and restart requests wait until
		// it closes.
		if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf) {
			return;
		}


		// VolumeOut 
		if (IsInvoking("ChangeLevel")) {
			// While a ChangeLevel call is pending, the master volume drops by 0.05 every frame.
			AudioListener.volume -= 0.05f;
		}
		// The finish fade is slower, at 0.005 per frame, and stops at the DirectorUp music level
		// instead of going to silence.
		if (volumeOut) {
			if(raceManager.IsRaceFinished && AudioListener.volume > DirectorUp._raceFinishMusicVolume)
				AudioListener.volume -= 0.005f;
		}
		

		// Continue or Exit button, does not switch directly to the next scene
		if (exit) {
			// Each request is consumed at once, so one setter call causes one scene change. Exit
			// is checked first, so exit wins when both flags are set in the same frame.
			exit = false;
			switch (gameManager.GameplayMode) {
			case GameMode.Championship:
				{
					// For the four listed game types outside training, the first exit slides
					// endPanel from x 0 to -2000, fades it out, shows the championship
					// leaderboard, and turns exit off again until CanExit runs 2 seconds later.
					// Training goes straight to the scene change. Other game types do nothing on
					// the first exit.
					if (!leaderBoard) {
						if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.OR || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
							if (gameMaster.TwoPlayers) {
								if (gameMaster.isTraining1) {
									Debug.Log ("1");
									fade.PlayReverse ();
									// ChangeLevel is invoked 0.2 seconds after the fade's
									// duration, so the screen is fully faded before the load
									// begins.
									Invoke ("ChangeLevel", fade.duration + 0.2f);
								} else {
									Debug.Log ("2");
									leaderBoard = true;
									exitActive = false;
									endPanel.GetComponent<TweenPosition> ().delay = 0;
									endPanel.GetComponent<TweenPosition> ().to.x = -2000f;
									endPanel.GetComponent<TweenPosition> ().from.x = 0f;
									endPanel.GetComponent<TweenPosition> ().ResetToBeginning ();
									endPanel.GetComponent<TweenPosition> ().PlayForward ();
									endPanel.GetComponent<TweenAlpha> ().delay = 0;
									endPanel.GetComponent<TweenAlpha> ().PlayReverse ();
									championshipLeaderboard.gameObject.SetActive (true);
									championshipLeaderboard.GetComponent<TweenPosition> ().PlayForward ();
									Invoke ("CanExit", 2f);
								}
							} else {
								if (gameMaster.isTraining) {
									Debug.Log ("3");
									fade.PlayReverse ();
									Invoke ("ChangeLevel", fade.duration + 0.2f);
								} else {
									Debug.Log ("4");
									leaderBoard = true;
									exitActive = false;
									endPanel.GetComponent<TweenPosition> ().delay = 0;
									endPanel.GetComponent<TweenPosition> ().to.x = -2000f;
									endPanel.GetComponent<TweenPosition> ().from.x = 0f;
									endPanel.GetComponent<TweenPosition> ().ResetToBeginning ();
									endPanel.GetComponent<TweenPosition> ().PlayForward ();
									endPanel.GetComponent<TweenAlpha> ().delay = 0;
									endPanel.GetComponent<TweenAlpha> ().PlayReverse ();
									championshipLeaderboard.gameObject.SetActive (true);
									championshipLeaderboard.GetComponent<TweenPosition> ().PlayForward ();
									Invoke ("CanExit", 2f);
								}
							}
						}
					} else {
					fade.PlayReverse ();
					Invoke ("ChangeLevel", fade.duration + 0.2f);
					}
					break;
				}
			case GameMode.Multiplayer:
				{
						// Multiplayer returns to the main menu scene. It opens the race
						// leaderboard when more than one player took part and the car select
						// otherwise.
						if (DirectorUp._mainMenuScene != "")
							gameManager.NextScene = DirectorUp._mainMenuScene;
						else
                    UnityEngine.Debug.LogError("Check 'mainMenuScene' name on DirectorUp");

						if (gameManager.Players > 1)
						gameManager.ActiveMenu = DirectorUp._multiplayerLocalRaceLeaderBoard;
					else
						gameManager.ActiveMenu = DirectorUp._multiplayerLocalCarSelect;
					fade.PlayReverse ();

					Invoke ("ChangeLevel", fade.duration + 0.2f);
					break;
				}
			case GameMode.TimeTrial:
				{
					// RaceEnd has already called Cup.NextTrack, so the Cup here already describes
					// the next track. While the cup has tracks left, the next scene is that track
					// with its lap count. Once the cup is finished, the total time is saved as the
					// high score for the difficulty slot and the player returns to the time trial
					// race select menu.
					if (!gameManager.Cup.Finished) {
						gameManager.Laps = gameManager.Cup.ActualTrackLaps;
						DirectorUp._numLaps = gameManager.Laps;

						gameManager.NextScene = gameManager.Cup.ActualTrackScene;
						gameManager.StageName = gameManager.Cup.ActualTrackName;
					} else {
						GameMaster.Instance.SetHighScore ((int)gameManager.Cup.difficulty, gameManager.TotalTime);
						GameMaster.Instance.SetHighScoreToLeaderboard ((int)gameManager.Cup.difficulty, gameManager.TotalTime);
						gameManager.ActiveMenu = DirectorUp._timeTrialRaceSelect;

						if (DirectorUp._mainMenuScene != "")
							gameManager.NextScene = DirectorUp._mainMenuScene;
						else
                        UnityEngine.Debug.LogError("Check 'mainMenuScene' name on DirectorUp");
					}
					fade.PlayReverse ();

					Invoke ("ChangeLevel", fade.duration + 0.2f);
					break;
				}
			case GameMode.WorldRallyCup:
			case GameMode.Arcade:
				{

					// Unless RaceEnd has already chosen the credits scene and the next menu for a
					// finished time attack, exit returns to the arcade difficulty select in the
					// main menu scene.
					if (!isFinishTimeAttack) {

						if (DirectorUp._mainMenuScene != "")
							gameManager.NextScene = DirectorUp._mainMenuScene;
						else
                    UnityEngine.Debug.LogError("Check 'mainMenuScene' name on DirectorUp");


						gameManager.ActiveMenu = DirectorUp._arcadeDifficultySelect;
					}

					fade.PlayReverse ();
					Invoke ("ChangeLevel", fade.duration + 0.2f);
					break;
				}
				default:
				{
					// Any other mode goes to the scene named MainScene and picks its menu the same
					// way multiplayer does.
					gameManager.NextScene = "MainScene";
					if (gameManager.Players > 1)
						gameManager.ActiveMenu = DirectorUp._multiplayerLocalRaceLeaderBoard;
					else
						gameManager.ActiveMenu = DirectorUp._multiplayerLocalCarSelect;
					fade.PlayReverse ();

					Invoke ("ChangeLevel", fade.duration + 0.2f);
					break;
				}
			}
            OnScreenLog.Add("----------RaceEnd (exit): GameManager.Instance.NextScene: " + GameManager.Instance.NextScene);
		}else if (restart) {
			restart = false;
			// Restart reloads the active scene. WildTrax restarts call SetAlwaysLast first.
			gameManager.NextScene = SceneManager.GetActiveScene().name;
            OnScreenLog.Add("----------RaceEnd (restart): GameManager.Instance.NextScene: " + GameManager.Instance.NextScene);
			if (DirectorUp._isWildTrax) {
				gameManager.SetAlwaysLast ();
			}
			// Restart
			fade.PlayReverse();

			Invoke ("ChangeLevel", fade.duration + 0.2f);
		}
		// Only counts while paused; the pause toggles and cursor moves reset it.
		if (gameplayManager.Pause) {
			frameCounter++;
		}

	}

	/// <summary>
	/// Invoked 4 seconds after Start; it plays the track info panel's position and alpha tweens in
	/// reverse to take the panel off screen.
	/// </summary>
	void RemoveTrackInfo () {
		trackInfoPanel.GetComponent<TweenPosition> ().PlayReverse();
		trackInfoPanel.GetComponent<TweenAlpha> ().PlayReverse();
	}

	

	/// <summary>
	/// Replaces the current time trial track times with a new zeroed three-slot array, then loads
	/// the loading scene asynchronously. The scene name comes from DirectorUp and falls back to
	/// LoadingScene when that name is empty.
	/// </summary>
	void ChangeLevel () {
		gameMaster.timeTrialActual = new float[3];
		string actualScene = "LoadingScene";
		if (DirectorUp._loadingScene != "")
			actualScene = DirectorUp._loadingScene;
		else
        Debug.LogError("Check 'loadingScene' name on DirectorUp");

		SceneManager.LoadSceneAsync(actualScene);
	
	}

	/// <summary>
	/// Opens the Exit and Restart setters; in this class it is only reached through Invoke with a 2
	/// second delay.
	/// </summary>
	void CanExit () {
		exitActive = true;
	}

	/// <summary>
	/// Invoked after the end panel's tween delay. It starts the finish volume fade in Update and
	/// plays the camera_dof clip when the main camera has an Animation that contains it.
	/// </summary>
	void VolumeOut () {
		volumeOut = true;
        if (Camera.main.GetComponent<Animation>() != null && Camera.main.GetComponent<Animation>().GetClip("camera_dof") != null)
        {
            Camera.main.GetComponent<Animation>().Play("camera_dof");
        } 

      }

	/// <summary>
	/// Sorts the four parallel lists by ascending time in place: each position i is compared with
	/// every later position j and the racers are swapped when times[i] is larger. For times [52,
	/// 48, 50], i = 0 swaps to [48, 52, 50], and i = 1 then swaps to [48, 50, 52].
	/// </summary>
	void SortPlayers () {
		float tmpFloat;
		string tmpString1, tmpString2;
		bool tmpBool;
		for(int i=0;i<times.Count;i++){
			for (int j = i+1; j < times.Count; j++)
			{
				if(times[i]>times[j]){
					//Swapping time
					tmpFloat = times[j];
					tmpString1 = ids[j];
					tmpString2 = names[j];
					tmpBool = players[j];

					times[j] = times[i];
					ids[j] = ids[i];
					names[j] = names[i];
					players[j] = players[i];

					times[i] = tmpFloat;
					ids[i] = tmpString1;
					names[i] = tmpString2;
					players[i] = tmpBool;
				}
			}
		}
	}
	/// <summary>
	/// Records one finisher, re-sorts the lists, ends the race once the entry count reaches
	/// raceManager.RacePlayers, and returns the racer's one-based place as a string. Because of the
	/// re-sort, the place is by time rather than by arrival: a later arrival with a lower time
	/// moves ahead. If the same id was added twice, IndexOf reports the first match.
	/// </summary>
	public string RacerFinished(string id, string name, float time, bool isPlayer) {

		
		Debug.Log ("racer: " + name + " finished");
		times.Add(time);
		ids.Add(id);
		names.Add(name);
		players.Add(isPlayer);

		// in case of being at the latest race, the order is saved
		if (gameManager.cType == ChampionType.LastRace || gameManager.cType == ChampionType.LastRaceI) {
			// In last-race championships the finish order is stored in
			// gameManager.lastPlayersOrder as parsed ids, so id must be an integer string or
			// int.Parse throws. OR stores every finisher, while F1, rally and NASCAR store nothing
			// during training.
			switch (gameMaster.gameType) {
			case GameType.OR:
				// Save track order
				gameManager.lastPlayersOrder [lastOrderCounter] = int.Parse (id);
				lastOrderCounter++;
				Debug.Log ("log_1");
				break;
			case GameType.F1:
				if (gameMaster.TwoPlayers) {
					if (!gameMaster.isTraining1) {
						// Save track order
							gameManager.lastPlayersOrder [lastOrderCounter] = int.Parse (id);
							lastOrderCounter++;
						Debug.Log ("log_2");
					} else {
						Debug.Log ("GameplayUIManager: it is training, don't save lastPlayersOrder");
					}
				} else {
					if (!gameMaster.isTraining) {
						// Save track order
							gameManager.lastPlayersOrder [lastOrderCounter] = int.Parse (id);
							lastOrderCounter++;
						Debug.Log ("log_2");
					} else {
						Debug.Log ("GameplayUIManager: it is training, don't save lastPlayersOrder");
					}
				}
				break;
			case GameType.RALLY:
			case GameType.NASCAR:

				if (gameMaster.TwoPlayers) {
					if (!gameMaster.isTraining1) {
						// Save track order
						if(lastOrderCounter < gameManager.lastPlayersOrder.Length)
							gameManager.lastPlayersOrder [lastOrderCounter] = int.Parse (id);
							lastOrderCounter++;
						Debug.Log ("log_2");
					} else {
						Debug.Log ("GameplayUIManager: it is training, don't save lastPlayersOrder");
					}
				} else {
					if (!gameMaster.isTraining) {
						// Save track order
					if(gameManager.lastPlayersOrder.Length!=gameManager.cup.NumRacers){
						// Outside two-player mode, lastPlayersOrder is replaced by a zeroed array
						// of cup.NumRacers entries whenever its length differs.
						gameManager.lastPlayersOrder = new int[gameManager.cup.NumRacers];
					}

					// Writes are skipped once the counter reaches the array length, so finishers
					// beyond the array size are not stored.
					if(lastOrderCounter < gameManager.lastPlayersOrder.Length)
							gameManager.lastPlayersOrder [lastOrderCounter] = int.Parse (id);

							lastOrderCounter++;

					Debug.Log ("log_2 :id:"+ id + " lastOrderCounter="+ lastOrderCounter + " ");
					} else {
						Debug.Log ("GameplayUIManager: it is training, don't save lastPlayersOrder");
					}
				}

				break;
			}
		}

		// Sort players
		SortPlayers();

		// The race ends when the number of entries reaches the racer count; each later call also
		// satisfies this test.
		if (players.Count >= raceManager.RacePlayers)
        {
            Debug.Log("players.Count >= raceManager.RacePlayers (" + players.Count 
                + ">=" + raceManager.RacePlayers + ")") ;
            RaceEnd();
        }



		// The entry just added is found again by id after sorting, so the place reflects where its
		// time ranks.
		return (ids.IndexOf(id) + 1).ToString ();
	}

	/// <summary>
	/// Has three branches. Ordinary races fill the results table and give points. Arcade and
	/// WorldRallyCup time attack either set up credits and unlocks or show game over. Time trial
	/// records the track time and moves the cup to its next track. After any branch it submits the
	/// distance travelled and the achievements and turns off pausing. In this class it is only
	/// called from RacerFinished.
	/// </summary>
	void RaceEnd () {
		_finished = true;

		OnScreenLog.Add ("HECHO");

		if (endContainer != null)
		{
			endContainer.SetActive (true);
		}
		
		// The continue button is shown in every mode; the branches below decide its label and
		// whether exit is shown as well.
		continueButton.SetActive(true);

		// A rally or NASCAR time attack that ended in game over offers Play Again and Exit and
		// hides every minimap.
		if (gameMaster.gameType == GameType.RALLY|| gameMaster.gameType == GameType.NASCAR) {
			if (gameManager.GameplayMode == GameMode.WorldRallyCup || gameManager.GameplayMode == GameMode.Arcade) {

				// Time Attack-Mode GameOver
				if (TimeAttackManager.isGameOver) {
					OnScreenLog.Add ("----------RaceEnd: GAME OVER");
					continueButton.GetComponentInChildren<UILabel> ().text = Localization.instance.Get ("LABEL_PLAYAGAIN");
					exitButton.SetActive (true);
					
					if (cameraRig == null) {
						cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
					}
					
					if (cameraRig != null) {
						cameraRig.DisableAllMinimap();
					}
				}
			}
		}

		// Exit becomes possible 2 seconds later, and the music fade starts after the same delay as
		// the end panel's slide-in.
		Invoke ("CanExit", 2f);
		Invoke ("VolumeOut", endPanel.GetComponent<TweenPosition>().delay);

		// This results-table branch covers every mode except TimeTrial whose cup is neither
		// WorldRallyCup nor Arcade. It compares both the current mode and the cup's mode; Start
		// made them equal outside training.
		if (gameManager.GameplayMode != GameMode.TimeTrial &&
			DirectorUp._cup.gameMode != GameMode.WorldRallyCup && DirectorUp._cup.gameMode != GameMode.Arcade) { 

			// In multiplayer the race progress display of the camera rig is hidden behind the
			// results.
			if (DirectorUp._cup.gameMode == GameMode.Multiplayer) {
				if (cameraRig == null) {
					cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
				}
				
				if (cameraRig != null) {
					cameraRig.DisableRaceProgress();
				}
			}
			 
			 // Normal Gamemode 
			endPanel.SetActive (true);
			// Label arrays are collected fresh each time, from the children that are active when
			// the panel opens.
			playerLabels = playerList.GetComponentsInChildren<UILabel> ();
			timeLabels = timeList.GetComponentsInChildren<UILabel> ();
			positionLabels = positionList.GetComponentsInChildren<UILabel> ();

			// Sorting again keeps row x matched to place x + 1 when the table is filled below.
			SortPlayers ();

			// Rows beyond raceManager.RacePlayers are hidden; with 6 racers and 8 label rows, rows
			// 6 and 7 (zero-based) are switched off in all three columns.
			for (int i = 0; i < playerLabels.Length; i++) {
				if (i + 1 > raceManager.RacePlayers) {
					if (playerLabels != null && playerLabels.Length > 0 && i < playerLabels.Length ) {
						playerLabels [i].gameObject.SetActive (false);
					}

					if (timeLabels != null && timeLabels.Length > 0 && i < timeLabels.Length) {
						timeLabels [i].gameObject.SetActive (false);
					}

					if (positionLabels != null && positionLabels.Length > 0 && i < positionLabels.Length) {
						positionLabels [i].gameObject.SetActive (false);
					}
				}
			}
			// Row x shows the racer in place x + 1; rows whose id is empty keep the label's
			// current look.
			for (int x = 0; x < times.Count; x++) {

				if(ids!=null && ids.Count>0 && x < ids.Count && ids[x] != "") {
					Color tempColor = Color.white;
					// In multiplayer, ids 1 to 4 are the local slots, coloured red, blue, green
					// and yellow. Id 1 is always red; ids 2 to 4 get their colour only when
					// gameManager.Players is larger than the id minus one, and customWhite
					// otherwise. With 2 players, id 3 gets customWhite. Any other id also gets
					// customWhite.
					if(gameManager.GameplayMode == GameMode.Multiplayer) {
							switch(ids[x]) {
							case "1":
								tempColor = Color.red;
								break;
							case "2":
								if(gameManager.Players > 1)
								tempColor = Color.blue;
								else
									tempColor = customWhite;
								break;
							case "3":
								if(gameManager.Players > 2)
								tempColor = Color.green;
								else
									tempColor = customWhite;
								break;
							case "4":
								if(gameManager.Players > 3)
								tempColor = Color.yellow;
								else
									tempColor = customWhite;
								break;
							default:
								tempColor = customWhite;
								break;
						}
						} else {
						// Outside multiplayer, id 1 is the human, and id 2 is a second human only
						// when Players > 1; human rows also pulse through AddTweenColor. AI
						// colours come either from the cup's aiCarPrefabs at id - 2 or from
						// DirectorUp._IAColor at id - 1, with _IADefaultColor when that table is
						// too short. For id 5 that is aiCarPrefabs[3] or _IAColor[4].
						switch (ids [x]) {
						case "1":
							// With car-controller colours, F1 reads the human prefab list and
							// other types read the cars found in Update.
							if (DirectorUp._UseCarControllerColor) {
								if (DirectorUp._isF1) {
									tempColor = DirectorUp._humanCarPrefabs [0].GetComponent<CarController> ().leaderboardColor;
								} else {
									tempColor = cars [0].leaderboardColor;
								}
							} else {
								tempColor = DirectorUp._p1Color;
							}
							AddTweenColor (tempColor, x);
							break;
						case "2":
							if (gameManager.Players > 1) {
								if (DirectorUp._UseCarControllerColor) {
									if (DirectorUp._isF1) {
										tempColor = DirectorUp._humanCarPrefabs [1].GetComponent<CarController> ().leaderboardColor;
									} else {
										tempColor = cars [1].leaderboardColor;
									}
								} else {
									tempColor = DirectorUp._p2Color;
								}

								AddTweenColor (tempColor, x);
							} else {

									if (DirectorUp._UseCarControllerColor) {
										tempColor = gameManager.Cup.aiCarPrefabs [int.Parse (ids [x]) - 2].GetComponent<CarController> ().leaderboardColor;
									} else {
										if (DirectorUp._IAColor.Length > int.Parse (ids [x]) - 1) {
											tempColor = DirectorUp._IAColor [int.Parse (ids [x]) - 1];
										} else {
											tempColor = DirectorUp._IADefaultColor;
										}

									}
								
							}
								
							break;
						default:
							if (DirectorUp._UseCarControllerColor) {
								tempColor = gameManager.Cup.aiCarPrefabs [int.Parse (ids [x]) - 2].GetComponent<CarController> ().leaderboardColor;
							} else {
								if (DirectorUp._IAColor.Length > int.Parse (ids [x]) - 1) {
									tempColor = DirectorUp._IAColor [int.Parse (ids [x]) - 1];
								} else {
									tempColor = DirectorUp._IADefaultColor;
								}
							}
							break;
						}
					}


					// The colour and the name are applied to each column whose array is long
					// enough for this row.
					if(playerLabels != null && playerLabels.Length > 0 && x < playerLabels.Length) {
						playerLabels[x].color = tempColor;
					}

					if (timeLabels != null && timeLabels.Length > 0 && x < timeLabels.Length) {
						timeLabels[x].color = tempColor;
					}

					if (positionLabels != null && positionLabels.Length > 0 && x < positionLabels.Length ) {
						positionLabels[x].color = tempColor;
					}
					if(playerLabels != null && playerLabels.Length > 0 && x < playerLabels.Length ) {
						playerLabels[x].text = names[x];
					}

					// A time of 99999 is shown as OUT, except in rally or NASCAR championships,
					// where it is replaced by the previous row's time plus a random 15 to 30
					// seconds. A previous time of 95 gives a value between 110 and 125, which is
					// then shown as a normal time.
					if (times[x] != 99999f || ((gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) && gameManager.GameplayMode == GameMode.Championship)) {
						if (times [x] == 99999f) {
							//Generate data for this racer. PointeDifference
							times [x] = times [x-1] + UnityEngine.Random.Range (15f, 30f);
						}
						if (timeLabels != null && timeLabels.Length > 0 && x < timeLabels.Length ) {
							timeLabels[x].text = gameManager.FormatTime(times[x]);
						}
					} else {
						
						if (timeLabels != null && timeLabels.Length > 0 && x < timeLabels.Length) {
							timeLabels [x].text = "OUT";
						}
						// An OUT in the first row sets gameMaster.finishedRace, and an OUT in the
						// second row sets finishedRace2; ExitButton clears both.
						if (x == 0) {
							gameMaster.finishedRace = true;
						} else if (x == 1) {
							gameMaster.finishedRace2 = true;
						}
					}

					// Points for place x + 1 come from gameplayManager.playerPoints[x], and ids
					// are parsed as integers. Outside championships, only rows whose name contains
					// the localized PLAYER word earn points, and only when more than one player is
					// in the game and the racer has a time. In championships every racer with a
					// time earns cup points, except during training.
					if (names != null && names.Count > 0 && x < names.Count) {
							if (gameManager.GameplayMode != GameMode.Championship &&
								names [x].Contains (Localization.instance.Get ("PLAYER")) && gameManager.Players > 1 && times[x] != 99999f) {
								Debug.Log (names [x] + " has ended in " + (x + 1).ToString () + " position. Earns " + gameplayManager.playerPoints [x].ToString () + " points.");
								gameManager.GivePointsToPlayer (gameManager.Players, int.Parse (ids[x]), gameplayManager.playerPoints [x], true);
							}
							if (gameMaster.TwoPlayers) {
								if (!gameMaster.isTraining1) {
									if (gameManager.GameplayMode == GameMode.Championship && times[x] != 99999f) {
										Debug.Log (names [x] + " has ended in " + (x + 1).ToString () + " position. Earns " + gameplayManager.playerPoints [x].ToString () + " points.");
										gameManager.AddCupPoints (globalPlayers, int.Parse (ids[x]), gameplayManager.playerPoints [x]);
									}
								} else {
									Debug.Log ("it is training, no give scores");
								}
							} else {
								if (!gameMaster.isTraining) {
									if (gameManager.GameplayMode == GameMode.Championship && times[x] != 99999f) {
										Debug.Log (names [x] + " has ended in " + (x + 1).ToString () + " position. Earns " + gameplayManager.playerPoints [x].ToString () + " points.");
										gameManager.AddCupPoints (globalPlayers, int.Parse (ids[x]), gameplayManager.playerPoints [x]);
									}
								} else {
									Debug.Log ("it is training, no give scores");
								}
							}

					}
				}
			}
			// The championship leaderboard is filled now but only slides in on the first exit in
			// Update.
			if (gameManager.GameplayMode == GameMode.Championship) {
				championshipLeaderboard.GetComponent<ChampionshipLeaderBoard> ().Activate (); 

			}
		}  else if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade) { // Time Attack Mode
			// Time Attack-Mode End

			if (!TimeAttackManager.isGameOver) {

				// On the first finish of a successful time attack, the congratulations label is
				// shown, the result panel is scheduled after the cup's secondsToShowUIFinish, and
				// the next scene is set to credits, falling back to the name Credits.
				if (!isFinishTimeAttack) {
					if (finishLabel != null) {
						finishLabel.text = Localization.instance.Get ("LABEL_CONGRATULATIONS");
						finishLabel.color = Color.white;
					}  
					Invoke ("ActiveTimeAttackFinishUI", DirectorUp._cup.secondsToShowUIFinish);

					string actualScene = "Credits";
					if (DirectorUp._creditsScene != "")
						actualScene = DirectorUp._creditsScene;
					else
                    UnityEngine.Debug.LogError("Check 'creditsScene' name on DirectorUp");

					GameManager.Instance.NextScene = actualScene;

					if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup) {
						// WorldRallyCup opens the cup's unlock menu after Normal or Hard
						// difficulty unless the saved Sport value is 1; otherwise it stores a
						// placeholder menu name.
						if ((DirectorUp._cup.difficulty == Difficulty.Normal || DirectorUp._cup.difficulty == Difficulty.Hard) && SaveManager.GetInt ("Sport", 0) != 1) {
							GameManager.Instance.ActiveMenu = DirectorUp._cup.nameRootWinUnlockMenu;
						}else{
							GameManager.Instance.ActiveMenu = "WorldRallyCup DifficultySelect";//does not affect, but to not leave blank
						}

					} else if (DirectorUp._cup.gameMode == GameMode.Arcade) {
						// Arcade only checks the first car in carsToUnlock. When its saved
						// selector value is not 1, or its own carsToUnlock flag is set, the unlock
						// menu is chosen and that flag is cleared; otherwise the next menu is the
						// arcade difficulty select. A car with idCarSelectorOrder below 0 leaves
						// ActiveMenu unchanged.
						if (DirectorUp._cup.carsToUnlock != null && DirectorUp._cup.carsToUnlock.Length > 0) {
							CarController carController = DirectorUp._cup.carsToUnlock [0].GetComponent<CarController> ();
							if (carController != null && carController.idCarSelectorOrder > -1) {
								if(carController.isPlayer){
									Debug.Log("--------------carController.carsToUnlock: "+carController.carsToUnlock);
								}
								// Already unlocked (value != 0) || (in case of bonus car win) 
								if (SaveManager.GetInt (carController.idCarSelectorOrder.ToString (), 0) != 1 || carController.carsToUnlock) {
									GameManager.Instance.ActiveMenu = DirectorUp._cup.nameRootWinUnlockMenu;
									carController.carsToUnlock  = false;

								} else {
									gameManager.ActiveMenu = DirectorUp._arcadeDifficultySelect;
								}
								if(carController.isPlayer){
									Debug.Log("--------------GameManager.Instance.ActiveMenu: "+GameManager.Instance.ActiveMenu);
								}
							}

						}
					}
					// Setting this makes Update's exit keep the scene and menu chosen above.
					isFinishTimeAttack = true;

					if (cameraRig == null) {
						cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
					}

					if (cameraRig != null) {
						cameraRig.DisableAllMinimap();
					}
				}
			} else {
				// On time attack game over, the finish label shows game over, the end container
				// opens, and raceManager is marked finished, which Update checks before pausing
				// for an overlay.
				if (finishLabel != null) {
					finishLabel.text = Localization.instance.Get ("LABEL_GAMEOVER");
					finishLabel.color = Color.white;
				}

				endContainer.SetActive (true);

				// Finalizing the race 
				raceManager.IsRaceFinished = true;

				Invoke ("CanExit", 2f);
			}
		} else {
			// Time trial hides the finish label, offers Play Again and Exit, stores the first
			// registered racer's total time for this track, shows the time trial leaderboard and
			// moves the cup to its next track.
			if (finishLabel != null) {
				finishLabel.color = new Color(1,1,1,0);
			}

			// Replace next button
			continueButton.GetComponentInChildren<UILabel> ().text = Localization.instance.Get ("LABEL_PLAYAGAIN");
			exitButton.SetActive (true);
			endContainer.SetActive (true);

			// timeTrial Setting Value
			gameManager.SetTrackTime (raceManager.RegisteredRacers [0].RacerTotalTime);


			timeTrialPanel.SetActive(true);
			timeTrialPanel.GetComponent<TimeTrialLeaderBoard>().Activate();

			// The cup advances here rather than on exit, which is why Update's time trial exit
			// reads the following track.
			gameManager.Cup.NextTrack ();

			if (bestTimeValue == 0f || bestTimeValue > timeTrialPanel.GetComponent<TimeTrialLeaderBoard> ().totalTimeSeconds) {
				//Do it after the time shown of the UI
				Invoke ("ActiveNewRecordLabel", DirectorUp._secondsToShowUINewRecord);

			}

		}

		Debug.Log ("Submit Kilometers Traveled");
		// TraveledDistance is divided by 1000, so 2500 is submitted as 2.5 km; it is then reset so
		// that the next race counts from zero.
		float km = (gameManager.TraveledDistance / 1000f);

		Debug.Log ("Submited: "+km+" km");
		GameMaster.Instance.AddTraveledHeroStat(km);
		gameManager.TraveledDistance = 0;

		// Gamemodes achievement
		if (DirectorUp._hasAchievements && DirectorUp._achievementManager != null)
        {
			// Submit end of a race. like the best time of the leaderboard.
			if (DirectorUp._cup.achievementOnRaceFinish) {
				// Achievements use the place of the first entry flagged as a player, and that
				// player's time from the same sorted lists.
				int playerPosition = players.IndexOf (true) + 1;
				float playerTime = times [playerPosition - 1];
				int finalPlayerPosition = GameMaster.Instance.finalPosition;

				// With a position rule, championships compare GameMaster.finalPosition and only
				// unlock while the cup's ActualTrack is 0, while other modes compare the race
				// place; with a limit of 3, places 1 to 3 unlock. A time rule unlocks when the
				// player's time is at most the value stored for that achievement.
				if (DirectorUp._cup.achievementByPosition > 0) {
					// "COMPLETE A GAMEMODE" would be an example of this use case. position x is less or equals
					if (gameManager.GameplayMode == GameMode.Championship) {
						
						if (finalPlayerPosition > 0 && finalPlayerPosition <= DirectorUp._cup.achievementByPosition && gameManager.Cup.ActualTrack == 0) {
							DirectorUp._achievementManager.UnlockAchievement 
							((DirectorUp.Achievement)DirectorUp._cup.achievement);
						}
					} else {
						if (playerPosition <= DirectorUp._cup.achievementByPosition) {
							DirectorUp._achievementManager.UnlockAchievement 
							((DirectorUp.Achievement)DirectorUp._cup.achievement);
						}
					}
				} else if (DirectorUp._cup.achievementByTime > 0) {
					// "BEAT BEST TIME", would be an example of this use case. less than this time specified
					if (playerTime <= DirectorUp._achievementManager.database.achievements [(int)DirectorUp._cup.achievement].value) {
						DirectorUp._achievementManager.UnlockAchievement 
						((DirectorUp.Achievement)DirectorUp._cup.achievement);
					}
				} else {
					// A cup with neither a position nor a time rule unlocks the achievement for
					// any finish that is not a time attack game over.
					if (!TimeAttackManager.isGameOver) {

						DirectorUp._achievementManager.UnlockAchievement 
						((DirectorUp.Achievement)DirectorUp._cup.achievement);
						
					}
				}
			}
			// The second achievement slot applies the same three rules with its own fields; its
			// time rule is also skipped on game over.
			if (DirectorUp._cup.achievementOnRaceFinish2) {
				int playerPosition = players.IndexOf (true) + 1;
				float playerTime = times [playerPosition - 1];

				int finalPlayerPosition = GameMaster.Instance.finalPosition;


				if (DirectorUp._cup.achievementByPosition2 > 0) {
					// "COMPLETE A GAMEMODE" would be an example of this use case. position x is less or equals
					if (gameManager.GameplayMode == GameMode.Championship) {
						
						if (finalPlayerPosition > 0 && finalPlayerPosition <= DirectorUp._cup.achievementByPosition2 && gameManager.Cup.ActualTrack == 0) {
							DirectorUp._achievementManager.UnlockAchievement 
							((DirectorUp.Achievement)DirectorUp._cup.achievement2);
						}
					} else {
						if (playerPosition <= DirectorUp._cup.achievementByPosition2) {
							DirectorUp._achievementManager.UnlockAchievement 
							((DirectorUp.Achievement)DirectorUp._cup.achievement2);
						}
					}
				} else if (DirectorUp._cup.achievementByTime2 > 0 && !TimeAttackManager.isGameOver) {
					// "BEAT BEST TIME", would be an example of this use case. less than this time specified
					if (playerTime <= DirectorUp._achievementManager.database.achievements [(int)DirectorUp._cup.achievement2].value) {
						DirectorUp._achievementManager.UnlockAchievement 
						((DirectorUp.Achievement)DirectorUp._cup.achievement2);
					}
				} else {
					if (!TimeAttackManager.isGameOver) {
						DirectorUp._achievementManager.UnlockAchievement 
						((DirectorUp.Achievement)DirectorUp._cup.achievement2);
					}
				}
			}
		}

		// Pausing is disabled once results are up.
		canPauseP1 = false;
		canPauseP2 = false;
		canPauseP3 = false;
		canPauseP4 = false;
	}

	/// <summary>
	/// Makes row i's name pulse between white and the racer colour. It reuses or adds a TweenColor,
	/// ping-pongs every 0.35 seconds, and ignores time scale so it keeps animating while the game
	/// is paused or slowed.
	/// </summary>
	void AddTweenColor (Color tempColor, int i) {
		TweenColor tweenColor = playerLabels[i].gameObject.GetComponent<TweenColor>();

		if(tweenColor == null)
		{
			tweenColor = playerLabels[i].gameObject.AddComponent<TweenColor>();
		}

		tweenColor.from = Color.white;
		tweenColor.to = tempColor;
		tweenColor.style = UITweener.Style.PingPong;
		tweenColor.duration = 0.35f;
		tweenColor.ignoreTimeScale = true;
		tweenColor.enabled = true;
	}

	/// <summary>
	/// Invoked after the cup's secondsToShowUIFinish. It hides the finish label, shows
	/// TimeAttackManager.totalTime and the first saved time for this cup name, optionally schedules
	/// the new-record label, and opens the panel. The position image index comes from the CarUI
	/// position text minus one, so '2' picks _positionTexture[1]; when no CarUI is found,
	/// gameMaster.previousStanding is used instead.
	/// </summary>
	public void ActiveTimeAttackFinishUI () {
		if(finishLabel !=null)
			finishLabel.color = new Color(1,1,1,0);

		timeTrialTrackCounter.text = Localization.instance.Get("LABEL_RESULT");
		timeTrialPanel.GetComponent<TimeTrialLeaderBoard> ().totalTime.text = this.gameManager.FormatTime (TimeAttackManager.totalTime);
		timeTrialBestTime.text = gameManager.FormatTime(gameManager.savedTimeAttackTimes[DirectorUp._cup.name][0]);


		if (activateNewRecordLabel) {
			Invoke("ActiveNewRecordLabel", DirectorUp._secondsToShowUINewRecord);
        }

		endContainer.SetActive(true);
		timeTrialPanel.SetActive(true);

		if (timeTrialPanel.GetComponent<TimeTrialLeaderBoard>() != null && timeTrialPanel.GetComponent<TimeTrialLeaderBoard>().positionTexture != null)
		{
			CarUI carUI = cameraRig.GetComponentInChildren<CarUI>(true);

			if (carUI != null)
			{
				timeTrialPanel.GetComponent<TimeTrialLeaderBoard>().positionTexture.mainTexture = DirectorUp._positionTexture[int.Parse(carUI.position.text) - 1];
			}
			else
			{
				timeTrialPanel.GetComponent<TimeTrialLeaderBoard>().positionTexture.mainTexture = DirectorUp._positionTexture[gameMaster.previousStanding - 1];

			}
			
			timeTrialPanel.GetComponent<TimeTrialLeaderBoard>().positionTexture.gameObject.SetActive(true);
		}
	}

	// Called from Game UI
	public void ActiveNewRecordLabel () {

		// Shows the new-record label by making it opaque white, then plays a random clip from
		// DirectorUp._newRecordClips; the integer Random.Range excludes its upper bound, so the
		// index stays inside the array.
		if (newRecordLabel != null) {
			newRecordLabel.color = Color.white;
		}
		NGUITools.PlaySound(DirectorUp._newRecordClips [UnityEngine.Random.Range (0, DirectorUp._newRecordClips.Length)],NGUITools.soundVolume);
	}

	/// <summary>
	/// Hides the finish label by setting its alpha to 0 rather than deactivating it.
	/// </summary>
	public void DeactivateFinishUI () {
		if(finishLabel !=null)
			finishLabel.color = new Color(1,1,1,0);

	}


	/// <summary>
	/// Pauses the game for every player. Unlike ActivePause, it records no player and sets
	/// pausedAll instead, so any player can then move the cursor, confirm or resume. It does
	/// nothing when the game is already paused.
	/// </summary>
	public void PauseAll(){
		
		if (!gameplayManager.Pause) {
			if (cameraRig == null) {
				cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
			}
			
			if (cameraRig != null) {
				cameraRig.DisableAllMinimap();
				cameraRig.DisableAllUI();
			}
			gameplayManager.PauseGame (!gameplayManager.Pause);
			frameCounter = 0;
			pauseMenu.SetActive (true);


			foreach (UIButton button in pauseButtons) {
				button.SendMessage("OnHover",false);
			}
			pauseButtons [0].SendMessage("OnHover",true);
			pauseCursor = 0;

			pausedAll = true;
		}
	}

	/// <summary>
	/// Toggles pause for one player. When the race is running, it hides the minimaps and HUD,
	/// pauses, opens the menu on its first button and records the player. When paused, only the
	/// player who paused, or anyone after PauseAll, can resume; resuming restores the HUD, closes
	/// both menus, clears confirmed and resets playerPaused and pausedAll. Calls from other players
	/// change nothing.
	/// </summary>
	public void ActivePause(int player){

		OnScreenLog.Add ("ActivePause(" + player + ");");

		if (!gameplayManager.Pause) {
			if (cameraRig == null) {
				cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
			}
			
			if (cameraRig != null) {
				cameraRig.DisableAllMinimap();
				cameraRig.DisableAllUI();
			}
			gameplayManager.PauseGame (!gameplayManager.Pause);
			frameCounter = 0;
			pauseMenu.SetActive (true);


			// F1, rally and NASCAR clear the hover state only on buttons that are active; other
			// game types clear it on every button.
			foreach (UIButton button in pauseButtons) {
				switch (gameMaster.gameType) {
				case GameType.F1:
				case GameType.RALLY:
				case GameType.NASCAR:
					if (button.gameObject.activeSelf) {
						button.SendMessage ("OnHover", false);
					}
					break;
				default:
					button.SendMessage ("OnHover", false);
					break;
				}
			}
			pauseButtons [0].SendMessage("OnHover",true);
			pauseCursor = 0;
			playerPaused = player;
		} else {
			bool aux = false;
			if (playerPaused == player || pausedAll) {
				

				if (!aux) {

					// On resume, the first child of any object named ControllerDisabled is hidden.
					if(GameObject.Find("ControllerDisabled"))
						GameObject.Find("ControllerDisabled").transform.GetChild(0).gameObject.SetActive(false);
					
					if (cameraRig == null) {
						cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
					}
					
					if (cameraRig != null) {
						cameraRig.EnableAllMiniMap();
						cameraRig.EnableAllUI();
					}
					
					gameplayManager.PauseGame (!gameplayManager.Pause);
					frameCounter = 0;
					pauseMenu.SetActive (false);
					confirmMenu.SetActive (false);
					confirmed = false;
					playerPaused = 0;
					pausedAll = false;
					return;
				}
			}
			OnScreenLog.Add ("aux is false");
		}
	}

	/// <summary>
	/// Moves the highlight by pos in whichever menu is open, wrapping at both ends: with three
	/// pause buttons, +1 from index 2 goes to 0 and -1 from 0 goes to 2. When the pause menu is not
	/// active, the confirm cursor moves instead. Input from players other than the one who paused
	/// is ignored.
	/// </summary>
	public void MousePauseCursor (int pos, int player) {
		
		if (pauseMenu.activeSelf) {
			if (!changedByPause) {
				if (player == playerPaused || pausedAll) {
					frameCounter = 0;
    					pauseCursor+=pos;
					if (pauseCursor > pauseButtons.Length - 1) {
						pauseCursor = 0;
					} else if (pauseCursor < 0) {
						pauseCursor = pauseButtons.Length - 1;
						}
					for (int i = 0; i < pauseButtons.Length; i++) {
						if(i!= pauseCursor)
							pauseButtons[i].SendMessage("OnHover",false);
					}

					pauseButtons [pauseCursor].SendMessage("OnHover",true);
				}
			}
		} else {
			if (!changedByPause) {
				if (player == playerPaused || pausedAll) {
					frameCounter = 0;
					confirmCursor+=pos;
					if (confirmCursor > confirmButtons.Length - 1) {
						confirmCursor = 0;
					} else if (confirmCursor < 0) {
						confirmCursor = confirmButtons.Length - 1;
					}
					for (int i = 0; i < confirmButtons.Length; i++) {
						if(i!=confirmCursor)
							confirmButtons[i].SendMessage("OnHover",false);

					}
					confirmButtons [confirmCursor].SendMessage("OnHover",true);

				}
			}
		}
	}

	/// <summary>
	/// Sends OnClick to the highlighted button of the open menu, for the player who paused or for
	/// anyone after PauseAll.
	/// </summary>
	public void Confirm (int player) {
		if (player == playerPaused || pausedAll) {
			if (pauseMenu.activeSelf) {
					pauseButtons[pauseCursor].SendMessage("OnClick");
			} else {
				confirmButtons[confirmCursor].SendMessage("OnClick");
			}
		}
	}

	/// <summary>
	/// Handles Yes in the confirm dialog. It sets confirmed, then repeats the pause choice at
	/// pauseCursor, where 1 restarts and 2 exits. In F1, rally and NASCAR championships outside
	/// training, index 1 restarts only for rally or NASCAR cups that are not season cups, and exits
	/// otherwise. Rally and NASCAR then stop the controls of every human car.
	/// </summary>
	public void YesButton () {
        confirmed = true;
        if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
			if (gameManager.GameplayMode == GameMode.Championship) {
				// Training Order
				if (gameMaster.isTraining || gameMaster.isTraining1) {

					switch (pauseCursor) {
					case 1:
						RestartButton ();
						break;
					case 2:
						ExitButton ();
						break;
					}
				} else {

					switch (pauseCursor) {
					case 1:
						if (!DirectorUp._cup.SeasonChampionship) {
							if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
								RestartButton ();
							} else {
								ExitButton ();
							}
						} else {
							ExitButton ();
						}
						break;
					case 2:
						ExitButton ();
						break;
					}
				}
			} else {

				switch (pauseCursor) {
				case 1:
					RestartButton ();
					break;
				case 2:
					ExitButton ();
					break;
				}
			}
			if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
				DirectorUp._stopControlsPlayer1 = true;
				DirectorUp._stopControlsPlayer2= true;
				DirectorUp._stopControlsPlayer3 = true;
				DirectorUp._stopControlsPlayer4 = true;

				foreach (CarController car in cars) {
					if (car.isPlayer || car.input != null) {
						car.playerHasToStop = true;
					}
				}
			}
		} else {
			switch (pauseCursor) {
			case 1:
				RestartButton();
				break;
			case 2:
				ExitButton();
				break;
			}
		}
	}

	/// <summary>
	/// Returns from the confirm dialog to the pause menu and highlights the previously chosen
	/// button again.
	/// </summary>
	public void NoButton () {
		confirmed = false;
		confirmMenu.SetActive(false);
        pauseMenu.SetActive(true);

        pauseButtons[pauseCursor].SendMessage("OnHover",true);
	}

	/// <summary>
	/// Works in two steps: a call while confirmed is false only opens the confirm dialog. After Yes
	/// it resets the mode's state, points NextScene at the main menu, closes the menus and starts
	/// the fade and the scene change. changedByPause keeps it from running twice. The finishedRace
	/// flags are cleared on every call.
	/// </summary>
	public void ExitButton () {

		if (confirmed) {
			if (!changedByPause) {
				
				if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

					if (cameraRig == null) {
						cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
					}
					
					if (cameraRig != null) {
						cameraRig.DisableAllMinimap();
						cameraRig.DisableAllUI();
					}

					switch(gameManager.GameplayMode){
					case GameMode.Championship:

						// Reset track progress if no track was completed
						if (gameManager.Cup.actualTrack == 0) {

							// While the cup is still on its first track, the stored finish order
							// and the circuit order and points are reset to zeros; the arrays
							// ending in 1 are used in two-player mode.
							Debug.Log ("SE HA LEIDO ESTO");
							for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++) {

								gameManager.lastPlayersOrder [i] = 0;
							}

							if (gameMaster.TwoPlayers) {
								for (int i = 0; i < gameMaster.circuitOrder1.Length; i++) {
									gameMaster.circuitOrder1 [i] = 0;
								}
								for (int i = 0; i < gameMaster.circuitPoints1.Length; i++) {
									gameMaster.circuitPoints1 [i] = 0;
								}
							} else {
								for (int i = 0; i < gameMaster.circuitOrder.Length; i++) {
									gameMaster.circuitOrder [i] = 0;
								}
								for (int i = 0; i < gameMaster.circuitPoints.Length; i++) {
									gameMaster.circuitPoints [i] = 0;
								}
							}
						}
						Debug.Log ("GameplayUIManager: no need to reset, just change screen");
                        // The stage name and index are cleared before returning to the mode
                        // select.
                        gameManager.stageName = "";
                        gameManager.stageIndex = 0;
						gameManager.NextScene = DirectorUp._mainMenuScene;
                        gameManager.ActiveMenu = DirectorUp._mainModeSelect;
						break;
					case GameMode.TimeTrial:
						// Cup Deactivation
						gameManager.DesactivateCupMode ();
						
						gameManager.NextScene = DirectorUp._mainMenuScene;
						gameManager.ActiveMenu = DirectorUp._mainModeSelect;
						
						Debug.Log ("GameplayUIManager: reset values for time trial");
						break; 
					case GameMode.Training:
						// Leaving training resets the player count, releases controller 1 and
						// selects the Jeep for player 1 again.
						gameManager.Players = 0;
						
						// Deactivate controller if time trial was playing alone
						gameManager.UnassignController (1);
						
						// Select again a car
						gameManager.SelectCar (1, CarType.Jeep);
						
						gameManager.NextScene = DirectorUp._mainMenuScene;
						gameManager.ActiveMenu = DirectorUp._mainModeSelect;
						
						break;
					case GameMode.Multiplayer:
						
						// Cup Deactivation
						gameManager.DesactivateCupMode ();
						
						gameManager.NextScene = DirectorUp._mainMenuScene;
						gameManager.ActiveMenu = DirectorUp._mainModeSelect;
						
						Debug.Log ("GameplayUIManager: reset values for time trial");
						break; 
					case GameMode.WorldRallyCup:
					case GameMode.Arcade:
						{
							// Cup Deactivation
							gameManager.DesactivateCupMode ();

							string actualScene = "";
							if (DirectorUp._mainMenuScene != "")
								actualScene = DirectorUp._mainMenuScene;
							else
                        Debug.LogError("Check 'mainMenuScene' name on DirectorUp");
							gameManager.NextScene = actualScene;
							gameManager.ActiveMenu = DirectorUp._mainModeSelect;
						
							Debug.Log ("GameplayUIManager: reset values for World Rally Cup");
							break;
						}
					}
					// Change scene by fade
					fade.PlayReverse();
					// Invoke delays count in scaled time, which is why PauseChangeLevel below sets
					// Time.timeScale before the menus are closed.
					Invoke ("ChangeLevel", fade.duration + 0.2f);
					changedByPause = true;
					fade.duration = 1f;
					PauseChangeLevel();
					fade.PlayReverse();
					pauseMenu.SetActive(false);
					confirmMenu.SetActive(false);
				
				} else {
					// Other game types deactivate the cup for championship and time trial, reset
					// the training setup for training, and always go to the scene named MainScene.
					if (gameManager.GameplayMode == GameMode.Championship || gameManager.GameplayMode == GameMode.TimeTrial) {
						// Cup Deactivation
						gameManager.DesactivateCupMode ();
					} else if(gameManager.GameplayMode == GameMode.Training) {
						gameManager.Players = 0;

						// Deactivate controller if time trial was playing alone
						gameManager.UnassignController (1);

						// Select again a car
						gameManager.SelectCar (1, CarType.Jeep);
					}
					// Change scene by fade
					fade.PlayReverse();
					Invoke ("ChangeLevel", fade.duration + 0.2f);
					gameManager.NextScene = "MainScene";
					gameManager.ActiveMenu = DirectorUp._mainModeSelect;

					changedByPause = true;
					fade.duration = 1f;
					PauseChangeLevel();
					fade.PlayReverse();
					pauseMenu.SetActive(false);
					confirmMenu.SetActive(false);
				}
			}
		}
		else 
        ShowConfirmMenu();

		gameMaster.finishedRace = false;
		gameMaster.finishedRace2 = false;
	}
	/// <summary>
	/// Uses the same two-step confirm as ExitButton. In championship or time trial outside
	/// training, it returns the cup to its first track and rebuilds the next scene and lap count
	/// from it. F1, rally and NASCAR also reset lastPlayersOrder to globalPlayers zeros (for
	/// championships, only in non-season rally or NASCAR cups), and championships reset cup points.
	/// Other modes reload the active scene.
	/// </summary>
	public void RestartButton () {
		if (confirmed) {
			if (!changedByPause) {
				if (gameManager.GameplayMode == GameMode.Championship || gameManager.GameplayMode == GameMode.TimeTrial) {
					gameManager.ResetTimeTrial();
					gameManager.ResetPointsVariation();
					if (!gameMaster.isTraining1 && !gameMaster.isTraining) {
						Debug.Log ("FATAL");
						gameManager.Cup.ActualTrack = 0;
						gameManager.Laps = gameManager.Cup.ActualTrackLaps;
						DirectorUp._numLaps = gameManager.Laps;
						gameManager.NextScene = gameManager.Cup.ActualTrackScene;
						gameManager.StageName = gameManager.Cup.ActualTrackName;

						if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
							if (gameManager.GameplayMode != GameMode.Championship) {
								// The array is sized from globalPlayers, which Start set for this
								// game type.
								gameManager.lastPlayersOrder = new int[globalPlayers];
								for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++) {
									gameManager.lastPlayersOrder [i] = 0;
									Debug.Log ("log_1");
								}
							} else {
								if (!DirectorUp._cup.SeasonChampionship) {
									if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
										gameManager.lastPlayersOrder = new int[globalPlayers];
										for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++) {
											gameManager.lastPlayersOrder [i] = 0;
											Debug.Log ("log_1");
										}
									}
								} 
								gameManager.ResetCupPoints();
								gameManager.ResetPointsVariation();
							}
						}
					}
				} else {
					gameManager.NextScene = SceneManager.GetActiveScene ().name;
				}
				changedByPause = true;
				fade.duration = 1f;
				PauseChangeLevel();
				fade.PlayReverse();
				pauseMenu.SetActive(false);
				confirmMenu.SetActive(false);
			}
		} else
			ShowConfirmMenu();
	}

	/// <summary>
	/// Swaps the pause menu for the confirm dialog and highlights the first confirm button.
	/// </summary>
	void ShowConfirmMenu () {

		pauseMenu.SetActive(false);
		confirmMenu.SetActive(true);

		confirmButtons[0].SendMessage("OnHover",true);
	}

	/// <summary>
	/// Restores the time scale from Manager_Boost._timeScale so that Invoke, which counts scaled
	/// time, can fire. It then schedules ChangeLevel 1.05 seconds later, just after the 1 second
	/// fade that its callers set.
	/// </summary>
	void PauseChangeLevel () {
		Time.timeScale = Manager_Boost._timeScale;
		Invoke ("ChangeLevel", 1.05f); // extra time added, if the above is not enoguh.
	}

	/// <summary>
	/// Resumes on behalf of whoever paused; passing playerPaused always satisfies the owner check
	/// in ActivePause.
	/// </summary>
	public void ResumeButton () {
		ActivePause (playerPaused);
	}

	/// <summary>
	/// Same behaviour as Confirm: clicks the highlighted button of the open menu for the player who
	/// paused, or for anyone after PauseAll.
	/// </summary>
	public void Resume (int player) {
		if (player == playerPaused || pausedAll) {
			if (pauseMenu.activeSelf) {
				pauseButtons[pauseCursor].SendMessage("OnClick");
			} else {
				confirmButtons[confirmCursor].SendMessage("OnClick");
			}
		}
	}

	/// <summary>
	/// Write-only gate on the exit flag: values written before CanExit has run are dropped, so
	/// presses during the results animation do nothing.
	/// </summary>
	public bool Exit
	{
		set
		{
			if(exitActive)
				exit = value;
		}
	}

	/// <summary>
	/// Write-only gate on the restart flag, with the same CanExit delay as Exit.
	/// </summary>
	public bool Restart
	{
		set
		{
			if(exitActive)
				restart = value;
		}
	}

	/// <summary>
	/// Reports whether RaceEnd has run in this scene; Start sets it back to false.
	/// </summary>
	public bool finished
	{
		get { return _finished; }
        set { _finished = value; }
    }
}
