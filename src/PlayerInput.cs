/*
 * Answers game queries about one player's controller, or about every pad at once, by passing each
 * action to Manager_Input and WindowsInputManager along with a joystick number. An instance either
 * stays bound to joystickNumber or, when allPlayers is set by the parameterless constructor, polls
 * pads 1 to WindowsInputManager.MaxPlayers in order and stops at the first pad that reports the
 * action. That first match is written back into joystickNumber. As a result, the pad that last
 * answered any query becomes the target of later Rumble calls and of JoyNum. The static AllPlayers
 * flag is shared by all instances, and an instance sets it only through Update.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerInput  {

    private InputController inputType;
    private InputController lastUsed;
    private uint lastUsedChanel = 0;

    /// <summary>
    /// Public, and also exposed read-only through PlayerNumber. It counts from 1, since the
    /// multiplayer constructor indexes mpJoy with playerNumber - 1.
    /// </summary>
    public int playerNumber;
    /// <summary>
    /// The pad index passed to every Manager_Input and WindowsInputManager call when not polling
    /// all players. Pads are numbered from 1, matching the polling loops. In all-players mode it is
    /// overwritten with whichever pad last matched a query.
    /// </summary>
    private int joystickNumber = 0;

    private GameManager gameManager;
    private GameMaster gameMaster;

    private bool hecho = false;
    private bool available = false;
    private bool allPlayers = false;
    /// <summary>
    /// Static, so one value is shared by every PlayerInput. Update copies an instance's allPlayers
    /// into it, and the instance that ran Update last decides what AllPlayers reports.
    /// </summary>
    private static bool _allPlayers = false;
    /// <summary>
    /// Reads and writes the shared static flag, not this instance's allPlayers field. Setting it
    /// therefore does not switch any instance into or out of polling mode.
    /// </summary>
    public static bool AllPlayers{
        get{return _allPlayers;}
        set{_allPlayers = value;}
    }

    private float axisSensivity = 0.5f;

    /// <summary>
    /// Binds directly to the pad with the same number as the player, so player 3 reads pad 3.
    /// allPlayers keeps its false default and gameManager is left unset.
    /// </summary>
    public PlayerInput(int player) {
        Debug.Log("-------------- PlayerInput Constructor... (player: " + player + ")");
        playerNumber = player;
        gameMaster = GameMaster.Instance;
        joystickNumber = playerNumber;
    }

    /// <summary>
    /// All (Default) Constructor... Has access to all players
    /// </summary>
    public PlayerInput() {
        // Polls every pad. playerNumber and joystickNumber start at 1 so that Rumble and JoyNum
        // have a target before any query has matched a pad.
        Debug.Log("-------------- PlayerInput Constructor... (player not specified)");
        gameManager  = GameManager.Instance;
        gameMaster= GameMaster.Instance;
        allPlayers=true;
        playerNumber = 1;
        joystickNumber = 1;
    }

    /// <summary>
    /// Chooses the pad by mode: single player reads the pad numbered like the player, while
    /// multiplayer looks the pad up in GameManager.Instance.mpJoy.
    /// </summary>
    public PlayerInput(bool singlePlayer, int player) {
        playerNumber = player;
        if(singlePlayer){
            joystickNumber = player;
        }else{
            // mpJoy is indexed from 0 while players count from 1, so player 2 reads mpJoy[1]. A
            // player number whose index falls outside mpJoy throws here.
            joystickNumber=GameManager.Instance.mpJoy[playerNumber-1];
        }
        gameMaster = GameMaster.Instance;
        allPlayers=false;
        Debug.Log("** Created input for player " + player + (singlePlayer ? "*" : ""));
    }

    /// <summary>
    /// Returns false without inspecting any controller.
    /// </summary>
    public bool DetectControllerType() {
        return false;
    }

    /// <summary>
    /// Gets controller or Key Accelerate Axis
    /// </summary>
    /// <returns>The X box forward intensity.</returns>
    /// <param name="inputIndex">Input index.</param>
    public float GetXboxForwardIntensity(int inputIndex) {
        // The trigger value wins when it is non-zero; otherwise the throttle button stands in as a
        // full 1 or 0. So R2 at 0.3 returns 0.3, and R2 at 0 with the button held returns 1.
        float val = 0;
        if(!allPlayers){
            val=(WindowsInputManager.GetGamepad(joystickNumber).R2);
            if (val == 0) {
                val=Manager_Input.GetButton(joystickNumber, Manager_Input._throttleButton)?1:0;
            }
        }else{
            // val is overwritten on each pass, so the result comes from the first pad with any
            // throttle, or is 0 when none has any. That pad becomes joystickNumber.
            for (int v=1;v<=WindowsInputManager.MaxPlayers;v++){
                val=(WindowsInputManager.GetGamepad(v).R2);
                if (val == 0) {
                    val=Manager_Input.GetButton(v, Manager_Input._throttleButton)?1:0;
                }
                if(val!=0){
                    joystickNumber=v;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Gets controller or Key Brake Axis
    /// </summary>
    /// <returns>The X box backward intensity.</returns>
    /// <param name="inputIndex">Input index.</param>
    public float GetXboxBackwardIntensity(int inputIndex) {
        float val = 0;
        if(!allPlayers){
            // Negated so braking reads as a negative axis. L2 at 0.4 gives -0.4; with L2 at 0, the
            // brake button gives -1, otherwise 0.
            val=-(WindowsInputManager.GetGamepad(joystickNumber).L2);
            if (val == 0) {
                val=Manager_Input.GetButton(joystickNumber, Manager_Input._brakeButton)?-1:0;
            }
        }else{
            // Same first-non-zero scan as the forward axis. Any pad with a non-zero (negative)
            // value stops the loop and is latched as joystickNumber.
            for (int v=1;v<=WindowsInputManager.MaxPlayers;v++){
                val=-(WindowsInputManager.GetGamepad(v).L2);
                if (val == 0) {
                    val=Manager_Input.GetButton(v, Manager_Input._brakeButton)?-1:0;
                }
                if(val!=0){
                    joystickNumber=v;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Uses GetButtonDown on the confirm button, where ConfirmHold uses GetButton on the same
    /// button. In all-players mode the first pad returning true is latched.
    /// </summary>
    public bool Confirm(){
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._confirmButton);
        }else{
            for (int v=1;v<=WindowsInputManager.MaxPlayers;v++){
                val=Manager_Input.GetButtonDown(v, Manager_Input._confirmButton);
                if(val){
                    joystickNumber=v;
                    break;
                }
            }
        }
        return val;
    }
    /// <summary>
    /// Same confirm button as Confirm but through GetButton. A pad matched here also becomes the
    /// Rumble target.
    /// </summary>
    public bool ConfirmHold(){
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButton(joystickNumber, Manager_Input._confirmButton);
        }else{
            for (int v=1;v<=WindowsInputManager.MaxPlayers;v++){
                val=Manager_Input.GetButton(v, Manager_Input._confirmButton);
                if(val){
                    joystickNumber=v;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// ConfirmPause and Cancel both query GetButtonUp, unlike the GetButtonDown and GetButton calls
    /// used by the confirm methods.
    /// </summary>
    public bool ConfirmPause(){
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonUp(joystickNumber, Manager_Input._confirmPauseButton);
        }else{
            for (int v=1;v<=WindowsInputManager.MaxPlayers;v++){
                val=Manager_Input.GetButtonUp(v, Manager_Input._confirmPauseButton);
                if(val){
                    joystickNumber=v;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// If no pad reports the cancel release in all-players mode, val ends false and joystickNumber
    /// keeps its previous value.
    /// </summary>
    public bool Cancel(){
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonUp(joystickNumber, Manager_Input._cancelButton);
        }else{
            for (int v=1;v<=WindowsInputManager.MaxPlayers;v++){
                val=Manager_Input.GetButtonUp(v, Manager_Input._cancelButton);
                if(val){
                    joystickNumber=v;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Returns from inside the loop instead of breaking. The effect matches the other queries: the
    /// first pad from 1 upward that moves left is latched, and false is returned if none does.
    /// </summary>
    public bool Left() {
        if(!allPlayers){
            return Left(joystickNumber);
        }
        for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
            bool val=Left(p);
            if(val){
                joystickNumber=p;
                return val;
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as Left, but through ProcessAnalogMovement rather than ProcessMovement.
    /// </summary>
    public bool AnalogLeft(){
        if(!allPlayers){
            return AnalogLeft(joystickNumber);
        }
        for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
            bool val=AnalogLeft(p);
            if(val){
                joystickNumber=p;
                return val;
            }
        }
        return false;
    }

    /// <summary>
    /// Queries the given pad directly, ignoring allPlayers and leaving joystickNumber unchanged.
    /// The parameterless Left calls this once per pad while scanning.
    /// </summary>
    public bool Left(int numPlayer){
        return Manager_Input.ProcessMovement(numPlayer, Manager_Input.AXIS_ACTION.MoveLeft);
    }

    /// <summary>
    /// Per-pad analog query used by the AnalogLeft scan; like Left(int), it never latches a pad.
    /// </summary>
    public bool AnalogLeft(int numPlayer){
        return Manager_Input.ProcessAnalogMovement(numPlayer, Manager_Input.AXIS_ACTION.MoveLeft);
    }
    
    /// <summary>
    /// Mirror of Left for the MoveRight action, with the same early return and latching.
    /// </summary>
    public bool Right() {
        if(!allPlayers){
            return Right(joystickNumber);
        }
        for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
            bool val=Right(p);
            if(val){
                joystickNumber=p;
                return val;
            }
        }
        return false;
    }

    /// <summary>
    /// Analog counterpart of Right, scanning pads through AnalogRight(int).
    /// </summary>
    public bool AnalogRight(){
        if(!allPlayers){
            return AnalogRight(joystickNumber);
        }
        for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
            bool val=AnalogRight(p);
            if(val){
                joystickNumber=p;
                return val;
            }
        }
        return false;
    }
    /// <summary>
    /// Direct per-pad query with no latching, used by the Right scan.
    /// </summary>
    public bool Right(int numPlayer){
        return Manager_Input.ProcessMovement(numPlayer, Manager_Input.AXIS_ACTION.MoveRight);
    }

    public bool AnalogRight(int numPlayer){
        return Manager_Input.ProcessAnalogMovement(numPlayer, Manager_Input.AXIS_ACTION.MoveRight);
    }
	
    /// <summary>
    /// Up and Down call ProcessMovement inline instead of going through a per-pad overload the way
    /// Left and Right do. The result is the same first-match latching.
    /// </summary>
    public bool Up() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.ProcessMovement(joystickNumber, Manager_Input.AXIS_ACTION.MoveUp);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.ProcessMovement(p, Manager_Input.AXIS_ACTION.MoveUp);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }


    /// <summary>
    /// In all-players mode, returns false when no pad moves down, leaving joystickNumber as it was.
    /// </summary>
    public bool Down() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.ProcessMovement(joystickNumber, Manager_Input.AXIS_ACTION.MoveDown);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.ProcessMovement(p, Manager_Input.AXIS_ACTION.MoveDown);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// If Controller Throttle Pressed
    /// </summary>
    public bool ThrottleFordward() {
        // True when the throttle button is held or R2 is above zero, so any partial trigger press
        // counts. GetXboxForwardIntensity, by contrast, returns the amount.
        bool val=false;
        if(!allPlayers){
            val=(Manager_Input.GetButton(joystickNumber, Manager_Input._throttleButton) || WindowsInputManager.GetGamepad(joystickNumber).R2 > 0);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=(Manager_Input.GetButton(p, Manager_Input._throttleButton) || WindowsInputManager.GetGamepad(p).R2 > 0);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Mirror of ThrottleFordward, using the brake button and L2.
    /// </summary>
    public bool ThrottleBackward() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButton(joystickNumber, Manager_Input._brakeButton) || WindowsInputManager.GetGamepad(joystickNumber).L2 > 0;
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=(Manager_Input.GetButton(p, Manager_Input._brakeButton) || WindowsInputManager.GetGamepad(p).L2 > 0);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// HandBrake, Nitrous and Jump use the held query GetButton. NitrousDown and NitrousUp use the
    /// down and up variants on the same turbo button.
    /// </summary>
    public bool HandBrake() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButton(joystickNumber, Manager_Input._handBrakeButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButton(p, Manager_Input._handBrakeButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    public bool Nitrous() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButton(joystickNumber, Manager_Input._turboButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButton(p, Manager_Input._turboButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Down variant on the turbo button; pairs with NitrousUp below.
    /// </summary>
    public bool NitrousDown() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._turboButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._turboButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Up variant on the turbo button. A pad that matches here also becomes the Rumble target.
    /// </summary>
    public bool NitrousUp() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonUp(joystickNumber, Manager_Input._turboButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonUp(p, Manager_Input._turboButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }


    public bool Jump() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButton(joystickNumber, Manager_Input._jumpButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButton(p, Manager_Input._jumpButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Lights, gear changes, Start, Select, respawn, autodrive and the camera queries all use
    /// GetButtonDown, each on its own configurable Manager_Input button field.
    /// </summary>
    public bool Lights() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._lightsButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._lightsButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// In all-players mode, whichever pad shifts up first in scan order wins, even if a
    /// higher-numbered pad also pressed.
    /// </summary>
    public bool GearUp() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._gearUpButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._gearUpButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    public bool GearDown() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._gearDownButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._gearDownButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    public bool Start() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._startButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._startButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Unlike the other actions, reads the fixed BUTTON.ButtonUpR instead of a configurable
    /// Manager_Input button field.
    /// </summary>
    public bool Secondary() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input.BUTTON.ButtonUpR);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input.BUTTON.ButtonUpR);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    public bool ReSpawnButton() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._respawnButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._respawnButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    public bool Select() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._selectButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._selectButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    public bool AutoDrive() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._autodriveButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._autodriveButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Full-strength shortcut: an intensity of 1 leaves both configured amplitudes unchanged.
    /// </summary>
    public void Rumble() {
        Rumble(1.0f);
    }

    /// <summary>
    /// Make Controller Vibrate
    /// </summary>
    /// <param name="intensity"></param>
    public void Rumble(float intensity) {
        // Scales both motor amplitudes by intensity but not the duration, so 0.5 halves each
        // amplitude for the same time. The pad is joystickNumber, which in all-players mode is the
        // last pad that matched any query, or 1 before any match.
        Manager_Input.Vibrate(joystickNumber,Manager_Input._amplitudeLow * intensity,Manager_Input._amplitudeHigh * intensity,Manager_Input._duration);
    }
	
	    /// <summary>
	    /// Down variant on the camera button, with the same scan and latching as the other button
	    /// queries.
	    /// </summary>
	    public bool CameraButton() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._cameraButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._cameraButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Down half of a pair with RearCameraButtonUp. In all-players mode the up query may latch a
    /// different pad if another pad releases first in scan order.
    /// </summary>
    public bool RearCameraButtonDown() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonDown(joystickNumber, Manager_Input._rearCameraButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonDown(p, Manager_Input._rearCameraButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }

    /// <summary>
    /// Up variant on the same rear-camera button used by RearCameraButtonDown.
    /// </summary>
    public bool RearCameraButtonUp() {
        bool val=false;
        if(!allPlayers){
            val=Manager_Input.GetButtonUp(joystickNumber, Manager_Input._rearCameraButton);
        }else{
            for (int p=1;p<=WindowsInputManager.MaxPlayers;p++){
                val=Manager_Input.GetButtonUp(p, Manager_Input._rearCameraButton);
                if(val){
                    joystickNumber=p;
                    break;
                }
            }
        }
        return val;
    }
    
    /// <summary>
    /// Copies this instance's polling mode into the static flag read by AllPlayers. The stored
    /// value reflects whichever instance ran this last.
    /// </summary>
    private void Update() {
        _allPlayers = allPlayers;
    }
    /// <summary>
    /// Setting JoyNum rebinds every later query and Rumble call. In all-players mode, the next
    /// matching query replaces the value.
    /// </summary>
    public int JoyNum {
        get {
            return joystickNumber;
        }
        set {
            joystickNumber = value;
        }
    }
    public InputController InputType {
        get {
            return inputType;
        }
    }
    /// <summary>
    /// Read-only view of playerNumber, which is 1 after the parameterless constructor.
    /// </summary>
    public int PlayerNumber {
        get {
            return playerNumber;
        }
    }
    private static int globalPlayers = 8;
}
