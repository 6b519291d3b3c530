/*
 * Turns controller and keyboard input into simple yes/no and value queries. Awake copies the
 * inspector settings into static fields, so other scripts can call the static methods without a
 * reference to the component. Awake has to run before any query, because the static arrays stay
 * null until then. Button queries map each BUTTON value to a property of the gamepad returned by
 * WindowsInputManager.GetGamepad. The overloads without a controller number poll pads 1 through
 * maxPlayers and stop at the first match. Update runs the debug log canvas, which is closed by
 * button presses, and hides the mouse cursor after two seconds without mouse movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class Manager_Input : MonoBehaviour
{

    //▬▬▬▬▬▬▬▬▬▬▬▬▬▬▬▬ CONTROLLER MAPPING ▬▬▬▬▬▬▬▬▬▬▬▬▬▬▬▬

    #region Controller Buttons Mapped

    [Header("CONTROLLER MAPPING"), Header("Action Button Configuration")]
    [Space(5)]
    public BUTTON[] throttleButton = { BUTTON.TriggerBackR };
    public BUTTON[] brakeButton = { BUTTON.TriggerBackL };
    public BUTTON[] handBrakeButton = { BUTTON.ButtonRightR };
    /// <summary>
    /// Two entries mean either button shifts up when queried with allNeedToDown false.
    /// TriggerFrontL is also changeTargetDownButton and ButtonUpR is also jump and rear camera, so
    /// one press can match several of these arrays at once.
    /// </summary>
    public BUTTON[] gearUpButton = { BUTTON.TriggerFrontL, BUTTON.ButtonUpR };
    public BUTTON[] gearDownButton = { BUTTON.TriggerFrontR, BUTTON.ButtonDownR };
    public BUTTON[] turboButton = { BUTTON.ButtonRightR };
    public BUTTON[] jumpButton = { BUTTON.ButtonUpR };
    public BUTTON[] lightsButton = { BUTTON.JoystickR };
    public BUTTON[] cameraButton = { BUTTON.ButtonLeftR };
    public BUTTON[] rearCameraButton = { BUTTON.ButtonUpR };
    /// <summary>
    /// With allNeedToDown true, both stick clicks must be reported by the same pad before the array
    /// overload returns true. With false, either click alone is enough.
    /// </summary>
    public BUTTON[] respawnButton = { BUTTON.JoystickL, BUTTON.JoystickR };
    public BUTTON[] confirmButton = { BUTTON.ButtonRightR };
    public BUTTON[] confirmPauseButton = { BUTTON.ButtonRightR };
    public BUTTON[] cancelButton = { BUTTON.ButtonDownR };
    public BUTTON[] startButton = { BUTTON.StartR };
    public BUTTON[] selectButton = { BUTTON.SelectL };
    public BUTTON[] changeTargetUpButton = { BUTTON.TriggerFrontR };
    public BUTTON[] changeTargetDownButton = { BUTTON.TriggerFrontL };
    public BUTTON[] autodriveButton = { BUTTON.JoystickR };

    /// <summary>
    /// Awake fills these with references to the inspector arrays. They hold the same array objects
    /// as those fields, but assigning a new array to an inspector field afterwards does not update
    /// them.
    /// </summary>
    public static BUTTON[]
        _throttleButton,
        _brakeButton,
        _handBrakeButton,
        _gearUpButton,
        _gearDownButton,
        _turboButton,
        _jumpButton,
        _lightsButton,
        _cameraButton,
        _rearCameraButton,
        _respawnButton,
        _confirmButton,
        _confirmPauseButton,
        _cancelButton,
        _startButton,
        _selectButton,
        _changeTargetUpButton,
        _changeTargetDownButton,
        _autodriveButton;
    #endregion

    [Header("PC & EDITOR (Keyboard + XBox360Pad)")]
    [Space(5)]
    public KeyCode[] buttonRightR = { KeyCode.Z, KeyCode.Return, KeyCode.Space, KeyCode.Keypad5 };
    public KeyCode[] buttonLeftR = { KeyCode.V, KeyCode.Keypad7 };
    public KeyCode[] buttonUpR = { KeyCode.C, KeyCode.Keypad8 };
    public KeyCode[] buttonDownR = { KeyCode.X, KeyCode.Keypad2 };
    [Space(5)]
    public KeyCode[] crossRightL = { KeyCode.RightArrow, KeyCode.D };
    public KeyCode[] crossLeftL = { KeyCode.LeftArrow, KeyCode.A };
    public KeyCode[] crossUpL = { KeyCode.UpArrow, KeyCode.W };
    public KeyCode[] crossDownL = { KeyCode.DownArrow, KeyCode.S };
    [Space(5)]
    public KeyCode[] leftAnalogRight = { KeyCode.D };
    public KeyCode[] leftAnalogLeft = { KeyCode.A };
    public KeyCode[] leftAnalogUp = { KeyCode.W };
    public KeyCode[] leftAnalogDown = { KeyCode.S };
    [Space(5)]
    public KeyCode[] rightAnalogRight = { KeyCode.L };
    public KeyCode[] rightAnalogLeft = { KeyCode.J };
    public KeyCode[] rightAnalogUp = { KeyCode.I };
    public KeyCode[] rightAnalogDown = { KeyCode.K };
    [Space(5)]
    public KeyCode[] triggerFrontL = { KeyCode.Q, KeyCode.Keypad4 };
    public KeyCode[] triggerFrontR = { KeyCode.E, KeyCode.Keypad6 };
    [Space(5)]
    public KeyCode[] triggerBackL = { KeyCode.F };
    public KeyCode[] triggerBackR = { KeyCode.G };
    [Space(5)]
    public KeyCode[] startR = { KeyCode.Return, KeyCode.Keypad1 };
    public KeyCode[] selectL = { KeyCode.Escape, KeyCode.Keypad0 };
    [Space(5)]
    public KeyCode[] joystickR = { KeyCode.P, KeyCode.Keypad3 };
    public KeyCode[] joystickL = { KeyCode.O, KeyCode.Keypad9 };
    #region array keycodes change from inspector
    /// <summary>
    /// Awake sets these to the inspector lists. When SwapButtons is set, _buttonRightR and
    /// _buttonDownR receive each other's list.
    /// </summary>
    public static KeyCode[]
        _buttonRightR,
        _buttonLeftR,
        _buttonUpR,
        _buttonDownR,
        _crossRightL,
        _crossLeftL,
        _crossUpL,
        _crossDownL,
        _leftAnalogRight,
        _leftAnalogLeft,
        _leftAnalogUp,
        _leftAnalogDown,
        _rightAnalogRight,
        _rightAnalogLeft,
        _rightAnalogUp,
        _rightAnalogDown,
        _triggerFrontL,
        _triggerFrontR,
        _triggerBackL,
        _triggerBackR,
        _startR,
        _selectL,
        _joystickR,
        _joystickL;
    #endregion

    #region array of Action type (combination of buttons)
    /// <summary>
    /// ProcessAction handles only Submit and Cancel. Every other value reaches its default branch
    /// and returns false.
    /// </summary>
    public enum ACTION { None, Submit, Cancel, Jump, Fire, MoveRight, MoveLeft, MoveUp, MoveDown, Pause, Menu }
    [Header("Generic Actions")]
    [Space(5)]
    public BUTTON[] Submit = { BUTTON.ButtonRightR, BUTTON.StartR };
    public BUTTON[] Cancel = { BUTTON.ButtonDownR, BUTTON.SelectL };
    public BUTTON[] Move = { BUTTON.JoystickL };

    /// <summary>
    /// Awake assigns these, exchanging _Submit and _Cancel when SwapButtons is set.
    /// </summary>
    public static BUTTON[]
        _Submit,
        _Cancel,
        _Move;
    #endregion

    [Header("PC KEYBOARD SPECIAL")]
    [Space(5)]
    public KeyCode[] excludedButtonsInMenu = { KeyCode.Space };

    public static KeyCode[] _excludedButtonsInMenu;

    #region BUTTON BITMASK

    /// <summary>
    /// Members after Y take no explicit value, so C# numbers them on from 2: third is 3, fourth is
    /// 4, and so on up to tenth at 10.
    /// </summary>
    public enum AXIS
    {
        None = 0,
        X = 1,
        Y = 2,
        third,
        fourth,
        fifth,
        sixth,
        seventh,
        eighth,
        ninth,
        tenth
    }

    /// <summary>
    /// ProcessMovement and ProcessAnalogMovement have no case for Press, so passing it returns
    /// false.
    /// </summary>
    public enum AXIS_ACTION
    {
        MoveRight,
        MoveLeft,
        MoveUp,
        MoveDown,
        Press
    }

    /// <summary>
    /// Each value is a distinct power of two, but None is 1 rather than 0. The button switches
    /// compare whole values, so a combined value such as ButtonDownR | ButtonRightR = 6 matches no
    /// case and returns false. Pass combinations as arrays instead.
    /// </summary>
    public enum BUTTON
    {
        None = 1,
        ButtonDownR = 2,
        ButtonRightR = 4,
        ButtonLeftR = 8,
        ButtonUpR = 16,
        JoystickR = 32,
        TriggerFrontR = 64,
        TriggerBackR = 128,
        StartR = 256,
        CrossRightL = 512,
        CrossLeftL = 1024,
        CrossUpL = 2048,
        CrossDownL = 4096,
        JoystickL = 8192,
        TriggerFrontL = 16384,
        TriggerBackL = 32768,
        SelectL = 65536,
    }
    #endregion

    public static bool _isMainMenuReloaded = false;
    public static bool _isAutoFadeLoadMenu = false;

    /// <summary>
    /// Runtime copies of the inspector settings, written in Awake. _numberOfControllers is clamped
    /// there to 0..5.
    /// </summary>
    public static int _numberOfControllers, _menuIndex;
    public static float _buttonTransition, _moveButtonTransition, _axisSensivity, _axisSensivityInGame;
    public static AnimationCurve _analogCurve;
    public static String[] _moveXInputNames;
    public static String[] _moveYInputNames;
    public static bool _useLinearInterpolation;
    public static float _sensibility;
    public static float _maxRightRotation, _maxLeftRotation;
    public static float _amplitudeLow;
    /// <summary>
    /// Awake copies this into _amplitudeHigh, but then replaces it with amplitudeHighSteam.
    /// </summary>
    [Range(0, 1)]
    public float amplitudeHigh;
    public static float _amplitudeHigh;
    [Range(0, 1)]
    public float amplitudeLowSteam;
    [Range(0, 1)]
    public float amplitudeHighSteam;
    public static float _duration;

    [Space(20)]
    [Header("GENERAL SWITCH")]
    public bool isSinglePlayerMode = true;
    //Handheld (joycon attached to system) counts as 1 joycon so we start to count in 1 (max 8 more = 9)
    [Tooltip("0 means only Handheld (Joy-Con attached to system). If more than 0 will count as 1 more controller.(max 9 = 8 Joy-Con's undocked + 1 Handheld Joy-Con attached to system)")]
    [Range(0, 8)]
    public int numberOfControllers = 5;
    /// <summary>
    /// Upper bound, inclusive, of the pad ids polled by the any-controller overloads. Awake
    /// replaces the default of 4 with WindowsInputManager.MaxPlayers.
    /// </summary>
    private static int maxPlayers = 4;

    public static bool changePadDetected = false;
    public static bool isHandheldOn = false;
    public static bool isSingleMode = false;

    public static bool checkControllerChanges = false;

    [Space(20)]
    [Header("SETTINGS")]
    [Header("MainMenu Scene build Index")]
    public int menuIndex = 1;
    [Header("Button")]
    public float buttonTransition = 0.2f;
    [Header("Movement")]
    public float moveButtonTransition = 0.2f;
    [Header("Joysticks")]
    public float axisSensivity = 0.5f;
    public float axisSensivityInGame = 0.05f;
    /// <summary>
    /// Update copies this into _analogCurve every frame, so inspector edits to the curve take
    /// effect immediately.
    /// </summary>
    public AnimationCurve analogCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public String[] moveXInputNames = { "Xbox_AnalogX", "Xbox_LeftJoystickX" };
    public String[] moveYInputNames = { "Xbox_AnalogY", "Xbox_LeftJoystickY" };

    [Header("Swap Accept and Cancel Buttons")]
    public bool SwapButtons = false;

    public bool show_controller_debug_info;

    [Header("Debug references")]
    public GameObject logCanvas;
    /// <summary>
    /// Static handle to the debug canvas. Update reads it to decide whether the close buttons are
    /// live.
    /// </summary>
    public static GameObject _logCanvas;

    [Header("Gyroscope")]
    public bool useLinearInterpolation = true;
    /// <summary>
    /// Inspector bounds for the gyroscope copies made in Awake. Range only limits what the
    /// inspector accepts and does not clamp the static values.
    /// </summary>
    [Range(0, 1)]
    public float sensibility = 0.2f;
    [Range(0, 60)]
    public float maxRightHorizontalAngleRotation = 60.0f;
    [Range(-60, 0)]
    public float maxLeftHorizontalAngleRotation = -60.0f;
    public float secondsToRecalibrateGyroscope = 0.005f;

    [Space(20)]
    [Header("Vibration")]
    [Range(0, 1)]
    public float amplitudeLow = 0.5f;
    public float duration = 2;

    /// <summary>
    /// Latches for RightBackTriggerDown and LeftBackTriggerDown. They are not indexed by pad, so
    /// calls for different padId values share one latch per trigger.
    /// </summary>
    static bool RTdown = false, LTdown = false;
    /// <summary>
    /// One slot for each player index 0..4. UpdateVectorMovement writes a slot and
    /// GetMovementVector3 reads and dead-zones it. An index outside 0..4 throws
    /// IndexOutOfRangeException.
    /// </summary>
    static Vector3[] movementVector3 = { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };

    /// <summary>
    /// Any means held this frame, Down means pressed this frame, and Up means released this frame.
    /// These match Input.GetKey, GetKeyDown and GetKeyUp in ProcessKeyCodes.
    /// </summary>
    public enum TYPE_BUTTON_ACTION
    {
        Any,
        Down,
        Up
    }

    public static GameMaster gameMaster;
    private const int VIBRATION_DEVICES_MAX = 2;

    /// <summary>
    /// Publishes the inspector configuration to the static fields, applies the Submit/Cancel swap,
    /// clamps the controller count, and replaces the vibration amplitudes with the Steam values. It
    /// then finds and hides the debug canvas and reads the player count from WindowsInputManager.
    /// The steps that overwrite values depend on coming after the plain copies: the swap block, the
    /// _confirmPauseButton assignment and the Steam amplitudes each replace something copied
    /// earlier.
    /// </summary>
    void Awake ()
    {
        Debug.Log("Awaking Manager_Input....");
        gameMaster = GameMaster.Instance;
        #region Controller Buttons Mapped
        _throttleButton = throttleButton;
        _brakeButton = brakeButton;
        _handBrakeButton = handBrakeButton;
        _gearUpButton = gearUpButton;
        _gearDownButton = gearDownButton;
        _turboButton = turboButton;
        _jumpButton = jumpButton;
        _lightsButton = lightsButton;
        _cameraButton = cameraButton;
        _rearCameraButton = rearCameraButton;
        _confirmButton = confirmButton;
        _confirmPauseButton = confirmPauseButton;
        _cancelButton = cancelButton;
        _startButton = startButton;
        _selectButton = selectButton;
        _changeTargetUpButton = changeTargetUpButton;
        _changeTargetDownButton = changeTargetDownButton;
        _respawnButton = respawnButton;
        _autodriveButton = autodriveButton;
        // These take the unswapped lists first; the swap block below may then overwrite
        // _buttonRightR and _buttonDownR.
        _buttonRightR = buttonRightR;
        _buttonLeftR = buttonLeftR;
        _buttonUpR = buttonUpR;
        _buttonDownR = buttonDownR;
        _crossRightL = crossRightL;
        _crossLeftL = crossLeftL;
        _crossUpL = crossUpL;
        _crossDownL = crossDownL;
        _leftAnalogRight = leftAnalogRight;
        _leftAnalogLeft = leftAnalogLeft;
        _leftAnalogUp = leftAnalogUp;
        _leftAnalogDown = leftAnalogDown;
        _rightAnalogRight = rightAnalogRight;
        _rightAnalogLeft = rightAnalogLeft;
        _rightAnalogUp = rightAnalogUp;
        _rightAnalogDown = rightAnalogDown;
        _triggerFrontL = triggerFrontL;
        _triggerFrontR = triggerFrontR;
        _triggerBackL = triggerBackL;
        _triggerBackR = triggerBackR;
        _startR = startR;
        _selectL = selectL;
        _joystickR = joystickR;
        _joystickL = joystickL;
        #endregion
        _excludedButtonsInMenu = excludedButtonsInMenu;
        _numberOfControllers = numberOfControllers;

        _maxRightRotation = maxRightHorizontalAngleRotation;
        _maxLeftRotation = maxLeftHorizontalAngleRotation;
        _menuIndex = menuIndex;
        _buttonTransition = buttonTransition;
        _moveButtonTransition = moveButtonTransition;
        _axisSensivity = axisSensivity;
        _axisSensivityInGame = axisSensivityInGame;
        _analogCurve = analogCurve;
        _moveXInputNames = moveXInputNames;
        _moveYInputNames = moveYInputNames;
        _useLinearInterpolation = useLinearInterpolation;
        _sensibility = sensibility;

        _amplitudeLow = amplitudeLow;
        _amplitudeHigh = amplitudeHigh;
        _duration = duration;

        #region Swap Cancel and Accept
        //-> Swap Cancel and Submit arrays
        if (SwapButtons)
        {
            // Swapped: Submit becomes ButtonDownR or SelectL, and Cancel becomes ButtonRightR or
            // StartR. The keyboard lists are exchanged as well, so Z, Return, Space and Keypad5
            // now feed the down button.
            _Submit = Cancel;
            _Cancel = Submit;

            _buttonRightR = buttonDownR;
            _buttonDownR = buttonRightR;
        }
        else
        {
            _Submit = Submit;
            _Cancel = Cancel;

            _buttonRightR = buttonRightR;
            _buttonDownR = buttonDownR;
        }
        // After this line, _confirmPauseButton is pointed at _confirmButton. Whatever is set in
        // the confirmPauseButton inspector field is therefore replaced by the confirm mapping.
        _Move = Move;
        //NORMAL Submit 'A' Buttons
        _confirmPauseButton = _confirmButton;
        #endregion

        // The inspector allows up to 8, but the stored value is capped at 5. For example, 8
        // becomes 5 and 3 stays 3.
        _numberOfControllers = Mathf.Clamp(_numberOfControllers, 0, 5);

        #region STEAMWORKS STREAM VIBRATION
        // These overwrite the amplitudeLow and amplitudeHigh values copied a few lines above. As a
        // result, the static amplitudes always come from the Steam fields.
        _amplitudeHigh = amplitudeHighSteam;
        _amplitudeLow = amplitudeLowSteam;
        #endregion

        // Passing true includes inactive children. When a UIRoot is found anywhere below this
        // object, its GameObject replaces any canvas assigned in the inspector.
        if (GetComponentInChildren<UIRoot>(true) != null)
        {
            logCanvas = GetComponentInChildren<UIRoot>(true).gameObject;
        }

        if (logCanvas != null)
        {
            _logCanvas = logCanvas;
            // The canvas always starts hidden. It has to be shown by other code before the
            // close-button handling in Update does anything.
            _logCanvas.SetActive(false);
        }

        // Must come after the field initializer, because every loop bounded by maxPlayers uses
        // this value from now on.
        maxPlayers = WindowsInputManager.MaxPlayers;

    }

    /// <summary>
    /// Runs each frame. It calls InitVibration while isVibrationInit is false, handles the close
    /// buttons of the debug canvas, refreshes _analogCurve, and shows or hides the cursor depending
    /// on mouse movement.
    /// </summary>
    void Update()
    {
        if (!isVibrationInit)
        {
            InitVibration();
        }

        #region Info console and closing
        // Button input closes the canvas only while it is visible and Manager_Boost has not raised
        // its flag this frame. The flag is cleared right after this block, so input is ignored for
        // exactly that one frame. The raw ButtonDownR and ButtonRightR are checked here, so
        // SwapButtons does not change which button does what.
        if (_logCanvas != null && _logCanvas.activeSelf && !Manager_Boost.isOpModeChanged_Input)
        {
            //For debug touched at release
            if (GetButtonDown(BUTTON.ButtonDownR))
            {
                _logCanvas.SetActive(false);
                _isMainMenuReloaded = true;
                // Restores normal time as the canvas closes. Otherwise a paused timeScale would
                // also stall any WaitForSeconds-based coroutine, such as HideCursor.
                Time.timeScale = 1;
            }
            if (GetButtonDown(BUTTON.ButtonRightR))
            {
                _logCanvas.SetActive(false);
                _isAutoFadeLoadMenu = true;
            }
        }
        if (Manager_Boost.isOpModeChanged_Input)
        {
            Manager_Boost.isOpModeChanged_Input = false;
        }
        #endregion

        // Picks up live inspector edits to the curve, as noted on the field.
        _analogCurve = analogCurve;

        //SET CURSOR VISIBLE ON MOUSE MOVEMENT
        if (Input.GetAxis("Mouse X") == 0 && Input.GetAxis("Mouse Y") == 0)
        {
            // Starts the two-second hide only once per idle stretch. The handle stays non-null
            // after the coroutine finishes, so the coroutine is not restarted until the mouse
            // moves again.
            if (co_HideCursor == null)
            {
                co_HideCursor = StartCoroutine(HideCursor());
            }
        }
        else
        {
            if (co_HideCursor != null)
            {
                // Any mouse movement cancels a pending hide and shows the cursor again. If the
                // coroutine had already finished, StopCoroutine simply has nothing left to stop.
                StopCoroutine(co_HideCursor);
                co_HideCursor = null;
                Cursor.visible = true;
            }
        }
    }

    private Coroutine co_HideCursor;
    /// <summary>
    /// Waits two seconds of scaled time before hiding the cursor. With Time.timeScale at 0 the wait
    /// never completes, so the cursor stays visible.
    /// </summary>
    private IEnumerator HideCursor ()
    {
        yield return new WaitForSeconds(2f);
        Cursor.visible = false;
    }

    #region METHODS

    /// <summary>
    /// Return a bool if any controller is being pressed
    /// </summary>
    #region Buttons

    public static bool GetButton ( BUTTON button )
    {
        // Pad ids are 1-based, and the loop includes maxPlayers. For example, with maxPlayers 4 it
        // checks pads 1, 2, 3 and 4 and returns true at the first pad reporting the button.
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( GetButton ( id, button ) )
            {
                return true;
            }
        }
        return false;
    }

    public static bool GetButton ( int controllerNumber, BUTTON button )
    {
        // Face buttons map by position: ButtonDownR is A, ButtonRightR is B, ButtonLeftR is X and
        // ButtonUpR is Y. The back triggers use the R2Pressed and L2Pressed properties. None and
        // any combined enum value fall to the default and read as not pressed.
        var gamepad = WindowsInputManager.GetGamepad(controllerNumber);
        switch ( button ) {
            case BUTTON.ButtonDownR:
                return gamepad.ButtonA;
            case BUTTON.ButtonRightR:
                return gamepad.ButtonB;
            case BUTTON.ButtonLeftR:
                return gamepad.ButtonX;
            case BUTTON.ButtonUpR:
                return gamepad.ButtonY;
            case BUTTON.JoystickR:
                return gamepad.R3;
            case BUTTON.TriggerBackR:
                return gamepad.R2Pressed;
            case BUTTON.TriggerFrontR:
                return gamepad.R1;
            case BUTTON.StartR:
                return gamepad.Menu;
            case BUTTON.SelectL:
                return gamepad.View;
            case BUTTON.CrossRightL:
                return gamepad.DPadRight;
            case BUTTON.CrossLeftL:
                return gamepad.DPadLeft;
            case BUTTON.CrossUpL:
                return gamepad.DPadUp;
            case BUTTON.CrossDownL:
                return gamepad.DPadDown;
            case BUTTON.JoystickL:
                return gamepad.L3;
            case BUTTON.TriggerFrontL:
                return gamepad.L1;
            case BUTTON.TriggerBackL:
                return gamepad.L2Pressed;
            default:
                return false;
        }
    }

    /// <summary>
    /// The array test runs separately for each pad, so in all-mode the buttons must all be held on
    /// the same pad. One button on pad 1 and another on pad 2 do not count.
    /// </summary>
    public static bool GetButton ( BUTTON [] buttons, bool allNeedToDown )
    {
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( GetButton ( id, buttons, allNeedToDown ) )
            {
                return true;
            }
        }
		return false;
    }
    /// <summary>
    /// In any-mode, the first button held returns true. In all-mode, the first button not held
    /// returns false, and the last index returns its own state. For {JoystickL, JoystickR}: L3 held
    /// continues, then R3 decides the result. An empty array returns false in both modes, and a
    /// null array throws.
    /// </summary>
    public static bool GetButton ( int controllerNumber, BUTTON [] buttons, bool allNeedToDown = false )
    {
        for ( int i = 0; i < buttons.Length; i++ )
        {
            bool buttonCheck = GetButton ( controllerNumber, buttons[i] );

            if ( allNeedToDown )
            {
                if ( !buttonCheck || i == buttons.Length - 1 )
                {
                    return buttonCheck;
                }
            }
            else
            {
                if ( buttonCheck )
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Return a bool if any controller is being pressed
    /// </summary>
    /// 
    public static bool GetButtonDown ( BUTTON button )
    {
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( GetButtonDown ( id, button ) )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same mapping as GetButton, but reads the pressed-this-frame properties of the gamepad.
    /// </summary>
    public static bool GetButtonDown ( int controllerNumber, BUTTON button )
    {
        var gamepad = WindowsInputManager.GetGamepad(controllerNumber);
        switch ( button ) {
            case BUTTON.ButtonDownR:
                return gamepad.ButtonADown;
            case BUTTON.ButtonRightR:
                return gamepad.ButtonBDown;
            case BUTTON.ButtonLeftR:
                return gamepad.ButtonXDown;
            case BUTTON.ButtonUpR:
                return gamepad.ButtonYDown;
            case BUTTON.JoystickR:
                return gamepad.R3Down;
            case BUTTON.TriggerBackR:
                return gamepad.R2Down;
            case BUTTON.TriggerFrontR:
                return gamepad.R1Down;
            case BUTTON.StartR:
                return gamepad.MenuDown;
            case BUTTON.SelectL:
                return gamepad.ViewDown;
            case BUTTON.CrossRightL:
                return gamepad.DPadRightDown;
            case BUTTON.CrossLeftL:
                return gamepad.DPadLeftDown;
            case BUTTON.CrossUpL:
                return gamepad.DPadUpDown;
            case BUTTON.CrossDownL:
                return gamepad.DPadDownDown;
            case BUTTON.JoystickL:
                return gamepad.L3Down;
            case BUTTON.TriggerFrontL:
                return gamepad.L1Down;
            case BUTTON.TriggerBackL:
                return gamepad.L2Down;
            default:
                return false;
        }
    }

    public static bool GetButtonDown ( BUTTON[] buttons, bool allNeedToDown )
    {
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( GetButtonDown ( id, buttons, allNeedToDown ) )
            {
                return true;
            }
        }
		return false;
    }
    /// <summary>
    /// In all-mode, every button must report a press in the same frame. If two buttons are pressed
    /// on consecutive frames, neither frame satisfies the check.
    /// </summary>
    public static bool GetButtonDown ( int controllerNumber, BUTTON [] buttons, bool allNeedToDown = false )
    {
        for ( int i = 0; i < buttons.Length; i++ )
        {
            bool buttonCheck = GetButtonDown ( controllerNumber, buttons[i] );

            if ( allNeedToDown )
            {
                if ( !buttonCheck || i == buttons.Length - 1 )
                {
                    return buttonCheck;
                }
            }
            else
            {
                if ( buttonCheck )
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool GetButtonUp ( BUTTON button )
    {
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( GetButtonUp ( id, button ) )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same mapping again, using the released-this-frame properties of the gamepad.
    /// </summary>
    public static bool GetButtonUp ( int controllerNumber, BUTTON button )
    {
        var gamepad = WindowsInputManager.GetGamepad(controllerNumber);
        switch ( button ) {
            case BUTTON.ButtonDownR:
                return gamepad.ButtonAUp;
            case BUTTON.ButtonRightR:
                return gamepad.ButtonBUp;
            case BUTTON.ButtonLeftR:
                return gamepad.ButtonXUp;
            case BUTTON.ButtonUpR:
                return gamepad.ButtonYUp;
            case BUTTON.JoystickR:
                return gamepad.R3Up;
            case BUTTON.TriggerBackR:
                return gamepad.R2Up;
            case BUTTON.TriggerFrontR:
                return gamepad.R1Up;
            case BUTTON.StartR:
                return gamepad.MenuUp;
            case BUTTON.SelectL:
                return gamepad.ViewUp;
            case BUTTON.CrossRightL:
                return gamepad.DPadRightUp;
            case BUTTON.CrossLeftL:
                return gamepad.DPadLeftUp;
            case BUTTON.CrossUpL:
                return gamepad.DPadUpUp;
            case BUTTON.CrossDownL:
                return gamepad.DPadDownUp;
            case BUTTON.JoystickL:
                return gamepad.L3Up;
            case BUTTON.TriggerFrontL:
                return gamepad.L1Up;
            case BUTTON.TriggerBackL:
                return gamepad.L2Up;
            default:
                return false;
        }
    }

    public static bool GetButtonUp ( BUTTON [] buttons, bool allNeedToDown )
    {
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( GetButtonUp ( id, buttons, allNeedToDown ) )
            {
                return true;
            }
        }
		return false;
    }
    /// <summary>
    /// Same any/all logic as the GetButton array overload, applied to release events. In all-mode,
    /// every button has to be released in the same frame.
    /// </summary>
    public static bool GetButtonUp ( int controllerNumber, BUTTON [] buttons, bool allNeedToDown = false )
    {
        for ( int i = 0; i < buttons.Length; i++ )
        {
            bool buttonCheck = GetButtonUp ( controllerNumber, buttons[i] );

            if ( allNeedToDown )
            {
                if ( !buttonCheck || i == buttons.Length - 1 )
                {
                    return buttonCheck;
                }
            }
            else
            {
                if ( buttonCheck )
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion Buttons

    /// <summary>
    /// Unlike the other any-controller overloads, this one is bounded by
    /// GameManager.Instance.mpJoy.Length rather than maxPlayers. Pads beyond that length are never
    /// checked, even if maxPlayers is larger.
    /// </summary>
    public static bool ProcessAction ( ACTION action, TYPE_BUTTON_ACTION type )
    {
        for ( int controllerNumber = 1; controllerNumber <= GameManager.Instance.mpJoy.Length; controllerNumber++ )
        {
            if ( ProcessAction ( controllerNumber, action, type ) == true )
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Resolves Submit and Cancel through the _Submit and _Cancel arrays. Those arrays already
    /// reflect SwapButtons, so callers get the swapped meaning without checking the flag. Any
    /// listed button counts. Every other action or type leaves check false.
    /// </summary>
    public static bool ProcessAction ( int controllerNumber, ACTION action, TYPE_BUTTON_ACTION type )
    {
        bool check = false;

        switch ( action )
        {
            case ACTION.Submit:
				switch (type) {
					case TYPE_BUTTON_ACTION.Any:
						if (GetButton (controllerNumber, _Submit, false) == true) {
							check = true;
						}
					break;
					case TYPE_BUTTON_ACTION.Down:
						if (GetButtonDown (controllerNumber, _Submit, false) == true) {
							check = true;
						}
					break;
					case TYPE_BUTTON_ACTION.Up:
						if (GetButtonUp (controllerNumber, _Submit, false) == true) {
							check = true;
						}
                        break;
                    default:
                        break;
				}
				break;           
            case ACTION.Cancel:
				switch (type) {
					case TYPE_BUTTON_ACTION.Any:
						if (GetButton (controllerNumber, _Cancel, false) == true) {
							check = true;
						}                         
						break;
					case TYPE_BUTTON_ACTION.Down:
						if (GetButtonDown (controllerNumber, _Cancel, false) == true) {
							check = true;
						}
						break;
					case TYPE_BUTTON_ACTION.Up:
						if (GetButtonUp (controllerNumber, _Cancel, false) == true) {
							check = true;
						}
						break;
                    default:
                        break;
				}
				break;

            default:
                break;
        }
        return check;
    }

    /// <summary>
    /// Keyboard counterpart of the array button checks, using Input.GetKey, GetKeyDown or GetKeyUp
    /// as chosen by typeAction. A null or empty list, or a KeyCode.None met during the scan, logs
    /// and returns false. In any-mode, a key held before a None entry can still return true first.
    /// </summary>
    private static bool ProcessKeyCodes ( int controllerNumber, KeyCode [] codes, TYPE_BUTTON_ACTION typeAction, bool allNeedToDoAction )
    {
        if ( codes == null || codes.Length == 0 )
        {
            Debug.Log("Manager_Input Error. KeyCodes for PC & EDITOR not asigned!!");
            return false;
        }

        bool[] checkButtons = new bool[codes.Length];
        for ( int j = 0; j < checkButtons.Length; j++ )
        {
            checkButtons[j] = false;
        }

        for ( int i = 0; i < codes.Length; i++ )
        {
            if ( codes[i] == KeyCode.None )
            {
                Debug.Log("Manager_Input Error. Some KeyCode for PC & EDITOR is null or \"None\"!!");
                return false;
            }

            KeyCode codeToProcess = codes[i];
            // Retargets generic joystick codes to a specific pad by rebuilding the enum name:
            // everything after the first 8 characters ("Joystick") is appended to "Joystick" plus
            // the controller number. For example, JoystickButton0 with controller 2 becomes
            // Joystick2Button0. Controller 0 keeps the generic code.
            if ( controllerNumber != 0 && codes[i].ToString ().Contains ( "Joystick" ) )
            {
                codeToProcess = (KeyCode)( Enum.Parse ( typeof ( KeyCode ), "Joystick" + controllerNumber + codes[i].ToString ().Substring ( 8 ) ) );
            }
            switch ( typeAction )
            {
                case TYPE_BUTTON_ACTION.Any:
                    if ( Input.GetKey ( codeToProcess ) )
                    {
                        // Same combination rule as the gamepad arrays. Any-mode returns true on
                        // the first match. All-mode returns false on the first key not held and
                        // true only when the last key also matches.
                        if ( allNeedToDoAction == false || i == codes.Length - 1 )
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if ( allNeedToDoAction == true )
                        {
                            return false;
                        }
                    }
                    break;
                case TYPE_BUTTON_ACTION.Down:
                    if ( Input.GetKeyDown ( codeToProcess ) )
                    {
                        if ( allNeedToDoAction == false || i == codes.Length - 1 )
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if ( allNeedToDoAction == true )
                        {
                            return false;
                        }
                    }
                    break;
                case TYPE_BUTTON_ACTION.Up:
                    if ( Input.GetKeyUp ( codeToProcess ) )
                    {
                        if ( allNeedToDoAction == false || i == codes.Length - 1 )
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if ( allNeedToDoAction == true )
                        {
                            return false;
                        }
                    }
                    break;
            }
        }
        return false;
    }

    #region Joysticks
    public enum ANALOG_SIDE
    {
        None = 0,
        Left = 1,
        Right = 2
    }
    public enum ANALOG_AXIS
    {
        None = 0,
        X = 1,
        Y = 2
    }

    /// <summary>
    /// Return a float value of Analog stick from -1 to 1 (value normally is -0.9 to 0.9)
    /// </summary>
    /// <param name="side"></param>
    /// <param name="axis"></param>
    /// <returns></returns>
    public static float GetAnalogStickValue ( ANALOG_SIDE side, ANALOG_AXIS axis )
    {
        float analogValue = 0.0f;

        for ( int controllerNumber = 1; controllerNumber <= maxPlayers; controllerNumber++ )
        {
            analogValue = GetAnalogStickValue ( controllerNumber, side, axis );
            if ( analogValue != 0 )
            {
                return analogValue;
            }
        }
        return 0.0f;
    }

    /// <summary>
    /// Return a float value of Analog stick from -1 to 1 (value normally is -0.9 to 0.9)
    /// </summary>
    /// <param name="side"></param>
    /// <param name="axis"></param>
    /// <returns></returns>
    public static float GetAnalogStickValue ( int padId, ANALOG_SIDE side, ANALOG_AXIS axis )
    {
        var gamepad = WindowsInputManager.GetGamepad(padId);
        switch ( side )
        {
            case ANALOG_SIDE.Left:
                switch ( axis )
                {
                    case ANALOG_AXIS.X:
                        return gamepad.LeftStick.x;
                    case ANALOG_AXIS.Y:
                        return gamepad.LeftStick.y;
                }
                break;
            case ANALOG_SIDE.Right:
                switch ( axis )
                {
                    case ANALOG_AXIS.X:
                        return gamepad.RightStick.x;
                    case ANALOG_AXIS.Y:
                        return gamepad.RightStick.y;
                }
                break;
        }
        return 0.0f;

    }

    /// <summary>
    /// Return a bool if Back Trigger Pressed is past some amount
    /// </summary>
    /// <returns></returns>
    public static bool LeftBackTriggerPressed ( int padId )
    {
        float offset = 0.2f;
        if ( Input.GetAxis ( "Xbox_BackTriggers" + padId ) > ( offset ) )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Return a bool if Back Trigger Pressed is past some amount
    /// </summary>
    /// <returns></returns>
    public static bool RightBackTriggerPressed ( int padId )
    {
        float offset = -0.2f;
        if ( Input.GetAxis ( "Xbox_BackTriggers" + padId ) < ( offset ) )
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Return a bool if Back Trigger Pressed is past some amount
    /// </summary>
    /// <returns></returns>
    public static bool RightBackTriggerDown ( int padId )
    {
        if ( !RightBackTriggerPressed ( padId ) )
        {
            RTdown = false;
        }

        if ( RTdown )
        {
            return false;
        }

        RTdown = RightBackTriggerPressed ( padId );

        return RTdown;
    }
    /// <summary>
    /// Return a bool if Back Trigger Pressed is past some amount
    /// </summary>
    /// <returns></returns>
    public static bool LeftBackTriggerDown ( int padId )
    {
        if ( !LeftBackTriggerPressed ( padId ) )
        {
            LTdown = false;
        }

        if ( LTdown )
        {
            return false;
        }

        LTdown = LeftBackTriggerPressed ( padId );

        return LTdown;
    }
    /// <summary>
    /// Applies a dead zone in place to the stored vector: components with magnitude strictly below
    /// _axisSensivityInGame become 0. With 0.05, a reading of 0.03 becomes 0, while 0.05 and -0.05
    /// stay. Because it writes back to the slot, repeated calls return the same result until
    /// UpdateVectorMovement refreshes it.
    /// </summary>
    public static Vector3 GetMovementVector3 ( int playerIndex )
    {
        if ( movementVector3[playerIndex].x > 0 && movementVector3[playerIndex].x < _axisSensivityInGame )
        {
            movementVector3[playerIndex].x = 0;
        }
        if ( movementVector3[playerIndex].y > 0 && movementVector3[playerIndex].y < _axisSensivityInGame )
        {
            movementVector3[playerIndex].y = 0;
        }

        if ( movementVector3[playerIndex].x < 0 && movementVector3[playerIndex].x > -_axisSensivityInGame )
        {
            movementVector3[playerIndex].x = 0;
        }
        if ( movementVector3[playerIndex].y < 0 && movementVector3[playerIndex].y > -_axisSensivityInGame )
        {
            movementVector3[playerIndex].y = 0;
        }

        return movementVector3[playerIndex];
    }
    /// <summary>
    /// Takes a 0-based player index and reads pad playerIndex + 1. It must run before
    /// GetMovementVector3 in a frame, or that method returns the previous frame's vector. Z is
    /// always 0.
    /// </summary>
    public void UpdateVectorMovement ( int playerIndex )
    {
        movementVector3[playerIndex] = new Vector3 ( GetAnalogStickValue ( playerIndex + 1, ANALOG_SIDE.Left, ANALOG_AXIS.X ),
                    GetAnalogStickValue ( playerIndex + 1, ANALOG_SIDE.Left, ANALOG_AXIS.Y ) );
        //In the case of analog stick not used, using d-pad
        if ( movementVector3[playerIndex].Equals ( Vector3.zero ) )
        {
            // The d-pad is used only when both stick axes read exactly 0. Left wins over right and
            // down wins over up when both are held. The result is a unit step per axis, e.g. left
            // plus up gives (-1, 1, 0).
            float x = 0f;
            if ( GetButton ( playerIndex + 1, BUTTON.CrossLeftL ) )
            {
                x = -1f;
            }
            else if ( GetButton ( playerIndex + 1, BUTTON.CrossRightL ) )
            {
                x = +1f;
            }
            float y = 0f;
            if ( GetButton ( playerIndex + 1, BUTTON.CrossDownL ) )
            {
                y = -1f;
            }
            else if ( GetButton ( playerIndex + 1, BUTTON.CrossUpL ) )
            {
                y = +1f;
            }
            movementVector3[playerIndex] = new Vector3 ( x, y );
        }
    }

	/// <summary>
	/// Menu navigation test: the stick must pass _axisSensivity strictly, e.g. 0.5 is not enough
	/// but 0.51 is. A d-pad press always counts. Press and any other unhandled action return false.
	/// </summary>
	public static bool ProcessMovement ( int controllerNumber, AXIS_ACTION action )
    {
        switch ( action )
        {
            case AXIS_ACTION.MoveRight:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.X ) > _axisSensivity || GetButton ( controllerNumber, BUTTON.CrossRightL ) == true );
            case AXIS_ACTION.MoveLeft:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.X ) < -_axisSensivity || GetButton ( controllerNumber, BUTTON.CrossLeftL ) == true );
            case AXIS_ACTION.MoveUp:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.Y ) > _axisSensivity || GetButton ( controllerNumber, BUTTON.CrossUpL ) == true );
            case AXIS_ACTION.MoveDown:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.Y ) < -_axisSensivity || GetButton ( controllerNumber, BUTTON.CrossDownL ) == true );

        }
        return false;
    }

    /// <summary>
    /// True as soon as any pad from 1 to maxPlayers reports the movement.
    /// </summary>
    public static bool ProcessMovement ( AXIS_ACTION action )
    {
        for ( int id = 1; id <= maxPlayers; id++ )
        {
            if ( ProcessMovement ( id, action ) )
            {
                return true;
            }
        }
		return false;
    }
    /// <summary>
    /// Same as ProcessMovement but with the in-game threshold, so a small tilt past 0.05 already
    /// counts.
    /// </summary>
    public static bool ProcessAnalogMovement ( int controllerNumber, AXIS_ACTION action )
    {
        switch ( action )
        {
            case AXIS_ACTION.MoveRight:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.X ) > _axisSensivityInGame || GetButton ( controllerNumber, BUTTON.CrossRightL ) == true );
            case AXIS_ACTION.MoveLeft:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.X ) < -_axisSensivityInGame || GetButton ( controllerNumber, BUTTON.CrossLeftL ) == true );
            case AXIS_ACTION.MoveUp:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.Y ) > _axisSensivityInGame || GetButton ( controllerNumber, BUTTON.CrossUpL ) == true );
            case AXIS_ACTION.MoveDown:
                return ( GetAnalogStickValue ( controllerNumber, ANALOG_SIDE.Left, ANALOG_AXIS.Y ) < -_axisSensivityInGame || GetButton ( controllerNumber, BUTTON.CrossDownL ) == true );

        }
        return false;
    }
    /// <summary>
    /// True as soon as any pad from 1 to maxPlayers reports the movement past the in-game
    /// threshold.
    /// </summary>
    public static bool ProcessAnalogMovement ( AXIS_ACTION action )
    {
        for ( int controllerNumber = 1; controllerNumber <= maxPlayers; controllerNumber++ )
        {
            if ( ProcessAnalogMovement ( controllerNumber, action ) )
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #endregion

    #region VIBRATION
    static bool isVibrationInit = false;

    public static void InitVibration ()
    {
    }
    /// <summary>
    /// inputIndex goes straight to WindowsInputManager.GetGamepad. The query methods call that with
    /// ids 1 to maxPlayers, so the same 1-based ids apply here.
    /// </summary>
    public static void Vibrate ( int inputIndex, float amplitudeLow, float amplitudeHigh, float duration ) {
        WindowsInputManager.GetGamepad(inputIndex).Rumble(amplitudeLow, amplitudeHigh, duration);
    }

    public static void StopVibrate ( int inputIndex ) {
        WindowsInputManager.GetGamepad(inputIndex).StopRumble();
    }

    /// <summary>
    /// Uses WindowsInputManager.MaxPlayers directly rather than the cached maxPlayers, so it covers
    /// every pad the manager reports even before Awake has run.
    /// </summary>
    public static void StopAllPadVibration () {
        for ( int i = 1; i <= WindowsInputManager.MaxPlayers; i++ ) {
            WindowsInputManager.GetGamepad(i).StopRumble();
        }
    }

    /// <summary>
    /// Stops rumble on the pad after the given seconds of scaled time. It is an IEnumerator, so it
    /// only runs when started through StartCoroutine.
    /// </summary>
    static IEnumerator VibrateWhileSeconds ( int padId, float seconds ) {
        yield return new WaitForSeconds(seconds);
        StopVibrate(padId);
        WindowsInputManager.GetGamepad(padId).StopRumble();
    }
    #endregion

    #region SINGLE AND MULTI MODE SWITCH Map Mode
    /// <summary>
    /// Guarded so that repeated calls log and set the flag only on the first switch into single
    /// mode.
    /// </summary>
    public static void SetSinglePlayerInput () {
        if (isSingleMode) { return; }
        Debug.Log(">>> setSinglePlayerInput();");
        isSingleMode = true;
    }

    public static void SetTwoPlayerInput () {
        SetTwoPlayerInput(_numberOfControllers);
    }
  
    /// <summary>
    /// Only clears isSingleMode and logs when the mode is currently single. Calls made while
    /// already in multi mode return immediately.
    /// </summary>
    public static void SetTwoPlayerInput (int playerNum) {
        if (!isSingleMode) { return; }
        Debug.Log(">>> setTwoPlayerInput();");
        isSingleMode = false;
    }
    #endregion

    public static bool appletShown = false;
}
