/*
 * Publishes settings edited on one scene component as static fields that other scripts read
 * without holding a reference. Awake copies most inspector values into their static twins through
 * GetStaticReferences. When forcing is on, Awake then writes the forced race setup into the
 * session statics and the GameManager. Update reapplies that forced setup each frame and mirrors
 * the session statics into the current* fields. LateUpdate calls GetReferences every frame to
 * apply camera cull distances and post-processing once and to refresh a few live-tunable statics.
 * Static helpers spawn and find the camera rig by player count and preload skybox materials.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Random = UnityEngine.Random;

public partial class DirectorUp : MonoBehaviour
{
	/// <summary>
	/// Like almost every public field below, this is copied into its underscore-prefixed static
	/// twin by GetStaticReferences during Awake. Editing it at runtime does not change the static
	/// until GetStaticReferences or a matching setter runs again.
	/// </summary>
	public GameType gameType;
	/// <summary>
	/// SetIsWildTrax, SetIsOffroad and SetIsF1 write these flags and their statics together, so the
	/// two copies stay equal when changed through them.
	/// </summary>
	public bool isWildTrax             = false;
	public bool isF1                   = false;
	public bool isOffRoad              = false;
	public bool isTrucks               = false;
	public bool useNavigationSystem;

	[HeaderAttribute("GAMEPLAY Settings")]
	[SpaceAttribute(5f)]
	bool isBundle;
	/// <summary>
	/// GetStaticReferences writes this into both _championshipPlayers and _numRacers, so it also
	/// sets the default racer count. For example, 12 here makes _numRacers 12 unless forced
	/// settings replace it afterwards.
	/// </summary>
	public int championshipPlayers = 16;
	public int championshipPlayers2pMode = 10;
	public string numbers321 = "NumRally_";
	public string numbersGO = "Rally_GO";

	public Texture[] positionTexture;

	public bool enableCarLightsButton  = false;

	public bool enableDebugChangeTargetButton;

	public bool debug_training_mode = false;

	public bool showAutoManualSelection     = true;

	public bool showCountDown;

	/// <summary>
	/// The Range attribute only limits the inspector slider; a value assigned from code is not
	/// clamped, and the same holds for every Range field in this class.
	/// </summary>
	[RangeAttribute(0f, 1f)]
	public float raceFinishMusicVolume = 0.5f;

	public string skyboxMaterialsPath = "Materials/";

	public bool useAnalogCarWheelSteeringByInput;
	public bool useAnalogOldMethod;

	// Achievements
	[SpaceAttribute(15f)]
	[HeaderAttribute("ACHIEVEMENT SETTINGS")]
	[SpaceAttribute(15f)]
	public bool hasAchievements;
	public string achievementCollection = "Rally";

	[SpaceAttribute(5f)]
	public AchievementID[] SpeedAchievementID;

	[SpaceAttribute(5f)]
	public AchievementID[] DriftAchievementID;

	public float driftAchievementRatio = 0.5f;

	[SpaceAttribute(5f)]
	public AchievementID[] JumpAchievementID;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Presentation Camera Settings")]
	[SpaceAttribute(5f)]
	[Tooltip("Si se activa, el recorrido de la cámara de presentación depende del número de corredores")]
	public bool  proportionalDistance = false;
	[Tooltip("Si se activa, la duración de la cámara de presentación será siempre la misma. Como consecuencia, si la distancia es más corta ira más lenta.")]
	public bool alwaysSameDuration = false;
	[Tooltip("Ajustar para alejar o acercar la cámara al último coche")]
	public float offset = 0.5f;
	[Tooltip("Ignora esta configugarión si el número de corredores es menor del minimo.")]
	public int minNumRacersToUse = 2;

	[SpaceAttribute(15f)]
	[HeaderAttribute("WAYPOINT Settings")]
	[SpaceAttribute(5f)]
	[Tooltip("Si se activa, la distancia de la ruta ex se usa todo el rato (para IA en esa ruta). Si no, solo se usa para los tramos diferentes")]
	public bool useWaypointExDistance;
	[SpaceAttribute(5f)]
	public int dpMaxDist = 5;

	[SpaceAttribute(5f)]
	public bool useRaycastToChooseWP;
	public bool checkRaycastObjectColliers;

	[RangeAttribute(5f,15f)]
	[HeaderAttribute("fix positions wildtrax")]
	public int dpMaxDistance = 15;

	public bool ignoreRelativeDpZPosition;

	/// <summary>
	/// One flag per local player, copied to _useAutomaticTractionP1 to _useAutomaticTractionP4. The
	/// two textures below are published alongside them as shared references.
	/// </summary>
	public bool useAutomaticTractionP1 = true;
	public bool useAutomaticTractionP2 = true;
	public bool useAutomaticTractionP3 = true;
	public bool useAutomaticTractionP4 = true;
	public Texture2D automaticTractionTexture;
	public Texture2D manualTractionTexture;

	public float manualClutchTime = 50f;

	public bool canActiveAutoDrive;

	[SpaceAttribute(15f)]
	[HeaderAttribute("RESPAWN Settings")]
	[SpaceAttribute(5f)]
	public bool enableIgnoreLayerAfterRecover;

	[SpaceAttribute(5f)]
	public int percentageOfMinDistancePointsToCountLap = 25;

	[HeaderAttribute("StartWaypoints settings")]
	[SpaceAttribute(5f)]
	public bool calculateStartWaypoint = true;

	[HeaderAttribute("Usa el script \"SpawnPointStartWaypointSelector\" en los SpawnPoints", order = 0)]
	[HeaderAttribute("Nota: puede interferir con \"useDynamicAISpawnSystem\"", order = 1)]
	public bool calculateStartWaypointBySpawnPoint = false;

	[SpaceAttribute(5f)]
	public bool useGameplayerManagerPercentage;

	[HeaderAttribute("Update wheels")]
	[SpaceAttribute(10f)]
	public bool updateFakeWheelSuspension;

	[HeaderAttribute("Minimap Marks")]
	[SpaceAttribute(5f)]
	public bool UseCarControllerColor;
	/// <summary>
	/// Vector3 is a struct, so the statics receive their own copies. A later change to these fields
	/// is not seen through the statics until GetStaticReferences runs again.
	/// </summary>
	public Vector3 PlayerMarkSize = new Vector3(25f,25f,25f);
	public Vector3 IANormalMarkSize = new Vector3(15f, 15f, 15f);
	public Vector3 IARivalMarkSize = new Vector3(25f, 25f, 25f);

	[HeaderAttribute("Arcade Finish Settings")]
	[SpaceAttribute(5f)]
	public bool happyEnding;

	[HeaderAttribute("Scene Names")]
	[SpaceAttribute(5f)]
	public string mainMenuScene;
	public string loadingScene;
	public string creditsScene;

	[HeaderAttribute("Menu Names")]
	[SpaceAttribute(5f)]
	public string mainScreen = "Main Screen";
	public string mainModeSelect = "Main ModeSelect";
	public string arcadeDifficultySelect = "Arcade DifficultySelect";
	public string championshipPreview = "Championship Preview";
	public string championshipCircuitDone = "Championship CircuitDone";
	public string championshipCupWin = "Championship CupWin";
	public string championshipCupLose = "Championship CupLose";
	public string multiplayerLocalRaceLeaderBoard = "Multiplayer Local RaceLeaderboard";
	public string multiplayerLocalCarSelect = "Multiplayer Local CarSelect";
	public string timeTrialPrePlay = "Time Trial PrePlay Menu";
	public string timeTrialRaceSelect = "TimeTrial RaceSelect";

	[HeaderAttribute("MiniTurbo Settrings")]
	[SpaceAttribute(5f)]
	public MiniTurbo miniTurboStart;
	public MiniTurbo miniTurboRespawn;
	public MiniTurbo miniTurbo1stGear;
	public MiniTurbo miniTurboReverse;

	[HeaderAttribute("AI Turbo Settings")]
	[SpaceAttribute(5f)]
	public bool enableAI_Turbo;
	public bool useTurboZoneFromScenes = false;
	[Tooltip("Activar solo si el ángulo entre wp consecutivos es menor que angleSuitableForTurbo")]
	public float angleSuitableForTurbo = 4;
	[Tooltip("No activar si la velocidad es menor que la indicada")]
	public float minSpeedForTurbo = 100;

	[RangeAttribute(0f, 5f)]
	[Tooltip("Activar solo si el turbo acumulado es mayor que minAmountTurboLeft")]
	public float minAmountTurboLeft = 1;
	[HeaderAttribute("Player Turbo Settings")]
	[SpaceAttribute(5f)]
	public float minAmountTurboLeftPlayer = 1;
	public Texture turboReadyTexture;
	public Texture turboNotReadyTexture;

	[SpaceAttribute(5f)]
	[HeaderAttribute("VIBRATION SETTINGS")]
	[SpaceAttribute(5f)]
	[RangeAttribute(0f, 1f)]
	public float intensityCollisionVibration = 0.2f;

	public float ps5VibrationMultiplier = 1f;

	public float maxSpeedCollisionVibrationMax = 100f;

	public float rumbleCollisionIA = 1;
	public float rumbleCollisionObstacle = 1;
	public float rumbleCollisionMaterialDetection = 1;
	public float rumbleTurbo = 0.3f;
	public float rumbleSuspensionLow = 0.2f;
	public float rumbleSuspensionMedium = 0.4f;
	public float rumbleSuspensionHigh = 0.6f;
	public float rumbleGround = 0.45f;

	[SpaceAttribute(5f)]
	[HeaderAttribute("Training")]
	[SpaceAttribute(5f)]
	public CupManager trainingCup;

	[SpaceAttribute(5f)]
	[HeaderAttribute("- Testing On RaceScene directly Settings:")]
	[SpaceAttribute(5f)]
	public bool forceGameplayRaceSettings;
	/// <summary>
	/// Copied to _forcedGameMode, which Awake and Update write into _gameMode; Awake also hands
	/// this instance value to the GameManager.
	/// </summary>
	public GameMode forcedGameMode;
	/// <summary>
	/// A null forced cup leaves the current cup in place, both in _cup and in the GameManager.
	/// </summary>
	public CupManager forcedCup;
	/// <summary>
	/// Written to _numPlayers and to gameManager.players in Awake.
	/// </summary>
	public int forcedNumPlayers = 1;
	/// <summary>
	/// Compared with forcedNumPlayers in Awake: more racers than players turns AI on in the
	/// GameManager, otherwise it is turned off.
	/// </summary>
	public int forcedNumRacers = 1;
	/// <summary>
	/// Reaches only _numLaps; nothing in this class passes a lap count to the GameManager.
	/// </summary>
	public int forcedNumLaps = 1;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Human car PREFABS References")]
	[SpaceAttribute(5f)]
	public GameObject[] humanCarPrefabs;
	public Texture[] humanCarTexture;

	[HeaderAttribute("Human Colors")]
	[SpaceAttribute(5f)]
	public Color p1Color = Color.black;
	public Color p2Color = Color.blue;
	public Color p3Color = Color.red;
	public Color p4Color = Color.green;

	[HeaderAttribute("IA Colors")]
	[SpaceAttribute(5f)]
	public Color[] IAColor;
	public Color IADefaultColor = Color.white;

	[SpaceAttribute(5f)]
	[HeaderAttribute("IA Default Names")]
	[SpaceAttribute(5f)]
	public bool aiNamesFromCarController;
	/// <summary>
	/// Twenty default strings, published by reference as _aiDefaultNames.
	/// </summary>
	public string[] aiDefaultNames = new string[20]
	{
		"David Knight",    "Jackie Foh To",
		"Burt McClure",    "Tom Trickle",  
		"M.A. Ramirez",    "Satoshi Kutaragi",
		"Arcadi Dubnik",   "Samuel Amunike",
		"Jonny Burton",    "Thunder Lee",  
		"Sergey Danko",    "Antonio Montana",
		"Alex Da Souza",   "Luc Reno",     
		"Mark Andreu",     "Enzo Misano",  
		"Ray Cash",        "Pancho Lopez", 
		"Bill Hanzo",      "B.B Rocket"    
	};

	[SpaceAttribute(5f)]
	[HeaderAttribute("CarSelector Starting Unlocked carsOrder")]
	[SpaceAttribute(5f)]
	public bool[] unlockedCarSelectorCars;
	[SpaceAttribute(5f)]
	public bool unlockAllCircuits;
	/// <summary>
	/// Not published: GetStaticReferences sets _oneLapCircuits to false whatever this field holds.
	/// </summary>
	public bool oneLapCircuits;
	[SpaceAttribute(20f)]
	[HeaderAttribute("SPEEDOMETER Settings")]
	[SpaceAttribute(5f)]
	public bool speedometerModeOn = true;

	public bool useMPHLabelSpeed;

	public bool showPlayerMarkers;
	public bool respawnOnlyCarRotation;
	public bool respawnIAOnlyCarRotation;
	public bool respawnLookingNextWaypoint;
	public bool useDOTweenToRotate;
	public float minDistanceToCameraAIRespawn = 50f;
	public bool checkRearviewCamera;
	public float secondsRecoverCarOut = 2f;
	public float secondsToRespawnCarOnFlyingCollisions = 2f;
	public bool useFadeRespawn;
	public bool useDelayedRespawn;
	public float secondsDelayedRespawn = 2f;
	public float secondsToEnableRespawnOnStartRace = 4f;
	public bool respawnBlink = true;

	[SpaceAttribute(15f)]
	[HeaderAttribute("CAMERAS Settings")]
	[SpaceAttribute(5f)]
	[SpaceAttribute(5f)]
	public bool canChangeCamera = true;

	public bool enableBackCameraButton;

	[SpaceAttribute(5f)]
	public bool horizontal2PCamera;

	[SpaceAttribute(5f)]
	public bool useCameraFromScene;

	[SpaceAttribute(5f)]
	public bool canPauseOnPresentationCamera;
	/// <summary>
	/// When false, GetReferences leaves any camera named Presentation_Camera with its own cull
	/// distances.
	/// </summary>
	public bool applyCullDistancesOnPresentationCam = false;
	public bool showCullDistanceDebug;

	/// <summary>
	/// FindAndGetCameraRigByNumPlayers builds the rig name from this prefix plus _1Player,
	/// _2Players, _3Players or _4Players and the (Clone) suffix. The prefab names must follow that
	/// pattern for the lookup to succeed.
	/// </summary>
	public string cameraRigNamePrefix = "Camerarig_Rally";
	/// <summary>
	/// Prefabs instantiated by InstantiateCameraRigByNumPlayers for one to four local players; a
	/// null slot means no rig is spawned for that count.
	/// </summary>
	public GameObject cameraRigPrefab1Player;
	public GameObject cameraRigPrefab2Players;
	public GameObject cameraRigPrefab3Players;
	public GameObject cameraRigPrefab4Players;
	/// <summary>
	/// When false, GetReferences skips both the per-layer cull distances and the far clip plane
	/// changes.
	/// </summary>
	public bool changeLayerCullDistancesCamera = true;
	/// <summary>
	/// GetReferences writes these into fixed slots of a 32-entry array: VeryLarge, Large, Medium,
	/// Small and VerySmall go to indices 27, 28, 29, 30 and 31.
	/// </summary>
	public float layerCullDistance_VeryLarge;
	public float layerCullDistance_Large;
	public float layerCullDistance_Medium;
	public float layerCullDistance_Small;
	public float layerCullDistance_VerySmall;
	[SpaceAttribute(2f)]
	public float layerCullDistance_AI;
	public float layerCullDistance_Obstacle;
	public float layerCullDistance_AI_Obstacle;
	public float layerCullDistance_Ignore;
	public float layerCullDistance_MaterialDetection;
	[SpaceAttribute(2f)]
	[Range(0,1)]
	public float twoPlayersPercentageCullDistance;
	[SpaceAttribute(2f)]
	[Range(0,1)]
	public float threePlayersPercentageCullDistance;
	[SpaceAttribute(2f)]
	[Range(0,1)]
	public float fourPlayersPercentageCullDistance;

	[SpaceAttribute(2f)]
	public bool rotationWhileBackCamera;

	public bool useTriggersCameraFinish;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Soundbank replacement")]
	public SoundBank soundbank;

	[SpaceAttribute(15f)]
	[HeaderAttribute("SKIDMARKS Settings")]
	[SpaceAttribute(5f)]
	public bool overrideSkidmarkSettings;
	[Tooltip("maxMarks: número de marcas por grupo\ntotalGroupMarks: 0 disabled, -1 no limit")]
	public SkidMarksSettings skidmarkSettingsPlayer;
	public SkidMarksSettings skidmarkSettingsIA;
	public GameObject skidMarkItemPrefab;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Disable Particles")]
	public float minDistanceToHideAIParticles = 50f;

	public bool overrideSmokeAmplification;
	public float smokeAmplificationHigh = 1f;

	public bool alternateWheelSmoke = true;

	/// <summary>
	/// Besides GetStaticReferences, GetReferences re-reads this every frame, so it can be tuned
	/// while playing.
	/// </summary>
	public float skidMarksIntensityMultiplier = 1f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("SPARKS Settings")]
	[SpaceAttribute(5f)]
	public float minSpeedTerrainSparks = -1f;
	public float minSpeedObstacleSparks = -1f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("ARCADE PHYSICS Settings")]
	[SpaceAttribute(5f)]
	public bool arcadePhysics;

	[SpaceAttribute(15f)]
	[HeaderAttribute("POSTPROCESSING Settings")]
	[SpaceAttribute(5f)]
	public bool changePostProcessing = true;
	public bool usePostProcessingBlending;

	[SpaceAttribute(15f)]
	[HeaderAttribute("NEW RECORD Settings")]
	[SpaceAttribute(5f)]
	public float secondsToShowUINewRecord = 2f;
	public AudioClip[] newRecordClips;

	[SpaceAttribute(15f)]
	[HeaderAttribute("CHAMPIONSHIP Settings")]
	[SpaceAttribute(5f)]
	public float lastplayerTimer = 10f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("WRONGWAY Settings")]
	[SpaceAttribute(5f)]
	public bool haveWrongWaySign = true;
	public string wrongWaySignNamePrefix = "WrongWaySign";
	public Texture wrongWaySignTexture;
	public Color enabledTextureColor = Color.white;
	/// <summary>
	/// Alpha is zero, so this colour is fully transparent whatever its other components hold.
	/// </summary>
	public Color disabledTextureColor = new Color(255,255,255,0);
	public AudioClip wrongWayClip;
	public float secondsDelayActivateWrongWay = 2f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("REDUCE IA SPEED WHEN PLAYER IS SLOW")]
	[SpaceAttribute(15f)]
	public bool speedInKmh;
	public bool useTargetSpeed;

	[RangeAttribute(0f,300f)]
	public float firstActivateIfPlayerSpeedHigher_Than;

	public float changeFinalGearDelay = 5f;

	/// <summary>
	/// Each of the three ranges is published separately. The static names drop the underscore
	/// before Than, as in _activateIfPlayerSpeedLowerThan and
	/// _activateIfPlayerSpeedLowerThan_rango2.
	/// </summary>
	[HeaderAttribute("Rango 1 (0 desactivado)")]
	[SpaceAttribute(5f)]
	[RangeAttribute(0f, 300f)]
	public float activateIfPlayerSpeedLower_Than;

	[RangeAttribute(0f, 20f)]
	public float reducedFinalGearIA = 10;

	[RangeAttribute(0f,320f)]
	public float targetSpeed = 100f;

	[HeaderAttribute("Rango 2")]
	[SpaceAttribute(5f)]
	[RangeAttribute(0f,300f)]
	public float activateIfPlayerSpeedLower_Than_rango2;

	[RangeAttribute(0f, 20f)]
	public float reducedFinalGearIA_rango2 = 10;

	[RangeAttribute(0f,320f)]
	public float targetSpeed_rango2 = 160f;

	[HeaderAttribute("Rango 3")]
	[SpaceAttribute(5f)]
	[RangeAttribute(0f, 300f)]
	public float activateIfPlayerSpeedLower_Than_rango3;

	[RangeAttribute(0f, 20f)]
	public float reducedFinalGearIA_rango3 = 10;

	[RangeAttribute(0f,320f)]
	public float targetSpeed_rango3 = 220f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("TIME TRIAL SETTINGS")]
	[SpaceAttribute(15f)]
	public bool useBestLapTimeComparation = true;

	/// <summary>
	/// Static twin of useWaypointExDistance, declared here rather than with the other statics.
	/// </summary>
	public static bool _useWaypointExDistances;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Change Grip on 1st and R gears")]
	public bool changeGripOnStart = false;
	public float frontGripOnStart = -1f;
	public float frontSideGripOnStart = -1f;
	public float rearGripOnStart = -1f;
	public float rearSideGripOnStart = -1f;
	public bool changeGripOnRace = false;
	public float frontGripOnRace = -1f;
	public float frontSideGripOnRace = -1f;
	public float rearGripOnRace = -1f;
	public float rearSideGripOnRace = -1f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Smoke particles")]
	public bool useSmokeParticlesByCar;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Fakedrift particles")]
	public float delayFakeDriftParticles = 0f;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Fakedrift sounds")]
	public bool fdHumanOnly = true;
	public float fdSoundVolumeInteriorCameras = 1.5f;
	public float fdSoundVolumeMultiplier = 1f;
	/// <summary>
	/// GetStaticReferences also publishes the first clip of each array as a single-clip static such
	/// as _fdSoundRoad. An empty array leaves that static as it was.
	/// </summary>
	public AudioClip[] fdSoundsRoad;
	public AudioClip[] fdSoundsGrass;
	public AudioClip[] fdSoundsSnow;
	public AudioClip[] fdSoundsSand;
	public AudioClip[] fdSoundsGlass;

	[SpaceAttribute(15f)]
	[HeaderAttribute("Windows Input Settings")]
	[SpaceAttribute(5f)]
	public float detectionFrequency = 1f;

	[SpaceAttribute(15f)]
	public bool showDebugInfo;
	[SpaceAttribute(15f)]
	[HeaderAttribute("DEBUG References")]
	[SpaceAttribute(5f)]
	public GameMode currentGameMode;
	public CupManager currentCup;
	public int currentNumPlayers;
	public int currentNumRacers;
	public int currentNumLaps;

	/// <summary>
	/// Session race setup shared across scripts. As statics they keep their values across scene
	/// loads for as long as the scripting domain lives.
	/// </summary>
	public static GameMode _gameMode;
	public static CupManager _cup;
	public static int _numPlayers;
	public static int _numLaps;
	/// <summary>
	/// Starts at 16, but GetStaticReferences overwrites it with championshipPlayers.
	/// </summary>
	public static int _numRacers = 16;
	public static int _numRacersF1 = 16;

	public static GameType _gameType;
	public static bool _isWildTrax               = false;
	public static bool _isF1                     = false;
	public static bool _isOffRoad                = false;
	public static bool _isTrucks                 = false;
	public static bool _useNavigationSystem      = false;
	public static int _championshipPlayers;
	public static int _championshipPlayers2pMode;
	public static string _numbers321;
	public static string _numbersGO;
	public static Texture[] _positionTexture;
	public static bool _enableCarLightsButton    = false;
	public static bool _enableDebugChangeTargetButton = false;
	public static bool _debug_training_mode      = false;
	public static bool _showAutoManualSelection;
	public static bool _showCountDown;
	public static float _raceFinishMusicVolume;

	/// <summary>
	/// Looked up every frame in GetReferences through the AchievementManager tag; it keeps its last
	/// value while no tagged object exists.
	/// </summary>
	public static AchievementManager _achievementManager;

	[HideInInspector]
	public static bool showPlayerCircleOnFinish = false;

	public static string _skyboxMaterialsPath;
	/// <summary>
	/// Filled by PreloadAllSkyboxMaterials with whatever Resources.LoadAll returns for
	/// _skyboxMaterialsPath.
	/// </summary>
	public static Material[] _skyboxMaterials;

	public static bool _useAnalogCarWheelSteeringByInput;
	public static bool _useAnalogOldMethod;

	public static bool _useAutomaticTractionP1;
	public static bool _useAutomaticTractionP2;
	public static bool _useAutomaticTractionP3;
	public static bool _useAutomaticTractionP4;
	public static Texture2D _automaticTractionTexture;
	public static Texture2D _manualTractionTexture;

	public static float _manualClutchTime;

	public static bool _canActiveAutoDrive;

	//Respawn CarController
	public static bool _enableIgnoreLayerAfterRecover;
	public static int _percentageOfMinDistancePointsToCountLap;
	//StartWaypoints
	public static bool _calculateStartWaypoint;
	public static bool _calculateStartWaypointBySpawnPoint = false;
	//Gameplayer
	public static bool _useGameplayerManagerPercentage = false;

	//update wheels
	public static bool _updateFakeWheelSuspension;

	//MinimapMarks
	public static bool _UseCarControllerColor;
	public static Vector3 _PlayerMarkSize;
	public static Vector3 _IANormalMarkSize;
	public static Vector3 _IARivalMarkSize;

	//Arcade
	public static bool _happyEnding              = false;

	public static string _mainMenuScene;
	public static string _loadingScene;
	public static string _creditsScene;

	public static string _mainScreen;
	public static string _mainModeSelect;
	public static string _arcadeDifficultySelect;
	public static string _championshipPreview;
	public static string _championshipCircuitDone;
	public static string _championshipCupWin;
	public static string _championshipCupLose;
	public static string _multiplayerLocalRaceLeaderBoard;
	public static string _multiplayerLocalCarSelect;
	public static string _timeTrialPrePlay;
	public static string _timeTrialRaceSelect;

	public static bool _stopControlsPlayer1        = false;
	public static bool _stopControlsPlayer2        = false;
	public static bool _stopControlsPlayer3        = false;
	public static bool _stopControlsPlayer4        = false;
	public static bool _playerReachedActivationSpeed = false;
	public static bool _reduceSpeedActive          = false;
	public static bool _reduceSpeedActive_rango2   = false;
	public static bool _reduceSpeedActive_rango3   = false;

	//MiniTurbo Director Settings
	public static MiniTurbo _miniTurboStart;
	public static MiniTurbo _miniTurboRespawn;
	public static MiniTurbo _miniTurbo1stGear;
	public static MiniTurbo _miniTurboReverse;

	//AI Turbo Director Settings
	public static bool _enableAI_Turbo;
	public static bool _useTurboZoneFromScenes = false;
	public static float _angleSuitableForTurbo;
	public static float _minSpeedForTurbo;
	public static float _minAmountTurboLeft;
	public static float _minAmountTurboLeftPlayer;

	public static Texture _turboReadyTexture;
	public static Texture _turboNotReadyTexture;

	//Waypoints Settings
	public static int _dpMaxDist;
	public static int _dpMaxDistance;
	public static bool _ignoreRelativeDpZPosition;
	public static bool _useRaycastToChooseWP;
	public static bool _checkRaycastObjectColliers = false;

	//VIBRATION SETTINGS
	public static float _intensityCollisionVibration;
	public static float _ps5VibrationMultiplier;
	public static float _maxSpeedCollisionVibrationMax;
	public static float _rumbleCollisionIA;
	public static float _rumbleCollisionObstacle;
	public static float _rumbleCollisionMaterialDetection;
	public static float _rumbleTurbo;
	public static float _rumbleSuspensionLow;
	public static float _rumbleSuspensionMedium;
	public static float _rumbleSuspensionHigh;
	public static float _rumbleGround;

	public static CupManager _trainingCup;

	public static bool _forceGameplayRaceSettings;
	public static GameMode _forcedGameMode;
	public static CupManager _forcedCup;
	public static int _forcedNumPlayers;
	public static int _forcedNumRacers;
	public static int _forcedNumLaps;

	//HUMAN Car PREFAB REFERENCES
	public static GameObject[] _humanCarPrefabs;
	public static Texture[] _humanCarTexture;

	//Colors
	public static Color _p1Color;
	public static Color _p2Color;
	public static Color _p3Color;
	public static Color _p4Color;
	public static Color[] _IAColor;
	public static Color _IADefaultColor;

	public static bool _aiNamesFromCarController;
	public static string[] _aiDefaultNames;

	public static bool[] _unlockedCarSelectorCars;

	public static bool _unlockAllCircuits;
	public static bool _oneLapCircuits;

	//SPEEDOMETER
	public static bool _speedometerModeOn;
	public static bool _useMPHLabelSpeed;

	//RESPAWN
	public static bool _showPlayerMarkers;
	public static bool _showPlayerCircleOnFinish;
	public static bool _respawnOnlyCarRotation;
	public static bool _respawnIAOnlyCarRotation;
	public static bool _respawnLookingNextWaypoint;
	public static bool _useDOTweenToRotate;
	public static float _minDistanceToCameraAIRespawn;
	public static bool _checkRearviewCamera;
	public static float _secondsRecoverCarOut;
	public static float _secondsToRespawnCarOnFlyingCollisions;
	public static bool _useFadeRespawn;
	public static bool _useDelayedRespawn;
	public static float _secondsDelayedRespawn;
	public static float _secondsToEnableRespawnOnStartRace;
	public static bool _respawnBlink;

	//CAMERAS
	public static bool _canChangeCamera;
	public static bool _enableBackCameraButton;

	public static bool _horizontal2PCamera;
	public static bool _useCameraFromScene = false;
	public static bool _canPauseOnPresentationCamera;
	public static bool _applyCullDistancesOnPresentationCam = false;

	public static string _cameraRigNamePrefix;
	public static GameObject _cameraRigPrefab1Player;
	public static GameObject _cameraRigPrefab2Players;
	public static GameObject _cameraRigPrefab3Players;
	public static GameObject _cameraRigPrefab4Players;

	/// <summary>
	/// Guards the one-time cull distance pass in GetReferences. ResetParametersToOverride clears it
	/// so the pass runs again.
	/// </summary>
	public static bool _culldistancesApplied = false;

	public static bool _changeLayerCullDistancesCamera;
	public static float _layerCullDistance_VeryLarge;
	public static float _layerCullDistance_Large;
	public static float _layerCullDistance_Medium;
	public static float _layerCullDistance_Small;
	public static float _layerCullDistance_VerySmall;
	public static float _layerCullDistance_AI;
	public static float _layerCullDistance_Obstacle;
	public static float _layerCullDistance_AI_Obstacle;
	public static float _layerCullDistance_Ignore;
	public static float _layerCullDistance_MaterialDetection;
	public static float _twoPlayersPercentageCullDistance;
	public static float _threePlayersPercentageCullDistance;
	public static float _fourPlayersPercentageCullDistance;

	public static bool _rotationWhileBackCamera;

	public static bool _useTriggersCameraFinish;

	public static SoundBank _soundbank;

	//DISABLE PARTICLES
	public static float _minDistanceToHideAIParticles;
	public static bool _overrideSmokeAmplification = false;
	public static float _smokeAmplificationHigh;
	public static bool _alternateWheelSmoke = false;

	//SKIDMARKS
	public static bool _overrideSkidmarkSettings;
	public static float _skidMarksIntensityMultiplier;
	public static SkidMarksSettings _skidmarkSettingsPlayer;
	public static SkidMarksSettings _skidmarkSettingsIA;
	public static GameObject _skidMarkItemPrefab;

	//SPARKS
	public static float _minSpeedTerrainSparks;
	public static float _minSpeedObstacleSparks;

	//ARCADE PHYSICS
	public static bool _arcadePhysics;

	//POSTPROCESSING
	public static bool _changePostProcessing;
	public static bool _usePostProcessingBlending;

	//NEW RECORD
	public static float _secondsToShowUINewRecord;
	public static AudioClip[] _newRecordClips;

	//CHAMPIONSHIP
	public static float _lastplayerTimer;

	//REDUCE IA SPEED WHEN PLAYER IS SLOW
	public static bool _speedInKmh;
	public static bool _useTargetSpeed;
	public static float _firstActivateIfPlayerSpeedHigher_Than;
	public static float _changeFinalGearDelay;
	public static float _activateIfPlayerSpeedLowerThan;
	public static float _reducedFinalGearIA;
	public static float _targetSpeed;
	public static float _activateIfPlayerSpeedLowerThan_rango2;
	public static float _reducedFinalGearIA_rango2;
	public static float _targetSpeed_rango2;
	public static float _activateIfPlayerSpeedLowerThan_rango3;
	public static float _reducedFinalGearIA_rango3;
	public static float _targetSpeed_rango3;

	//TIME TRIAL SETTINGS
	public static bool _useBestLapTimeComparation;

	//WRONGWAY
	public static bool _haveWrongWaySign;
	public static string _wrongWaySignNamePrefix;
	public static Texture _wrongWaySignTexture;
	public static Color _enabledTextureColor;
	public static Color _disabledTextureColor;
	public static AudioClip _wrongWayClip;
	public static float _secondsDelayActivateWrongWay;

	//ACHIEVEMENTS
	public static bool _hasAchievements;
	public static string _achievementCollection;
	public static AchievementID[] _SpeedAchievementID;
	public static AchievementID[] _DriftAchievementID;
	public static float _driftAchievementRatio;
	public static AchievementID[] _JumpAchievementID;

	//PresentationCam
	public static bool _proportionalDistance;
	public static bool _alwaysSameDuration;
	public static float _offset;
	public static int _minNumRacersToUse;

	public static bool _changeGripOnStart = false;
	public static float _frontGripOnStart;
	public static float _frontSideGripOnStart;
	public static float _rearGripOnStart;
	public static float _rearSideGripOnStart;
	public static bool _changeGripOnRace = false;
	public static float _frontGripOnRace;
	public static float _frontSideGripOnRace;
	public static float _rearGripOnRace;
	public static float _rearSideGripOnRace;

	public static bool _useSmokeParticlesByCar;
	public static float _delayFakeDriftParticles = 0f;
	public static bool _fdHumanOnly;
	public static float _fdSoundVolumeInteriorCameras;
	public static float _fdSoundVolumeMultiplier;
	public static AudioClip[] _fdSoundsRoad;
	public static AudioClip[] _fdSoundsGrass;
	public static AudioClip[] _fdSoundsSnow;
	public static AudioClip[] _fdSoundsSand;
	public static AudioClip[] _fdSoundsGlass;
	/// <summary>
	/// First clip of the matching fdSounds array, set by GetStaticReferences when that array is not
	/// empty.
	/// </summary>
	public static AudioClip _fdSoundRoad;
	public static AudioClip _fdSoundGrass;
	public static AudioClip _fdSoundSnow;
	public static AudioClip _fdSoundSand;
	public static AudioClip _fdSoundGlass;

	public static float _detectionFrequency;

	public static bool _showDebugInfo;

	/// <summary>
	/// Checked by Start, which only logs an error while it is still false.
	/// </summary>
	public static bool intro_scene_launched = false;

	/// <summary>
	/// Taken from GameManager.Instance in Awake, which then writes the forced race setup into it
	/// when forcing is on.
	/// </summary>
	public static GameManager gameManager;

	/// <summary>
	/// Post-process volume found under the main camera by GetReferences. While it is null, the
	/// lookup repeats every frame; ResetParametersToOverride nulls it to force a new lookup.
	/// </summary>
	public PostProcessVolume mainPostProcessObj;

	/// <summary>
	/// Set true by PreloadAllSkyboxMaterials even when no material was found.
	/// </summary>
	public static bool _allSkyboxMatsLoaded = false;

	/// <summary>
	/// Built by GetReferences with one slot per Unity layer. Slots left at zero fall back to the
	/// camera's far clip plane.
	/// </summary>
	private float[] layerCullDistances;
	//Guardaremos los layercullDistances que haya configurados originalmente para la mainCamera para no estropear el IE por ejemplo.
	public static float[] _mainCamInitialCullDistances;

	public void Awake()
	{
		// Must run first. It fills the _forced* statics that the block below compares and copies.
		// It also resets _numRacers to championshipPlayers, which that block may then replace.
		GetStaticReferences();
		// GameObject.Find sees only active objects, so an inactive BundleOptions object counts as
		// absent and Initialize still runs.
		isBundle = GameObject.Find("BundleOptions") != null;
		if (!isBundle)
			WindowsInputManager.Initialize();

		//Gets a gameManagerInitialized
		gameManager = GameManager.Instance;

		//InitRandom value
		Random.InitState((int)System.DateTime.Now.Ticks);

		// Solo se usaria en RaceScene, se va a comprobar cuando la escena se inicie sin estar precedida por la cadena de escenas
		if (forceGameplayRaceSettings)
		{
			// Forcing the static gameMode to "Override" when starting directly from RaceScene, Menus should launch this script at last
			if (_forcedGameMode != _gameMode)
			{
				// The forced values win unconditionally; each comparison only skips a write that
				// would not change anything.
				_gameMode = _forcedGameMode;
			}
			// A null forced cup keeps whatever cup the session already has.
			if (_forcedCup != null && _forcedCup != _cup)
			{
				_cup = _forcedCup;
			}
			if (_forcedNumPlayers != _numPlayers)
			{
				_numPlayers = _forcedNumPlayers;
			}
			// Replaces the championshipPlayers value that GetStaticReferences has just put in
			// _numRacers.
			if (_forcedNumRacers != _numRacers)
			{
				_numRacers = _forcedNumRacers;
			}
			if (_forcedNumLaps != _numLaps)
			{
				_numLaps = _forcedNumLaps;
			}
			if (forcedCup != null)
			{
				// Only when a forced cup is set; otherwise the GameManager keeps its current cup.
				gameManager.Cup = forcedCup;
			}
			gameManager.GameplayMode = forcedGameMode;
			// The player count reaches the GameManager. The racer count only decides IncludeIA,
			// and the lap count only reaches _numLaps.
			gameManager.players = forcedNumPlayers;

			// AI is included only when racers outnumber players. With forcedNumRacers 6 and
			// forcedNumPlayers 2 it is true; with 2 and 2 it is false.
			if (forcedNumRacers > forcedNumPlayers)
			{
				gameManager.IncludeIA = true;
			}
			else
			gameManager.IncludeIA = false;
		}
	}

	void Start()//aqui para que el resto de scripts ya tengan asignada variable
	{
		// Only a warning: the scene carries on starting even when it was not launched from the
		// intro scene.
		if (intro_scene_launched == false)
		{
			Debug.LogError("¡CUIDADO! NO SE HA LANZADO DESDE INTRO_SCENE");
		}
		// Scans the colliders present at this moment, once. Colliders that appear later do not
		// receive the component from here.
		AddHitQueryTriggerModifierAllCollider();

		// The first detection runs immediately, then every detectionFrequency seconds, using the
		// value the field holds now.
		InvokeRepeating(nameof(Detection), 0f, detectionFrequency);
	}

	/// <summary>
	/// Target of the InvokeRepeating schedule set up in Start; it runs for as long as this
	/// component is enabled and alive.
	/// </summary>
	void Detection()
	{
		WindowsInputManager.UpdateGamepadDetection();
	}

	/// <summary>
	/// Republishes every static from the inspector, then clears the one-time state so the next
	/// LateUpdate reapplies cull distances and finds the post-process volume again.
	/// </summary>
	public void ResetDirectorSettings()
	{
		//This is only called on bundle editor mode, the manager needs to update some settings again
		GetStaticReferences();
		ResetParametersToOverride();
	}

	/// <summary>
	/// Clearing these makes GetReferences redo its once-only camera and post-processing work on its
	/// next call.
	/// </summary>
	public void ResetParametersToOverride()
	{
		_culldistancesApplied = false;
		mainPostProcessObj = null;
	}

	/// <summary>
	/// Reads the static _forceGameplayRaceSettings, so forcing follows the value from the last
	/// GetStaticReferences call rather than later inspector edits.
	/// </summary>
	private void Update()
	{
		//Refresh all variables
		if (_forceGameplayRaceSettings)
		{
			// Forcing the static gameMode to "Override" when starting directly from RaceScene, Menus should launch this script at last
			if (_forcedGameMode != _gameMode)
			{
				// Repeating Awake's overrides every frame keeps the forced setup in place. If
				// another script changes these statics while forcing is on, its change lasts at
				// most until the next Update.
				_gameMode = _forcedGameMode;
			}
			if (_forcedCup != null && _forcedCup != _cup)
			{
				_cup = _forcedCup;
			}
			if (_forcedNumPlayers != _numPlayers)
			{
				_numPlayers = _forcedNumPlayers;
			}
			if (_forcedNumRacers != _numRacers)
			{
				_numRacers = _forcedNumRacers;
			}
			if (_forcedNumLaps != _numLaps)
			{
				_numLaps = _forcedNumLaps;
			}
		}

		//Debug info update or testing changes
		if (_gameMode != currentGameMode)
		{
			// These mirrors run whether or not forcing is on, so the inspector shows the setup
			// other scripts actually read.
			currentGameMode = _gameMode;
		}
		if (_cup != currentCup)
		{
			currentCup = _cup;
		}
		if (_numPlayers != currentNumPlayers)
		{
			currentNumPlayers = _numPlayers;
		}
		if (_numRacers != currentNumRacers)
		{
			currentNumRacers = _numRacers;
		}
		if (_numLaps != currentNumLaps)
		{
			currentNumLaps = _numLaps;
		}
	}

	#region BundleVariablesUpdate
	/// <summary>
	/// Sets the field and its static together, so the choice takes effect without a full
	/// GetStaticReferences call.
	/// </summary>
	public void UpdateBundleCameraRigSettings(bool useCamFromScene)
	{
		useCameraFromScene = useCamFromScene;
		_useCameraFromScene = useCameraFromScene;
	}
	#endregion


	/// <summary>
	/// Because this runs every frame, the once-only work inside GetReferences depends on its own
	/// flag and null checks to avoid repeating.
	/// </summary>
	private void LateUpdate()
	{
		//Refresh dynamic "Waypoint" objects, players, IA's... etc
		GetReferences();
	}


#region GetReferences

	/// <summary>
	/// Updates the static references.
	/// </summary>
	public void GetStaticReferences()
	{
		//Main Settings
		_gameType                      = gameType;
		_isWildTrax                    = isWildTrax;
		_isF1                          = isF1;
		_isOffRoad                     = isOffRoad;
		_isTrucks                      = isTrucks;
		_useNavigationSystem           = useNavigationSystem;
		_championshipPlayers           = championshipPlayers;
		_numbers321                    = numbers321;
		_numbersGO                     = numbersGO;
		_positionTexture			   = positionTexture;
		// Each call overwrites the racer count with championshipPlayers, replacing any value set
		// by menus. Forcing then puts it back in Awake or Update.
		_numRacers                     = championshipPlayers;
		_championshipPlayers2pMode     = championshipPlayers2pMode;
		_canChangeCamera			   = canChangeCamera;
		_enableBackCameraButton        = enableBackCameraButton;
		_enableCarLightsButton         = enableCarLightsButton;
		_enableDebugChangeTargetButton = enableDebugChangeTargetButton;
		_debug_training_mode           = debug_training_mode;
		_showDebugInfo				   = showDebugInfo;

		//GRIP
		_changeGripOnStart             = changeGripOnStart;
		_changeGripOnRace              = changeGripOnRace;
		_frontGripOnStart              = frontGripOnStart;
		_frontSideGripOnStart          = frontSideGripOnStart;
		_rearGripOnStart               = rearGripOnStart;
		_rearSideGripOnStart           = rearSideGripOnStart;
		_frontGripOnRace               = frontGripOnRace;
		_frontSideGripOnRace           = frontSideGripOnRace;
		_rearGripOnRace                = rearGripOnRace;
		_rearSideGripOnRace            = rearSideGripOnRace;

		// The plural static name differs from the singular inspector field.
		_useWaypointExDistances 	   = useWaypointExDistance;
		_showAutoManualSelection       = showAutoManualSelection;
		_showCountDown                 = showCountDown;

		//MUSIC 
		_raceFinishMusicVolume         = raceFinishMusicVolume;

		//ACHIEVEMENTS
		_hasAchievements               = hasAchievements;
		_achievementCollection		   = achievementCollection;
		// Arrays are shared, not copied: the static refers to the same array as the field.
		_SpeedAchievementID            = SpeedAchievementID;
		_DriftAchievementID            = DriftAchievementID;
		_driftAchievementRatio         = driftAchievementRatio;
		_JumpAchievementID		       = JumpAchievementID;

		//PresentationCam
		_proportionalDistance          = proportionalDistance;
		_alwaysSameDuration            = alwaysSameDuration;
		_offset                        = offset;
		_minNumRacersToUse             = minNumRacersToUse;

		_skyboxMaterialsPath		   = skyboxMaterialsPath;

		_useAnalogCarWheelSteeringByInput = useAnalogCarWheelSteeringByInput;
		_useAnalogOldMethod               = useAnalogOldMethod;

		//AUTOMATIC/MANUAL
		_useAutomaticTractionP1        = useAutomaticTractionP1;
		_useAutomaticTractionP2        = useAutomaticTractionP2;
		_useAutomaticTractionP3        = useAutomaticTractionP3;
		_useAutomaticTractionP4        = useAutomaticTractionP4;
		_automaticTractionTexture      = automaticTractionTexture;
		_manualTractionTexture         = manualTractionTexture;
		_manualClutchTime              = manualClutchTime;
		_canActiveAutoDrive            = canActiveAutoDrive;

		//RESPAWN CARCONTROLLER
		_enableIgnoreLayerAfterRecover = enableIgnoreLayerAfterRecover;
		_percentageOfMinDistancePointsToCountLap = percentageOfMinDistancePointsToCountLap;

		//STARTWAYPOINTS
		_calculateStartWaypoint        = calculateStartWaypoint;
		_calculateStartWaypointBySpawnPoint = calculateStartWaypointBySpawnPoint;

		//GAMEPLAYER SETTINGS
		_useGameplayerManagerPercentage = useGameplayerManagerPercentage;

		//UPDATE WHEELS
		_updateFakeWheelSuspension = updateFakeWheelSuspension;

		//MINIMAP MARKS
		_UseCarControllerColor = UseCarControllerColor;
		_PlayerMarkSize = PlayerMarkSize;
		_IANormalMarkSize = IANormalMarkSize;
		_IARivalMarkSize = IARivalMarkSize;

		//ARCADE Finish Settings
		_happyEnding                   = happyEnding;

		//Scene names References
		_mainMenuScene                 = mainMenuScene;
		_loadingScene				   = loadingScene;
		_creditsScene				   = creditsScene;

		_mainScreen = mainScreen;
		_mainModeSelect = mainModeSelect;
		_arcadeDifficultySelect = arcadeDifficultySelect;
		_championshipPreview = championshipPreview;
		_championshipCircuitDone = championshipCircuitDone;
		_championshipCupWin = championshipCupWin;
		_championshipCupLose = championshipCupLose;
		_multiplayerLocalRaceLeaderBoard = multiplayerLocalRaceLeaderBoard;
		_multiplayerLocalCarSelect = multiplayerLocalCarSelect;
		_timeTrialPrePlay = timeTrialPrePlay;
		_timeTrialRaceSelect = timeTrialRaceSelect;

		//MINITURBO DIRECTOR SETTINGS
		_miniTurboStart                = miniTurboStart;
		_miniTurboRespawn              = miniTurboRespawn;
		_miniTurbo1stGear              = miniTurbo1stGear;
		_miniTurboReverse              = miniTurboReverse;

		//AI TURBO DIRECTOR SETTINGS
		_enableAI_Turbo                = enableAI_Turbo;
		_useTurboZoneFromScenes        = useTurboZoneFromScenes;
		_angleSuitableForTurbo         = angleSuitableForTurbo;
		_minAmountTurboLeft            = minAmountTurboLeft;
		_minSpeedForTurbo              = minSpeedForTurbo;
		//Player
		_minAmountTurboLeftPlayer      = minAmountTurboLeftPlayer;
		_turboReadyTexture             = turboReadyTexture;
		_turboNotReadyTexture          = turboNotReadyTexture;

		//WAYPOINTS SETTINGS
		_dpMaxDist                     = dpMaxDist;
		_dpMaxDistance                 = dpMaxDistance;
		_ignoreRelativeDpZPosition     = ignoreRelativeDpZPosition;
		_useRaycastToChooseWP          = useRaycastToChooseWP;
		_checkRaycastObjectColliers    = checkRaycastObjectColliers;

		//VIBRATION SETTINGS
		_intensityCollisionVibration            = intensityCollisionVibration;
		_maxSpeedCollisionVibrationMax          = maxSpeedCollisionVibrationMax;
		_ps5VibrationMultiplier                 = ps5VibrationMultiplier;
		_rumbleCollisionIA                      = rumbleCollisionIA;
		_rumbleCollisionObstacle                = rumbleCollisionObstacle;
		_rumbleCollisionMaterialDetection       = rumbleCollisionMaterialDetection;
		_rumbleTurbo                            = rumbleTurbo;
		_rumbleSuspensionLow                    = rumbleSuspensionLow;
		_rumbleSuspensionMedium                 = rumbleSuspensionMedium;
		_rumbleSuspensionHigh                   = rumbleSuspensionHigh;
		_rumbleGround                           = rumbleGround;

		// Update reads this static to decide whether to keep reapplying the forced setup every
		// frame.
		_forceGameplayRaceSettings	   = forceGameplayRaceSettings;

		_forcedGameMode                = forcedGameMode;
		_forcedCup                     = forcedCup;
		_trainingCup                   = trainingCup;
		_forcedNumPlayers              = forcedNumPlayers;
		_forcedNumRacers               = forcedNumRacers;
		_forcedNumLaps                 = forcedNumLaps;

		//HUMAN Car PREFAB REFERENCES
		_humanCarPrefabs               = humanCarPrefabs;
		_humanCarTexture			   = humanCarTexture;

		//Colors
		_p1Color                       = p1Color;
		_p2Color                       = p2Color;
		_p3Color                       = p3Color;
		_p4Color                       = p4Color;
		_IAColor                       = IAColor;
		_IADefaultColor                = IADefaultColor;

		//IA DEFAULT NAMES
		_aiNamesFromCarController      = aiNamesFromCarController;
		_aiDefaultNames                = aiDefaultNames;

		//UNLOCKED CARS
		_unlockedCarSelectorCars       = unlockedCarSelectorCars;

		//UNLOCKED CIRCUIT CHECK
		_unlockAllCircuits             = unlockAllCircuits;
		_oneLapCircuits                = false; // forzado a false ya que solo lo usamos en debug

		//SPEEDOMETER
		_speedometerModeOn             = speedometerModeOn;
		_useMPHLabelSpeed			   = useMPHLabelSpeed;

		//RESPAWN
		_showPlayerMarkers			   = showPlayerMarkers;
		// Copies one static into another; the instance has no field of this name.
		_showPlayerCircleOnFinish	   = showPlayerCircleOnFinish;
		_respawnOnlyCarRotation        = respawnOnlyCarRotation;
		_respawnIAOnlyCarRotation      = respawnIAOnlyCarRotation;
		_respawnLookingNextWaypoint    = respawnLookingNextWaypoint;
		_useDOTweenToRotate            = useDOTweenToRotate;
		_minDistanceToCameraAIRespawn  = minDistanceToCameraAIRespawn;
		_checkRearviewCamera           = checkRearviewCamera;
		_secondsRecoverCarOut          = secondsRecoverCarOut;
		_secondsToRespawnCarOnFlyingCollisions = secondsToRespawnCarOnFlyingCollisions;
		_useFadeRespawn				   = useFadeRespawn;
		_useDelayedRespawn			   = useDelayedRespawn;
		_secondsDelayedRespawn		   = secondsDelayedRespawn;
		_secondsToEnableRespawnOnStartRace = secondsToEnableRespawnOnStartRace;
		_respawnBlink                  = respawnBlink;

		//SKIDMARKS
		_overrideSkidmarkSettings      = overrideSkidmarkSettings;
		_skidMarksIntensityMultiplier  = skidMarksIntensityMultiplier;
		_skidmarkSettingsPlayer        = skidmarkSettingsPlayer;
		_skidmarkSettingsIA            = skidmarkSettingsIA;
		_skidMarkItemPrefab            = skidMarkItemPrefab;

		//SPARKS
		_minSpeedTerrainSparks         = minSpeedTerrainSparks;
		_minSpeedObstacleSparks        = minSpeedObstacleSparks;

		//ARCADE PHYSICS
		_arcadePhysics                 = arcadePhysics;

		//POSTPROCESSING
		_changePostProcessing          = changePostProcessing;
		_usePostProcessingBlending     = usePostProcessingBlending;

		//NEW RECORD
		_secondsToShowUINewRecord      = secondsToShowUINewRecord;
		_newRecordClips                = newRecordClips;

		//CHAMPIONSHIP
		_lastplayerTimer               = lastplayerTimer;

		//WRONGWAY
		_haveWrongWaySign              = haveWrongWaySign;
		_wrongWaySignNamePrefix        = wrongWaySignNamePrefix;
		_wrongWaySignTexture           = wrongWaySignTexture;
		_enabledTextureColor           = enabledTextureColor;
		_disabledTextureColor          = disabledTextureColor;
		_wrongWayClip                  = wrongWayClip;
		_secondsDelayActivateWrongWay  = secondsDelayActivateWrongWay;

		//REDUCE IA SPEED WHEN PLAYER IS SLOW
		_speedInKmh                    = speedInKmh;
		_useTargetSpeed				   = useTargetSpeed;
		_firstActivateIfPlayerSpeedHigher_Than = firstActivateIfPlayerSpeedHigher_Than;
		// The static names lose the underscore between Lower and Than that the inspector fields
		// have.
		_activateIfPlayerSpeedLowerThan = activateIfPlayerSpeedLower_Than;
		_reducedFinalGearIA            = reducedFinalGearIA;
		_activateIfPlayerSpeedLowerThan_rango2 = activateIfPlayerSpeedLower_Than_rango2;
		_reducedFinalGearIA_rango2     = reducedFinalGearIA_rango2;
		_activateIfPlayerSpeedLowerThan_rango3 = activateIfPlayerSpeedLower_Than_rango3;
		_reducedFinalGearIA_rango3     = reducedFinalGearIA_rango3;

		_changeFinalGearDelay          = changeFinalGearDelay;

		_targetSpeed				   = targetSpeed;
		_targetSpeed_rango2			   = targetSpeed_rango2;
		_targetSpeed_rango3			   = targetSpeed_rango3;

		//TIME TRIAL SETTINGS
		_useBestLapTimeComparation     = useBestLapTimeComparation;

		//CAMERAS
		_horizontal2PCamera			   = horizontal2PCamera;
		_useCameraFromScene			   = useCameraFromScene;
		_canPauseOnPresentationCamera  = canPauseOnPresentationCamera;
		_applyCullDistancesOnPresentationCam = applyCullDistancesOnPresentationCam;
		_cameraRigNamePrefix	       = cameraRigNamePrefix;
		_cameraRigPrefab1Player        = cameraRigPrefab1Player;
		_cameraRigPrefab2Players       = cameraRigPrefab2Players;
		_cameraRigPrefab3Players       = cameraRigPrefab3Players;
		_cameraRigPrefab4Players       = cameraRigPrefab4Players;

		//LAYERCULLDISTANCE FOR CAMERAS
		_changeLayerCullDistancesCamera = changeLayerCullDistancesCamera;
		_layerCullDistance_VeryLarge   = layerCullDistance_VeryLarge;
		_layerCullDistance_Large       = layerCullDistance_Large;
		_layerCullDistance_Medium      = layerCullDistance_Medium;
		_layerCullDistance_Small       = layerCullDistance_Small;
		_layerCullDistance_VerySmall   = layerCullDistance_VerySmall;
		_layerCullDistance_AI          = layerCullDistance_AI;
		_layerCullDistance_Obstacle    = layerCullDistance_Obstacle;
		_layerCullDistance_AI_Obstacle = layerCullDistance_AI_Obstacle;
		_layerCullDistance_Ignore      = layerCullDistance_Ignore;
		_layerCullDistance_MaterialDetection = layerCullDistance_MaterialDetection;

		//LAYERCULLDISTANCE PERCENTAGES FOR MULTIPLAYER
		_twoPlayersPercentageCullDistance   = twoPlayersPercentageCullDistance;
		_threePlayersPercentageCullDistance = threePlayersPercentageCullDistance;
		_fourPlayersPercentageCullDistance  = fourPlayersPercentageCullDistance;

		_rotationWhileBackCamera		= rotationWhileBackCamera;

		_useTriggersCameraFinish		= useTriggersCameraFinish;

		_soundbank                      = soundbank;

		//DISABLE PARTICLES
		_minDistanceToHideAIParticles  = minDistanceToHideAIParticles;

		//SMOKE PARTICLES
		_overrideSmokeAmplification    = overrideSmokeAmplification;
		_smokeAmplificationHigh        = smokeAmplificationHigh;
		_alternateWheelSmoke           = alternateWheelSmoke;

		//FAKEDRIFT PARTICLES
		_delayFakeDriftParticles       = delayFakeDriftParticles;

		//SMOKE PARTICLES
		_useSmokeParticlesByCar = useSmokeParticlesByCar;

		//FAKEDRIFT SOUNDS
		_fdHumanOnly					= fdHumanOnly;
		_fdSoundVolumeInteriorCameras   = fdSoundVolumeInteriorCameras;
		_fdSoundVolumeMultiplier        = fdSoundVolumeMultiplier;
		_fdSoundsRoad                   = fdSoundsRoad;
		_fdSoundsGrass                  = fdSoundsGrass;
		_fdSoundsSnow                   = fdSoundsSnow;
		_fdSoundsSand                   = fdSoundsSand;
		_fdSoundsGlass                  = fdSoundsGlass;
		// Length is read directly, so each array must be non-null here. An empty array leaves its
		// single-clip static unchanged, which can keep a clip published by an earlier call.
		if (_fdSoundsRoad.Length != 0)
			_fdSoundRoad                = _fdSoundsRoad[0];
		if (_fdSoundsGrass.Length != 0)
			_fdSoundGrass               = _fdSoundsGrass[0];
		if (_fdSoundsSnow.Length != 0)
			_fdSoundSnow                = _fdSoundsSnow[0];
		if (_fdSoundsSand.Length != 0)
			_fdSoundSand                = _fdSoundsSand[0];
		if (_fdSoundsGlass.Length != 0)
			_fdSoundGlass               = _fdSoundsGlass[0];

		//WINDOWSINPUTMANAGER
		_detectionFrequency				= detectionFrequency;
	}

	/// <summary>
	/// Adds the HitQueryTriggerModifier to all active colliders in scene set as trigger
	/// </summary>
	public void AddHitQueryTriggerModifierAllCollider()
	{
		// FindObjectsOfType skips objects on inactive GameObjects, so colliders under disabled
		// hierarchies are not handled.
		Collider[] allColliders = FindObjectsOfType<Collider>() as Collider[];
		foreach (Collider collider in allColliders)
		{
			// Only trigger colliders get the component. The null check keeps a repeat call from
			// adding a duplicate, and several triggers on one object share a single component.
			if (collider.isTrigger == true)
			{
				// places the script into your collider
				if (collider.gameObject.GetComponent<HitQueryTriggerModifier>() == null)
				collider.gameObject.AddComponent<HitQueryTriggerModifier>();
			}
		}
	}


	/// <summary>
	/// Updates the references.
	/// </summary>
	public void GetReferences()
	{
		// When disabled, cameras keep their own per-layer distances and far planes.
		if (_changeLayerCullDistancesCamera)
		{
			#region LAYERCULLDISTANCE FOR CAMERAS
			//only apply once for performance
			if (!_culldistancesApplied)
			{
				// Waits for an object tagged MainCamera. Until one exists, the flag stays false
				// and the pass is retried on the next frame.
				if (GameObject.FindGameObjectWithTag("MainCamera") != null)
				{
					// Collects the active cameras present now; cameras spawned after the pass
					// completes are not touched.
					Camera[] allCameras = FindObjectsOfType<Camera>() as Camera[];
					// Scale factor used only in Multiplayer. With 2, 3 or 4 players it takes the
					// matching percentage; any other count, or any other mode, keeps 1.
					float percent = 1;
					if (_gameMode == GameMode.Multiplayer)
					{
						switch (_numPlayers)
						{
							case 2:
								percent = _twoPlayersPercentageCullDistance;
								Debug.Log("DirectorUp ------ applying multiplayer percentage CullDistance for 2 Players");
								break;
							case 3:
								percent = _threePlayersPercentageCullDistance;
								Debug.Log("DirectorUp ------ applying multiplayer percentage CullDistance for 3 Players");
								break;
							case 4:
								percent = _fourPlayersPercentageCullDistance;
								Debug.Log("DirectorUp ------ applying multiplayer percentage CullDistance for 4 Players");
								break;
						}
					}

					// A fresh 32-entry array in which every slot not written below stays zero.
					// Example: Multiplayer with 3 players, _layerCullDistance_Large 600 and a
					// three-player percentage of 0.5 gives index 28 a distance of 300. Outside
					// Multiplayer it stays 600.
					layerCullDistances                        = new float[32];
					layerCullDistances[10]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_AI : _layerCullDistance_AI * percent;
					layerCullDistances[11]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_Obstacle : _layerCullDistance_Obstacle * percent;
					layerCullDistances[12]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_Ignore : _layerCullDistance_Ignore * percent;
					layerCullDistances[18]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_MaterialDetection : _layerCullDistance_MaterialDetection * percent;
					layerCullDistances[25]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_AI_Obstacle : _layerCullDistance_AI_Obstacle * percent;
					layerCullDistances[27]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_VeryLarge : _layerCullDistance_VeryLarge * percent;
					layerCullDistances[28]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_Large : _layerCullDistance_Large * percent;
					layerCullDistances[29]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_Medium : _layerCullDistance_Medium * percent;
					layerCullDistances[30]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_Small : _layerCullDistance_Small * percent;
					layerCullDistances[31]                    = _gameMode != GameMode.Multiplayer ? _layerCullDistance_VerySmall : _layerCullDistance_VerySmall * percent;
					foreach (Camera c in allCameras)
					{
						// Cameras whose name contains Trigger are left alone entirely, including
						// the far plane change below.
						if (!c.gameObject.name.Contains("Trigger"))
						{
							// Only the main camera, the rearview camera and the camera named
							// Presentation_Camera receive the distances.
							if (c.gameObject.tag.Equals("MainCamera") || c.gameObject.tag.Equals("RearviewCamera") ||
								c.gameObject.name.Equals("Presentation_Camera"))
							{
								// Stores the main camera's current distances before they are
								// overwritten below.
								if (c.gameObject.tag.Equals("MainCamera") && _mainCamInitialCullDistances != c.layerCullDistances)
								{
									_mainCamInitialCullDistances = c.layerCullDistances;
								}
								// By default the presentation camera is excluded;
								// _applyCullDistancesOnPresentationCam lets it take the same
								// distances.
								if (!_applyCullDistancesOnPresentationCam)
								{
									if (!c.gameObject.name.Equals("Presentation_Camera"))
										c.layerCullDistances = layerCullDistances;
								}
								else
								{
									c.layerCullDistances = layerCullDistances;
								}
							}

							// The far plane comes from Manager_Boost, with its single-player or
							// multiplayer value chosen by game mode. It applies only to cameras
							// tagged MainCamera.
							if (Manager_Boost._changeCameraFarPlanes && c.gameObject.tag.Equals("MainCamera"))
							{
								if (_gameMode != GameMode.Multiplayer)
								{
									c.farClipPlane = Manager_Boost._cameraFarPlaneSinglePlayer;
								}
								else
								{
									c.farClipPlane = Manager_Boost._cameraFarPlaneMultiPlayer;
								}
							}
						}
					}
					// Set only after a main camera was found, so the pass runs at most once until
					// ResetParametersToOverride clears the flag.
					_culldistancesApplied = true;
				}
			}
			#endregion
		}

		//SETTING POSTPROCESSING
		if (_changePostProcessing && mainPostProcessObj == null && FindObjectOfType<TriggerSkybox>() == null && GameObject.FindGameObjectWithTag("MainCamera") != null)
		{
			// Takes the first PostProcessVolume under the main camera. If there is none, the field
			// stays null and the whole search repeats next frame. The setup is skipped entirely
			// while any TriggerSkybox exists in the scene.
			mainPostProcessObj = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<PostProcessVolume>();
			if (mainPostProcessObj != null)
			{
				// A local volume only affects cameras inside its collider, so blending enables the
				// sphere collider. Without blending, the volume is made global and the collider is
				// switched off.
				if (_usePostProcessingBlending)
				{
					if (mainPostProcessObj != null && mainPostProcessObj.isGlobal)
					{
						mainPostProcessObj.isGlobal = false;
					}
					if (mainPostProcessObj.gameObject.GetComponent<SphereCollider>() != null)
					{
						mainPostProcessObj.gameObject.GetComponent<SphereCollider>().enabled = true;
					}
				}
				else
				{
					if (mainPostProcessObj != null && !mainPostProcessObj.isGlobal)
					{
						mainPostProcessObj.isGlobal = true;
					}
					if (mainPostProcessObj.gameObject.GetComponent<SphereCollider>() != null)
					{
						mainPostProcessObj.gameObject.GetComponent<SphereCollider>().enabled = false;
					}
				}
			}
		}

		//SkidMarks
		_skidMarksIntensityMultiplier  = skidMarksIntensityMultiplier;

		// Refreshed every frame so that a manager added later is picked up; when none is found,
		// the previous reference stays.
		if (GameObject.FindGameObjectWithTag("AchievementManager") != null)
		{
			_achievementManager = GameObject.FindGameObjectWithTag("AchievementManager").GetComponent<AchievementManager>();
		}

		//FakeDriftParticles
		_delayFakeDriftParticles       = delayFakeDriftParticles;

		//FakeDriftSounds
		_fdHumanOnly					= fdHumanOnly;
		_fdSoundVolumeInteriorCameras   = fdSoundVolumeInteriorCameras;
		_fdSoundVolumeMultiplier        = fdSoundVolumeMultiplier;

		//WINDOWSINPUTMANAGER
		_detectionFrequency				= detectionFrequency;
	}

	/// <summary>
	/// Loads every Material under _skyboxMaterialsPath inside a Resources folder, so
	/// GetStaticReferences must have set that path first. If nothing is found, the array is empty
	/// and the loaded flag is still set.
	/// </summary>
	public static void PreloadAllSkyboxMaterials()
	{
		//Resources.LoadAll not working in bundle so we need to preload all menu mats in this scene.
		_skyboxMaterials = new Material[5];
		_skyboxMaterials = Resources.LoadAll<Material>(_skyboxMaterialsPath);
		_allSkyboxMatsLoaded = true;
	}

	/// <summary>
	/// Spawns the rig prefab for _numPlayers from 1 to 4; any other count, or a missing prefab,
	/// spawns nothing. The clone keeps the (Clone) name suffix that FindAndGetCameraRigByNumPlayers
	/// looks for.
	/// </summary>
	public static void InstantiateCameraRigByNumPlayers()
	{
		GameObject cameraRigPrefab = null;
		switch (_numPlayers)
		{
			case 1:
				if (_cameraRigPrefab1Player != null)
				{
					cameraRigPrefab = Instantiate(_cameraRigPrefab1Player);
				}
				break;
			case 2:
				if (_cameraRigPrefab2Players != null)
				{
					cameraRigPrefab = Instantiate(_cameraRigPrefab2Players);
				}
				break;
			case 3:
				if (_cameraRigPrefab3Players != null)
				{
					cameraRigPrefab = Instantiate(_cameraRigPrefab3Players);
				}
				break;
			case 4:
				if (_cameraRigPrefab4Players != null)
				{
					cameraRigPrefab = Instantiate(_cameraRigPrefab4Players);
				}
				break;
		}

		// Desactivamos las camaaras del prefab para que no se consuman recursos ya que acaban de ser spawneadas a la espera de ser activadas por el proprio cameraRig o por la eliminaciün del countdown
		if (cameraRigPrefab != null)
		{
			// GetComponentsInChildren without includeInactive skips cameras on inactive children,
			// so those are not disabled here.
			Camera[] cams = cameraRigPrefab.GetComponentsInChildren<Camera>();
			foreach (Camera c in cams)
			{
				c.enabled = false;
			}
		}
	}

	/// <summary>
	/// Finds the instantiated clone prefabs and gets the CameraRig component.
	/// </summary>
	/// <returns>The get camera rig by player amount.</returns>
	public static CameraRig FindAndGetCameraRigByNumPlayers()
	{
		// Builds the expected clone name from the prefix and the player count. For example, the
		// default prefix Camerarig_Rally with 2 players gives Camerarig_Rally_2Players(Clone).
		GameObject camRigTarget   = null;
		CameraRig camRigComponent = null;
		//Comprobamos que exista algün prefab camera_rig_Xplayer en jerarquia
		string target = _cameraRigNamePrefix;
		switch (_numPlayers)
		{
			case 1:
				target += "_1Player(Clone)";
				break;
			case 2:
				target += "_2Players(Clone)";
				break;
			case 3:
				target += "_3Players(Clone)";
				break;
			case 4:
				target += "_4Players(Clone)";
				break;
		}

		// Comprobamos que se ha generado el prefab
		if (!target.Equals(_cameraRigNamePrefix))
		{
			// Searched only when the count was 1 to 4, since any other count leaves the name equal
			// to the prefix. GameObject.Find sees active objects only, so an inactive rig is not
			// found.
			camRigTarget = GameObject.Find(target);
			if (camRigTarget != null)
			{
				camRigComponent = camRigTarget.GetComponent<CameraRig>();
			}
		}
		// Null when the count is out of range, no active object has that name, or the object has
		// no CameraRig.
		return camRigComponent;
	}

	#endregion

	//Only for editor testing (watch for external changes outside the Editor scene)
	public void SetGameType(GameType type)
	{
		// Keeps the field and the static in step, so readers of _gameType see the new type at
		// once.
		gameType = type;
		_gameType = type;
	}

	//Only for editor testing (watch for external changes outside the Editor scene)
	public void SetIsOffroad(bool offRoad)
	{
		// Same pairing for the off-road flag; _isOffRoad changes without waiting for
		// GetStaticReferences.
		isOffRoad = offRoad;
		_isOffRoad = offRoad;
	}

	//Only for editor testing (watch for external changes outside the Editor scene)
	public void SetIsWildTrax(bool wildTrax)
	{
		// Same pairing for the WildTrax flag, updating the field and _isWildTrax together.
		isWildTrax = wildTrax;
		_isWildTrax = wildTrax;
	}

	public void SetIsF1(bool f1)
	{
		// Same pairing as the setters above, for the F1 flag and _isF1.
		isF1 = f1;
		_isF1 = f1;
	}
}
