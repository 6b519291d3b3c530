/*
 * Keeps one persistent object that holds game-wide progress and settings: the highest unlocked cup
 * tier, single-player and two-player championship state, car upgrade values, time trial splits,
 * volumes, and gamepad button names for each game type. Awake copies the championship sizes from
 * DirectorUp. Start seeds defaults and then LoadData overwrites them from SaveManager, and
 * SavePlayerPrefs writes the same keys back, so both key lists must stay in step. UpdateData
 * pushes unlock and high score state into GameManager. OnEnable hooks Xbox user, plugin log,
 * resource availability and gamepad events. Sign-in completion sets the tracked user, and Update
 * checks that user's UID every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Users;
using TextSystems;

using RacingGameKit;
using System;
using UnityAOT;
using UnityEngine.SceneManagement;
using UnityPlugin;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Linq;

public class GameMaster : MonoBehaviour {

	/// <summary>
	/// Cached singleton, filled on first use of Instance, either from a scene object or from a
	/// newly created one.
	/// </summary>
	static GameMaster _instance = null;

	/// <summary>
	/// Start sets _debug and _uniqueScene to false. _debug gates both the L3 time-scale toggle in
	/// Update and the OnGUI overlay, and _useNormalBrake is chosen per game type in Start.
	/// </summary>
	private bool _debug = false, _uniqueScene = false, _useNormalBrake = false;
	private ChampionType _championTypeSelect;
	private CameraRenderPath _cameraRenderPath;
	public enum CameraRenderPath {DEFERRED, FORWARD, VERTEX}
	public enum ChampionType {Traditional, LastRace, LastRaceInverted, AlwaysLast}
	private int frameRate;
	public GameType gameType;
	public bool forceReloadGame;

	/// <summary>
	/// Each action maps to a list of input button or axis names. Start fills these lists for OR and
	/// F1 only, and for RALLY and NASCAR the switch leaves them as they were.
	/// </summary>
	private string[] _XBOX_ThrottleForward, _XBOX_ThrottleBackward, _XBOX_HandBrake, _XBOX_Confirm, _XBOX_Cancel, _XBOX_Start, _XBOX_Turbo, _XBOX_Lights, _XBOX_Camera, _XBOX_GearUp, _XBOX_GearDown, _XBOX_Respawn;
	/// <summary>
	/// Start assigns the DirectorUp._unlockedCarSelectorCars array itself, so the flags LoadPCData
	/// sets to true land in that shared array.
	/// </summary>
	public bool[] carsUnlocked;
	public int[] garagePlayerGamepad = new int[] {-1,-1,-1,-1};
	private int _lastUnlock;
	private bool _allWin;
	/// <summary>
	/// Holds one best time per cup index (10 slots). LoadPCData fills it from the
	/// "New_HighScore-&lt;i&gt;" keys, and UpdateData hands the same array to
	/// GameManager.HighScore.
	/// </summary>
	private float[] _timeTrial = new float[10];
	private float _traveledDistance;
	public int _raceCircuit;
	public int _lastUnlockedCircuit;
	public int _championshipSession;
	/// <summary>
	/// Selects which of timeTrial1..timeTrial10 UpdateLocalHighscore rewrites. A value of -1, or
	/// any value outside 0..9, leaves all of them untouched.
	/// </summary>
	public static int _currentRankingBtnIndex = -1;
	/// <summary>
	/// These initial values size the field arrays when the object is built. Awake then replaces
	/// them with DirectorUp's counts, and Start reallocates the circuit arrays at the new sizes.
	/// </summary>
	public static int globalPlayers=16;
	public static int globalPlayers2pMode=10;
	/// <summary>
	/// Per-driver championship order and points for single-player mode, saved under
	/// "circuitOrder_&lt;i&gt;" and "circuitPoints_&lt;i&gt;".
	/// </summary>
	public int[] _circuitOrder = new int[globalPlayers];
	public int[] _circuitPoints = new int[globalPlayers];
	public bool _isTraining;
	public int _previousStanding;

	/// <summary>
	/// Four-entry car stat arrays. Start fills the first five with 5 and traction with 1, and
	/// DeleteLocalData refills all except traction with 5.
	/// </summary>
	public int[] _carMaxSpeed = new int[4];
	public int[] _carAcceleration = new int[4];
	public int[] _carBrake = new int[4];
	public int[] _carKers = new int[4];
	public int[] _carDrag = new int[4];
	public int[] _carTraction = new int[4]; 
	/// <summary>
	/// Single-player saved upgrade values, persisted under the "_Car..." keys and read back with a
	/// default of 0.
	/// </summary>
	public int _saveCarPoints;
	public int _saveCarMaxSpeed;
	public int _saveCarAcceleration;
	public int _saveCarBrake;
	public int _saveCarKers;
	public int _saveCarDrag;
	public int _saveCarTraction;

	/// <summary>
	/// Each array holds three split times for one time trial track. UpdateLocalHighscore can
	/// overwrite one of them with equal splits of a new total.
	/// </summary>
	public float[] _timeTrial1 = new float[3];
	public float[] _timeTrial2 = new float[3];
	public float[] _timeTrial3 = new float[3];
	public float[] _timeTrial4 = new float[3];
	public float[] _timeTrial5 = new float[3];
	public float[] _timeTrial6 = new float[3];
	public float[] _timeTrial7 = new float[3];
	public float[] _timeTrial8 = new float[3];
	public float[] _timeTrial9 = new float[3];
	public float[] _timeTrial10 = new float[3];
	/// <summary>
	/// Three-slot working arrays that Start reallocates. Nothing in this class persists them.
	/// </summary>
	public float[] _timelTrialActual = new float[3];
	public float[] _timeTrialDifference = new float[3];

	/// <summary>
	/// Race-finished flags for the first and second player, shown only in the debug overlay here.
	/// </summary>
	private bool  _finishedRace=false;
	private bool  _finishedRace2=false;

	/// <summary>
	/// Two-player championship state, sized by globalPlayers2pMode rather than globalPlayers and
	/// saved under keys that end in "1".
	/// </summary>
	public int _raceCircuit1;
	public int[] _circuitOrder1 = new int[globalPlayers2pMode];
	public int[] _circuitPoints1 = new int[globalPlayers2pMode];
	public int _championshipSession1;
	public bool _isTraining1;
	public int _previousStanding1;
	public int _previousStanding2;

	public int _saveCarPoints1;
	public int _saveCarMaxSpeed1;
	public int _saveCarAcceleration1;
	public int _saveCarBrake1;
	public int _saveCarKers1;
	public int _saveCarDrag1;
	public int _saveCarTraction1; 

	public int _saveCarPoints2;
	public int _saveCarMaxSpeed2;
	public int _saveCarAcceleration2;
	public int _saveCarBrake2;
	public int _saveCarKers2;
	public int _saveCarDrag2;
	public int _saveCarTraction2;

	/// <summary>
	/// Start, DeleteLocalData and a new user sign-in all reset this to 0.
	/// </summary>
	public int cameraUsedSlots;
    public float _musicVolume=1.0f,_effectsVolume=1.0f;

	public int finalPosition;
	public int finalPosition2;

	private GameManager gameManager;
	private BundleOptions bundleOptions;

    // XBox User settings
    private bool _loaded, _requesting=false;
	private string _XboxName;
	/// <summary>
	/// Keeps the deferral handle received when a sign-out starts.
	/// </summary>
	private Users.SignOutDeferral _deferral = null;
	private bool _firstTime;
	/// <summary>
	/// Holds the id of the signed-in user, with -1 meaning none. LoadData calls PlayerProgression
	/// only when this is not -1, and Update tracks the user only then.
	/// </summary>
	private int _currentUser = -1;
	private bool _twoPlayers;
	/// <summary>
	/// The controller index used in one-player mode. A disconnect sets it to 0, and a reconnect
	/// adopts a new index only while it is 0 or less.
	/// </summary>
	private int _playerJoystick;
	/// <summary>
	/// One flag per controller index 1..8, stored at index-1, marking a pad lost during play.
	/// PreRequest allocates this array.
	/// </summary>
	private bool[] _enablePending;
	private bool _pending=false;
	/// <summary>
	/// Update moves the current reference into lastUserReference and looks the user up again, then
	/// compares the two UIDs.
	/// </summary>
	private Users.User currentUserReference;
	private Users.User lastUserReference;

	
	private bool _allowPrivacy = true;
	private string _currentPresence = "";
	private string _changingPresence = "";
	private bool _presenceFirstTime = true;

	public bool canUpdateKeys=true;

	private static Guid GameSessionId = Guid.NewGuid();
	/// <summary>
	/// SetCurrentTime sets this to true. Nothing in this class clears it.
	/// </summary>
	public static bool _currentTimeChangedFromServer = false;
	/// <summary>
	/// Mirrors _currentTime whenever the currentTime setter or SetCurrentTime changes it.
	/// </summary>
	public static int _currentTimeStatic = 0;
	private static int _currentTime = 0;
	
	// Miscellaneous
	public string[] XBOX_ThrottleForward { get { return _XBOX_ThrottleForward; } }
	public string[] XBOX_ThrottleBackward { get { return _XBOX_ThrottleBackward; } }
	public string[] XBOX_HandBrake { get { return _XBOX_HandBrake; } }
	public string[] XBOX_Confirm { get { return _XBOX_Confirm; } }
	public string[] XBOX_Cancel { get { return _XBOX_Cancel; } }
	public string[] XBOX_Start { get { return _XBOX_Start; } }
	public string[] XBOX_Turbo { get { return _XBOX_Turbo; } }
	public string[] XBOX_Lights { get { return _XBOX_Lights; } }
	public string[] XBOX_Camera { get { return _XBOX_Camera; } }
	public string[] XBOX_GearUp { get { return _XBOX_GearUp; } }
	public string[] XBOX_GearDown { get { return _XBOX_GearDown; } }
	public string[] XBOX_Respawn { get { return _XBOX_Respawn; } }

	// GETTERS & SETTERS ------------------------------------------------ //
	[HideInInspector]
	public int currentTime { get{ return _currentTime;} set{ if(value != _currentTime){_currentTime = value; _currentTimeStatic=value;} } }
	public static int GetCurrentTime (){
		return _currentTime;
	}
	/// <summary>
	/// Always overwrites the time, even when it is unchanged, and flags it as coming from the
	/// server. The value is treated as milliseconds for the local record: 83450 becomes 83.45 when
	/// passed to UpdateLocalHighscore.
	/// </summary>
	public void SetCurrentTime(int newTime){
		_currentTimeStatic=newTime;
		Debug.Log ("GameMaster - oldCurrentTime: "+_currentTime+" - newCurrentTime: "+newTime);
		_currentTime = newTime;
		_currentTimeChangedFromServer=true;
		UpdateLocalHighscore(((float)newTime)/1000);
	}
	/// <summary>
	/// Looks for an existing GameMaster in the scene first. If there is none, it creates one, marks
	/// it DontDestroyOnLoad and adds the Leaderboard and FriendsLeaderboard components. An object
	/// found in the scene keeps whatever lifetime it already had.
	/// </summary>
	public static GameMaster Instance {
		get {
			if (_instance == null) {
				_instance = (GameMaster)FindObjectOfType (typeof(GameMaster));
				
				if (_instance == null) {
					_instance = new GameObject ("GameMaster").AddComponent<GameMaster> ();
					DontDestroyOnLoad (_instance.gameObject);
					_instance.gameObject.AddComponent<Leaderboard>();
					_instance.gameObject.AddComponent<FriendsLeaderboard>();
				}
			}
			
			return _instance;
		}
	}
	public bool debug { get { return _debug; } }
	public bool uniqueScene { get { return _uniqueScene; } }
	public bool useNormalBrake { get { return _useNormalBrake; } }
	public CameraRenderPath cameraRenderPath { get { return _cameraRenderPath; } set { _cameraRenderPath = value; } }

	// Xbox User
	public bool loaded { get { return _loaded; } }
	public string XboxName { get { return _XboxName; } } 
	public bool requesting { get { return _requesting; } set{_requesting = value;} }
	public int currentUser { get { return _currentUser; } }
	public bool[] enablePending { get { return _enablePending; } }
	public int playerJoystick { get { return _playerJoystick; } set{_playerJoystick = value;} }

	// F1
	public int lastUnlock {
		get {
			if (DirectorUp._unlockAllCircuits) {
				return 16;
			}
			return _lastUnlock;
		} 
		set {
			_lastUnlock = value;
		} 
	}
	public bool allWin {
		get {
			return _allWin;
		} 
		set {
			_allWin = value;
		} 
	}
	public float[] timeTrial {
		get {
			return _timeTrial;
		} 
		set {
			_timeTrial = value;
		} 
	}

	public int raceCircuit {
		get {
			return _raceCircuit;
		} 
		set {
			_raceCircuit = value;
		} 
	}
	/// <summary>
	/// Uses the same override as lastUnlock. SavePlayerPrefs writes through this getter, so 16 is
	/// saved while the override is on.
	/// </summary>
	public int lastUnlockedCircuit {
		get {
			if (DirectorUp._unlockAllCircuits) {
				return 16;
			} else {
				return _lastUnlockedCircuit;
			}
		} 
		set {
			_lastUnlockedCircuit = value;
		} 
	}
	public int championshipSession {
		get {
			return _championshipSession;
		} 
		set {
			_championshipSession = value;
		} 
	}
	/// <summary>
	/// The setter replaces the whole array. The save and load loops iterate over whatever length
	/// the current array has.
	/// </summary>
	public int[] circuitOrder {
		get {
			return _circuitOrder;
		} 
		set {
			_circuitOrder = value;
		} 
	}
	public int[] circuitPoints {
		get {
			return _circuitPoints;
		} 
		set {
			_circuitPoints = value;
		} 
	}
	public bool isTraining {
		get {
			return _isTraining;
		} 
		set {
			_isTraining = value;
		} 
	}
	public int previousStanding {
		get {
			return _previousStanding;
		} 
		set {
			_previousStanding = value;
		} 
	}
	public int[] carMaxSpeed {
		get {
			return _carMaxSpeed;
		} 
		set {
			_carMaxSpeed = value;
		} 
	}
	public int[] carAcceleration {
		get {
			return _carAcceleration;
		} 
		set {
			_carAcceleration = value;
		} 
	}
	public int[] carBrake {
		get {
			return _carBrake;
		} 
		set {
			_carBrake = value;
		} 
	}
	public int[] carKers {
		get {
			return _carKers;
		} 
		set {
			_carKers = value;
		} 
	}
	public int[] carDrag {
		get {
			return _carDrag;
		} 
		set {
			_carDrag = value;
		} 
	}
	public int[] carTraction {
		get {
			return _carTraction;
		} 
		set {
			_carTraction = value;
		} 
	}
	public int saveCarPoints {
		get {
			return _saveCarPoints;
		} 
		set {
			_saveCarPoints = value;
		} 
	}
	public int saveCarMaxSpeed {
		get {
			return _saveCarMaxSpeed;
		} 
		set {
			_saveCarMaxSpeed = value;
		} 
	}
	public int saveCarAcceleration {
		get {
			return _saveCarAcceleration;
		} 
		set {
			_saveCarAcceleration = value;
		} 
	}
	public int saveCarBrake {
		get {
			return _saveCarBrake;
		} 
		set {
			_saveCarBrake = value;
		} 
	}
	public int saveCarKers {
		get {
			return _saveCarKers;
		} 
		set {
			_saveCarKers = value;
		} 
	}
	public int saveCarDrag {
		get {
			return _saveCarDrag;
		} 
		set {
			_saveCarDrag = value;
		} 
	}
	public int saveCarTraction {
		get {
			return _saveCarTraction;
		} 
		set {
			_saveCarTraction = value;
		} 
	}

	public float[] timeTrial1 {
		get {
			return _timeTrial1;
		} 
		set {
			_timeTrial1 = value;
		} 
	}
	public float[] timeTrial2 {
		get {
			return _timeTrial2;
		} 
		set {
			_timeTrial2 = value;
		} 
	}
	public float[] timeTrial3 {
		get {
			return _timeTrial3;
		} 
		set {
			_timeTrial3 = value;
		} 
	}
	public float[] timeTrial4 {
		get {
			return _timeTrial4;
		} 
		set {
			_timeTrial4 = value;
		} 
	}
	public float[] timeTrial5 {
		get {
			return _timeTrial5;
		} 
		set {
			_timeTrial5 = value;
		} 
	}
	public float[] timeTrial6 {
		get {
			return _timeTrial6;
		} 
		set {
			_timeTrial6 = value;
		} 
	}
	public float[] timeTrial7 {
		get {
			return _timeTrial7;
		} 
		set {
			_timeTrial7 = value;
		} 
	}
	public float[] timeTrial8 {
		get {
			return _timeTrial8;
		} 
		set {
			_timeTrial8 = value;
		} 
	}
	public float[] timeTrial9 {
		get {
			return _timeTrial9;
		} 
		set {
			_timeTrial9 = value;
		} 
	}
	public float[] timeTrial10 {
		get {
			return _timeTrial10;
		} 
		set {
			_timeTrial10 = value;
		} 
	}
	public float[] timeTrialActual {
		get {
			return _timelTrialActual;
		} 
		set {
			_timelTrialActual = value;
		} 
	}
	public float[] timeTrialDifference {
		get {
			return _timeTrialDifference;
		} 
		set {
			_timeTrialDifference = value;
		} 
	}

	public bool finishedRace {
		get {
			return _finishedRace;
		} 
		set {
			_finishedRace = value;
		} 
	}
	public bool finishedRace2 {
		get {
			return _finishedRace2;
		} 
		set {
			_finishedRace2 = value;
		} 
	}





	public int raceCircuit1 {
		get {
			return _raceCircuit1;
		} 
		set {
			_raceCircuit1 = value;
		} 
	}
	public int championshipSession1 {
		get {
			return _championshipSession1;
		} 
		set {
			_championshipSession1 = value;
		} 
	}
	public int[] circuitOrder1 {
		get {
			return _circuitOrder1;
		} 
		set {
			_circuitOrder1 = value;
		} 
	}
	public int[] circuitPoints1 {
		get {
			return _circuitPoints1;
		} 
		set {
			_circuitPoints1 = value;
		} 
	}
	public bool isTraining1 {
		get {
			return _isTraining1;
		} 
		set {
			_isTraining1 = value;
		} 
	}
	public int previousStanding1 {
		get {
			return _previousStanding1;
		} 
		set {
			_previousStanding1 = value;
		} 
	}
	public int saveCarPoints1 {
		get {
			return _saveCarPoints1;
		} 
		set {
			_saveCarPoints1 = value;
		} 
	}
	public int saveCarMaxSpeed1 {
		get {
			return _saveCarMaxSpeed1;
		} 
		set {
			_saveCarMaxSpeed1 = value;
		} 
	}
	public int saveCarAcceleration1 {
		get {
			return _saveCarAcceleration1;
		} 
		set {
			_saveCarAcceleration1 = value;
		} 
	}
	public int saveCarBrake1 {
		get {
			return _saveCarBrake1;
		} 
		set {
			_saveCarBrake1 = value;
		} 
	}
	public int saveCarKers1 {
		get {
			return _saveCarKers1;
		} 
		set {
			_saveCarKers1 = value;
		} 
	}
	public int saveCarDrag1 {
		get {
			return _saveCarDrag1;
		} 
		set {
			_saveCarDrag1 = value;
		} 
	}
	public int saveCarTraction1 {
		get {
			return _saveCarTraction1;
		} 
		set {
			_saveCarTraction1 = value;
		} 
	}

	public int previousStanding2 {
		get {
			return _previousStanding2;
		} 
		set {
			_previousStanding2 = value;
		} 
	}
	public int saveCarPoints2 {
		get {
			return _saveCarPoints2;
		} 
		set {
			_saveCarPoints2 = value;
		} 
	}
	public int saveCarMaxSpeed2 {
		get {
			return _saveCarMaxSpeed2;
		} 
		set {
			_saveCarMaxSpeed2 = value;
		} 
	}
	public int saveCarAcceleration2 {
		get {
			return _saveCarAcceleration2;
		} 
		set {
			_saveCarAcceleration2 = value;
		} 
	}
	public int saveCarBrake2 {
		get {
			return _saveCarBrake2;
		} 
		set {
			_saveCarBrake2 = value;
		} 
	}
	public int saveCarKers2 {
		get {
			return _saveCarKers2;
		} 
		set {
			_saveCarKers2 = value;
		} 
	}
	public int saveCarDrag2 {
		get {
			return _saveCarDrag2;
		} 
		set {
			_saveCarDrag2 = value;
		} 
	}
	public int saveCarTraction2 {
		get {
			return _saveCarTraction2;
		} 
		set {
			_saveCarTraction2 = value;
		} 
	}
	public bool TwoPlayers {
		get {
			return _twoPlayers;
		} 
		set {
			_twoPlayers = value;
		} 
	}
    public float musicVolume {
        get {
            return _musicVolume;
        }
        set {
            _musicVolume = value;
        }
    }
    public float effectsVolume {
        get {
            return _effectsVolume;
        }
        set {
            _effectsVolume = value;
        }
    }
    // ------------------------------------------------------------------ //
    
    private void PluginLogManager_OnLog(UnityPluginLog.LogChannels channel, string message){
        if (Debug.isDebugBuild && 
			(channel == UnityPluginLog.LogChannels.Error || channel == UnityPluginLog.LogChannels.UserReportedError) ){
            Debug.LogError(message);
        }
    }

	void OnLevelWasLoaded(int level){
		
	}

	/// <summary>
	/// A reset is refused while an account picker request is pending, so the sign-in flow is not
	/// cut short.
	/// </summary>
	public void CallResetGame(){
		if(!_requesting){
			OnScreenLog.Add("GameMaster: calling reset game by pressing B in main screen");
			ResetGame();
		} else {
			OnScreenLog.Add("GameMaster: cannot reset game because requesting is enabled");
		}
	}
	
	private void ResetGame(){
		
	}

    /// <summary>
    /// Also re-run from OnSceneLoaded. This copy must happen before Start, because Start sizes the
    /// championship arrays from these counts.
    /// </summary>
    public void Awake()
	{
		Debug.Log("Awaking GameMaster......");
		gameType = DirectorUp._gameType;
		GameMaster.globalPlayers=DirectorUp._championshipPlayers;
		GameMaster.globalPlayers2pMode=DirectorUp._championshipPlayers2pMode;

	}

	/// <summary>
	/// Creates the users manager and subscribes the user, log, resource-availability and gamepad
	/// handlers. The users manager must exist before the UsersManager events are hooked.
	/// </summary>
	private void OnEnable() {
		Debug.Log ("OnEnable called");
        SceneManager.sceneLoaded +=OnSceneLoaded;
        UsersManager.Create(0);
        UsersManager.OnUsersChanged += OnUsersChanged;
        UsersManager.OnUserSignIn += OnUserSignIn;
        UsersManager.OnUserSignOut += OnUserSignOut;
        UsersManager.OnSignInComplete += OnSignInComplete;
        UsersManager.OnSignOutStarted += OnUserSignOutStarted;
        UsersManager.OnDisplayInfoChanged += OnUserDisplayInfoChange;
        UsersManager.OnAppCurrentUserChanged += OnAppCurrentUserChange;
        UnityPluginLog.PluginLogManager.OnLog += PluginLogManager_OnLog;
        UnityEngine.XboxOne.XboxOnePLM.OnResourceAvailabilityChangedEvent += ResourceAvailabilityChangedEvent;
        UnityEngine.XboxOne.XboxOneInput.OnGamepadStateChange += OnGamepadStateChangeEvent;
    }

    /// <summary>
    /// Reinitializes when a scene listed in the BundleOptions bundle loads with
    /// fromBundleGameMaster set. The flag is cleared before Awake and Start run again, so each
    /// raised flag triggers only one reinitialization.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
		if(GameObject.Find("BundleOptions") != null){
			BundleOptions bLocal = GameObject.Find("BundleOptions").GetComponent<BundleOptions>();
			if(bLocal.fromBundleGameMaster && bLocal.IsSceneInBundle(scene.name)){
				bLocal.fromBundleGameMaster=false;
				Awake();
				Start();
			}
		}
    }
	
	/// <summary>
	/// Runs in this order: find BundleOptions, get GameManager, copy settings from DirectorUp, set
	/// the input maps for the game type, and reset progress values. It then clears the user and
	/// calls GameManager.DeleteLocalData, loads saved data, and finally initializes localization.
	/// </summary>
	private void Start(){
		


		GameObject bundleOptionsObject=GameObject.Find("BundleOptions");
		
		if(bundleOptionsObject != null){
			bundleOptions= bundleOptionsObject.GetComponent<BundleOptions>();
		}

		Debug.Log("Starting GameMaster......");
		// Get GameManager component from GameManager singleton prefab
		gameManager = GameManager.Instance;
		OnScreenLog.Add("GameMaster: references initialization complete");

		// Initialization of values
		gameType = DirectorUp._gameType;
		carsUnlocked = DirectorUp._unlockedCarSelectorCars;
		_debug = false;
		_uniqueScene = false;
		
		_championTypeSelect = ChampionType.Traditional;
		frameRate = 60;
		currentUserReference = null;
		lastUserReference = null;

		// GameType default value initialization for certain values needed
		switch (gameType){
		case GameType.OR:
			_useNormalBrake = false;
			_XBOX_ThrottleForward = new string[]{"GamepadButtonA", "GamepadButtonY", "Xbox_TriggerR"};
			_XBOX_ThrottleBackward = new string[]{"GamepadButtonX", "GamepadButtonB", "Xbox_TriggerL"};
			_XBOX_HandBrake = new string[]{"GamepadButtonX", "GamepadButtonB", "Xbox_TriggerL"};
			_XBOX_Confirm = new string[]{"GamepadButtonA"};
			_XBOX_Respawn = new string[]{"GamepadButtonRightThumbstick"};
			_XBOX_Cancel = new string[]{"GamepadButtonB"};
			_XBOX_Start = new string[]{"GamepadButtonMenu"};
			break;
		case GameType.F1:
			
			_useNormalBrake = true;
			_XBOX_ThrottleForward = new string[]{"Xbox_TriggerR"};
			_XBOX_ThrottleBackward = new string[]{"Xbox_TriggerL"};
			_XBOX_HandBrake = new string[]{"GamepadButtonX"};
			_XBOX_Confirm = new string[]{"GamepadButtonA"};
			_XBOX_Cancel = new string[]{"GamepadButtonB"};
			_XBOX_Start = new string[]{"GamepadButtonMenu"};
			_XBOX_Respawn = new string[]{"GamepadButtonRightThumbstick"};
			_XBOX_Lights = new string[]{"GamepadButtonLeftThumbstick"};
			_XBOX_GearUp = new string[]{"GamepadButtonLeftShoulder", "GamepadButtonY"};
			_XBOX_GearDown = new string[]{"GamepadButtonRightShoulder", "GamepadButtonA"};
			_XBOX_Camera = new string[]{"GamepadButtonView"};
			// An empty array rather than null, so code that loops over the turbo buttons finds
			// none.
			_XBOX_Turbo = new string[]{};

			break;
		case GameType.RALLY:
			_useNormalBrake = true;
			break;
		case GameType.NASCAR:
			_useNormalBrake = true;
			break;
		}
		
		// --------------
		OnScreenLog.Add("GameMaster: values initialization complete");
		// Values to reset (F1)
		_lastUnlock = 0;
		_allWin = false;
		_timeTrial = new float[10];
		for(int i = 0; i < _timeTrial.Length; i++){_timeTrial[i]= 0.0f;}
		_traveledDistance = 0.0f;
		_raceCircuit = 0;
		_lastUnlockedCircuit = 0;
		_championshipSession = 1;
		_isTraining = false;
		_previousStanding = 0;
		// Reallocated at the sizes Awake copied. With 12 championship players, both arrays get 12
		// zeroed slots.
		_circuitOrder = new int[GameMaster.globalPlayers];
		_circuitPoints = new int[GameMaster.globalPlayers];
		for(int i = 0; i < _circuitOrder.Length; i++){_circuitOrder[i] = 0;}
		for(int i = 0; i < _circuitPoints.Length; i++){_circuitPoints[i] = 0;}

		_carMaxSpeed = new int[4];
		_carAcceleration = new int[4];
		_carBrake = new int[4];
		_carKers = new int[4];
		_carDrag = new int[4];
		_carTraction = new int[4]; 
		// All four cars start at 5 on each rated stat, while traction starts at 1.
		for(int i = 0; i < _carMaxSpeed.Length; i++){
			_carMaxSpeed[i] = 5;
			_carAcceleration[i] = 5;
			_carBrake[i] = 5;
			_carKers[i] = 5;
			_carDrag[i] = 5;
			_carTraction[i] = 1; 
		}

		_timelTrialActual = new float[3];
		_timeTrialDifference = new float[3];

		_raceCircuit1 = 0;
		_championshipSession1 = 1;
		_isTraining1 = false;
		_previousStanding1 = 0;
		_circuitOrder1 = new int[GameMaster.globalPlayers2pMode];
		_circuitPoints1 = new int[GameMaster.globalPlayers2pMode];
		for(int i = 0; i < _circuitOrder1.Length; i++){_circuitOrder1[i] = 0;}
		for(int i = 0; i < _circuitPoints1.Length; i++){_circuitPoints1[i] = 0;}
		_saveCarPoints1 = 0;
		// LoadData runs later in Start. For F1, RALLY and NASCAR it replaces these 1s, and the
		// session values of 1, with the stored values or with 0 where no key exists.
		_saveCarMaxSpeed1 = 1;
		_saveCarAcceleration1 = 1;
		_saveCarBrake1 = 1;
		_saveCarKers1 = 1;
		_saveCarDrag1 = 1;
		_saveCarTraction1 = 1;
		_saveCarPoints2 = 0;
		_saveCarMaxSpeed2 = 1;
		_saveCarAcceleration2 = 1;
		_saveCarBrake2 = 1;
		_saveCarKers2 = 1;
		_saveCarDrag2 = 1;
		_saveCarTraction2 = 1;
        

        _finishedRace = false;
		_finishedRace2=false;
		_twoPlayers = false;
		cameraUsedSlots = 0;

        _musicVolume=1;
        _effectsVolume=1;

		finalPosition=0;
		finalPosition2=0;

        // XBox User settings
        if (!_uniqueScene) {
            _XboxName = "Player";
            _currentUser = -1;
			gameManager.DeleteLocalData();
			OnScreenLog.Add("GameMaster: Xbox User initialization complete");
        }

		// Loading method
		LoadData();



		Localization.instance.InitLanguage ();
	} 
	
	// Checks for user inputs to activate functions in the Update method

	private void Update()
	{ 
        // Runs before the log-canvas check, so input state keeps updating even while the log
        // canvas blocks the rest of Update.
        WindowsInputManager.Update();

        if(Manager_Input._logCanvas!=null){
            if(Manager_Input._logCanvas.activeSelf==true){
                return;
            }
        }

		// Picks up game type changes made in DirectorUp after Start.
		if (gameType != DirectorUp._gameType) {
			gameType = DirectorUp._gameType;
		}

        //Information logic
        if (_debug) {
			if (Input.GetButtonDown ("Xbox_JoystickL3")) {
				if (Time.timeScale == 0) {
					Time.timeScale = 1.0f;
				} else if (Time.timeScale == 1.0f) {
					Time.timeScale = 0.0f;
				}
			}
		}

        // If the tracked user disappears (null lookup) or the UID changes from the previous frame,
        // the game resets. Sign-in sets both references to the same user, so the UID check does
        // not fire on the next frame.
        if (_currentUser != -1) {
            lastUserReference = currentUserReference;
            currentUserReference = Users.UsersManager.FindUserById (_currentUser);
            if (currentUserReference == null) {
				OnScreenLog.Add("CAMBIO: current user reference is NULL. Reset the game!");
				Debug.Log("CAMBIO: current user reference is NULL. Reset the game!");
                ResetGame ();
            } else if (currentUserReference.UID != lastUserReference.UID) {
				OnScreenLog.Add("CAMBIO: lastUID: " + lastUserReference.UID+", currentUID: " + currentUserReference.UID);
				Debug.Log("CAMBIO: lastUID: " + lastUserReference.UID+", currentUID: " + currentUserReference.UID);
                ResetGame ();
            }
        }
    
    }
	
	// F1
	public void DeleteLocalData(){
		OnScreenLog.Add("GameMaster: local data deleted from GameMaster and GameManager");
		_loaded = false;
		_requesting = false;
		_lastUnlock = 0;
		_allWin = false;
		_timeTrial = new float[10];
		for(int i = 0; i < _timeTrial.Length; i++){_timeTrial[i]= 0.0f;}
		_traveledDistance = 0.0f;

		_carMaxSpeed = new int[4];
		_carAcceleration = new int[4];
		_carBrake = new int[4];
		_carKers = new int[4];
		_carDrag = new int[4];
		for(int i = 0; i < _carMaxSpeed.Length; i++){
			_carMaxSpeed[i] = 5;
			_carAcceleration[i] = 5;
			_carBrake[i] = 5;
			_carKers[i] = 5;
			_carDrag[i] = 5;
		}

		cameraUsedSlots = 0;
		finalPosition=0;
		finalPosition2=0;

		UpdateData();

	}
	
	/// <summary>
	/// 4 is the top tier, which UpdateData labels "Speedy". Nothing is saved here; only GameManager
	/// is updated.
	/// </summary>
	public void UnlockAll(){
		OnScreenLog.Add("GameMaster: unlocking all progress (not calling save, so you need to complete something to save");
		_lastUnlock = 4;
		_allWin = true;
		UpdateData();
	}

	/// <summary>
	/// Zeroes the single-player championship in place. lastUnlockedCircuit and cup unlocks are
	/// kept, and nothing is written to storage until the next save.
	/// </summary>
	public void ResetMasterCup(){
		_raceCircuit = 0;
		_championshipSession = 1;
		_previousStanding = 0;
		for(int i = 0; i < _circuitOrder.Length; i++){_circuitOrder[i] = 0;}
		for(int i = 0; i < _circuitPoints.Length; i++){_circuitPoints[i] = 0;}
		Debug.Log("GameMaster: master data reset (unlocks no)");

	}
	/// <summary>
	/// The two-player version also clears the second player's standing. The arrays are reused, not
	/// reallocated.
	/// </summary>
	public void Reset2PlayersMasterCup(){
		_raceCircuit1 = 0;
		_championshipSession1 = 1;
		_previousStanding1 = 0;
		_previousStanding2 = 0;
		for(int i = 0; i < _circuitOrder1.Length; i++){_circuitOrder1[i] = 0;}
		for(int i = 0; i < _circuitPoints1.Length; i++){_circuitPoints1[i] = 0;}
		Debug.Log("GameMaster: master data reset (unlocks no)");
	}
	
	/// <summary>
	/// Pushes unlock tier, all-win flag and the live time-trial array to GameManager, with the tier
	/// cast to the Difficulty enum, then asks GameManager to recompute difficulty. gameManager is
	/// null until Start runs, and in that case only the log line is produced.
	/// </summary>
	public void UpdateData(){
		OnScreenLog.Add("GameMaster: local data updated from  and GameManagerGameMaster");
		if(gameManager != null){
            gameManager.LastUnlock = (Difficulty)_lastUnlock;
            gameManager.LastUnlockInt=_lastUnlock;
			gameManager.AllWin = _allWin;
			gameManager.HighScore = _timeTrial;
			gameManager.UpdateDifficulty();
		}

		// The label exists only for the log. Tiers outside 0..4 produce a blank name.
		string difficulty = "";
		switch (_lastUnlock) {
		case 0:
			difficulty = "Easy";
			break;
		case 1:
			difficulty = "Normal";
			break;
		case 2:
			difficulty = "Hard";
			break;
		case 3:
			difficulty = "Very Hard";
			break;
		case 4:
			difficulty = "Speedy";
			break;
		}

		OnScreenLog.Add("GameMaster: game manager data updated from game master. Last cup unlocked: "+difficulty);
	}

	/// <summary>
	/// Cup 0 always counts as unlocked. Cups 1..4 are unlocked only when the SaveManager key named
	/// after the tier ("Normal", "Hard", "Very Hard", "Speedy") holds 1.
	/// </summary>
	public bool CheckCup (int cup){

		bool check = false;
		
		string difficulty = "";
		switch (cup) {
		case 0:
			difficulty = "Easy";
			break;
		case 1:
			difficulty = "Normal";
			break;
		case 2:
			difficulty = "Hard";
			break;
		case 3:
			difficulty = "Very Hard";
			break;
		case 4:
			difficulty = "Speedy";
			break;
		}

		if (cup == 0 || SaveManager.GetInt (difficulty, 0) == 1) {
			Debug.Log("GameMaster: checking if "+difficulty+" cup is unlocked. Result: true");
			check = true;
		} else {
			Debug.Log("GameMaster: checking if "+difficulty+" cup is unlocked. Result: false");
			check = false;
		}

		return check;
	}
	/// <summary>
	/// Raises _lastUnlock if the cup is higher, sets the tier's saved flag, unlocks game-specific
	/// cars, and saves. The second check overwrites result, so the return value reports only
	/// whether the saved flag was newly set. For example, with _lastUnlock 1 and "Hard" already
	/// saved, cup 2 raises _lastUnlock to 2 but returns false.
	/// </summary>
	public bool UnlockCup (int cup){
		OnScreenLog.Add("GameMaster: unlock cup method called succesful");

		bool result = false;
		
		string difficulty = "";
		switch (cup) {
		case 0:
			difficulty = "Easy";
			break;
		case 1:
			difficulty = "Normal";
			break;
		case 2:
			difficulty = "Hard";
			break;
		case 3:
			difficulty = "Very Hard";
			break;
		case 4:
			difficulty = "Speedy";
			break;
		}

		if (_lastUnlock<cup) {
			result = true;
			_lastUnlock = cup;
			OnScreenLog.Add("GameMaster: last unlocked cup set to: "+difficulty);
		} else {
			result = false;
			OnScreenLog.Add("GameMaster: no need to unlock because you want to unlock cup: "+cup+" and last unlocked cup is: "+_lastUnlock);
		}

		if (SaveManager.GetInt (difficulty, 0) !=1) {
			result=true;
			SaveManager.SetInt (difficulty, 1);
			OnScreenLog.Add("GameMaster: saved cup "+difficulty+" to unlocked");
		} else {
			result=false;
		}

		//NASCAR AND RALLY CARS UNLOCK LOGIC
		if (gameType == GameType.RALLY || gameType == GameType.NASCAR) {

			// RALLY ties cars to tiers: Normal unlocks "Corsa", Hard unlocks "Renault" and Very
			// Hard unlocks "BMW".
			switch (GameMaster.Instance.gameType) {
			case GameType.RALLY:
				if (difficulty.Equals ("Normal") && SaveManager.GetInt ("Corsa", 0) != 1) {
					SaveManager.SetInt ("Corsa", 1);
				} 
				if (difficulty.Equals ("Hard") && SaveManager.GetInt ("Renault", 0) != 1) {
					SaveManager.SetInt ("Renault", 1);
				} 
				if (difficulty.Equals ("Very Hard") && SaveManager.GetInt ("BMW", 0) != 1){
					SaveManager.SetInt ("BMW", 1);
				}
				break;
			
			case GameType.NASCAR:

            // NASCAR unlocks each car listed on the current cup. The key is the car's
            // idCarSelectorOrder, and the component's carsToUnlock flag is raised only when the
            // key is newly set. Cars without a CarController, or with an order of -1, are skipped.
            if(DirectorUp._cup != null){
				foreach (GameObject cars in DirectorUp._cup.carsToUnlock) {

					CarController carToUnlcok = cars.GetComponent<CarController>();

					if(carToUnlcok != null && carToUnlcok.idCarSelectorOrder > -1){

						if(SaveManager.GetInt (""+carToUnlcok.idCarSelectorOrder, 0) != 1){
							carToUnlcok.carsToUnlock = true;
							SaveManager.SetInt ("" + carToUnlcok.idCarSelectorOrder, 1);

						}
					}
				}
			}
				break;
			}
		}

		
		// Commits all key changes, including the tier and car flags set above, through
		// SaveManager.Save.
		SavePlayerPrefs();
		
		return result;
	}

	/// <summary>
	/// The cup argument is not read. The achievement fires only when the first player car index is
	/// one below the current difficulty: difficulty 3 with PlayerCars[0] equal to 2 passes.
	/// </summary>
	public void UnlockNoCup (int cup){

		_allWin=true;
		OnScreenLog.Add ("GameMaster: all cups completed");
		if ((int)gameManager.PlayerCars [0] == (int)gameManager.difficulty - 1) {
			GameMaster.Instance.UnlockAchievement((int)gameManager.difficulty);
		}
		SavePlayerPrefs();

	}

    /// <summary>
    /// Returns 0 when no record was stored for that cup. SetHighScore treats 0 as "no record yet".
    /// </summary>
    public float GetHighScore(int cup){
        float timeRequested=0.0f;


        /* Possition i in the array indicates de record for the cup i */
        timeRequested = SaveManager.GetFloat("New_HighScore-" + cup, 0.0f);

		OnScreenLog.Add ("GameMaster: loading high score: "+ timeRequested + " for cup "+ cup);
		
        return timeRequested;
    }
    /// <summary>
    /// Reads a separate key from the local best, so the last uploaded value can differ from the
    /// best time.
    /// </summary>
    public float GetLastUploadedHighScore(int cup){
        float timeRequested=0.0f;


        /* Position i in the array indicates de record for the cup i */
        timeRequested = SaveManager.GetFloat("New_LU-HighScore-" + cup, 0.0f);
       

        return timeRequested;
    }

	/// <summary>
	/// Lower times are better. If 95.2 is stored, then 93.8 is saved and 97.0 is only logged. A
	/// stored 0 is always replaced.
	/// </summary>
	public void SetHighScore(int cup, float highScore){

		OnScreenLog.Add ("SetHighScore called");

        if(GetHighScore(cup)>highScore || GetHighScore(cup)==0){
            SaveManager.SetFloat("New_HighScore-" + cup, highScore);
            SavePlayerPrefs();
        } else {
            OnScreenLog.Add("GameMaster: es peor este tiempo que el anterior"+GetHighScore(cup));
        }
    }


	/// <summary>
	/// The time goes to the leaderboard sender, and the prefs are saved afterwards. The local
	/// record is not changed here.
	/// </summary>
	public void SetHighScoreToLeaderboard(int difficulty,float highScore){

		SendTrialTime(difficulty,highScore);
		SavePlayerPrefs();
	}

    public void SetLastUploadedHighScore(int cup, float value){
         SaveManager.SetFloat("New_LU-HighScore-" + cup, value);
         SavePlayerPrefs();
    }
	
	/// <summary>
	/// Writes SaveManager keys first, then saves the player progression data.
	/// </summary>
	public void SaveData(){
		OnScreenLog.Add("GameMaster: forcing to save data");
		SavePlayerPrefs ();
		PlayerProgression.SaveData();

	}
	
	/// <summary>
	/// Per-field keys are written only for F1, RALLY and NASCAR. SaveManager.Save still runs for
	/// every game type, which commits flags other methods set with SetInt. The keys here must match
	/// those read in LoadData.
	/// </summary>
	void SavePlayerPrefs(){
		if (gameType == GameType.F1 || gameType == GameType.RALLY || gameType == GameType.NASCAR) {

			// Save general

			SaveManager.SetInt ("raceCircuit", raceCircuit);
			SaveManager.SetInt ("lastUnlockedCircuit", lastUnlockedCircuit);
			SaveManager.SetInt ("championshipSession", championshipSession);
			for(int i = 0; i < circuitOrder.Length; i++){SaveManager.SetInt ("circuitOrder_" + i, circuitOrder[i]);}
			for(int i = 0; i < circuitPoints.Length; i++){SaveManager.SetInt ("circuitPoints_" + i, circuitPoints[i]);}

			SaveManager.SetInt ("_CarPoints", _saveCarPoints);
			SaveManager.SetInt ("_CarMaxSpeed", _saveCarMaxSpeed);
			SaveManager.SetInt ("_CarAcceleration", _saveCarAcceleration);
			SaveManager.SetInt ("_CarBrake", _saveCarBrake);
			SaveManager.SetInt ("_CarKers", _saveCarKers);
			SaveManager.SetInt ("_CarDrag", _saveCarDrag);
			SaveManager.SetInt ("_CarTraction", _saveCarTraction);

			for(int i = 0; i < timeTrial1.Length; i++){SaveManager.SetFloat ("timeTrial1_" + i, timeTrial1[i]);}
			for(int i = 0; i < timeTrial2.Length; i++){SaveManager.SetFloat ("timeTrial2_" + i, timeTrial2[i]);}
			for(int i = 0; i < timeTrial3.Length; i++){SaveManager.SetFloat ("timeTrial3_" + i, timeTrial3[i]);}
			for(int i = 0; i < timeTrial4.Length; i++){SaveManager.SetFloat ("timeTrial4_" + i, timeTrial4[i]);}
			for(int i = 0; i < timeTrial5.Length; i++){SaveManager.SetFloat ("timeTrial5_" + i, timeTrial5[i]);}
			for(int i = 0; i < timeTrial6.Length; i++){SaveManager.SetFloat ("timeTrial6_" + i, timeTrial6[i]);}
			for(int i = 0; i < timeTrial7.Length; i++){SaveManager.SetFloat ("timeTrial7_" + i, timeTrial7[i]);}
			for(int i = 0; i < timeTrial8.Length; i++){SaveManager.SetFloat ("timeTrial8_" + i, timeTrial8[i]);}
			for(int i = 0; i < timeTrial9.Length; i++){SaveManager.SetFloat ("timeTrial9_" + i, timeTrial9[i]);}
			for(int i = 0; i < timeTrial10.Length; i++){SaveManager.SetFloat ("timeTrial10_" + i, timeTrial10[i]);}

			SaveManager.SetInt ("raceCircuit1", raceCircuit1);
			SaveManager.SetInt ("championshipSession1", championshipSession1);
			for(int i = 0; i < circuitOrder1.Length; i++){SaveManager.SetInt ("circuitOrder1_" + i, circuitOrder1[i]);}
			for(int i = 0; i < circuitPoints1.Length; i++){SaveManager.SetInt ("circuitPoints1_" + i, circuitPoints1[i]);}
			SaveManager.SetInt ("saveCarPoints1", saveCarPoints1);
			SaveManager.SetInt ("saveCarMaxSpeed1", saveCarMaxSpeed1);
			SaveManager.SetInt ("saveCarAcceleration1", saveCarAcceleration1);
			SaveManager.SetInt ("saveCarBrake1", saveCarBrake1);
			SaveManager.SetInt ("saveCarKers1", saveCarKers1);
			SaveManager.SetInt ("saveCarDrag1", saveCarDrag1);
			SaveManager.SetInt ("saveCarTraction1", saveCarTraction1);
			SaveManager.SetInt ("saveCarPoints2", saveCarPoints2);
			SaveManager.SetInt ("saveCarMaxSpeed2", saveCarMaxSpeed2);
			SaveManager.SetInt ("saveCarAcceleration2", saveCarAcceleration2);
			SaveManager.SetInt ("saveCarBrake2", saveCarBrake2);
			SaveManager.SetInt ("saveCarKers2", saveCarKers2);
			SaveManager.SetInt ("saveCarDrag2", saveCarDrag2);
			SaveManager.SetInt ("saveCarTraction2", saveCarTraction2);
			SaveManager.SetFloat("musicVolume",_musicVolume);
			SaveManager.SetFloat("effectsVolume",_effectsVolume);

			UnityEngine.Debug.Log ("DATA SAVED");
			
		}
		SaveManager.Save ();
	}
	
	// Xbox User Methods
	public void CallRequestUser(){
		_requesting = true;
		OnScreenLog.Add("GameMaster: calling account picker");
		UsersManager.RequestSignIn (AccountPickerOptions.DisplaySignInPageOnAppLaunch, ulong.MaxValue);
	}
	
	/// <summary>
	/// This overload only marks the request as pending and logs the joystick. It opens no picker.
	/// </summary>
	public void CallRequestUser(int joystickId){
		_requesting = true;
		OnScreenLog.Add("GameMaster: calling account picker for joystick:"+joystickId);
	}

	/// <summary>
	/// Puts the object back to a signed-out guest state. It allocates the eight pending-pad flags,
	/// clears local data, and points GameManager back to the main scene and main menu before
	/// resetting.
	/// </summary>
	public void PreRequest(){
		
		_requesting = false;
		_loaded = false;
		_currentUser = -1;
		
		_enablePending = new bool[8];
		for(int i=0; i<_enablePending.Length; i++){
			_enablePending[i] = false;
		}
		
		
		_XboxName = "Player";
		_currentUser = -1;
		DeleteLocalData ();
		

		gameManager.NextScene = "MainScene";
		gameManager.ActiveMenu = DirectorUp._mainScreen;

		OnScreenLog.Add("Reseting game");
		ResetGame ();
	}
	
	/// <summary>
	/// Later checks overwrite earlier ones, so the highest saved tier wins. With "Easy" and "Hard"
	/// saved but not "Normal", _lastUnlock becomes 2. If no tier key is set, _lastUnlock keeps its
	/// value.
	/// </summary>
	public void LoadPCData(){
		if(SaveManager.GetInt ("Easy", 0)==1){_lastUnlock=0;}
		if(SaveManager.GetInt ("Normal", 0)==1){_lastUnlock=1;}
		if(SaveManager.GetInt ("Hard", 0)==1){_lastUnlock=2;}
		if(SaveManager.GetInt ("Very Hard", 0)==1){_lastUnlock=3;}
		if(SaveManager.GetInt ("Speedy", 0)==1){_lastUnlock=4;}
		
		switch(gameType){
		case GameType.RALLY: 
			
			
			// RALLY car keys map to fixed selector slots 3 to 6.
			if(SaveManager.GetInt ("Corsa", 0)==1){carsUnlocked[3]=true;}
			if(SaveManager.GetInt ("Renault", 0)==1){carsUnlocked[4]=true;}
			if(SaveManager.GetInt ("BMW", 0)==1){carsUnlocked[5]=true;}
			if(SaveManager.GetInt ("Sport", 0)==1){carsUnlocked[6]=true;}
			break;

		case GameType.NASCAR:
		
			foreach(GameObject carPrefab in DirectorUp._humanCarPrefabs) {

				CarController prefabCarController = carPrefab.GetComponent<CarController>();
				// NASCAR car keys are the selector order number. Cars whose order falls outside
				// carsUnlocked are skipped, so no out-of-range write happens.
				if (prefabCarController != null && prefabCarController.idCarSelectorOrder > -1 
				    && prefabCarController.idCarSelectorOrder < carsUnlocked.Length) {
					if(SaveManager.GetInt (""+prefabCarController.idCarSelectorOrder, 0)==1){carsUnlocked[prefabCarController.idCarSelectorOrder]=true;}
				}
			}
			break;
		}
		
		// Reads one best time per cup from the same keys SetHighScore writes, then pushes them to
		// GameManager.
		for(int i=0;i<_timeTrial.Length;i++){
			_timeTrial[i]=SaveManager.GetFloat("New_HighScore-"+i,0.0f);
		}
		
		UpdateData ();
	}

	public void PreLoadData(int joystickId){
		
	}

	/// <summary>
	/// Missing keys read as 0, except the volumes, which default to their current values so an
	/// absent key keeps them. PlayerProgression loads only when a user is signed in.
	/// </summary>
	public void LoadData(){
		
		if (_currentUser != -1) {
			OnScreenLog.Add("GameMaster: calling load data in PlayerProgression");
			PlayerProgression.LoadData();
		}
		
		if (gameType == GameType.F1 || gameType == GameType.RALLY || gameType == GameType.NASCAR) {
			raceCircuit = SaveManager.GetInt ("raceCircuit", 0);
			lastUnlockedCircuit = SaveManager.GetInt ("lastUnlockedCircuit", 0);
			// Without a saved value this becomes 0, replacing the 1 that Start assigned.
			championshipSession = SaveManager.GetInt ("championshipSession", 0);
			
			// Loops over the current array lengths, so a save made with more championship players
			// only fills as many slots as the current arrays have.
			for(int i = 0; i < circuitOrder.Length; i++){circuitOrder[i] = SaveManager.GetInt ("circuitOrder_" + i, 0);}
			for(int i = 0; i < circuitPoints.Length; i++){circuitPoints[i] = SaveManager.GetInt ("circuitPoints_" + i, 0);}
			
			_saveCarPoints = SaveManager.GetInt ("_CarPoints", 0);
			_saveCarMaxSpeed = SaveManager.GetInt ("_CarMaxSpeed", 0);
			_saveCarAcceleration = SaveManager.GetInt ("_CarAcceleration", 0);
			_saveCarBrake = SaveManager.GetInt ("_CarBrake", 0);
			_saveCarKers = SaveManager.GetInt ("_CarKers", 0);
			_saveCarDrag = SaveManager.GetInt ("_CarDrag", 0);
			_saveCarTraction = SaveManager.GetInt ("_CarTraction", 0);
			
			for(int i = 0; i < timeTrial1.Length; i++){timeTrial1[i] = SaveManager.GetFloat ("timeTrial1_" + i, 0.0f);}
			for(int i = 0; i < timeTrial2.Length; i++){timeTrial2[i] = SaveManager.GetFloat ("timeTrial2_" + i, 0.0f);}
			for(int i = 0; i < timeTrial3.Length; i++){timeTrial3[i] = SaveManager.GetFloat ("timeTrial3_" + i, 0.0f);}
			for(int i = 0; i < timeTrial4.Length; i++){timeTrial4[i] = SaveManager.GetFloat ("timeTrial4_" + i, 0.0f);}
			for(int i = 0; i < timeTrial5.Length; i++){timeTrial5[i] = SaveManager.GetFloat ("timeTrial5_" + i, 0.0f);}
			for(int i = 0; i < timeTrial6.Length; i++){timeTrial6[i] = SaveManager.GetFloat ("timeTrial6_" + i, 0.0f);}
			for(int i = 0; i < timeTrial7.Length; i++){timeTrial7[i] = SaveManager.GetFloat ("timeTrial7_" + i, 0.0f);}
			for(int i = 0; i < timeTrial8.Length; i++){timeTrial8[i] = SaveManager.GetFloat ("timeTrial8_" + i, 0.0f);}
			for(int i = 0; i < timeTrial9.Length; i++){timeTrial9[i] = SaveManager.GetFloat ("timeTrial9_" + i, 0.0f);}
			for(int i = 0; i < timeTrial10.Length; i++){timeTrial10[i] = SaveManager.GetFloat ("timeTrial10_" + i, 0.0f);}
			
			raceCircuit1 = SaveManager.GetInt ("raceCircuit1", 0);
			championshipSession1 = SaveManager.GetInt ("championshipSession1", 0);
			for(int i = 0; i < circuitOrder1.Length; i++){circuitOrder1[i] = SaveManager.GetInt ("circuitOrder1_" + i, 0);}
			for(int i = 0; i < circuitPoints1.Length; i++){circuitPoints1[i] = SaveManager.GetInt ("circuitPoints1_" + i, 0);}
			saveCarPoints1 = SaveManager.GetInt ("saveCarPoints1", 0);
			saveCarMaxSpeed1 = SaveManager.GetInt ("saveCarMaxSpeed1", 0);
			saveCarAcceleration1 = SaveManager.GetInt ("saveCarAcceleration1", 0);
			saveCarBrake1 = SaveManager.GetInt ("saveCarBrake1", 0);
			saveCarKers1 = SaveManager.GetInt ("saveCarKers1", 0);
			saveCarDrag1 = SaveManager.GetInt ("saveCarDrag1", 0);
			saveCarTraction1 = SaveManager.GetInt ("saveCarTraction1", 0);
			saveCarPoints2 = SaveManager.GetInt ("saveCarPoints2", 0);
			saveCarMaxSpeed2 = SaveManager.GetInt ("saveCarMaxSpeed2", 0);
			saveCarAcceleration2 = SaveManager.GetInt ("saveCarAcceleration2", 0);
			saveCarBrake2 = SaveManager.GetInt ("saveCarBrake2", 0);
			saveCarKers2 = SaveManager.GetInt ("saveCarKers2", 0);
			saveCarDrag2 = SaveManager.GetInt ("saveCarDrag2", 0);
			saveCarTraction2 = SaveManager.GetInt ("saveCarTraction2", 0);
			
			_musicVolume = SaveManager.GetFloat("musicVolume",_musicVolume);
			_effectsVolume= SaveManager.GetFloat("effectsVolume",_effectsVolume);
			
			// Applies the loaded effects volume to NGUI sound at once. The music volume is only
			// stored.
			NGUITools.soundVolume= _effectsVolume;
			
			UnityEngine.Debug.Log ("DATA LOADED");
		}
		
		// Hidden BMW Logic on Rally mode
		if(gameType==GameType.RALLY && SaveManager.GetInt ("Very Hard", 0)==1 && SaveManager.GetInt ("BMW", 0) != 1){
			SaveManager.SetInt ("BMW", 1);
		}
	}

	//XBOX unlocking
	public void UnlockAchievement(int id){
		switch(id){
		case 1: //Easy Cup
			break;
		case 2: //Normal Cup
			break;
		case 3: //Hard Cup
			break;
		case 4: //Very Hard Cup
			break;
		case 5: //Speedy Cup
			break;
		case 6: //All wins
			break;
		case 7: //Kit Gone
			break;
		case 8: //Lap known
			break;
		case 9: //Lap unleashed
			break;
		case 10: //Lap conquered
			break;
		case 11: //Pit stop & Kit failure
			break;
		}
	}
	
	public void SetGameProgress(int progress){
	}

	// methods to add to the heroStat
	public void AddTraveledHeroStat(float amount){
	}
	
	public void AddWinsHeroStat(){
	}
	
	public void AddLosesHeroStat(){
	}

	/// <summary>
	/// The users-list, sign-in, sign-out and display-info handlers only log the user id and change
	/// no state.
	/// </summary>
	void OnUsersChanged (int id, bool wasAdded) 
	{ 
		OnScreenLog.Add (string.Format ("> Users List Changed [{0}] [{1}]\n", id, wasAdded ? "Added" : "Removed"));
	}
	
	void OnUserSignIn (int id) 
	{ 
		OnScreenLog.Add (string.Format ("> User Signed In: [{0}]\n", id));
	}
	
	void OnUserSignOut (int id) 
	{ 
		OnScreenLog.Add (string.Format ("> User Signed Out: [{0}]\n", id));
	}

	/// <summary>
	/// Called by name through Invoke in OnSignInComplete, so renaming this method breaks that
	/// delayed call.
	/// </summary>
	private void ResetRequest(){
		_requesting=false;
		OnScreenLog.Add ("GameMaster: requesting reset, now if you constrain it counts");
	}

	/// <summary>
	/// An id of -1 means the picker was cancelled: the game continues as the guest "Player" and, if
	/// the main screen exists, its XboxPressStart is allowed to load. Any other id is a successful
	/// sign-in. A new user clears progress and loads that user's data. The same user only sets
	/// _loaded.
	/// </summary>
	void OnSignInComplete (int AsyncStatus, int id)
	{
		OnScreenLog.Add (string.Format ("OnSignIntComplete({0}, {1});", AsyncStatus, id));
		// The request flag stays raised for one more second, so an unconstrain event that arrives
		// right after the picker closes does not reset the game.
		Invoke ("ResetRequest", 1.0f);
		
		if (id == -1) 
		{ // cancel selected
			if(_currentUser!=-1){
				OnScreenLog.Add ("GameMaster: no users");
				_currentUser=-1;
				_XboxName="Player";
				OnScreenLog.Add ("GameMaster: continue as player with no reset");
				GameObject.Find("Main Screen").GetComponent<XboxPressStart>().CanLoad();
			} else {
				if(GameObject.Find ("Main Screen")){
					OnScreenLog.Add ("GameMaster: avoid account picker, continue as player");
					_currentUser=-1;
					_XboxName="Player";
					GameObject.Find("Main Screen").GetComponent<XboxPressStart>().CanLoad();
				} else {
					OnScreenLog.Add ("GameMaster: probably you actived the account picker and select exit");
					_currentUser=-1;
					_XboxName="Player";
				}
			}
		}
		else 
		{ // sign in success
			if(id != _currentUser){

				OnScreenLog.Add ("GameMaster: load data with no reset");
				// The previous user's unlocks and times are cleared before the new user's data is
				// loaded, so no values carry over.
				_lastUnlock = 0;
				_allWin = false;
				_timeTrial = new float[10];
				for(int i = 0; i < _timeTrial.Length; i++){_timeTrial[i]= 0.0f;}
				_traveledDistance = 0.0f;
				cameraUsedSlots = 0;
				
				OnScreenLog.Add ("GameMaster: new current user: "+UsersManager.FindUserById( id ).OnlineID);
				_currentUser = id;
				
				// Both references are set to the same user, so the UID check in Update sees no
				// change on the next frame.
				currentUserReference = Users.UsersManager.FindUserById(_currentUser);
				lastUserReference = currentUserReference;
				
				_XboxName = UsersManager.FindUserById( id ).OnlineID;

				// _currentUser was just set to a non -1 id, so this branch loads the data,
				// including PlayerProgression.
				if(_currentUser != -1){
				LoadData();
				} else {
				OnScreenLog.Add ("algo esta poniendo el user a -1");
				}
			} else {
				OnScreenLog.Add ("GameMaster: returned as same user");
				_loaded = true;
			}
		}
	}
	
	void OnUserSignOutStarted (int id, IntPtr deferred)
	{
		OnScreenLog.Add (string.Format ("> User Signed Out Started: [{0}]\n", id));
		// Wraps the native pointer so the sign-out can be deferred.
		_deferral = new Users.SignOutDeferral (deferred);
	}
	
	void OnUserDisplayInfoChange (int id)
	{
		OnScreenLog.Add (string.Format ("> User Display Info Changed: [{0}]\n", id));
	}
	
	void OnAppCurrentUserChange ()
	{
		// Reports the app's current user by id and online name, or a placeholder when there is
		// none.
		Users.User user = Users.UsersManager.GetAppCurrentUser();
		string userId = "no App Current User";
		if (null != user)
		{
			userId = user.Id.ToString() + ": " + user.OnlineID;
		}
		OnScreenLog.Add (string.Format ("> App Current User Changed: [{0}]\n", userId));
	}
	
	// Leaderboard

	public void SendTrialTime(int difficulty, float time){
	}
	
	// Constrain Logic
	private void ResourceAvailabilityChangedEvent(bool amConstrained)
	{
		// On constrain, gameplay is paused only if a race has started and not finished. Audio is
		// muted except in scenes whose name contains "F1MainScene".
		if(amConstrained == true) // constrain turn
		{
			OnScreenLog.Add ("GameMaster: game constrained");

			if(GameObject.Find("_UI") && GameObject.Find ("_RaceManager").GetComponent<Race_Manager>().IsRaceStarted && !GameObject.Find ("_RaceManager").GetComponent<Race_Manager>().IsRaceFinished){
				OnScreenLog.Add ("GameMaster: pausing game");
				GameObject.Find("_UI").GetComponent<GameplayUIManager>().PauseAll();
			}

			if(!SceneManager.GetActiveScene().name.Contains("F1MainScene")){
				AudioListener.volume = 0.0f;
				OnScreenLog.Add("ADIOS AL AUDIO LISTENER");
			}
		} else { // unconstrain
			// Volume is restored on every unconstrain, before the first-time and user checks.
			AudioListener.volume = 1.0f;
			if(_firstTime){
				OnScreenLog.Add ("GameMaster: first time unconstrained");
				_firstTime = false;
			} else {
				if(_currentUser != -1){
					OnScreenLog.Add ("GameMaster: game unconstrained");

					
					// userFound stays true only when no listed user has _currentUser's id. Then,
					// unless a picker request is pending, the game resets.
					bool userFound = true;
					AudioListener.volume = 1.0f;
					OnScreenLog.Add("HOLA AL AUDIO LISTENER");
					foreach(Users.User user in Users.UsersManager.Users){
						if(user.Id == _currentUser){
							userFound = false;
							OnScreenLog.Add ("GameMaster: current user: "+ user.OnlineID+ " returned from Xbox Home");
							break;
						}
					}
					
					if(userFound && !_requesting){
						OnScreenLog.Add ("GameMaster: previous user: " +_XboxName+ " was not found");
						ResetGame ();
					} else {
						// The game resumes at normal speed when there is no race manager, or when
						// no race has started and no camera rig exists. Otherwise the time scale
						// is left as it was.
						if(GameObject.Find ("_RaceManager")){
							if(!GameObject.Find ("_RaceManager").GetComponent<Race_Manager>().IsRaceStarted && (DirectorUp.FindAndGetCameraRigByNumPlayers() == null)){
								Time.timeScale = 1.0f;
							} else {
								OnScreenLog.Add("MAAAAL");
							}
						} else {
							Time.timeScale = 1.0f;
						}
						OnScreenLog.Add ("GameMaster: it not counts because it is in request from Account Picker yet");
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles pads being lost and regained. In one-player mode, losing the player's pad pauses the
	/// game and marks the player as waiting. With more players, losing pad n (1..8, where n is no
	/// greater than the player count) marks pending[n-1] and pauses everything. Reconnection clears
	/// the flags, and the lost-controller message is hidden once no pad is still pending.
	/// </summary>
	void OnGamepadStateChangeEvent(uint ctrlIndex, bool isConnected)
	{
		if(!isConnected) {

			if(GameManager.Instance.Players==1){
				if(_playerJoystick==(int)ctrlIndex){
					OnScreenLog.Add("GameMaster: disconnected current player joystick ("+_playerJoystick+"). Trying to remap to other gamepad");
					_pending=true;
					// _pending was set just above, so this branch always runs. Setting the
					// joystick to 0 is what lets the reconnect path adopt a new pad.
					if(_pending){
						_playerJoystick=0;
						
						OnScreenLog.Add("GameMaster: no gamepads found to remap. Waiting to reconnect a gamepad");

						GameObject go = GameObject.Find("_UI");

						if(go){
							OnScreenLog.Add("UI Encontrado perfectamente");
							GameplayUIManager guim = go.GetComponent<GameplayUIManager>();
							// The one-player pause panel opens only while the game is running at
							// normal speed, so an already paused game is not paused twice.
							if(Time.timeScale==1.0f){
							OnScreenLog.Add("Pausado correctamente");

								guim.ActivePause(1);
								ShowControllerLost((int)ctrlIndex);
							} else {
							OnScreenLog.Add("No hace falta que se pause porque ya esta en pausa");

							}
						}

						return;
					}
				}
			} else {
				OnScreenLog.Add("GameMaster: disconnected joystick: "+ctrlIndex);
				// Matches only controller indices 1 to 8. For example, with 3 players, losing pad
				// 2 sets pending[1], while losing pad 5 only logs.
				for(int i=1; i<=8; i++) {
					if((int)ctrlIndex==i) {
						if(GameObject.Find ("_UI")){
							OnScreenLog.Add("GameMaster: disabled controller for player "+ctrlIndex);
							
							if(GameManager.Instance.Players >= (int)ctrlIndex){
								_enablePending[(int)ctrlIndex-1] = true;

								if(GameObject.Find ("_UI")){
									GameObject.Find("_UI").GetComponent<GameplayUIManager>().PauseAll();
									ShowControllerLost((int)ctrlIndex);
								}
							} else {

								int possibles= GameManager.Instance.Players;
								OnScreenLog.Add("Players: "+possibles+". CtrlIndex: "+((int)ctrlIndex));
							}
						}
					}
				}
			}


		} else {
			if(GameManager.Instance.Cup!=null){
				if(GameManager.Instance.Players==1){
					OnScreenLog.Add("GameMaster: reconnected joystick: "+ctrlIndex);
					// The pad is adopted only while the player is waiting (index 0 or less) and
					// GameManager has a controller for player 1. The player then takes the
					// reconnected pad's index.
					if(_playerJoystick<=0){
						if(GameManager.Instance.GetController(1)!=null){
							OnScreenLog.Add("GameMaster: reconnected current player joystick to joystick: "+ctrlIndex);
							_enablePending[(int)ctrlIndex-1] = false;
							_pending=false;
							_playerJoystick=(int)ctrlIndex;
							if(GameObject.Find ("_UI")){
								HideControllerLost((int)ctrlIndex);
							}
						} else {
							OnScreenLog.Add("GameMaster: reconnected joystick id: "+ctrlIndex+" but controller is null");
						}
					} else {
						OnScreenLog.Add("GameMaster: the _playerJoystick is not set correctly because it is more than 0 and it was disconnected");
					}
				} else {
					OnScreenLog.Add(GameManager.Instance.Players+"");
					OnScreenLog.Add("GameMaster: reconnected joystick for player: "+ctrlIndex);
					if(GameManager.Instance.GetController((int)ctrlIndex)==null){
						OnScreenLog.Add("ES NUUUUULL");
					}
					// The message is hidden only after a full scan finds no other pad still
					// pending. With pads 1 and 3 lost, reconnecting pad 1 keeps it shown.
					_enablePending[(int)ctrlIndex-1] = false;
					bool restingControllers=false;
					for(int i=0; i<_enablePending.Length; i++){
						if(_enablePending[i]){
							restingControllers=true;
							OnScreenLog.Add("GameMaster: cannot continue because joystick "+(i+1)+" is disconnected yet");
							break;
						} 
					}
					if(!restingControllers){
						OnScreenLog.Add("GameMaster: all joysticks reconnected, can continue the game");
						if(GameObject.Find ("_UI")){
							HideControllerLost((int)ctrlIndex);
						}
					}
				}
			}else {
				// Without an active cup, the multi-pad logic runs whatever the player count.
				OnScreenLog.Add(GameManager.Instance.Players+"");
				OnScreenLog.Add("GameMaster: reconnected joystick for player: "+ctrlIndex);
				if(GameManager.Instance.GetController((int)ctrlIndex)==null){
					OnScreenLog.Add("ES NUUUUULL");
				}
				_enablePending[(int)ctrlIndex-1] = false;
				bool restingControllers=false;
				for(int i=0; i<_enablePending.Length; i++){
					if(_enablePending[i]){
						restingControllers=true;
						OnScreenLog.Add("GameMaster: cannot continue because joystick "+(i+1)+" is disconnected yet");
						break;
					} 
				}
				if(!restingControllers){
					OnScreenLog.Add("GameMaster: all joysticks reconnected, can continue the game");
					if(GameObject.Find ("_UI")){
						HideControllerLost((int)ctrlIndex);
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Shows the warning by activating the first child of the "ControllerDisabled" object. If that
	/// object is absent, it only logs.
	/// </summary>
	private void ShowControllerLost(int joystick){
		if(GameObject.Find ("ControllerDisabled")){
			GameObject.Find ("ControllerDisabled").transform.GetChild(0).gameObject.SetActive(true);
		} else {
			OnScreenLog.Add("GameMaster: no controller disabled message object");
		}
	}
	
	/// <summary>
	/// Hides the same first child that ShowControllerLost shows.
	/// </summary>
	private void HideControllerLost(int joystick){
		if(GameObject.Find ("ControllerDisabled")){
			GameObject.Find ("ControllerDisabled").transform.GetChild(0).gameObject.SetActive(false);
		} else {
			OnScreenLog.Add("GameMaster: no controller disabled message object");
		}
	}

	/// <summary>
	/// Clears every lost-pad flag at once. _enablePending must already be allocated by PreRequest.
	/// </summary>
	public void ResetPendingStates(){
		for(int i=0; i<_enablePending.Length; i++){
			_enablePending[i] = false;
		}
		 OnScreenLog.Add("GameMaster: all pending gamepads reset, everybody connected");
	}

	// Local records ------------------------------------------- //

	public void UpdateLocalHighscore(float newBestTime){
		Debug.Log("GameMaster - Local record updated by better Ranking one. _currentRankingBtnIndex: "+_currentRankingBtnIndex+" | gameManager.activeMenu: "+gameManager.activeMenu);
		if(gameManager.activeMenu.Contains("DifficultySelect")){
			gameManager.savedTimeAttackTimes[gameManager.Cup.name][0] = newBestTime;
			foreach(string cupName in gameManager.savedTimeAttackTimes.Keys){
				for(int i = 0; i < gameManager.savedTimeAttackTimes[cupName].Length; i++){
					SaveManager.SetFloat("TimeAttack_"+cupName+"_CheckPoint"+i, gameManager.savedTimeAttackTimes[cupName][i]);
				}
			}
		} else if(gameManager.activeMenu.Equals("TimeTrial RaceSelect")){
			float[][] timeTrials = new float[][]{timeTrial1, timeTrial2, timeTrial3, timeTrial4, timeTrial5, timeTrial6, timeTrial7, timeTrial8, timeTrial9, timeTrial10};
			if(_currentRankingBtnIndex >= 0 && _currentRankingBtnIndex < timeTrials.Length){
				float[] selectedTimeTrial = timeTrials[_currentRankingBtnIndex];
				// For example, a 90-second best over 3 splits stores 30 in each slot, under
				// "timeTrial<index+1>_<i>".
				float splitTime = newBestTime / selectedTimeTrial.Length;
				for(int i = 0; i < selectedTimeTrial.Length; i++){
					selectedTimeTrial[i] = splitTime;
					SaveManager.SetFloat("timeTrial"+(_currentRankingBtnIndex+1)+"_"+i, selectedTimeTrial[i]);
				}
			}
		}
		gameManager.SavePlayerPrefs();
	}

	/// <summary>
	/// Slot 0 takes the total and slots 1..n-1 take list entries 0..n-2. A cup with 4 slots
	/// therefore reads newCheckPointValues[0] to [2], and the list needs at least n-1 entries.
	/// Every cup's times are then written out.
	/// </summary>
	public void UpdateLocalHighscoreWorldRallyCup(float newBestTime, List<float> newCheckPointValues, string cupName){
		Debug.Log("GameMaster - UpdateLocalHighscoreWorldRallyCup cupName: "+cupName+")");
		GameManager.Instance.savedTimeAttackTimes[cupName][0] = newBestTime;
		Debug.Log("GameMaster - Length savedTimeAttackTimes: "+GameManager.Instance.savedTimeAttackTimes[cupName].Length+" || Length newCheckPointValues: "+newCheckPointValues.Count);
		for(int i = 1; i < GameManager.Instance.savedTimeAttackTimes[cupName].Length; i++){
			Debug.Log("GameMaster - Adding new CheckPoint time: "+newCheckPointValues[i-1]);
			GameManager.Instance.savedTimeAttackTimes[cupName][i] = newCheckPointValues[i-1];
		}
		foreach(string savedCupName in GameManager.Instance.savedTimeAttackTimes.Keys){
			for(int i = 0; i < gameManager.savedTimeAttackTimes[savedCupName].Length; i++){
				SaveManager.SetFloat("TimeAttack_"+savedCupName+"_CheckPoint"+i, gameManager.savedTimeAttackTimes[savedCupName][i]);
			}
		}
		GameManager.Instance.SavePlayerPrefs();
	}

	/// <summary>
	/// Only stores the music volume. It is persisted on the next SavePlayerPrefs.
	/// </summary>
	public void SetVolume(float volume){
		_musicVolume = volume;
	}

	/// <summary>
	/// Stores the effects volume without applying it to NGUI. LoadData is where it is applied.
	/// </summary>
	public void SetEffects(float volume){
		_effectsVolume = volume;
	}
	
	// Presences ----------------------------------------------- //
	
	public void UpdatePresence( string presence )
	{
	}
	
	void ChangePresence()
	{
	}
	
	void OnPresenceSet( bool setOk, int resultCode )
	{
	}
	
	void OnPresenceDataSet(UnityPlugin.AsyncStatus status,  UnityAOT.ActionAsyncOp op)
	{
	}
	
	/// <summary>
	/// When there are several title records, the last one's presence wins. Nothing changes if the
	/// operation failed.
	/// </summary>
	void OnGetPresence(PresenceRecord result, GetObjectAsyncOp<PresenceRecord> op)
	{
		if (!op.Success) return;
		
		foreach (PresenceTitleRecord r in result.PresenceTitleRecords)
		{
			_currentPresence = r.Presence;
		}
		
		ChangePresence();
	}
	// ------------------------------------------ //
	
	void OnGUI(){
		
		// The label starts at 70% of the screen width, with a font size of 2% of the height in
		// integer math: a height of 1080 gives size 21.
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(w*0.7f, 0, w, h);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (1f, 0f, 0f, 1.0f);
		
		string text="";
		text+= "finishedRace: "+_finishedRace+"\nfinishedRace1: "+_finishedRace2; 

		if (GameManager.Instance.Cup != null) {
				text+="\nActualTrack: "+GameManager.Instance.Cup.actualTrack+" (1p: "+GameMaster.Instance.raceCircuit+", 2p: "+GameMaster.Instance.raceCircuit1+")\n";
		}
		
		// The text is built every frame but drawn only in debug mode.
		if(_debug){
			GUI.Label(rect, ""+text, style);
		}
	}

	/// <summary>
	/// Sets canUpdateKeys back to true after the delay. Setting it to false is left to the caller.
	/// </summary>
	public void updateKeysAgain(float delay){
		StartCoroutine(updateKeysAgainDelayed(delay));
	}
	
	private IEnumerator updateKeysAgainDelayed(float delay) {

		// Real time is used instead of scaled time, so the wait still ends while the game is
		// paused at a time scale of 0.
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime){
			yield return 0;
		}
		canUpdateKeys=true;
	}

    
}
