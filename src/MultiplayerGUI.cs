/*
 * Runs a multiplayer join screen with one player slot per entry in references, moving each slot
 * through WAITING, INIT and READY. OnEnable resets every slot and switches to multiplayer settings
 * and cameras. In rally and NASCAR, Update lets an unassigned gamepad claim the first free slot
 * with A and keeps slot states in step with gamepad assignment. ApplyConfirmByPlayer and
 * ApplyCancelByPlayer take 1-based player numbers and step one slot's state. NextMenuCoroutine
 * moves on once enough players are ready, while BackMenu clears all assignments and returns to the
 * previous menu. playerState, references and carSelectors are indexed in parallel by slot.
 */
using UnityEngine;

public class MultiplayerGUI : MonoBehaviour {
	/// <summary>
	/// Confirm moves WAITING and JOIN to INIT and INIT to READY, and cancel moves READY back to
	/// INIT.
	/// </summary>
	public enum PlayerState {
		WAITING,
		JOIN,
		INIT,
		READY
	}

	/// <summary>
	/// Rebuilt in OnEnable with one entry per references element, so carSelectors needs at least
	/// that many entries too.
	/// </summary>
	public PlayerState[] playerState;

	/// <summary>
	/// Recomputed every Update as whether at least one slot is READY.
	/// </summary>
	bool oneReady = false;
	/// <summary>
	/// Recomputed every Update and true only when no slot is INIT; confirming from READY requires
	/// it.
	/// </summary>
	bool anyInit = false;
	UnityEngine.Material[] materials;
	MenuManager menuManager;

	DirectorUp directorUp;

	public bool comingFromMainMenu = true;

	public MultiplayerReferences[] references;

	public UILabel[] waitingLabels;
	public MeshRenderer[] renderers;
	public Texture2D[] textures;

    public GarageManager[] garages;

    /// <summary>
    /// In rally and NASCAR this is replaced every Update by the number of assigned gamepads, and
    /// the READY confirm needs totalReady to reach it.
    /// </summary>
    private int numOfActivePlayers = 2; // Numero de jugadores activos en la estructura multi

	[UnityEngine.Space(10)]
	[UnityEngine.Header("Multiplayer References")]
	[UnityEngine.Space(2)]

	public UnityEngine.Camera uiMainCamera;
	public GameObject singleModeCams;
	public GameObject multiplayerCams;

	private int lastNumOfActivePlayers = 0;

    /// <summary>
    /// Counted at the start of each ApplyConfirmByPlayer, before that call changes any state, so it
    /// excludes the confirming player's own step.
    /// </summary>
    public int totalReady = 0; // Numero total de jugadores listos

    /// <summary>
    /// Stops a second NextMenuCoroutine from starting; the coroutine clears it after its
    /// end-of-frame wait.
    /// </summary>
    public bool coroutineNextMenu = false;


    /// <summary>
    /// Collected from child objects in OnEnable and indexed by the same slot number as references.
    /// </summary>
    CarSelector[] carSelectors;

    void Awake() {
		directorUp = FindObjectOfType<DirectorUp>();
	}

	/// <summary>
	/// Runs each time the screen is shown and puts every slot back to WAITING with its selector
	/// disabled.
	/// </summary>
	void OnEnable () {
        // Damos por hecho que vamos a tener 2 personas + people sentada
        numOfActivePlayers = 2;
 
		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR) {
			// comingFromMainMenu is set again by ResetGarages, so labels and gamepad assignments
			// are cleared only on the first opening after it; later openings keep the pads already
			// joined.
			if (comingFromMainMenu) {
				waitingLabels[0].text = Localization.instance.Get("LABEL_WAITFORPLAYER1_RACE");
				waitingLabels[1].text = Localization.instance.Get("LABEL_WAITFORPLAYER2_RACE");
				waitingLabels[2].text = Localization.instance.Get("LABEL_WAITFORPLAYER3_RACE");
				waitingLabels[3].text = Localization.instance.Get("LABEL_WAITFORPLAYER4_RACE");
				WindowsInputManager.UnAssignAllGamepads ();
                GameMaster.Instance.garagePlayerGamepad = new int[] { -1, -1, -1, -1 };
                comingFromMainMenu = false;
            }
		}

		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR) {
			// BackMenu raises this flag in rally and NASCAR, so points are reset when the screen
			// is next shown.
			if (GameManager.Instance.needToResetMultiplayerPoints) {
				GameManager.Instance.ResetMultiplayerPoints ();
			}
		}

		if (menuManager == null) {
			menuManager = transform.root.GetComponent<MenuManager> ();
		}
		if (directorUp == null) {
			directorUp = FindObjectOfType<DirectorUp>();
		}

		playerState = new PlayerState[references.Length];
		for (int i = 0; i < playerState.Length; i++) {
			playerState [i] = PlayerState.WAITING;
		}

		// NextMenuCoroutine applies the no-AI multiplayer settings again before the race.
		GameManager.Instance.IncludeIA = false;
		DirectorUp._gameMode = GameMode.Multiplayer;
		DirectorUp._useTriggersCameraFinish = false;
		GameManager.Instance.cType = ChampionType.Traditional;
		GameManager.Instance.GameplayMode = GameMode.Multiplayer;

		// The shared UI camera and single-player cameras are hidden here; BackMenu and
		// NextMenuCoroutine show them again.
		if (uiMainCamera != null) {
			uiMainCamera.enabled = false;
		}

		if (singleModeCams != null) {
			singleModeCams.gameObject.SetActive (false);
		}

		if (multiplayerCams != null) {
			multiplayerCams.SetActive (true);
		}

		// Indexing carSelectors by slot throws IndexOutOfRangeException if there are fewer
		// CarSelector children than references entries.
		carSelectors = GetComponentsInChildren<CarSelector> (); 
		for (int i = 0; i < playerState.Length; i++) {
			playerState [i] = PlayerState.WAITING;
			references [i].SetWaiting ();
			carSelectors [i].enabled = false;
			carSelectors [i].SetWaiting ();
		}

		PlayerInput.AllPlayers = false;
	}

	void Update () {
		// The reload flag is cleared before backing out, so it triggers BackMenu only once.
		if (Manager_Input._isMainMenuReloaded) {
			Manager_Input._isMainMenuReloaded = false;
			BackMenu ();
		}


		if (Manager_Input._isAutoFadeLoadMenu) {
			Manager_Input.SetTwoPlayerInput();
			Manager_Input._isAutoFadeLoadMenu = false;
		}

		// While the log canvas is shown no gamepad input is handled, although the two flags above
		// have already been acted on.
		if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf) {
			return;
		}

		// B on any of the first four gamepads that has not joined leaves the screen. A joined
		// player's B is not handled here.
		for (int i = 0; i < 4; i++) {
			if (!WindowsInputManager.IsGamepadAssigned (i + 1) && 
				WindowsInputManager.GetGamepad (i + 1).ButtonBDown) {
				BackMenu ();
				return;
			}
		}

		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR) {
			
			// An unassigned pad pressing A claims the lowest WAITING slot. Slots and pads are
			// 0-based in arrays but 1-based in calls. Example: pad index 2 presses A while slot 0
			// is READY and slot 1 is WAITING, so gamepad 3 becomes player 2's input.
			for (int i = 0; i < WindowsInputManager.MaxPlayers; i++) {
				if (!WindowsInputManager.IsGamepadAssigned (i + 1)
                    && WindowsInputManager.GetGamepad (i + 1).ButtonADown) {
					Debug.Log (string.Format ("[GAMEPAD] UNASSIGNED GAMEPAD ({0}) PRESSED BUTTON, ASSIGNING TO PLAYER", i + 1));
					for (int j = 0; j < playerState.Length; j++) {
						if (playerState [j] == PlayerState.WAITING) {
							references [j].SetInit ();
							playerState [j] = PlayerState.INIT;
							carSelectors [j].SelectorInput = new PlayerInput (i + 1);
							carSelectors [j].enabled = true;
							menuManager.SetCanUpdateKeys (j + 1, false);
							menuManager.updateKeysAgain (Manager_Input._buttonTransition, j + 1);
							WindowsInputManager.AssignGamepad (j + 1, i + 1);
							GameManager.Instance.AssignController (j + 1, new PlayerInput (i + 1));
							GameManager.Instance.mpJoy [j] = i + 1;
                            var totalGarage = this.transform.parent.GetComponentInChildren<GarageManager>();
                            Debug.Log("Garaje almacenado");
                            // The garage gamepad record is written only when a GarageManager
                            // exists for that slot.
                            if (j < garages.Length && garages[j] != null)
                            {
                                Debug.Log("Accediendo a garaje[playerIndex]");
                                garages[j].gamepadId = i + 1;
                                Debug.Log("Accediendo a garajePlayerGamepad[playerIndex]");
                                GameMaster.Instance.garagePlayerGamepad[j] = (i + 1);
                                Debug.Log("playerIndex is " + j + " and gamepadIndex is " + i);
                            }
                                                                                   
                            // One press fills one slot. If no slot is WAITING, the pad stays
                            // unassigned and can try again later.
                            break;
						}
					}
				}
			}

			// Brings slot states into line with current gamepad assignment. A slot that lost its
			// pad drops to WAITING. A WAITING slot that has a pad moves to INIT with that pad as
			// its selector input.
			for (int i = 0; i < playerState.Length; i++) {
				int joystick = WindowsInputManager.GetGamepadAssigned (i + 1);
				if (joystick == -1) {
					if (playerState [i] != PlayerState.WAITING) {
						playerState [i] = PlayerState.WAITING;
						references [i].SetWaiting ();
						carSelectors [i].SetWaiting ();
						carSelectors [i].enabled = false;
					}
				} else {
					if (playerState [i] == PlayerState.WAITING) {
						references [i].SetInit ();
						playerState [i] = PlayerState.INIT;
						carSelectors [i].SelectorInput = new PlayerInput (joystick);
						carSelectors [i].enabled = true;
						menuManager.SetCanUpdateKeys (i + 1, false);
						menuManager.updateKeysAgain (Manager_Input._buttonTransition, i + 1);
					}
				}
			}
            // The joined-pad count becomes the minimum number of READY slots needed to move on.
            numOfActivePlayers = WindowsInputManager.AssignedGamepads();
        }

        oneReady = false;
		for (int i = 0; i < playerState.Length; i++) {
			if (playerState [i] == PlayerState.READY) {
				oneReady = true;
				break;
			}
		}

		// Starts true and turns false at the first INIT slot.
		anyInit = true; 
		for (int i = 0; i < playerState.Length; i++) {
			if (playerState [i] == PlayerState.INIT) {
				anyInit = false;
				break;
			}
		}

	}


	/// <summary>
	/// Shows a white waiting text for labels below numOfActivePlayers and a red join prompt for the
	/// rest. Counts outside 0 to 4 change nothing, and a non-empty array needs four labels.
	/// </summary>
	void updateWaitingLabels () {
		lastNumOfActivePlayers = numOfActivePlayers;
		if (waitingLabels == null || waitingLabels.Length == 0) {
			return;
		}
		switch (numOfActivePlayers) {
			case 0:
				waitingLabels [0].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [1].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [2].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [3].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [0].color = Color.red;
				waitingLabels [1].color = Color.red;
				waitingLabels [2].color = Color.red;
				waitingLabels [3].color = Color.red;
				break;
			case 1:
				waitingLabels [0].text = Localization.instance.Get ("LABEL_WAITFORPLAYER1_RACE");
				waitingLabels [1].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [2].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [3].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [0].color = Color.white;
				waitingLabels [1].color = Color.red;
				waitingLabels [2].color = Color.red;
				waitingLabels [3].color = Color.red;
				break;
			case 2:
				waitingLabels [0].text = Localization.instance.Get ("LABEL_WAITFORPLAYER1_RACE");
				waitingLabels [1].text = Localization.instance.Get ("LABEL_WAITFORPLAYER2_RACE");
				waitingLabels [2].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [3].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [0].color = Color.white;
				waitingLabels [1].color = Color.white;
				waitingLabels [2].color = Color.red;
				waitingLabels [3].color = Color.red;
				break;
			case 3:
				waitingLabels [0].text = Localization.instance.Get ("LABEL_WAITFORPLAYER1_RACE");
				waitingLabels [1].text = Localization.instance.Get ("LABEL_WAITFORPLAYER2_RACE");
				waitingLabels [2].text = Localization.instance.Get ("LABEL_WAITFORPLAYER3_RACE");
				waitingLabels [3].text = Localization.instance.Get ("LABEL_PRESSANYBUTTONTOJOIN_RACE");
				waitingLabels [0].color = Color.white;
				waitingLabels [1].color = Color.white;
				waitingLabels [2].color = Color.white;
				waitingLabels [3].color = Color.red;
				break;
			case 4:
				waitingLabels [0].text = Localization.instance.Get ("LABEL_WAITFORPLAYER1_RACE");
				waitingLabels [1].text = Localization.instance.Get ("LABEL_WAITFORPLAYER2_RACE");
				waitingLabels [2].text = Localization.instance.Get ("LABEL_WAITFORPLAYER3_RACE");
				waitingLabels [3].text = Localization.instance.Get ("LABEL_WAITFORPLAYER4_RACE");
				waitingLabels [0].color = Color.white;
				waitingLabels [1].color = Color.white;
				waitingLabels [2].color = Color.white;
				waitingLabels [3].color = Color.white;
				break;

		}
	}

	/// <summary>
	/// Confirming while READY is the step that can move on, so every player presses confirm once
	/// more after getting ready. Example: two pads joined and both READY gives totalReady 2, which
	/// is greater than 1 and at least 2.
	/// </summary>
	public void ApplyConfirmByPlayer(int numPlayer) {
		Debug.Log (string.Format ("Apply Confirm By Player {0}", numPlayer));
        totalReady = 0;
        int playerIndex = numPlayer - 1;

        for (int i = 0; i < playerState.Length; i++)
        {
            if ( playerState[i] == PlayerState.READY) {
                totalReady += 1;
            }
        }
		// Four or more slots already READY unlock an achievement.
		if (totalReady >= 4) {
			GameMaster.Instance.UnlockAchievement (25);
		}

		switch (playerState[playerIndex]) {
			case PlayerState.JOIN:
				NGUITools.PlaySound (transform.root.GetComponent<MenuManager> ().cursorSound, NGUITools.soundVolume * 0.33f);
				playerState [playerIndex] = PlayerState.INIT;
				references [playerIndex].SetInit ();
				break;
			case PlayerState.INIT:
				playerState [playerIndex] = PlayerState.READY;
				references [playerIndex].SetReady ();
				NGUITools.PlaySound (menuManager.readySound [Random.Range (0, menuManager.readySound.Length - 1)], NGUITools.soundVolume * 0.33f);
				break;
			case PlayerState.READY:
			// Moving on needs at least two READY slots, at least as many as joined pads, no slot
			// in INIT, and READY slots running unbroken from slot 0.
			if (totalReady > 1 && totalReady >= numOfActivePlayers && anyInit && PlayersReady (playerIndex)) {
					if (!coroutineNextMenu) {
						StartCoroutine (NextMenuCoroutine ());
						coroutineNextMenu = true;
					}
				}
				break;
			// A WAITING slot goes straight to INIT but gets the join visuals.
			case PlayerState.WAITING:
				NGUITools.PlaySound (transform.root.GetComponent<MenuManager> ().cursorSound, NGUITools.soundVolume * 0.33f);
				playerState [playerIndex] = PlayerState.INIT;
				references [playerIndex].SetJoin ();
				break;
		}
	}

	/// <summary>
	/// Cancel from READY steps back to INIT; from any other state it sends every player back to the
	/// previous menu.
	/// </summary>
	public void ApplyCancelByPlayer(int numPlayer) {
		int playerIndex = numPlayer - 1;
		switch (playerState[playerIndex]) {
			case PlayerState.JOIN:
				BackMenu ();
				break;
			case PlayerState.INIT:
				BackMenu ();
				break;
			case PlayerState.READY:
				NGUITools.PlaySound (transform.root.GetComponent<MenuManager> ().cursorSound, NGUITools.soundVolume * 0.33f);
				playerState [playerIndex] = PlayerState.INIT;
				references [playerIndex].SetInit ();
				break;
			case PlayerState.WAITING:
				BackMenu ();
				break;
		}
	}

	/// <summary>
	/// Uses the highest READY slot index in place of its argument and returns true only when every
	/// slot below it is READY. Example: READY, WAITING, READY gives index 2, slot 1 fails, so the
	/// result is false. With no READY slot, the argument is used.
	/// </summary>
	bool PlayersReady (int player) {
		bool ret = true;
		for (int i = 0; i < playerState.Length; i++) {
			if (playerState [i] == PlayerState.READY) {
				player = i;
			}
		}
		for (int i = 0; i < player; i++) {
			if (playerState [i] != PlayerState.READY) {
				ret = false;
				break;
			}
		}
		return ret;
	}


	/// <summary>
	/// Waits for the end of the frame, then uses the READY count as the player and racer count and
	/// opens the first next menu. For rally, NASCAR and F1 it then restores the single-player
	/// cameras.
	/// </summary>
	System.Collections.IEnumerator NextMenuCoroutine(){
        yield return new WaitForEndOfFrame();
		// The flag is cleared after the wait, so a confirm arriving later can start the coroutine
		// again.
		coroutineNextMenu = false;	
		int totalPlayers = 0;
		for (int i = 0; i < references.Length; i++){
			if (playerState [i] == PlayerState.READY) {
				totalPlayers += 1;
			}
		}
		DirectorUp._numPlayers = totalPlayers;
		DirectorUp._numRacers = totalPlayers;
        GameManager.Instance.Players = totalPlayers;
		NGUITools.PlaySound (transform.root.GetComponent<MenuManager> ().cursorSound, NGUITools.soundVolume * 0.33f);
		transform.root.GetComponent<MenuManager> ().ChangeMenu (GetComponent<MenuBehaviour> ()._nextMenu [0], true);
		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR || GameMaster.Instance.gameType == GameType.F1) {
			GameManager.Instance.IncludeIA = false;
			DirectorUp._gameMode = GameMode.Multiplayer;
			if (uiMainCamera != null) {
				uiMainCamera.enabled = true;
			}
			if (singleModeCams != null) {
				singleModeCams.gameObject.SetActive (true);
			}
			if (multiplayerCams != null) {
				multiplayerCams.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Unassigns every slot's controller and sets its selector to joystick 1. It also clears all
	/// gamepads, sets the player count to 0 and returns to the last menu.
	/// </summary>
	void BackMenu(){
		for (int i = 0; i < playerState.Length; i++) {
			GameManager.Instance.UnassignController (i + 1);
			carSelectors [i].SelectorInput.JoyNum = 1;
			carSelectors [i].enabled = false;
			playerState [i] = PlayerState.WAITING;
			references [i].SetWaiting ();
		}
		WindowsInputManager.UnAssignAllGamepads ();
		GameManager.Instance.Players = 0;
		NGUITools.PlaySound (transform.root.GetComponent<MenuManager> ().cursorSound, NGUITools.soundVolume * 0.33f);
		transform.root.GetComponent<MenuManager> ().ChangeMenu (GetComponent<MenuBehaviour> ()._lastMenu, true);
		if (GameMaster.Instance.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR) {
			if (uiMainCamera != null) {
				uiMainCamera.enabled = true;
			}
			if (singleModeCams != null) {
				singleModeCams.gameObject.SetActive (true);
			}
			if (multiplayerCams != null) {
				multiplayerCams.SetActive (false);
			}
			// Makes the next OnEnable reset multiplayer points.
			GameManager.Instance.needToResetMultiplayerPoints = true;
		}
	}

	bool Confirm (uint joystickId) {
		return false;
	}

	bool Cancel (uint joystickId) {
		return false;
	}

}
