/*
 * Wraps one physical controller that is read through Unity's legacy Input manager, building every
 * axis and button name from realJoystickID, and drives vibration through SteamInput on the handle
 * held by SteamManager. Face, shoulder, stick-click, View and Menu buttons come straight from
 * Unity's per-frame button state. The d-pad and the two triggers are analog axes, turned into
 * booleans with the 0.4 threshold. Their press and release edges come from Update, which compares
 * each reading with the one stored on the previous call, so Update must run once per frame before
 * those properties are read. Update also counts down the rumble timer and stops vibration when it
 * runs out.
 */
using UnityEngine;
using Steamworks;

public class WindowsGamepad
{
    /// <summary>
    /// Threshold shared by the d-pad and the triggers: a reading must go past 0.4 in size to count
    /// as pressed, so 0.3 reads as released and 0.5 as pressed.
    /// </summary>
    private static readonly float DEADZONE = 0.4f;
    /// <summary>
    /// Logical index that is only reported back by GetGamepadID; every input read uses
    /// realJoystickID instead.
    /// </summary>
    private int gamepadID;
    /// <summary>
    /// Joystick number spliced into every Input name, e.g. 2 yields "win_joystick2_button_0" for
    /// button A.
    /// </summary>
    private int realJoystickID;
    /// <summary>
    /// Seconds of vibration left; counted down in Update and zeroed by StopRumble.
    /// </summary>
    private float rumbleDuration;

    /// <summary>
    /// True only on the Update call where R2 first crosses the threshold; r2FramesDown counts the
    /// consecutive calls it has stayed above it.
    /// </summary>
    private bool r2WasDown = false;
    private int r2FramesDown = 0;

    private bool l2WasDown = false;
    private int l2FramesDown = 0;

    /// <summary>
    /// Set by Rumble and cleared by StopRumble; it gates both, so each start or stop is sent once
    /// per transition.
    /// </summary>
    private bool vibrating = false;

    /// <summary>
    /// Indexed down, up, left, right; dpadPrev holds the readings from the last Update, and the
    /// other two arrays hold the edges derived from them.
    /// </summary>
    private bool[] dpadPrev = new bool[4];
    private bool[] dpadPressed = new bool[4];
    private bool[] dpadReleased = new bool[4];

    public int RealJoystickID { get => realJoystickID; set => realJoystickID = value; }

    /// <summary>
    /// Leaves both ids at 0, so reads target joystick 0 until SetGamepadID or RealJoystickID
    /// assigns another.
    /// </summary>
    public WindowsGamepad()
    {

    }

    public WindowsGamepad(int gamepadID, int realJoystickID)
    {
        this.gamepadID = gamepadID;
        this.realJoystickID = realJoystickID;

        Debug.Log("GAMEPAD " + gamepadID + " is joystick " + realJoystickID);
    }

    public int GetGamepadID()
    {
        return gamepadID;
    }

    /// <summary>
    /// Rebinds both ids at once; the d-pad arrays and trigger counters keep their values until the
    /// next Update.
    /// </summary>
    public void SetGamepadID(int gamepadID, int realJoystickID)
    {
        this.gamepadID = gamepadID;
        this.realJoystickID = realJoystickID;
        Debug.Log("GAMEPAD " + gamepadID + " is joystick " + realJoystickID);
    }

    public void Update()
    {
        Debug.Log("[Rumble] Update rumbleDuration = " + rumbleDuration);

        // The timer only runs while it is positive, so a Rumble with a duration of zero or less
        // lasts until StopRumble is called. At 60 updates per second, a 0.5 second rumble reaches
        // zero after about 30 calls.
        if (rumbleDuration > 0)
        {
            rumbleDuration -= Time.deltaTime;

            if (rumbleDuration <= 0)
            {
                StopRumble();
            }
        }

        // This order must match the indices read by the DPad...Down and DPad...Up properties
        // below.
        bool[] dpadNow = { DPadDown, DPadUp, DPadLeft, DPadRight };
        for (int i = 0; i < 4; i++)
        {
            // Pressed is true only when the direction is past the threshold now but was not on the
            // last call; released is the reverse. Storing the current reading afterwards makes
            // each edge last for one Update.
            dpadPressed[i] = dpadNow[i] && !dpadPrev[i];
            dpadReleased[i] = !dpadNow[i] && dpadPrev[i];
            dpadPrev[i] = dpadNow[i];
        }

        // While the trigger is held the counter goes 1, 2, 3..., so l2WasDown is true only on the
        // first held call; it resets once the trigger falls to 0.4 or below.
        if (L2Pressed == false)
        {
            l2FramesDown = 0;
            l2WasDown = false;
        }
        else
        {
            l2FramesDown++;
            if (l2FramesDown == 1)
                l2WasDown = true;
            else
                l2WasDown = false;
        }

        if (R2Pressed == false)
        {
            r2FramesDown = 0;
            r2WasDown = false;
        }
        else
        {
            r2FramesDown++;
            if (r2FramesDown == 1)
                r2WasDown = true;
            else
                r2WasDown = false;
        }
    }

    /// <summary>
    /// Ignored while already vibrating, so a second call neither restarts nor extends the timer.
    /// The flag and timer are set even with no active Steam handle, so Update still calls
    /// StopRumble when the time is up.
    /// </summary>
    public virtual void Rumble(float amplitudeLow, float amplitudeHigh, float duration)
    {
        if (vibrating == false)
        {
            rumbleDuration = duration;
            vibrating = true;

            if (SteamManager.activeInputHandle != null)
            {
                Debug.Log("Active handle correct. Vib duration = " + rumbleDuration);
                SteamInput.TriggerVibration(SteamManager.activeInputHandle, 10000, 10000);
            }
        }
    }

    /// <summary>
    /// Does nothing when not vibrating; otherwise it clears the timer so Update stops counting,
    /// then sends zero to both motors if a Steam handle is active.
    /// </summary>
    public void StopRumble()
    {
        if (vibrating == true)
        {
            vibrating = false;
            rumbleDuration = 0;

            if (SteamManager.activeInputHandle != null)
            {
                Debug.Log("[Rumble] Active handle correct. Stop vib");
                SteamInput.TriggerVibration(SteamManager.activeInputHandle, 0, 0);
            }
        }
    }

    /// <summary>
    /// True while any listed control is held; the triggers count through the 0.4 threshold, and
    /// View and the d-pad are not part of the check.
    /// </summary>
    public bool AnyButton
    {
        get
        {
            return ButtonA || ButtonB || ButtonX || ButtonY || Menu || L3 || R3 || L2Pressed || R2Pressed || R1 || L1;
        }
    }
    /// <summary>
    /// Mixes Unity's per-frame button-down state with L2Down and R2Down, which depend on Update
    /// having run this frame.
    /// </summary>
    public bool AnyButtonDown
    {
        get
        {
            return ButtonADown || ButtonBDown || ButtonXDown || ButtonYDown || MenuDown || L3Down || R3Down || L2Down || R2Down || R1Down || L1Down;
        }
    }
    public bool AnyButtonUp
    {
        get
        {
            return ButtonAUp || ButtonBUp || ButtonXUp || ButtonYUp || MenuUp || L3Up || R3Up || R1Up || L1Up;
        }
    }

    /// <summary>
    /// Each button is a Unity input name built from realJoystickID and a fixed button number; that
    /// name must be defined in the Input Manager.
    /// </summary>
    public virtual bool ButtonA => Input.GetButton("win_joystick" + realJoystickID + "_button_0");

    public virtual bool ButtonADown => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_0");

    public virtual bool ButtonAUp => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_0");

    public virtual bool ButtonB => Input.GetButton("win_joystick" + realJoystickID + "_button_1");

    public virtual bool ButtonBDown => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_1");

    public virtual bool ButtonBUp => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_1");

    public virtual bool ButtonX => Input.GetButton("win_joystick" + realJoystickID + "_button_2");

    public virtual bool ButtonXDown => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_2");

    public virtual bool ButtonXUp => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_2");

    public virtual bool ButtonY => Input.GetButton("win_joystick" + realJoystickID + "_button_3");

    public virtual bool ButtonYDown => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_3");

    public virtual bool ButtonYUp => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_3");

    public virtual bool L1 => Input.GetButton("win_joystick" + realJoystickID + "_button_4");

    public virtual bool L1Down => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_4");

    public virtual bool L1Up => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_4");

    public virtual bool R1 => Input.GetButton("win_joystick" + realJoystickID + "_button_5");

    public virtual bool R1Down => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_5");

    public virtual bool R1Up => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_5");

    public virtual bool View => Input.GetButton("win_joystick" + realJoystickID + "_button_6");

    public virtual bool ViewDown => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_6");

    public virtual bool ViewUp => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_6");

    public virtual bool Menu => Input.GetButton("win_joystick" + realJoystickID + "_button_7");

    public virtual bool MenuDown => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_7");

    public virtual bool MenuUp => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_7");

    public virtual bool L3 => Input.GetButton("win_joystick" + realJoystickID + "_button_8");

    public virtual bool L3Down => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_8");

    public virtual bool L3Up => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_8");

    public virtual bool R3 => Input.GetButton("win_joystick" + realJoystickID + "_button_9");

    public virtual bool R3Down => Input.GetButtonDown("win_joystick" + realJoystickID + "_button_9");

    public virtual bool R3Up => Input.GetButtonUp("win_joystick" + realJoystickID + "_button_9");

    /// <summary>
    /// Down means a negative vertical reading, e.g. -0.6 against -0.4 gives true; readings from
    /// -0.4 to 0.4 count as neither up nor down.
    /// </summary>
    public virtual bool DPadDown => Input.GetAxis("win_dpad" + realJoystickID + "vertical") < -DEADZONE;

    public virtual bool DPadUp => Input.GetAxis("win_dpad" + realJoystickID + "vertical") > DEADZONE;

    public virtual bool DPadLeft => Input.GetAxis("win_dpad" + realJoystickID + "horizontal") < -DEADZONE;

    public virtual bool DPadRight => Input.GetAxis("win_dpad" + realJoystickID + "horizontal") > DEADZONE;

    /// <summary>
    /// These come from the arrays filled in Update, so they reflect the last Update call rather
    /// than the moment of reading.
    /// </summary>
    public virtual bool DPadDownDown => dpadPressed[0];

    public virtual bool DPadUpDown => dpadPressed[1];

    public virtual bool DPadLeftDown => dpadPressed[2];

    public virtual bool DPadRightDown => dpadPressed[3];

    public virtual bool DPadDownUp => dpadReleased[0];

    public virtual bool DPadUpUp => dpadReleased[1];

    public virtual bool DPadLeftUp => dpadReleased[2];

    public virtual bool DPadRightUp => dpadReleased[3];

    public virtual Vector2 LeftStick
    {
        get
        {
            float x = Input.GetAxis("win_leftstick" + realJoystickID + "horizontal");
            // The vertical axis is negated before it is returned, so a raw reading of 0.7 comes
            // back as y = -0.7.
            float y = -Input.GetAxis("win_leftstick" + realJoystickID + "vertical");

            return new Vector2(x, y);
        }
    }
    public virtual Vector2 RightStick
    {
        get
        {
            float x = Input.GetAxis("win_rightstick" + realJoystickID + "horizontal");
            float y = -Input.GetAxis("win_rightstick" + realJoystickID + "vertical");

            return new Vector2(x, y);
        }
    }

    /// <summary>
    /// Raw trigger value; L2Pressed, and through it L2Down and AnyButton, compare it with DEADZONE.
    /// </summary>
    public virtual float L2 => Input.GetAxis("win_joystick" + realJoystickID + "_left_trigger");

    public virtual float R2 => Input.GetAxis("win_joystick" + realJoystickID + "_right_trigger");

    public virtual bool L2Pressed => L2 > DEADZONE;

    public virtual bool R2Pressed => R2 > DEADZONE;

    public virtual bool L2Down => l2WasDown;

    public virtual bool R2Down => r2WasDown;

    public virtual bool L2Up
    {
        get
        {
            Debug.LogWarning("L2Up not defined for windowsGamepad. Returning L2Down");
            return l2WasDown;
        }
    }

    public virtual bool R2Up
    {
        get
        {
            Debug.LogWarning("R2Up not defined for windowsGamepad. Returning R2Down");
            return r2WasDown;
        }
    }
}
