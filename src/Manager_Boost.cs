/*
 * Applies inspector-set frame-rate, physics-timestep, quality, resolution, time-scale and gravity
 * settings to Unity's Time, QualitySettings, Screen and Physics. Awake copies most fields into
 * static mirrors that other classes read without a reference, resolves AUTODETECT to HIGH and
 * applies the low or high timestep set. Start then applies the saved resolution and quality read
 * through SaveManager, which can replace those timesteps, and derives vSync and target frame rate
 * from maxFPS. Update keeps time scale and gravity in step with the inspector, and OnGUI draws a
 * smoothed frame-time readout.
 */
using EasyRoads3Dv3;
using UnityEngine;

public class Manager_Boost : MonoBehaviour
{
    public enum MAX_FPS
    {
        Unlimited = 0,
        fps60,
        fps30
    }

    public enum PERFORMANCE_MODE
    {
        OFF = 0,
        AUTODETECT,
        LOW,
        HIGH,
    }

    public enum RESOLUTIONS
    {
        DEFAULT = 0,
        _1280x720,
        _1408x792,
        _1600x900,
        _1920x1080
    }

    [Header("FPS Settings")]
    [Space(5)]
    public MAX_FPS maxFPS;
    /// <summary>
    /// Replaces maxFPS in Awake when the performance mode resolves to LOW; Start reads maxFPS
    /// afterwards, so this value wins in that mode.
    /// </summary>
    public MAX_FPS maxFPSLow = MAX_FPS.fps60;
    public bool bigFPSCounter = false;

    /// <summary>
    /// Colour and size of the large counter drawn by OnGUI when bigFPSCounter is set; FPSSize is a
    /// percentage of screen height, so 16 on a 1080-pixel screen gives a 172-pixel font.
    /// </summary>
    public Color FPSColor = new Color(0f, 1f, 1f, 0.6f);
    public int FPSSize = 16;
    public bool ShowFPS = true;

    [Header("Performance Settings")]
    [Space(5)]
    public PERFORMANCE_MODE performanceMode = PERFORMANCE_MODE.AUTODETECT;
    public bool changeCameraFarPlanes = false;
    public float cameraFarPlaneSinglePlayer = 900f;
    public float cameraFarPlaneMultiplayer = 700f;
    public float distanceToHideAIParticles = 150f;
    public bool changeIADetectionFrequency = false;
    public float IADetectionFrequency = 0.1f; // time in seconds
    public bool modifyWheelSpinSpeedAt30fps = false;
    public float smokeAmplificationLow = 1;
    public bool changeNumberOfCarsPcLow = false;
    /// <summary>
    /// Static mirrors written once in Awake from the instance fields, so they hold inspector values
    /// only after this component has woken.
    /// </summary>
    public static PERFORMANCE_MODE _performanceMode;
    public static bool _changeCameraFarPlanes = false;
    public static float _cameraFarPlaneSinglePlayer;
    public static float _cameraFarPlaneMultiPlayer;
    public static bool _changeIADetectionFrequency = false;
    public static float _IADetectionFrequency; // in seconds
    public static bool _modifyWheelSpinSpeed = false;
    public static float _smokeAmplificationLow;
    public static bool _changeNumberOfCarsPcLow = false;

    [Header("Physics Settings Low")]
    [Space(5)]
    public float fixedTimestep = 0.02f;
    public float maximumAllowedTimestep = 1f / 3f;
    public float maximumParticleTimestep = 0.03f;
    [Header("Physics Settings High")]
    [Space(5)]
    public float fixedTimestepHigh = 0.02f;
    public float maximumAllowedTimestepHigh = 1f / 3f;
    public float maximumParticleTimestepHigh = 0.03f;
    public static float _fixedTimestepLow;
    public static float _maximumAllowedTimestepLow;
    public static float _maximumParticleTimestepLow;
    public static float _fixedTimestepHigh;
    public static float _maximumAllowedTimestepHigh;
    public static float _maximumParticleTimestepHigh;

    [Header("Time and Gravity Settings")]
    [Space(5)]
    public float timeScale = 1.0f;
    public float gravity = -9.81f;
    /// <summary>
    /// Rewritten from the instance fields every frame in Update, so a value assigned here by
    /// another class lasts at most one frame.
    /// </summary>
    public static float _gravity;
    public static float _timeScale;

    /// <summary>
    /// Index into possibleResolutions used when no resolution has been saved; each entry must have
    /// the form width x height, such as 1280x720.
    /// </summary>
    public int defaultResolutionIndex = 0;
    public string[] possibleResolutions;
    public bool defaultFullScreen;
    public bool debug_hidePcOptionsOnPc;
    public static string _qualityLow;
    public static string _qualityMedium;
    public static string _qualityHigh;
    public static int _defaultResolutionIndex = 0;
    public static string[] _possibleResolutions;
    public static bool _defaultFullScreen;
    public static bool _debug_hidePcOptionsOnPc;
    public static bool _hideLanguageOptionsOnPc = false;
    public static bool _hideLanguageOptionsOnConsole = false;
    [Header("Windows Settings")]
    [Space(5)]
    public string qualityLow = "Low";
    public string qualityMedium = "Medium";
    public string qualityHigh = "High";
    public bool hideLanguageOptionsOnPc = true;
    public bool hideLanguageOptionsOnConsole = true;

    [Header("Boost Mode Settings (Switch)")]
    [Space(5)]
    public int boostWidth;
    public int boostHeight;
    public int boostHz;
    public string boostQualityName;

    [Header("Normal Mode Settings (Switch)")]
    [Space(5)]
    public int normalWidth;
    public int normalHeight;
    public int normalHz;
    public string normalQualityName;
    

    [Header("Test by Input")]
    [Tooltip("Leave on \"None\" to skip this test.")]
    public KeyCode inputKeyCode = KeyCode.Joystick1Button8;

    private string modo = "";
    /// <summary>
    /// Exponential moving average of unscaled frame time, updated by OnGUI.
    /// </summary>
    private float deltaTime = 0.0f;
    /// <summary>
    /// Last values applied to Time and Physics; starting at 1 and -9.81 means matching inspector
    /// values are not re-applied on the first Update.
    /// </summary>
    private float currentTimeScale = 1f;
    private float currentGravity = -9.81f;

    [Header("Switch Settings")]
    [Space(5)]
    public bool ControlQuality;
    public bool notSuspendMainThreadWhileLoseFocus = false;

    /// <summary>
    /// Holds 0, 1 or 2 derived from maxFPS; _vSyncCount publishes the value chosen in Start.
    /// </summary>
    private int vSyncCount = 0;
    [HideInInspector]
    public static int _vSyncCount = 0;

    private static bool isOpModeChanged = false;
    public static bool isOpModeChanged_Input = false;
    public static bool isHandheldMode = false;
    /// <summary>
    /// Set by either override method and cleared by ResetInitialParameters; being static, it
    /// reflects the latest call from any instance.
    /// </summary>
    public static bool overritedParameters = false;

    /// <summary>
    /// Snapshot of the Switch display fields taken in Awake, before any override, so
    /// ResetInitialParameters can bring the inspector values back.
    /// </summary>
    private int initial_boostWidth;
    private int initial_boostHeight;
    private int initial_boostHz;
    private string initial_boostQualityName;
    private int initial_normalWidth;
    private int initial_normalHeight;
    private int initial_normalHz;
    private string initial_normalQualityName;
    private bool needToChangeModeByOverride;


    /// <summary>
    /// Runs before Start, so statics and timesteps are in place before InitWindowsSettings may
    /// replace the timesteps from the saved quality.
    /// </summary>
    void Awake()
    {
        _fixedTimestepLow = fixedTimestep;
        _maximumAllowedTimestepLow = maximumAllowedTimestep;
        _maximumParticleTimestepLow = maximumParticleTimestep;

        _fixedTimestepHigh = fixedTimestepHigh;
        _maximumAllowedTimestepHigh = maximumAllowedTimestepHigh;
        _maximumParticleTimestepHigh = maximumParticleTimestepHigh;

        _timeScale = timeScale;
        _gravity = gravity;

        /// <windows>
        _debug_hidePcOptionsOnPc = debug_hidePcOptionsOnPc;
        _hideLanguageOptionsOnPc = hideLanguageOptionsOnPc;
        _hideLanguageOptionsOnConsole = hideLanguageOptionsOnConsole;
        /// </windows>

        /// <Switch>
        //boost
        initial_boostWidth = boostWidth;
        initial_boostHeight = boostHeight;
        initial_boostHz = boostHz;
        initial_boostQualityName = boostQualityName;

        //normal
        initial_normalWidth = normalWidth;
        initial_normalHeight = normalHeight;
        initial_normalHz = normalHz;
        initial_normalQualityName = normalQualityName;
        /// </Switch>

        _changeCameraFarPlanes = changeCameraFarPlanes;
        _cameraFarPlaneSinglePlayer = cameraFarPlaneSinglePlayer;
        _cameraFarPlaneMultiPlayer = cameraFarPlaneMultiplayer;
        _changeIADetectionFrequency = changeIADetectionFrequency;
        _IADetectionFrequency = IADetectionFrequency;
        _performanceMode = performanceMode;
        _modifyWheelSpinSpeed = modifyWheelSpinSpeedAt30fps;
        _smokeAmplificationLow = smokeAmplificationLow;
        _changeNumberOfCarsPcLow = changeNumberOfCarsPcLow;

        /// <windows>
        _qualityLow = qualityLow;
        _qualityMedium = qualityMedium;
        _qualityHigh = qualityHigh;
        _possibleResolutions = possibleResolutions;
        _defaultResolutionIndex = defaultResolutionIndex;
        _defaultFullScreen = defaultFullScreen;
        /// </windows>

        if (_performanceMode == PERFORMANCE_MODE.AUTODETECT)
        {
            _performanceMode = PERFORMANCE_MODE.HIGH;//default
        }

        // In LOW mode maxFPS is swapped before Start reads it, and the AI particle hide distance
        // is handed to DirectorUp.
        if (_performanceMode == PERFORMANCE_MODE.LOW)
        {
            maxFPS = maxFPSLow;
            DirectorUp._minDistanceToHideAIParticles = distanceToHideAIParticles;
            Time.fixedDeltaTime = fixedTimestep;
            Time.maximumDeltaTime = maximumAllowedTimestep;
            Time.maximumParticleDeltaTime = maximumParticleTimestep;
        }
        else if (_performanceMode == PERFORMANCE_MODE.HIGH)
        {
            Time.fixedDeltaTime = fixedTimestepHigh;
            Time.maximumDeltaTime = maximumAllowedTimestepHigh;
            Time.maximumParticleDeltaTime = maximumParticleTimestepHigh;
        }
    }

    // Use this for initialization
    void Start()
    {
        //windows settings
        InitWindowsSettings();
        // Language setup depends on the instance flag; the static copy is not consulted here.
        if (!hideLanguageOptionsOnPc)
        {
            InitLanguageSettings();
        }

        // Maps the cap to a vSync interval: fps60 waits one vertical blank per frame, fps30 waits
        // two, and Unlimited turns vSync off.
        switch (maxFPS)
        {
            case MAX_FPS.Unlimited:
                vSyncCount = 0;
                break;
            case MAX_FPS.fps60:
                vSyncCount = 1;
                break;
            case MAX_FPS.fps30:
                vSyncCount = 2;
                break;

        }

        // The target is 60 divided by the interval, so fps30 gives vSyncCount 2 and a target of
        // 30; Unlimited stores 0.
        if (vSyncCount > 0)
        {
            Application.targetFrameRate = 60 / vSyncCount;
        }
        else
        {
            Application.targetFrameRate = 0;
        }

        QualitySettings.vSyncCount = vSyncCount;
        _vSyncCount = vSyncCount;

        SwitchPerformanceMode();
    }

    /// <summary>
    /// Restores the Switch settings captured in Awake, marks that a mode change is due and clears
    /// the static override flag.
    /// </summary>
    public void ResetInitialParameters()
    {

        boostWidth = initial_boostWidth;
        boostHeight = initial_boostHeight;
        boostHz = initial_boostHz;
        boostQualityName = initial_boostQualityName;

        normalWidth = initial_normalWidth;
        normalHeight = initial_normalHeight;
        normalHz = initial_normalHz;
        normalQualityName = initial_normalQualityName;

        needToChangeModeByOverride = true;
        overritedParameters = false;
    }

    private void InitLanguageSettings()
    {
        Localization.instance.InitLanguageSettings();
    }

    /// <summary>
    /// Reads saved resolution, fullscreen and quality choices, falling back to the inspector
    /// defaults and to quality 2 (High).
    /// </summary>
    private void InitWindowsSettings()
    {
        string[] qualities = new string[3] { qualityLow, qualityMedium, qualityHigh };
        int resolutionIndex = SaveManager.GetInt("ResolutionIndex", defaultResolutionIndex);
        int fullscreen = SaveManager.GetInt("Fullscreen", defaultFullScreen ? 1:0);
        int qualityIndex = SaveManager.GetInt("QualityIndex", 2);

        // Fullscreen is set first because SetResolution below passes Screen.fullScreen.
        Screen.fullScreen = fullscreen == 1;

        //fullscreen = 0:windowed - 1:fullscreen
        //qualityIndex = 0:Low - 1:Medium - 2:High

        if (possibleResolutions.Length > resolutionIndex)
        {
            // The entry is split on 'x': 1920x1080 gives width 1920 and height 1080; the saved
            // index must also be non-negative to reach this line without an exception.
            string[] res = possibleResolutions[resolutionIndex].Split('x');
            int width = int.Parse(res[0]);
            int height = int.Parse(res[1]);
            Screen.SetResolution(width, height, Screen.fullScreen, Application.targetFrameRate);
        }
        else
        {
            Debug.LogError("Manager_Boost: Error in resolutionIndex");
        }

        // Any quality other than High uses the low timestep set, replacing whatever Awake chose
        // from the performance mode.
        if (qualityIndex != 2)
        {
            Time.fixedDeltaTime = fixedTimestep;
            Time.maximumDeltaTime = maximumAllowedTimestep;
            Time.maximumParticleDeltaTime = maximumParticleTimestep;
        }
        else
        {
            Time.fixedDeltaTime = fixedTimestepHigh;
            Time.maximumDeltaTime = maximumAllowedTimestepHigh;
            Time.maximumParticleDeltaTime = maximumParticleTimestepHigh;
        }

        // Only a saved Low quality forces LOW mode; this runs after Awake, so maxFPS and the
        // DirectorUp distance are not switched by it.
        if (qualityIndex == 0)
        {
            _performanceMode = PERFORMANCE_MODE.LOW;
        }

        // qualityIndex must be 0, 1 or 2 to index the three names; the chosen name is resolved to
        // a QualitySettings slot and applied with expensive changes skipped.
        QualitySettings.SetQualityLevel(GetQualityIndexByName(qualities[qualityIndex]), false);
    }

    /// <summary>
    /// Linear search over QualitySettings.names by exact, case-sensitive match; when no name
    /// matches it returns names.Length, one past the last valid index.
    /// </summary>
    private int GetQualityIndexByName(string qualityName)
    {
        int i = 0;
        for (; i < QualitySettings.names.Length; i++)
        {
            if (QualitySettings.names[i].Equals(qualityName))
            {
                break;
            }
        }
        return i;
    }

    // Update is called once per frame
    void Update()
    {
        // Re-reads inspector values each frame but touches Time and Physics only on change, so
        // edits during play take effect on the next frame.
        _timeScale = timeScale;
        _gravity = gravity;

        if (currentTimeScale != _timeScale)
        {
            Time.timeScale = _timeScale;
            currentTimeScale = _timeScale;
        }

        if (currentGravity != _gravity)
        {
            // Gravity acts only along the Y axis; X and Z are zero.
            Physics.gravity = new Vector3(0f, _gravity, 0f);
            currentGravity = _gravity;
        }
    }

    /// <summary>
    /// Replaces the boost-mode display settings and raises both override flags; the values stay
    /// until ResetInitialParameters restores the Awake snapshot.
    /// </summary>
    public void OverrideBoostModeSettings(int newWidth, int newHeight, int newHz, string newQualityName)
    {
        boostWidth = newWidth;
        boostHeight = newHeight;
        boostHz = newHz;
        boostQualityName = newQualityName;

        overritedParameters = true;
        needToChangeModeByOverride = true;
    }

    /// <summary>
    /// Same as the boost override, for the normal-mode display settings.
    /// </summary>
    public void OverrideNormalModeSettings(int newWidth, int newHeight, int newHz, string newQualityName)
    {
        normalWidth = newWidth;
        normalHeight = newHeight;
        normalHz = newHz;
        normalQualityName = newQualityName;

        overritedParameters = true;
        needToChangeModeByOverride = true;
    }

    void OnGUI()
    {
        if (ShowFPS)
        {
            // Blends in a tenth of each new frame time, so a steady 20 ms frame moves the average
            // towards 20 ms and 50 fps over a few dozen calls.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Sizes are integer percentages of screen height: at 1080 pixels the bar starts at y
            // 994, is 43 pixels tall and uses a 43-pixel font.
            Rect rect = new Rect(0, h - h * 8 / 100, w, h * 4 / 100);
            style.alignment = TextAnchor.LowerCenter;
            style.fontSize = h * 4 / 100;
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);

            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = "";

            text += string.Format("{0:0.0} ms ({1:0.} fps) | {2}x{3} | {4} | gravity {5:0.00} | time scale {6:0.00}",
                msec, fps, Screen.width, Screen.height, QualitySettings.names[QualitySettings.GetQualityLevel()], Physics.gravity.y, Time.timeScale);
            GUI.Label(rect, text, style);

            if (bigFPSCounter)
            {
                // The large counter covers the top 60 percent of the screen and shows only the
                // rounded fps.
                rect = new Rect(0, 0, w, h * 60 / 100);
                style.alignment = TextAnchor.MiddleCenter;
                style.fontSize = h * FPSSize / 100;
                style.normal.textColor = FPSColor;
                text = "";

                text += string.Format("{0:0.}", fps);
                GUI.Label(rect, text, style);
            }
        }
    }

    private void ChangePerformance(int width, int height, bool fullscreen, int preferredRefreshRate, bool boostMode)
    {
    }

    void SwitchPerformanceMode()
    {
    }

    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
    }
}
