/*
 * Maps Unity's legacy joystick input and the keyboard onto a fixed array of gamepad slots, and
 * tracks which slot each of up to four players uses. Initialize must run before any other member,
 * because it builds the slot array and the assignment table that the rest index into. DetectInput
 * scans for a pressed joystick or key, moves the device it finds into slot 1 and raises
 * OnDetectInputChange. The special joystick id 99 marks the keyboard: GetGamepad returns the
 * shared WindowsKeyboard for any slot that holds it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class WindowsInputManager
{
    /// <summary>
    /// Used as the slot count, as the highest joystick number DetectInput scans, and as the number
    /// of buttons DetectJoystick checks.
    /// </summary>
    public static int joysticksToCheck = 10;

    private static bool initialized;
    private static WindowsGamepad[] gamepads;
    private static WindowsKeyboard windowsKeyboard;

    /// <summary>
    /// Indexed by player minus one; -1 means that player has no gamepad.
    /// </summary>
    private static int[] assignedGamepads;
    private static int lastAssignedGamepad = 0;

    /// <summary>
    /// Updated by SetPlayerKeyboard; DetectInput reports its negation as the "is gamepad" event
    /// argument.
    /// </summary>
    private static bool Player1IsKeyboard = true;

    public static event Action<int, bool> OnDetectInputChange;


    public static string debug_joystick_info = "";

    public static void Initialize()
    {
        Debug.Log("Windows Input manager Initialized.");

        int gamepadsCount = joysticksToCheck;

        windowsKeyboard = new WindowsKeyboard();

        gamepads = new WindowsGamepad[gamepadsCount];

        for (int i = 0; i < gamepads.Length; i++)
        {
            // With fewer than four reported names, slot i maps straight to joystick i+1; otherwise
            // it takes the 1-based position of the (i+1)th non-empty name.
            if (Input.GetJoystickNames().Length < 4)
                gamepads[i] = new WindowsGamepad(i, i + 1);
            else
            {
                lastAssignedGamepad = GetJoystickSlot(i + 1);
                gamepads[i] = new WindowsGamepad(i, lastAssignedGamepad);
            }
        }

        //Keyboard
        gamepads[gamepadsCount - 1] = new WindowsGamepad(gamepadsCount - 1, 99);

        // The table holds four players, whatever the slot count.
        assignedGamepads = new int[4];

        for (int i = 0; i < 4; i++)
            assignedGamepads[i] = -1;

        initialized = true;
    }

    public static void DetectSteamGamepad(int gamepadIndex)
    {
        Steamworks.InputHandle_t inputHandle = Steamworks.SteamInput.GetControllerForGamepadIndex(gamepadIndex);

        Debug.Log("Steam handle = " + inputHandle.m_InputHandle);

        // A zero handle means no controller at that index, so the active handle is left unchanged.
        if (inputHandle.m_InputHandle == 0)
        {
            Debug.Log("Mando no válido");
            return;
        }

        switch (Steamworks.SteamInput.GetInputTypeForHandle(inputHandle))
        {
            case Steamworks.ESteamInputType.k_ESteamInputType_Unknown:
                Debug.Log("¡Dispositivo desconocido!\n");
                break;
            case Steamworks.ESteamInputType.k_ESteamInputType_SteamController:
                Debug.Log("¡Steam Controller!\n");
                break;
            case Steamworks.ESteamInputType.k_ESteamInputType_XBox360Controller:
                Debug.Log("¡Mando XBox 360!\n");
                break;
            case Steamworks.ESteamInputType.k_ESteamInputType_XBoxOneController:
                Debug.Log("¡Mando XBox One!\n");
                break;
            case Steamworks.ESteamInputType.k_ESteamInputType_GenericGamepad:
                Debug.Log("¡XInput genérico!\n");
                break;
            case Steamworks.ESteamInputType.k_ESteamInputType_PS4Controller:
                Debug.Log("¡Mando PS4!\n");
                break;
            default:
                break;
        }

        SteamManager.activeInputHandle = inputHandle;
    }

    /// <summary>
    /// Returns a 1-based Unity slot. For example, names ["", "PadA", "", "PadB"] with number 2
    /// count PadA at i=1 and PadB at i=3, so the result is 4.
    /// </summary>
    private static int GetJoystickSlot(int number)
    {
        int slotCounter = 0;
        bool found = false;

        for (int i = 0; i < Input.GetJoystickNames().Length; i++)
        {
            if (Input.GetJoystickNames()[i] != "")
                slotCounter++;


            if (slotCounter == number)
            {
                slotCounter = i;
                found = true;
                break;
            }
        }

        if (found == false)
        {
            Debug.LogError("Not found for gamepad " + number);
            // When too few names are non-empty, the result is one past lastAssignedGamepad, the
            // value returned for the previous slot.
            slotCounter = lastAssignedGamepad;
        }

        return slotCounter + 1;
    }

    public static void SetPlayerKeyboard(bool isKeyboard)
    {
        Player1IsKeyboard = isKeyboard;
        // Swaps the keyboard id 99 into slot 1, so player 1 gets the keyboard from GetGamepad.
        if (isKeyboard)
            RemapGamepadToIndex(99, 1);
    }

    private static void DisplayGamepadInfo()
    {
        Debug.Log(GetGamepadInfo());
    }

    public static string GetGamepadInfo()
    {
        string infoString = "";
        for (int i = 0; i < gamepads.Length; i++)
        {
            infoString += $"Gamepad {i} is {(gamepads[i].RealJoystickID != 0 ? gamepads[i].RealJoystickID.ToString() : "Keyboard or none")}\n";
        }

        return infoString;
    }

    public static WindowsGamepad GetGamepad(int player)
    {
        // player is 1-based. The keyboard object is initialized lazily, on the first request for a
        // slot holding 99.
        if (gamepads[player - 1].RealJoystickID == 99)
        {
            if (!windowsKeyboard.Initialized)
                windowsKeyboard.InitializeKeyboard();

            return windowsKeyboard;
        }
        return gamepads[player - 1];
    }

    public static int MaxPlayers
    {
        get
        {
            if (gamepads == null)
            {
                // Before Initialize the array is null, so four is reported.
                return 4;
            }
            return gamepads.Length;
        }
    }

    public static void UpdateGamepadDetection()
    {
        // Detection runs only when no player has a gamepad, or outside multiplayer mode.
        if (IsAnyGamepadAssigned() == false || GameManager.Instance.GameplayMode != GameMode.Multiplayer)
            DetectInput();
    }

    public static void Update()
    {
        for (int i = 0; i < gamepads.Length; i++)
        {
            gamepads[i].Update();
        }
    }

    /// <summary>
    /// Swaps ids between slots. newJoystickId is a 1-based slot index. For example, with slots
    /// [1,2,...,9,99], RemapGamepadToIndex(99, 1) gives slot 10 the id 1 and slot 1 the id 99.
    /// </summary>
    public static void RemapGamepadToIndex(int currentJoystickId, uint newJoystickId)
    {
        for (int i = 0; i < gamepads.Length; i++)
        {
            if (gamepads[i].RealJoystickID == currentJoystickId)
            {
                Debug.Log($"WindowsInputManager: Gamepad #{gamepads[newJoystickId - 1].RealJoystickID} remaped as #{i + 1}");
                // Each slot holding currentJoystickId takes the target slot's old id, so no id is
                // lost.
                gamepads[i].RealJoystickID = gamepads[newJoystickId - 1].RealJoystickID;
            }
        }
        Debug.Log($"WindowsInputManager: Gamepad #{currentJoystickId} remaped as #{newJoystickId}");
        gamepads[newJoystickId - 1].RealJoystickID = currentJoystickId;
    }

    public static void UnAssignGamepad(int player)
    {
        assignedGamepads[player - 1] = -1;
    }

    public static void UnAssignAllGamepads()
    {
        for (int i = 0; i < assignedGamepads.Length; i++)
            assignedGamepads[i] = -1;
    }

    public static int GetGamepadAssigned(int player)
    {
        return assignedGamepads[player - 1];
    }

    public static bool IsGamepadAssigned(int gamepad)
    {
        for (int i = 0; i < assignedGamepads.Length; i++)
        {
            if (assignedGamepads[i] == gamepad)
                return true;
        }

        return false;
    }

    public static void AssignGamepad(int player, int gamepad)
    {
        assignedGamepads[player - 1] = gamepad;
    }

    public static int AssignedGamepads()
    {
        int counter = 0;
        for (int i = 0; i < assignedGamepads.Length; i++)
        {
            if (assignedGamepads[i] != -1)
                counter++;
        }

        return counter;
    }

    /// <summary>
    /// Returns the zero-based index of the first free player entry, or -1 when all four are taken.
    /// </summary>
    public static int GetNextUnassignedGamepad()
    {
        for (int i = 0; i < assignedGamepads.Length; i++)
        {
            if (assignedGamepads[i] == -1)
                return i;
        }

        return -1;
    }

    public static bool IsAnyGamepadAssigned()
    {
        bool result = false;

        for (int i = 0; i < assignedGamepads.Length; i++)
        {
            if (assignedGamepads[i] != -1)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public static bool IsInitialized { get => initialized; }

    public static bool DetectInput()
    {
        int gamepadToAssign = -1;
        bool detected = false;

        int jStart = 1;

        // Joystick ids are 1-based and match the numbers inside the input axis and button names.
        for (gamepadToAssign = jStart; gamepadToAssign <= joysticksToCheck; gamepadToAssign++)
        {
            if (DetectJoystick(gamepadToAssign))
            {
                // The first joystick with activity moves into slot 1 and turns keyboard mode off.
                RemapGamepadToIndex(gamepadToAssign, 1);
                SetPlayerKeyboard(false);
                detected = true;

                break;
            }
        }


        if (detected == false)
        {
            if (Input.anyKey)
            {
                // Goes through every KeyCode value. The first pressed key decides the result: a
                // mouse or joystick key name makes the method return false without raising the
                // event.
                foreach (KeyCode vKey in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKey(vKey))
                    {
                        if (vKey.ToString().Contains("Mouse")) return false;
                        else if (vKey.ToString().Contains("Joystick")) return false;
                        detected = true;
                        SetPlayerKeyboard(true);
                        break;
                    }
                }
            }
        }

        // After a joystick the first argument is its id. After a key it is joysticksToCheck + 1
        // (11 by default), because the scan loop ran to its end.
        if (detected)
            OnDetectInputChange?.Invoke(gamepadToAssign, Player1IsKeyboard == false);
        return detected;
    }

    private static bool DetectJoystick(int joystickId)
    {
        bool result = false;

        // Each name must exist in the project's Input Manager settings, since Unity's legacy Input
        // throws for unknown axis or button names.
        string[] axisList = new string[]
        {
            "win_leftstick" + joystickId + "horizontal",
            "win_leftstick" + joystickId + "horizontal",
            "win_leftstick" + joystickId + "vertical",

            "win_rightstick" + joystickId + "horizontal",
            "win_rightstick" + joystickId + "vertical",

            "win_dpad" + joystickId + "horizontal",
            "win_dpad" + joystickId + "vertical",
        };

        for (int b = 0; b < joysticksToCheck; b++)
        {
            // Buttons 0 to joysticksToCheck - 1 are checked, and the method returns on the first
            // one held.
            result |= Input.GetButton("win_joystick" + joystickId + "_button_" + b);

            if (result)
                return result;
        }

        for (int b = 0; b < axisList.Length; b++)
        {
            // An axis counts only when it is pushed past half its range, which ignores small stick
            // drift.
            result |= Mathf.Abs(Input.GetAxis(axisList[b])) > 0.5;

            if (result)
                return result;
        }
        // Runs only when nothing was detected, refreshing the slot report in debug_joystick_info.
        JoystickTest();
        return result;
    }

    private static int totalJoysticks = 0;
    private static int activeJoysticks = 0;

    private static void JoystickTest()
    {
        string debug_info = "";

        // Unity can keep empty names for disconnected slots, so the total slot count and the count
        // of non-empty names can differ.
        totalJoysticks = Input.GetJoystickNames().Length;
        activeJoysticks = 0;

        for (int i = 0; i < totalJoysticks; i++)
        {
            if (Input.GetJoystickNames()[i] != "")
                activeJoysticks++;

            debug_info += $"Slot_{i} Joystick {i + 1} = {Input.GetJoystickNames()[i]}\n";
        }

        debug_info = $"Total Joystick slots = {totalJoysticks}, Active joysticks = {activeJoysticks}\n\n" + debug_info;

        // The public string is replaced only when the report changes.
        if (debug_joystick_info != debug_info)
        {
            debug_joystick_info = debug_info;
        }
    }

    private static void JoystickButtonTest()
    {
        string debug_info = "";

        var axisList = new string[]
        {
            "win_leftstick_joystickId_horizontal",
            "win_leftstick_joystickId_vertical",

            "win_rightstick_joystickId_horizontal",
            "win_rightstick_joystickId_vertical",

            "win_dpad_joystickId_horizontal",
            "win_dpad_joystickId_vertical",
        };

        for (int j = 1; j <= joysticksToCheck; j++)
        {
            for (int b = 0; b < 16; b++) //buttons index
            {
                if (Input.GetButton("win_joystick" + j + "_button_" + b))
                    debug_info += $"DetectedJoystick {j} win_joystick{j}_button_{b}\n";
            }

            for (int b = 0; b < axisList.Length; b++) //axes index
            {
                // "_joystickId_" is replaced by the number. For j=2,
                // "win_leftstick_joystickId_horizontal" becomes "win_leftstick2horizontal", which
                // matches the names DetectJoystick builds. Any nonzero raw value counts here.
                if (Mathf.Abs(Input.GetAxisRaw(axisList[b].Replace("_joystickId_", j.ToString()))) > 0)
                {
                    debug_info += $"DetectedJoystick {j} {axisList[b]} " + Input.GetAxis(axisList[b].Replace("_joystickId_", j.ToString())) + "\n";
                }
            }
        }

        // Logs only when a button or axis showed activity.
        if (debug_info != "")
            Debug.LogError(debug_info);
    }
}
