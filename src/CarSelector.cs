/*
 * Runs one player's slot on a car-selection menu. Each frame it reads that player's controller and
 * moves the slot through three stages: joining, browsing cars, and a ready stage where
 * rally/NASCAR players may toggle traction before the group confirms. Awake binds the controller
 * from GameManager or builds a new PlayerInput, tints child renderers with the player's colour and
 * shows the first car icon; OnEnable and ResetParams put the slot back into its browsing state.
 * Selectors share GameManager.Players, the static DirectorUp traction flags and each other's
 * isSelected and playerInit, which AllReady and the cancel path read. After each handled press the
 * player's keys are closed and reopened by updateKeysAgain, so one press is not handled on several
 * frames in a row.
 */
using UnityEngine;

/// <summary>
/// The stage is held in two flags: playerInit false means the player has not joined; playerInit
/// true with isSelected false means browsing cars; both true means a car is chosen and the slot
/// counts as ready.
/// </summary>
public class CarSelector : MonoBehaviour {

    public int playerNumber;
    public Texture playerColor;

    public bool forceSlotByPlayer = false; //When true assigns current carselector slot like playerNumber

    public GameObject[] rallyScrollButtons; 
    public GameObject[] nascarScrollButtons;

    public GameObject playerInfo;
    public GameObject playerReady;
    public GameObject cursor;
    public GameObject locked;

    public UISprite controllerSprite;
    public UISprite playerNumSprite;
    public UISprite buttonSprite;

    public GameObject customization;
    public GameObject customizationTitle;

    /// <summary>
    /// Overwritten in OnEnable with 2 or 4. It is the loop bound in CheckInputDisponibility and,
    /// outside rally/NASCAR, the player count at which AI is turned off.
    /// </summary>
    [HideInInspector]
    public int globalPlayers = 4;

    /// <summary>
    /// Only compared in the browsing-stage cancel: every other selector checked there whose
    /// minPlayers is larger than this one's is Reset.
    /// </summary>
    public int minPlayers = 0;
    public CarSelector[] otherSelectors;

    public RallyCarStatisticsManager rallyCarStatisticsManager;

    public bool resetIndexToZeroOnEnable = true;
    public bool noSound = false;
    private bool skipTractionSelect = false;

    /// <summary>
    /// Index into rallyScrollButtons and, for rally/NASCAR, into gameMaster.carsUnlocked. Awake
    /// sets it to 0, so the field's initial value of 1 is replaced before first use.
    /// </summary>
    public int currentScrollIndex = 1;
    /// <summary>
    /// Two values are used: 0 writes false and 1 writes true to this player's
    /// DirectorUp._useAutomaticTraction flag.
    /// </summary>
    public int tractionIndex = 1;

    [Space(10)]
    [Header("Debug References")]
    [Space(5)]

    public bool isSelected = false;
    public bool playerInit = false;
    public bool isLocked = false;

    /// <summary>
    /// Filled by CheckUnlock with gameMaster.lastUnlock + 1. Outside rally/NASCAR, any scroll index
    /// at or above it shows the lock icon.
    /// </summary>
    private int lastUnlock = 1;

    private PlayerInput input;
    private GameManager gameManager;
    private MenuManager menuManager;
    private MenuBehaviour menuBehaviour;

    private CarSelector[] allPlayers;
    /// <summary>
    /// Count of selectors whose ReadyToPlay is true, recomputed from scratch by AllReady and
    /// CheckReady.
    /// </summary>
    private int isReady;

    private GameMaster gameMaster;

    public MultiplayerGUI multiplayerGUI;
    public F1ChampionshipMultiplayerGUI f1ChampionshipMultiplayerGUI;

    void Awake() {
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;

        menuManager = (MenuManager)FindObjectOfType(typeof(MenuManager));
        allPlayers = (CarSelector[])FindObjectsOfType(typeof(CarSelector));
        // The MenuBehaviour is read from this object's grandparent, so the selector must sit at
        // least two levels below that menu.
        menuBehaviour = transform.parent.transform.parent.GetComponent<MenuBehaviour>();

        // Makes the menu manager's back target the menu that led to this screen.
        menuManager.PrevScreen = menuBehaviour._lastMenu;

        // A null result means no controller is assigned to this player number yet; the slot then
        // starts unjoined.
        input = gameManager.GetController(playerNumber);

        currentScrollIndex = 0;

        if (input == null) {

            // multiplayerGUI here still holds its inspector value, because the field is cleared
            // further down in Awake.
            input = new PlayerInput(multiplayerGUI == null, playerNumber);

            if (customization != null) {

                customization.SetActive(false);
                customization.GetComponent<GarageManager>().enabled = false;
                customizationTitle.SetActive(false);
            }

        }
        else {

            // With a controller already assigned, rally/NASCAR slots start joined only in
            // multiplayer mode, while every other game type starts joined.
            if (gameMaster.gameType == GameType.RALLY || GameMaster.Instance.gameType == GameType.NASCAR) {

                if (gameManager.GameplayMode == GameMode.Multiplayer) {
                    playerInit = true;
                }

            }
            else {
                playerInit = true;
            }

            if (customization != null) {

                customization.SetActive(true);
                customization.GetComponent<GarageManager>().enabled = true;
                customizationTitle.SetActive(true);
            }

            Debug.Log("CarSelector ------- " + gameManager.Players + " Active Players");

            if (playerInfo != null) {
                playerInfo.SetActive(false);
            }

            cursor.SetActive(true);

        }

        // The true argument includes inactive children. Reading Renderer.material gives each
        // renderer its own material instance, so the tint applied here stays on this selector's
        // renderers.
        foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>(true)) {

            if (r.material.name.Contains("Colors")) {

                // For F1, rally and NASCAR, objects with "wheel" in their name keep their own
                // texture; for other game types every matching renderer is tinted.
                if (gameMaster.gameType == GameType.F1 || gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                    if (!r.gameObject.name.Contains("wheel")) {
                        r.material.SetTexture("_MainTex", playerColor);
                    }
                }
                else {
                    r.material.SetTexture("_MainTex", playerColor);
                }

            }

        }


        CheckUnlock();

        // The lock check inside ActiveIcon reads currentScrollIndex, which was set to 0 earlier in
        // Awake, so the icon and lock state describe the same car.
        ActiveIcon(0);

        // Both GUI references are dropped here. Start finds them again on the grandparent only for
        // rally/NASCAR, so other game types run with both set to null.
        multiplayerGUI = null;
        f1ChampionshipMultiplayerGUI = null;

    }
    /// <summary>
    /// Runs after Awake and after the first OnEnable. It looks up whichever GUI components exist on
    /// the grandparent for the confirm and cancel notifications.
    /// </summary>
    void Start() {
        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
            if (multiplayerGUI == null) {
                multiplayerGUI = this.transform.parent.transform.parent.GetComponent<MultiplayerGUI>();
            }
            if (f1ChampionshipMultiplayerGUI == null) {
                f1ChampionshipMultiplayerGUI = this.transform.parent.transform.parent.GetComponent<F1ChampionshipMultiplayerGUI>();
            }
        }
    }

    /// <summary>
    /// On the first enable Awake has just cleared f1ChampionshipMultiplayerGUI and Start has not
    /// run yet, so globalPlayers becomes 4. Later enables use whatever Start found: 2 with the
    /// championship GUI, otherwise 4.
    /// </summary>
    void OnEnable() {

        globalPlayers = f1ChampionshipMultiplayerGUI != null ? 2 : 4;
        skipTractionSelect = false;

        // F1 slots keep their selection across a disable/enable cycle; every other type goes
        // through ResetParams.
        if (gameMaster.gameType != GameType.F1) {
            ResetParams();
        }

    }

    /// <summary>
    /// In rally/NASCAR it returns the slot to the first car with traction 1, hides the traction
    /// panel and sets the shared GameManager.Players to 0. Because any selector calling it zeroes
    /// the counter for all, joins counted before it must be counted again. Other types only restore
    /// the customization view and cursor.
    /// </summary>
    public void ResetParams() {

        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

            if (resetIndexToZeroOnEnable) {

                currentScrollIndex = 0;

                ActiveIcon(currentScrollIndex);

                tractionIndex = 1;

                if (rallyCarStatisticsManager != null) {
                    rallyCarStatisticsManager.UpdateTraction(tractionIndex);
                }

            }

            if (rallyCarStatisticsManager != null) {
                if (rallyCarStatisticsManager.tractionSlots != null && rallyCarStatisticsManager.tractionSlots.Length > 0) {
                    // The grandparent of the first traction slot is treated as the traction panel;
                    // it stays hidden until a car is confirmed.
                    rallyCarStatisticsManager.tractionSlots[0].transform.parent.transform.parent.gameObject.SetActive(false);
                }
            }

            // In multiplayer every player has to join and pick again after a reset.
            if (gameManager.GameplayMode == GameMode.Multiplayer) {
                isSelected = false;
                playerInit = false;
            }

            cursor.SetActive(true);

            skipTractionSelect = false;

            gameManager.Players = 0;

        }
        else {

            if (customization != null) {

                customization.SetActive(true);
                customization.GetComponent<GarageManager>().enabled = true;
                customizationTitle.SetActive(true);
            }

            if (playerInfo != null) {
                playerInfo.SetActive(false);
            }

            cursor.SetActive(true);

        }

    }

    void Update() {

        // While the log canvas is visible, no selector takes input.
        if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf) {
            return;
        }

        if (!menuManager.canChange)
            return;

        // Per-player gate: each handled press closes it with SetCanUpdateKeys(false), and
        // updateKeysAgain reopens it after the given transition time.
        if (menuManager.GetCanUpdateKeys(playerNumber)) {

            if (playerInit) {

                if (customization != null) {
                    customization.SetActive(true);
                    customizationTitle.SetActive(true);
                }

                // Browsing stage: Left/Right scroll through the cars, Confirm picks one, Cancel
                // leaves the slot.
                if (!isSelected) {

                    if (customization != null) {

                        customization.GetComponent<GarageManager>().enabled = true;
                        customizationTitle.SetActive(true);
                    }

                    if (input.Left()) {

                        // Wraps to the last slot. With 5 buttons, index 0 becomes -1 and then 4.
                        currentScrollIndex--;

                        switch (gameMaster.gameType) {

                            case GameType.RALLY: {

                                    if (currentScrollIndex < 0) {
                                        currentScrollIndex = rallyScrollButtons.Length - 1;
                                    }

                                    break;
                                }

                            case GameType.NASCAR: {

                                    if (currentScrollIndex < 0) {
                                        currentScrollIndex = rallyScrollButtons.Length - 1;
                                    }

                                    break;

                                }

                            default: {

                                    if (currentScrollIndex < 0) {
                                        currentScrollIndex = rallyScrollButtons.Length - 1;
                                    }

                                    break;
                                }
                        }

                        ActiveIcon(currentScrollIndex);

                        if(!noSound)
                            NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 1f);

                        menuManager.SetCanUpdateKeys(playerNumber, false);
                        menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, playerNumber);

                    }

                    if (input.Right()) {

                        // Wraps to the first slot. With 5 buttons, index 4 becomes 5 and then 0.
                        currentScrollIndex++;

                        switch (gameMaster.gameType) {

                            case GameType.RALLY: {

                                    if (currentScrollIndex >= rallyScrollButtons.Length) {
                                        currentScrollIndex = 0;
                                    }

                                    break;
                                }

                            case GameType.NASCAR: {

                                    if (currentScrollIndex >= rallyScrollButtons.Length) {
                                        currentScrollIndex = 0;
                                    }

                                    break;

                                }

                            default: {

                                    if (currentScrollIndex >= rallyScrollButtons.Length) {
                                        currentScrollIndex = 0;
                                    }

                                    break;
                                }
                        }

                        ActiveIcon(currentScrollIndex);

                        if (!noSound)
                            NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 1f);

                        menuManager.SetCanUpdateKeys(playerNumber, false);
                        menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, playerNumber);
                    }

                    // Applied after scrolling, so a forced slot always ends up as the index that
                    // Confirm uses: player 3 gets slot 2.
                    if (forceSlotByPlayer) {
                        currentScrollIndex = playerNumber - 1;
                    }

                    if (input.Confirm()) {

                        // isLocked is set only by ActiveIcon's rally/NASCAR branch; for other
                        // types it keeps its last value.
                        if (isLocked) {
                            if (!noSound)
                                NGUITools.PlaySound(menuManager.lockedSound, NGUITools.soundVolume * 1f);
                        }
                        else {

                            if (multiplayerGUI != null) {
                                multiplayerGUI.ApplyConfirmByPlayer(playerNumber);
                            }
                            else if (f1ChampionshipMultiplayerGUI != null) {
                                f1ChampionshipMultiplayerGUI.ApplyConfirmByPlayer(playerNumber);
                            }

                            // The slot index is offset into the CarType enum: 6 for rally and the
                            // default case, 13 for NASCAR. For example, rally slot 2 gives CarType
                            // value 8.
                            int carIndex = currentScrollIndex;

                            switch (gameMaster.gameType) {

                                case GameType.RALLY: {

                                        carIndex += 6;

                                        break;
                                    }

                                case GameType.NASCAR: {

                                        carIndex += 13;

                                        break;

                                    }

                                default: {

                                        carIndex += 6;

                                        break;
                                    }
                            }

                            gameManager.SelectCar(playerNumber, (CarType)carIndex);

                            isSelected = true;

                            if (playerReady != null) {
                                playerReady.SetActive(true);
                            }

                            cursor.SetActive(false);

                            // With the traction choice enabled, a confirmed car plays a random
                            // ready sound and shows the traction button background and panel for
                            // the ready stage.
                            if (DirectorUp._showAutoManualSelection) {

                                if (!noSound)
                                    NGUITools.PlaySound(menuManager.readySound[UnityEngine.Random.Range(0, menuManager.readySound.Length - 1)], NGUITools.soundVolume);

                                if (rallyCarStatisticsManager != null) {

                                    if (rallyCarStatisticsManager.buttonTractionBg != null) {

                                        if (!rallyCarStatisticsManager.buttonTractionBg.activeSelf) {
                                            rallyCarStatisticsManager.buttonTractionBg.SetActive(true);
                                        }

                                    }

                                    if (rallyCarStatisticsManager.tractionSlots != null && rallyCarStatisticsManager.tractionSlots.Length > 0) {
                                        rallyCarStatisticsManager.tractionSlots[0].transform.parent.transform.parent.gameObject.SetActive(true);
                                    }

                                }

                            }

                        }

                        // With the traction choice off, a successful pick sets skipTractionSelect
                        // and leaves the key gate open. On the next frame the ready-stage branch
                        // runs its confirm path without another press. A locked pick leaves
                        // isSelected false and so closes the gate as usual.
                        if (DirectorUp._showAutoManualSelection == false && (playerInit && isSelected)) {

                            skipTractionSelect = true;
                        }
                        else {

                            menuManager.SetCanUpdateKeys(playerNumber, false);

                            menuManager.updateKeysAgain(Manager_Input._buttonTransition, playerNumber);

                        }

                    }

                    // Cancel while browsing takes the player out. It lowers the shared player
                    // count, resets other selectors with a larger minPlayers, frees the controller
                    // and, in single-player rally/NASCAR, returns to the previous menu.
                    if (input.Cancel()) {

                        if (multiplayerGUI != null) {
                            multiplayerGUI.ApplyCancelByPlayer(playerNumber);
                        }
                        else if (f1ChampionshipMultiplayerGUI != null) {
                            f1ChampionshipMultiplayerGUI.ApplyCancelByPlayer(playerNumber);
                        }

                        playerInit = false;
                        // Single-player rally/NASCAR keeps the player joined, so only the car
                        // choice is dropped.
                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

                            if (gameManager.GameplayMode != GameMode.Multiplayer) {
                                playerInit = true;
                            }

                        }


                        isSelected = false;

                        if (playerInfo != null) {
                            playerInfo.SetActive(true);

                        }
                        if (playerReady != null) {
                            playerReady.SetActive(false);
                        }

                        cursor.SetActive(false);

                        if (gameManager != null)
                            gameManager.Players--;

                        // Reset on another selector also decrements GameManager.Players, once for
                        // each selector reset here.
                        for (int i = 1; i < otherSelectors.Length; i++) {

                            if (otherSelectors[i].minPlayers > this.minPlayers) {

                                OnScreenLog.Add("Reseteado el: " + i);

                                otherSelectors[i].Reset();
                            }

                        }

                        // Whatever the decrements above left, the shared count is forced to 0 once
                        // no selector in otherSelectors is selected.
                        int numberSelector = 0;

                        for (int i = 0; i < otherSelectors.Length; i++) {
                            if (otherSelectors[i].isSelected == true)
                                numberSelector++;
                        }

                        if (numberSelector == 0) {
                            OnScreenLog.Add("Deberia ser 0 y funcionar");
                            gameManager.Players = 0;
                        }


                        if (gameManager != null) {
                            gameManager.UnassignController(playerNumber);
                        }

                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {
                            if (gameManager.GameplayMode != GameMode.Multiplayer) {
                                menuManager.ChangeMenu(menuBehaviour._lastMenu, true);
                            }
                        }

                        menuManager.SetCanUpdateKeys(playerNumber, false);

                        menuManager.updateKeysAgain(Manager_Input._buttonTransition, playerNumber);

                    }

                }
                else {

                    // Ready stage: the car model stays visible, but GarageManager is disabled, so
                    // the car cannot be customized until the player cancels back.
                    if (customization != null) {
                        customization.SetActive(true);
                        customization.GetComponent<GarageManager>().enabled = false;
                        customizationTitle.SetActive(false);
                    }

                    if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

                        // The traction toggle only exists in rally/NASCAR with the auto/manual
                        // choice enabled.
                        if (DirectorUp._showAutoManualSelection) {
                            if (input.Left()) {

                                // Both Left and Right toggle between the two values: Left takes 1
                                // to 0, and 0 to -1, which wraps to 1.
                                tractionIndex--;
                                if (tractionIndex < 0) {
                                    tractionIndex = 1;
                                }
                                if (rallyCarStatisticsManager != null) {
                                    rallyCarStatisticsManager.UpdateTraction(tractionIndex);
                                }

                                // The choice is written to a static flag for each player; a player
                                // number outside 1–4 writes nothing.
                                switch (playerNumber) {

                                    case 1: {
                                            DirectorUp._useAutomaticTractionP1 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                    case 2: {
                                            DirectorUp._useAutomaticTractionP2 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                    case 3: {
                                            DirectorUp._useAutomaticTractionP3 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                    case 4: {
                                            DirectorUp._useAutomaticTractionP4 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                }

                                if (!noSound)
                                    NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 1f);

                                menuManager.SetCanUpdateKeys(playerNumber, false);
                                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, playerNumber);

                            }

                            if (input.Right()) {

                                // Right takes 0 to 1, and 1 to 2, which wraps to 0.
                                tractionIndex++;

                                if (tractionIndex > 1) {
                                    tractionIndex = 0;
                                }
                                if (rallyCarStatisticsManager != null) {
                                    rallyCarStatisticsManager.UpdateTraction(tractionIndex);
                                }

                                switch (playerNumber) {

                                    case 1: {
                                            DirectorUp._useAutomaticTractionP1 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                    case 2: {
                                            DirectorUp._useAutomaticTractionP2 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                    case 3: {
                                            DirectorUp._useAutomaticTractionP3 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                    case 4: {
                                            DirectorUp._useAutomaticTractionP4 = tractionIndex == 0 ? false : true;

                                            break;
                                        }

                                }

                                if (!noSound)
                                    NGUITools.PlaySound(menuManager.cursorSound, NGUITools.soundVolume * 1f);

                                menuManager.SetCanUpdateKeys(playerNumber, false);
                                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, playerNumber);

                            }

                        }

                    }

                    // skipTractionSelect lets the browsing-stage confirm carry straight through to
                    // here when there is no traction step.
                    if (input.Confirm() || skipTractionSelect) {

                        // Cleared first, so the automatic confirm fires only once.
                        skipTractionSelect = false;

                        if (multiplayerGUI != null) {
                            multiplayerGUI.ApplyConfirmByPlayer(playerNumber);
                        }
                        else if (f1ChampionshipMultiplayerGUI != null) {
                            f1ChampionshipMultiplayerGUI.ApplyConfirmByPlayer(playerNumber);
                        }


                        // AllReady also rewrites GameManager.Players with the number of selected
                        // slots. Single-player rally/NASCAR launches the game from here;
                        // multiplayer rally/NASCAR only notifies the GUI above. Other types move
                        // on to the next menu.
                        if (AllReady()) {

                            if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

                                if (gameManager.GameplayMode != GameMode.Multiplayer) {
                                    menuManager.LaunchGame(true);
                                }

                            }
                            else {

                                // When every slot is filled, for example 4 of 4, AI opponents are
                                // turned off.
                                if (gameManager.Players == globalPlayers)
                                    gameManager.IncludeIA = false;

                                menuManager.ChangeMenu(menuBehaviour._nextMenu[0], true);

                            }

                            menuManager.SetCanUpdateKeys(playerNumber, false);

                            menuManager.updateKeysAgain(Manager_Input._buttonTransition, playerNumber);
                        }

                    }

                    // Cancel in the ready stage goes back to browsing. The slot stays joined
                    // except in multiplayer rally/NASCAR, and the traction UI is hidden again.
                    if (input.Cancel()) {

                        if (multiplayerGUI != null) {
                            multiplayerGUI.ApplyCancelByPlayer(playerNumber);
                        }
                        else if (f1ChampionshipMultiplayerGUI != null) {
                            f1ChampionshipMultiplayerGUI.ApplyCancelByPlayer(playerNumber);
                        }

                        isSelected = false;

                        skipTractionSelect = false;

                        if (customization != null) {
                            
                            customization.SetActive(true);
                            customization.GetComponent<GarageManager>().enabled = true;
                            customizationTitle.SetActive(true);
                            
                        }

                        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

                            if (gameManager.GameplayMode != GameMode.Multiplayer) {
                                playerInit = true;
                            }

                        }
                        else {
                            playerInit = true;
                        }

                        cursor.SetActive(true);

                        if (playerReady != null) {
                            playerReady.SetActive(false);
                        }

                        if (rallyCarStatisticsManager != null) {

                            if (rallyCarStatisticsManager.buttonTractionBg != null) {

                                if (rallyCarStatisticsManager.buttonTractionBg.activeSelf) {

                                    rallyCarStatisticsManager.buttonTractionBg.SetActive(false);
                                }

                            }

                            if (rallyCarStatisticsManager.tractionSlots != null && rallyCarStatisticsManager.tractionSlots.Length > 0) {
                                rallyCarStatisticsManager.tractionSlots[0].transform.parent.transform.parent.gameObject.SetActive(false);
                            }

                        }

                        menuManager.SetCanUpdateKeys(playerNumber, false);

                        menuManager.updateKeysAgain(Manager_Input._buttonTransition, playerNumber);

                    }

                }

            }
            else {

                // Not yet joined: the first frame with an open key gate joins the player and
                // increments the shared count, with no button press needed.
                if (customization != null) {
                    
                    customization.SetActive(false);
                    customization.GetComponent<GarageManager>().enabled = false;
                    customizationTitle.SetActive(false);

                }


                playerInit = true;

                gameManager.Players++;

                Debug.Log(gameManager.Players + " Active Players");

                if (playerInfo)
                    playerInfo.SetActive(false);

                cursor.SetActive(true);

                // && binds tighter than ||, so this reads as "not rally/NASCAR, or rally/NASCAR in
                // single player". In both cases Cancel leaves for the previous menu.
                if ((gameMaster.gameType != GameType.RALLY && gameMaster.gameType != GameType.NASCAR) || (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) && gameManager.GameplayMode != GameMode.Multiplayer) {

                    if (input.Cancel()) {

                        menuManager.ChangeMenu(menuBehaviour._lastMenu, true);

                        menuManager.SetCanUpdateKeys(playerNumber, false);

                        menuManager.updateKeysAgain(Manager_Input._buttonTransition, playerNumber);

                    }

                }
                else if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

                    // In multiplayer rally/NASCAR a cancel here is only passed to the GUI, and the
                    // slot stays on this screen.
                    if (gameManager.GameplayMode == GameMode.Multiplayer) {

                        if (input.Cancel()) {

                            if (multiplayerGUI != null) {
                                multiplayerGUI.ApplyCancelByPlayer(playerNumber);
                            }
                            else if (f1ChampionshipMultiplayerGUI != null) {
                                f1ChampionshipMultiplayerGUI.ApplyCancelByPlayer(playerNumber);
                            }

                            menuManager.SetCanUpdateKeys(playerNumber, false);
                            menuManager.updateKeysAgain(Manager_Input._buttonTransition, playerNumber);
                        }

                    }

                }

            }

        }

    }

    void MoveAgain() {
        canMove = true;
    }

    /// <summary>
    /// Rewinds the lock icon's rotation tween; it expects a TweenRotation on the locked object.
    /// </summary>
    void ResetLockAnimation() {
        if (locked != null) {
            locked.GetComponent<TweenRotation>().ResetToBeginning();
        }
    }

    /// <summary>
    /// Returns false when any controller assigned to players 1 to globalPlayers has the same JoyNum
    /// and InputType as this selector's input. Players without an assigned controller are skipped.
    /// </summary>
    bool CheckInputDisponibility() {

        bool disponibility = true;

        PlayerInput aux;

        for (int i = 1; i <= globalPlayers; i++) {

            aux = gameManager.GetController(i);

            if (aux != null) {

                if (input.JoyNum == aux.JoyNum && input.InputType == aux.InputType) {
                    disponibility = false;
                }

            }

        }

        return disponibility;
    }

    /// <summary>
    /// Counts ready slots and selected slots, stores the selected count in GameManager.Players,
    /// then compares them. ReadyToPlay needs isSelected, so the test passes only when every
    /// selected slot is also joined. For example, 3 selected with 2 joined gives 2 &gt;= 3, which
    /// is false. With nothing selected it gives 0 &gt;= 0, which is true.
    /// </summary>
    bool AllReady() {

        isReady = 0;

        for (int i = 0; i < allPlayers.Length; i++) {
            if (allPlayers[i].ReadyToPlay) {
                isReady++;
            }
        }

        int playersSelected = 0;

        for (int i = 0; i < allPlayers.Length; i++) {

            if (allPlayers[i].isSelected) {
                playersSelected++;
            }

        }

        gameManager.Players = playersSelected;

        if (isReady >= gameManager.Players) {

            return true;
        }
        else {
            return false;
        }

    }

    /// <summary>
    /// Same ready count as AllReady, but it leaves GameManager.Players unchanged.
    /// </summary>
    void CheckReady() {

        isReady = 0;

        for (int i = 0; i < allPlayers.Length; i++) {
            if (allPlayers[i].ReadyToPlay) {
                isReady++;
            }
        }

    }

    /// <summary>
    /// Hides every car button and shows the one at index; an empty array shows nothing. The lock
    /// state is then computed from currentScrollIndex, which every call here passes as index.
    /// </summary>
    void ActiveIcon(int index) {

        switch (gameMaster.gameType) {

            case GameType.RALLY: {

                    for (int i = 0; i < rallyScrollButtons.Length; i++) {
                        rallyScrollButtons[i].SetActive(false);
                    }

                    if (rallyScrollButtons.Length > 0) {
                        rallyScrollButtons[index].SetActive(true);
                    }

                    break;
                }

            case GameType.NASCAR: {

                    for (int i = 0; i < rallyScrollButtons.Length; i++) {
                        rallyScrollButtons[i].SetActive(false);
                    }

                    if (rallyScrollButtons.Length > 0) {
                        rallyScrollButtons[index].SetActive(true);
                    }

                    break;
                }

            default: {

                    for (int i = 0; i < rallyScrollButtons.Length; i++) {
                        rallyScrollButtons[i].SetActive(false);
                    }

                    if (rallyScrollButtons.Length > 0) {
                        rallyScrollButtons[index].SetActive(true);
                    }

                    break;
                }

        }

        // Rally/NASCAR read the unlocked flag for each car and set isLocked, which blocks Confirm.
        // Other types only show or hide the lock icon.
        if (gameMaster.gameType == GameType.RALLY || gameMaster.gameType == GameType.NASCAR) {

            if (!gameMaster.carsUnlocked[currentScrollIndex]) {

                if (locked != null) {
                    locked.SetActive(true);
                }

                isLocked = true;

            }
            else {

                if (locked != null) {
                    locked.SetActive(false);
                }

                isLocked = false;

            }

        }
        else {

            // With gameMaster.lastUnlock at 2, lastUnlock is 3, so slots 0–2 are open and slot 3
            // and above show the lock.
            if (currentScrollIndex >= lastUnlock) {

                if (locked != null) {
                    locked.SetActive(true);
                }

            }
            else {

                if (locked != null) {
                    locked.SetActive(false);
                }

            }

        }

    }

    /// <summary>
    /// Cached in Awake, so later changes to gameMaster.lastUnlock are not seen until the component
    /// is created again.
    /// </summary>
    void CheckUnlock() {

        lastUnlock = gameMaster.lastUnlock + 1;

    }

    /// <summary>
    /// Hides the cursor and traction panel. When a statistics manager is set, it expects at least
    /// one traction slot.
    /// </summary>
    public void SetWaiting() {

        cursor.SetActive(false);

        if (rallyCarStatisticsManager)
            rallyCarStatisticsManager.tractionSlots[0].transform.parent.transform.parent.gameObject.SetActive(false);

    }

    /// <summary>
    /// Puts the slot back to unjoined and shows the player-info prompt. It also decrements
    /// GameManager.Players, so each call removes one player from the shared count.
    /// </summary>
    public void Reset() {

        playerInit = false;
        isSelected = false;

        if (playerInfo != null) {

            playerInfo.SetActive(true);

        }

        if (playerReady != null) {

            playerReady.SetActive(false);
        }

        cursor.SetActive(false);

        gameManager.Players--;

    }

    /// <summary>
    /// True only when the player has joined and picked a car; AllReady and CheckReady count
    /// selectors through this property.
    /// </summary>
    public bool ReadyToPlay {

        get {

            if (playerInit && isSelected) {

                return true;
            }
            else {
                return false;
            }

        }

    }

    public bool PlayerInit {

        get {
            return playerInit;
        }

    }

    /// <summary>
    /// Lets other code read the controller this slot listens to, or replace it.
    /// </summary>
    public PlayerInput SelectorInput {

        get {
            return input;
        }

        set {
            input = value;
        }

    }



    /// <summary>
    /// Set back to true by MoveAgain.
    /// </summary>
    bool canMove = true;
}
