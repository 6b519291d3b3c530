/*
 * Drives a car-tuning garage screen for one player. It loads five numeric stats plus a traction
 * toggle from the shared GameMaster, lets the player move a cursor over the rows with a gamepad,
 * and raises or lowers the selected value, writing every change straight back to GameMaster. In
 * PROGRESSIVE mode upgrades draw on a carPoints budget kept in a championship save slot. In STATIC
 * mode they draw on staticCanUse, which OnEnable derives from how far the stats sit below 5.
 * OnEnable must run first to fetch the singletons, bind gamepads and load values; Update then
 * reads input each frame and animates the highlighted row, while MoveSlotLeft and MoveSlotRight
 * change values and refresh the slot objects and the points label.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour
{
    /// <summary>
    /// Championship save slot index passed to LoadChampionshipGarage and SaveChampionshipGarage in
    /// PROGRESSIVE mode; only 0, 1 and 2 map to stored fields, and any other value leaves loads and
    /// saves doing nothing.
    /// </summary>
    public int playerData;
    public enum GarageType
    {
        PROGRESSIVE,
        STATIC
    }

    /// <summary>
    /// Chooses both the budget that limits upgrades and the storage. PROGRESSIVE uses the
    /// championship fields selected by playerData; STATIC uses the per-player GameMaster arrays
    /// indexed by playerId.
    /// </summary>
    public GarageType garageType = GarageType.PROGRESSIVE;

    /// <summary>
    /// Indexes multiplayerGUI.playerState, garagePlayerGamepad and the GameMaster car arrays.
    /// playerId + 1 is the slot given to AssignGamepad, and playerId 0 picks the player 1 label
    /// while any other id picks the player 2 label.
    /// </summary>
    public int playerId = 0;
    /// <summary>
    /// Gamepad read by Up, Down, Left and Right in two-player or multiplayer mode; OnEnable
    /// overwrites it when GameMaster holds an entry other than -1 for this player.
    /// </summary>
    public int gamepadId = 0;

    public Transform cursor;
    /// <summary>
    /// Row under the cursor, kept between 0 and sprites.Length - 1. Rows 0 to 4 are maxSpeed,
    /// acceleration, brake, kers and drag, and row 5 is traction, matching the cases in
    /// MoveSlotLeft and MoveSlotRight.
    /// </summary>
    public int currentSelected;
    /// <summary>
    /// Vertical spacing of rows; the cursor's y is -cursorOffset * currentSelected, so an offset of
    /// 40 on row 3 puts it at -120.
    /// </summary>
    public float cursorOffset;
    /// <summary>
    /// The highlighted sprite grows until its x scale reaches defaultScale.x * overScale; overSpeed
    /// is the scale change per second for both growing and shrinking.
    /// </summary>
    public float overScale;
    public float overSpeed;
    /// <summary>
    /// Alpha floor for rows that are not selected; the selected row fades up to 1.
    /// </summary>
    public float minAlpha;

    /// <summary>
    /// When true, the label shows the generic tokens text, which is only filled when
    /// GameMaster.XboxName equals "Player" and otherwise stays empty. When false, the player 1 or
    /// player 2 text is always used.
    /// </summary>
    public bool showName;
    public UILabel carPointsLabel;

    public MultiplayerGUI multiplayerGUI;

    public F1ChampionshipMultiplayerGUI f1ChampionshipMultiplayerGUI;

    public GameObject playerReadyGameObject;

    /// <summary>
    /// UpdateGarage activates the first N objects of each array, where N is the stat value, so
    /// arrays of ten match the 1 to 10 range kept by MoveSlotLeft and MoveSlotRight.
    /// </summary>
    public GameObject[] maxSpeedSlots;
    public GameObject[] accelerationSlots;
    public GameObject[] brakeSlots;
    public GameObject[] kersSlots;
    public GameObject[] dragSlots;
    /// <summary>
    /// Needs at least two entries: index 0 is shown when traction is 0 and index 1 when it is 1.
    /// </summary>
    public GameObject[] tractionSlots;

    /// <summary>
    /// The five numeric stats move one step at a time between 1 and 10, and traction toggles
    /// between 0 and 1.
    /// </summary>
    private int maxSpeed;
    private int acceleration;
    private int brake;
    private int kers;
    private int drag;
    private int traction = 0;

    /// <summary>
    /// PROGRESSIVE budget: each upgrade on rows 0 to 4 takes one point and each downgrade gives one
    /// back; it is loaded and saved with the championship slot.
    /// </summary>
    private int carPoints;

    /// <summary>
    /// Row sprites in cursor order. Their count bounds cursor movement, and OnEnable reads
    /// sprites[1], so at least two are required.
    /// </summary>
    public UISprite[] sprites;

    private Vector3 auxCursor;
    /// <summary>
    /// Edge-trigger latch. It is cleared after an accepted direction so that holding the stick
    /// makes a single step, and Update sets it again only once every direction is released.
    /// </summary>
    private bool canMove;

    private Vector3 defaultScale;
    private Vector3 auxScale;
    private Color auxColor;

    /// <summary>
    /// STATIC budget. It is not saved by SaveGarage; OnEnable rebuilds it from the stats, and
    /// MoveSlotLeft and MoveSlotRight keep it in step with carPoints.
    /// </summary>
    private int staticCanUse = 0;

    GameMaster gameMaster;
    GameManager gameManager;
    PlayerInput input;

    float axisSensivity = 0.5f;

    private MenuManager menuManager;

    private void OnEnable () {
        gameMaster = GameMaster.Instance;
        gameManager = GameManager.Instance;

        // Update and the MoveSlot methods dereference menuManager for their sounds, so the root
        // object must carry a MenuManager.
        if (!menuManager)
        {
            menuManager = transform.root.GetComponent<MenuManager>();
        }

        // Start with the latch open so that the first input after enabling is accepted.
        canMove = true;

        if (!WindowsInputManager.IsInitialized)
        {
            WindowsInputManager.Initialize ();
        }
        
        // A specific gamepad is bound only in multiplayer or two-player mode. A value of -1 in
        // garagePlayerGamepad means none was chosen, which leaves the gamepadId set in the
        // inspector.
        if(GameManager.Instance.GameplayMode == GameMode.Multiplayer || gameMaster.TwoPlayers)
        {
            if(gameMaster.garagePlayerGamepad[playerId] != -1)
            {
                gamepadId = gameMaster.garagePlayerGamepad[playerId];
                WindowsInputManager.AssignGamepad (playerId + 1, gamepadId);
            }
        }
        
        // Loading must come before UpdateGarage and UpdateGarageLabel, which read the stat fields
        // and the budget.
        switch(garageType)
        {
            case GarageType.PROGRESSIVE:
                LoadChampionshipGarage(playerData);
            break;

            case GarageType.STATIC:
                LoadGarage(playerId);
            break;
        }

        UpdateGarage();

        UpdateGarageLabel();
        
        // All row sprites are reset to one base scale, so defaultScale, read from sprites[1]
        // afterwards, equals that scale; Update shrinks unselected rows back toward it.
        foreach(UISprite sprite in sprites)
        {
            sprite.transform.localScale = new Vector3(0.6f, 0.5f, 1f);
        }

        defaultScale = sprites[1].transform.localScale;

        // Sets the STATIC budget to the sum of (5 - stat) over the five stats. For example, 7, 5,
        // 4, 5, 5 gives -2 + 0 + 1 + 0 + 0 = -1, so no upgrade is allowed until something is
        // lowered. With all five at 5 the budget stays 0. This runs in PROGRESSIVE mode as well,
        // where the value is not shown.
        bool hasToChange = false;         
        if(maxSpeed != 5 || acceleration != 5 || brake != 5 || kers != 5 || drag != 5)
        {
            hasToChange = true;
            Debug.Log("HasToChange");
        }
        staticCanUse = 0;
        if(hasToChange == true)
        {
            int diffmaxSpeed = 5 - maxSpeed;
            int diffAcceleration = 5 - acceleration;
            int diffBrake = 5 - brake;
            int diffKers = 5 - kers;
            int diffDrag = 5 - drag;

            Debug.Log(diffmaxSpeed + ", " + diffAcceleration + ", " + diffBrake + ", " + diffKers + ", " + diffDrag);
            staticCanUse += diffmaxSpeed;
            staticCanUse += diffAcceleration;
            staticCanUse += diffBrake;
            staticCanUse += diffKers;
            staticCanUse += diffDrag;
        }
    }

    private void Update () {
        bool continueRunning = true;

        // When a MultiplayerGUI is linked, this player's state gates all input. JOIN and READY
        // freeze the garage, and READY also shows the ready marker; any other state allows
        // editing. With no MultiplayerGUI, input is always processed.
        if (multiplayerGUI != null)
        {
            switch(multiplayerGUI.playerState[playerId])
            {
                case MultiplayerGUI.PlayerState.JOIN:
                    continueRunning = false;
                    if(playerReadyGameObject != null)
                    {
                        playerReadyGameObject.SetActive(false);
                    }
                    break;

                case MultiplayerGUI.PlayerState.READY:
                    continueRunning = false;
                    if(playerReadyGameObject != null)
                    {
                        playerReadyGameObject.SetActive(true);
                    }
                    break;

                default:
                    continueRunning = true;
                    if(playerReadyGameObject != null)
                    {
                        playerReadyGameObject.SetActive(false);
                    }
                    break;
            }
        }
        
       
        if(continueRunning)
        {
            
            // Q adds one point to the active budget and saves at once; the label keeps showing the
            // old number until the next stat change refreshes it.
            if (Input.GetKeyDown(KeyCode.Q)) 
		    {
                switch(garageType)
                {
                    case GarageType.PROGRESSIVE:
                        carPoints++;
                        SaveChampionshipGarage(playerData);
                    break;

                    case GarageType.STATIC:
                        staticCanUse++;
                        SaveGarage(playerId);
                    break;
                }

		    }

            if(canMove)
            {
                // The sound plays and the latch closes even on the last row, where the cursor does
                // not move.
                if (Down ()) 
			    {
				    NGUITools.PlaySound (menuManager.cursorSound, NGUITools.soundVolume * 0.33f);
                    canMove = false;
				    if (currentSelected < sprites.Length - 1) {
					    currentSelected++;
					    cursor.localPosition = new Vector3 (cursor.localPosition.x, -cursorOffset * currentSelected , cursor.localPosition.z);
				    }
			    }

			    // The same happens here as for Down: on row 0 the press is consumed without moving
			    // the cursor.
			    if (Up ()) 
			    {
				    NGUITools.PlaySound (menuManager.cursorSound, NGUITools.soundVolume * 0.33f);
                    canMove = false;
				    if (currentSelected > 0) 
				    {
					    currentSelected--;
					
					    cursor.localPosition = new Vector3 (cursor.localPosition.x, -cursorOffset * currentSelected, cursor.localPosition.z);
				    }
			    }

			    // Left is always accepted. MoveSlotLeft enforces the floor itself (1 for stats, 0
			    // for traction), then the new values are saved for the active mode.
			    if (Left ()) 
			    {
                    canMove = false;
				    MoveSlotLeft(currentSelected);
                    switch(garageType)
                    {
                        case GarageType.PROGRESSIVE:
                            SaveChampionshipGarage(playerData);
                        break;

                        case GarageType.STATIC:
                            SaveGarage(playerId);
                        break;
                    }
			    }

			    // Right on rows 0 to 4 needs a point in the mode's budget: carPoints for
			    // PROGRESSIVE, staticCanUse for STATIC. Row 5 costs nothing. When the budget is
			    // empty the latch stays open and nothing is saved.
			    if (Right ()) 
			    {
                    switch(garageType)
                    {
                        case GarageType.PROGRESSIVE:
                            if (currentSelected < 5) // maxspeed to drag
                            {
                                if (carPoints > 0) 
                                {
                                    canMove = false;
                                    MoveSlotRight(currentSelected);
                                    switch(garageType)
                                    {
                                        case GarageType.PROGRESSIVE:
                                            SaveChampionshipGarage(playerData);
                                        break;

                                        case GarageType.STATIC:
                                            SaveGarage(playerId);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                canMove = false;
                                MoveSlotRight(currentSelected);
                                switch(garageType)
                                {
                                    case GarageType.PROGRESSIVE:
                                        SaveChampionshipGarage(playerData);
                                    break;

                                    case GarageType.STATIC:
                                        SaveGarage(playerId);
                                    break;
                                }
                            }

                            // Checked after every Right press in PROGRESSIVE mode, including
                            // presses with no points left. It fires whenever all five numeric
                            // stats are at 10.
                            if(maxSpeed == 10 && acceleration == 10 && brake == 10 && kers == 10 && drag == 10)
                            {
                                gameMaster.UnlockAchievement(22);
                            }
                        break;

                        case GarageType.STATIC:
                            if(currentSelected < 5)
                            {
                                if(staticCanUse > 0)
                                {
                                    canMove = false;
                                    MoveSlotRight(currentSelected);
                                    switch(garageType)
                                    {
                                        case GarageType.PROGRESSIVE:
                                            SaveChampionshipGarage(playerData);
                                        break;

                                        case GarageType.STATIC:
                                            SaveGarage(playerId);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                canMove = false;
                                MoveSlotRight(currentSelected);
                                switch(garageType)
                                {
                                    case GarageType.PROGRESSIVE:
                                        SaveChampionshipGarage(playerData);
                                    break;

                                    case GarageType.STATIC:
                                        SaveGarage(playerId);
                                    break;
                                }
                            }

                        break;                        

                    }
			    }
            }
            else if (!Down() && !Up() && !Left() && !Right() && !Share())
            {
                canMove = true;
            }

            // The selected row grows by overSpeed per second and fades in at one alpha unit per
            // second; other rows shrink toward defaultScale and fade toward minAlpha. Scale is
            // only compared, not clamped, so the last step can pass the target by up to one
            // frame's increment.
            for(int i = 0; i < sprites.Length; i++)
            {
                if(i == currentSelected)
                {
                    if(sprites[i].transform.localScale.x < defaultScale.x * overScale)
                    {
                        auxScale = sprites[i].transform.localScale;
                        auxScale += Vector3.one * Time.deltaTime * overSpeed;
                        sprites[i].transform.localScale = auxScale;
                        
                    }

                    if(sprites[i].color.a < 1.0f)
                    {
                        auxColor = sprites[i].color;
                        auxColor.a += Time.deltaTime;
                        sprites[i].color = auxColor;
                    }
                    else
                    {
                        auxColor = sprites[i].color;
                        auxColor.a = 1.0f;
                        sprites[i].color = auxColor;
                    }
                }
                else
                {
                    if(sprites[i].transform.localScale.x > defaultScale.x)
                    {
                        auxScale = sprites[i].transform.localScale;
                        auxScale -= Vector3.one * Time.deltaTime * overSpeed;
                        sprites[i].transform.localScale = auxScale;
                    }

                    if(sprites[i].color.a > minAlpha)
                    {
                        auxColor = sprites[i].color;
                        auxColor.a -= Time.deltaTime;
                        sprites[i].color = auxColor;
                    }
                    else
                    {
                        auxColor = sprites[i].color;
                        auxColor.a = minAlpha;
                        sprites[i].color = auxColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes all six values into GameMaster's per-player arrays at index id; LoadGarage below
    /// reads the same six back.
    /// </summary>
    private void SaveGarage(int id)
    {
        gameMaster.carMaxSpeed[id] = maxSpeed;
        gameMaster.carAcceleration[id] = acceleration;
        gameMaster.carBrake[id] = brake;
        gameMaster.carKers[id] = kers;
        gameMaster.carDrag[id] = drag;
        gameMaster.carTraction[id] = traction;
    }
    private void LoadGarage(int id)
    {
        maxSpeed = gameMaster.carMaxSpeed[id];
        acceleration = gameMaster.carAcceleration[id];
        brake = gameMaster.carBrake[id];
        kers = gameMaster.carKers[id];
        drag = gameMaster.carDrag[id];
        traction = gameMaster.carTraction[id];
    }

    /// <summary>
    /// Copies the budget and the six values into one of three fixed sets of GameMaster fields,
    /// chosen by player 0, 1 or 2.
    /// </summary>
    private void SaveChampionshipGarage(int player)
    {
        switch(player)
        {
            case 0:
                gameMaster.saveCarPoints = carPoints;
                gameMaster.saveCarMaxSpeed = maxSpeed;
                gameMaster.saveCarAcceleration = acceleration;
                gameMaster.saveCarBrake = brake;
                gameMaster.saveCarKers = kers;
                gameMaster.saveCarDrag = drag;
                gameMaster.saveCarTraction = traction;
            break;

            case 1:
                gameMaster.saveCarPoints1 = carPoints;
                gameMaster.saveCarMaxSpeed1 = maxSpeed;
                gameMaster.saveCarAcceleration1 = acceleration;
                gameMaster.saveCarBrake1 = brake;
                gameMaster.saveCarKers1 = kers;
                gameMaster.saveCarDrag1 = drag;
                gameMaster.saveCarTraction1 = traction;
            break;

            case 2:
                gameMaster.saveCarPoints2 = carPoints;
                gameMaster.saveCarMaxSpeed2 = maxSpeed;
                gameMaster.saveCarAcceleration2 = acceleration;
                gameMaster.saveCarBrake2 = brake;
                gameMaster.saveCarKers2 = kers;
                gameMaster.saveCarDrag2 = drag;
                gameMaster.saveCarTraction2 = traction;
            break;
        }
    }

    /// <summary>
    /// Reverse of SaveChampionshipGarage. For any other player value, the fields keep their current
    /// values, which are 0 before the first load.
    /// </summary>
    private void LoadChampionshipGarage(int player)
    {
        switch(player)
        {
            case 0:
                carPoints = gameMaster.saveCarPoints;
                maxSpeed = gameMaster.saveCarMaxSpeed;
                acceleration = gameMaster.saveCarAcceleration;
                brake = gameMaster.saveCarBrake;
                kers = gameMaster.saveCarKers;
                drag = gameMaster.saveCarDrag;
                traction = gameMaster.saveCarTraction;
            break;

            case 1:
                carPoints = gameMaster.saveCarPoints1;
                maxSpeed = gameMaster.saveCarMaxSpeed1;
                acceleration = gameMaster.saveCarAcceleration1;
                brake = gameMaster.saveCarBrake1;
                kers = gameMaster.saveCarKers1;
                drag = gameMaster.saveCarDrag1;
                traction = gameMaster.saveCarTraction1;
            break;

            case 2:
                carPoints = gameMaster.saveCarPoints2;
                maxSpeed = gameMaster.saveCarMaxSpeed2;
                acceleration = gameMaster.saveCarAcceleration2;
                brake = gameMaster.saveCarBrake2;
                kers = gameMaster.saveCarKers2;
                drag = gameMaster.saveCarDrag2;
                traction = gameMaster.saveCarTraction2;
            break;
        }

    }

    /// <summary>
    /// Lowers the stat on the given row by one if it is above its floor and refunds a point to both
    /// budgets, so carPoints and staticCanUse move together whichever mode is active; the traction
    /// row refunds nothing. The sound plays only when a value changes, but the label and slots are
    /// always refreshed.
    /// </summary>
    private void MoveSlotLeft(int slot) {
        switch (slot) {
            case 0:
                if (maxSpeed > 1) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                   
                    carPoints++;
                    staticCanUse++;
                    maxSpeed--;
                }
                break;

            case 1:
                if (acceleration > 1) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints++;
                    staticCanUse++;
                    acceleration--;
                }
                break;

            case 2:
                if (brake > 1) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints++;
                    staticCanUse++;
                    brake--;
                }
                break;

            case 3:
                if (kers > 1) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints++;
                    staticCanUse++;
                    kers--;
                }
                break;

            case 4:
                if (drag > 1) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints++;
                    staticCanUse++;
                    drag--;
                }
                break;

            case 5:
                if (traction > 0) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    traction--;
                }
                break;
        }
        UpdateGarageLabel();
        UpdateGarage();
    }

    /// <summary>
    /// Raises the stat on the given row by one, up to 10, and takes a point from both budgets;
    /// Update has already checked the active budget for rows 0 to 4. On row 5 the sound plays even
    /// when traction is already 1 and stays unchanged.
    /// </summary>
    private void MoveSlotRight(int slot) {
        switch (slot)
        {
            case 0:
                if(maxSpeed < 10) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints--;
                    maxSpeed++;
                    staticCanUse--;
                }
                break;

            case 1:
                if(acceleration < 10) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints--;
                    acceleration++;
                    staticCanUse--;
                }
                break;

            case 2:
                if(brake < 10) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints--;
                    brake++;
                    staticCanUse--;
                }
                break;

            case 3:
                if(kers < 10) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints--;
                    kers++;
                    staticCanUse--;
                }
                break;

            case 4:
                if(drag < 10) {
                    NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                    
                    carPoints--;
                    drag++;
                    staticCanUse--;
                }
                break;

            case 5:
                NGUITools.PlaySound (menuManager.confirmSound, NGUITools.soundVolume * 0.33f);
                if(traction < 1) {
                    traction++;
                }

                break;
        }
        UpdateGarageLabel();
        UpdateGarage();
    }

    /// <summary>
    /// Builds the tokens text by replacing "[TOKENS]" in a localized string with carPoints in
    /// PROGRESSIVE mode or staticCanUse in STATIC mode; with staticCanUse at 3, the placeholder
    /// becomes "3". Both branches follow the same showName and player-id rules.
    /// </summary>
    private void UpdateGarageLabel() {
        switch(garageType)
        {
            case GarageType.PROGRESSIVE:
                string progresiveMessage = "";
                if(gameMaster.XboxName == "Player") {
                    progresiveMessage = Localization.Localize("LABEL_PLAYER_TOKENS").Replace("[TOKENS]", carPoints.ToString());
                }
                int actualProgressiveId = (playerId + 1);
                if(showName){
                    carPointsLabel.text = progresiveMessage;

                }else{
                    if(actualProgressiveId == 1){
                        progresiveMessage = Localization.Localize("LABEL_PLAYER1_TOKENS").Replace("[TOKENS]", carPoints.ToString());                        
                    }else{
                        progresiveMessage = Localization.Localize("LABEL_PLAYER2_TOKENS").Replace("[TOKENS]", carPoints.ToString());
                    }
                    carPointsLabel.text = progresiveMessage;
                }
                
            break;

            case GarageType.STATIC:
                string staticMessage = "";
                if(gameMaster.XboxName == "Player") {
                    staticMessage = Localization.Localize("LABEL_PLAYER_TOKENS").Replace("[TOKENS]", staticCanUse.ToString());
                }
                int actualStaticId = (playerId + 1);
                if(showName){
                    carPointsLabel.text = staticMessage;

                }else{
                    if(actualStaticId == 1){
                         staticMessage = Localization.Localize("LABEL_PLAYER1_TOKENS").Replace("[TOKENS]", staticCanUse.ToString());                        
                    }else{                        
                         staticMessage = Localization.Localize("LABEL_PLAYER2_TOKENS").Replace("[TOKENS]", staticCanUse.ToString());
                    }
                    carPointsLabel.text = staticMessage;
                }
                
            break;
        }

    }

    /// <summary>
    /// For each numeric stat, slot i is active when i &lt; value. For example, acceleration 4 turns
    /// on slots 0 to 3 and turns off slot 4 onward; a value larger than the array simply lights
    /// every slot.
    /// </summary>
    private void UpdateGarage() 
    {
        for(int i = 0; i < maxSpeedSlots.Length; i++)
        {
            if(i < maxSpeed)
            {
                maxSpeedSlots[i].SetActive(true);
            }
            else
            {
                maxSpeedSlots[i].SetActive(false);
            }
        }

        for(int i = 0; i < accelerationSlots.Length; i++)
        {
            if(i < acceleration)
            {
                accelerationSlots[i].SetActive(true);
            }
            else
            {
                accelerationSlots[i].SetActive(false);
            }
        }

        for(int i = 0; i < brakeSlots.Length; i++)
        {
            if(i < brake)
            {
                brakeSlots[i].SetActive(true);
            }
            else
            {
                brakeSlots[i].SetActive(false);
            }
        }

        for(int i = 0; i < kersSlots.Length; i++)
        {
            if(i < kers)
            {
                kersSlots[i].SetActive(true);
            }
            else
            {
                kersSlots[i].SetActive(false);
            }
        }

        for(int i = 0; i < dragSlots.Length; i++)
        {
            if(i < drag)
            {
                dragSlots[i].SetActive(true);
            }
            else
            {
                dragSlots[i].SetActive(false);
            }
        }

        // The loop body ignores i and sets the same two fixed objects on each pass, so the result
        // depends only on whether traction is 1.
        for(int i = 0; i < tractionSlots.Length; i++)
        {
            if(traction == 1)
            {
                tractionSlots[0].SetActive(false);
                tractionSlots[1].SetActive(true);
            }
            else
            {
                tractionSlots[0].SetActive(true);
                tractionSlots[1].SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// Transform.Find searches direct children by name and returns null if none matches, so a child
    /// named "TitleInfo" must exist for DisableTitle and EnableTitle.
    /// </summary>
    public void DisableTitle()
    {
        transform.Find("TitleInfo").gameObject.SetActive(false);
    }

    public void EnableTitle()
    {
        transform.Find("TitleInfo").gameObject.SetActive(true);
    }

    private bool Share() {
        return false;
    }

    /// <summary>
    /// In single-player outside multiplayer, every gamepad slot from 1 to MaxPlayers is polled and
    /// the first that reports up wins; otherwise only gamepadId is read. Any stick y above 0, as
    /// reported, counts as up.
    /// </summary>
    private bool Up() {
        bool up = false;
        if (!gameMaster.TwoPlayers && GameManager.Instance.GameplayMode != GameMode.Multiplayer) {
            for (int i = 0; i < WindowsInputManager.MaxPlayers; i++) {
                up = WindowsInputManager.GetGamepad (i + 1).DPadUp ||
                    WindowsInputManager.GetGamepad (i + 1).LeftStick.y > 0f;
                if (up)
                {
                    break;
                }
            }
        } else {
            up = WindowsInputManager.GetGamepad (gamepadId).DPadUp ||
                WindowsInputManager.GetGamepad (gamepadId).LeftStick.y > 0f;
        }
        return up;
    }

    /// <summary>
    /// Same polling rule as Up, using DPadDown or a stick y below 0.
    /// </summary>
    private bool Down() {
        bool down = false;
        if (!gameMaster.TwoPlayers && GameManager.Instance.GameplayMode != GameMode.Multiplayer) {
            for (int i = 0; i < WindowsInputManager.MaxPlayers; i++) {
                down = WindowsInputManager.GetGamepad (i + 1).DPadDown ||
                    WindowsInputManager.GetGamepad (i + 1).LeftStick.y < 0f;
                if (down)
                {
                    break;
                }
            }
        } else {
            down = WindowsInputManager.GetGamepad (gamepadId).DPadDown ||
                WindowsInputManager.GetGamepad (gamepadId).LeftStick.y < 0f;
        }
        return down;
    }

    /// <summary>
    /// Same polling rule as Up, using DPadRight or a stick x above 0.
    /// </summary>
    private bool Right() {
        bool right = false;
        if (!gameMaster.TwoPlayers && GameManager.Instance.GameplayMode != GameMode.Multiplayer) {
            for (int i = 0; i < WindowsInputManager.MaxPlayers; i++) {
                right = WindowsInputManager.GetGamepad (i + 1).DPadRight ||
                    WindowsInputManager.GetGamepad (i + 1).LeftStick.x > 0f;
                if (right)
                {
                    break;
                }
            }
        } else {
            right = WindowsInputManager.GetGamepad (gamepadId).DPadRight ||
                WindowsInputManager.GetGamepad (gamepadId).LeftStick.x > 0f;
        }
        return right;
    }

    /// <summary>
    /// Same polling rule as Up, using DPadLeft or a stick x below 0.
    /// </summary>
    private bool Left() {
        bool left = false;
        if (!gameMaster.TwoPlayers && GameManager.Instance.GameplayMode != GameMode.Multiplayer) {
            for (int i = 0; i < WindowsInputManager.MaxPlayers; i++) {
                left = WindowsInputManager.GetGamepad (i + 1).DPadLeft ||              
                    WindowsInputManager.GetGamepad (i + 1).LeftStick.x < 0f;
                if (left)
                {
                    break;
                }
            }
        } else {
            left = WindowsInputManager.GetGamepad (gamepadId).DPadLeft ||              
                WindowsInputManager.GetGamepad (gamepadId).LeftStick.x < 0f;
        }
        return left;
    }

}
