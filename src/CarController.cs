/*
 * Holds the state of a Unity car component: inspector-tuned settings and scene references for
 * player and AI driving, slipstream, respawn and stuck-car recovery, grip after crashes,
 * per-terrain speed limits, curve and jump handling, vibration, minimap markers and achievements,
 * plus private runtime values. Public fields are serialized by Unity and shown in the inspector,
 * grouped by Header and Space attributes. HideInInspector fields are still serialized but hidden,
 * and private fields without SerializeField are neither. Many adjustable quantities follow one
 * pattern: an initial, a current and a recovering value, matched by changing and recover flags and
 * by lerp fields.
 */
using UnityEngine;

using DG.Tweening;
using PathologicalGames;
using UnityEngine.Audio;
using RacingGameKit;
using RacingGameKit.RGKCar;
using RacingGameKit.Racers;
using Steamworks;

public partial class CarController : MonoBehaviour 
{
    /// <summary>
    /// The chassis is held as a Renderer, while chasisGo and chasisTransform hold Transforms, so
    /// the renderer and the transform references are set independently.
    /// </summary>
    public Renderer chasis;
    public bool isPlayer;

	public bool wasPlayer;

    /// <summary>
    /// HideInInspector only hides chasisGo; because it is public, Unity still serializes it, so a
    /// value saved in a scene or prefab persists.
    /// </summary>
    [HideInInspector]
    public Transform chasisGo;

    private Transform chasisTransform;

    /// <summary>
    /// Static, so one value is shared by every CarController instance; Unity does not serialize
    /// static fields, so it never appears in the inspector.
    /// </summary>
    public static int _joystickNum;

    public GameObject respawnHelpObj;

	public UISprite spinSprite;

	public GameObject playerUI;

	public GameObject firstPosIAMarker;

	public GameObject rearviewCamera;

	public RacingGameKit.Race_Camera raceCamera;

    public float maxAngle;

    /// <summary>
    /// These slipstream fields, including the timer, are public and inspector-visible, while
    /// slipstreamCounter and slipstreamEnabled further down are private runtime values for the same
    /// feature.
    /// </summary>
    public bool _debug_slipstream;
    public bool activeSlipstream;
    public float slipstreamDistance;
    public float slipstreamDuration;
    public float slipstreamTimer;
    public float slipstreamSpeedMultiplier;
    public ParticleSystem slipstreamEffect;

    public float slipSpeed;
    [Space(5)]
    public GameObject sparksTerrainPool;
    public float jumpHorizontalForce;

    /// <summary>
    /// Only suspensionRumbleFilter under this header is serialized; the two private suspension
    /// readings below are runtime-only and start at zero.
    /// </summary>
    [Header("Suspension Rumble")]
    public float suspensionRumbleFilter;
    private float wheelsuspension;
    private float wheelsuspensionLast;

    public RGKCar_Engine engine;
	public RGKCar_Setup carSetup;

	private bool oneShotPressed;
	private float turboMixValue;
	/// <summary>
	/// The blank line does not detach the attribute: HideInInspector binds to the next declaration,
	/// hasToReleaseNitroButton, and the same holds for each attribute followed by a blank line in
	/// this class.
	/// </summary>
	[HideInInspector]

	public bool hasToReleaseNitroButton;
	[HideInInspector]

	public bool nitroInicialization;
	private RGK_Racer_Pro_AI pro_AI;
	private bool forcePause;
	private Transform GamerDistanceChecker;
	/// <summary>
	/// WaypointArray sits beside a Normal and an Ex variant, matching pointsContainer,
	/// pointsContainerNormal and pointsContainerEx and the useWaypointsEx and onExRoute flags; all
	/// three arrays are private and null until assigned.
	/// </summary>
	private Transform[] WaypointArray;
	private Transform[] WaypointArrayNormal;
	private Transform[] WaypointArrayEx;
	public RGKCar_CarAudioAdvanced carAudioAdvanced;

	[HideInInspector]

	public Race_Manager raceManager;

	[HideInInspector]

	public bool carsToUnlock;

	public Racer_Register racerRegister;

	private Race_Audio raceAudio;

    [HideInInspector]

    public RGKCar_Wheel[] wheels;

    private WheelMaterial material;

	[HideInInspector]
	public bool reloadMaterials;




    /// <summary>
    /// Four-entry flag arrays, every entry false at construction; being private and unserialized,
    /// these initializers are what each instance starts with.
    /// </summary>
    private bool[] GripOriginalValuesOnStart = new bool[4] { false, false, false, false };
    private bool[] GripOriginalValuesOnRace = new bool[4] { false, false, false, false };

    /// <summary>
    /// GripChangedByCrash starts false, while the four public BeforeCrash floats after it are
    /// serialized and stay zero unless set in the inspector.
    /// </summary>
    private bool GripChangedByCrash = false;

    public float frontWheelGripBeforeCrash;
    public float frontWheelSideGripBeforeCrash;
    public float rearWheelGripBeforeCrash;
    public float rearWheelSideGripBeforeCrash;

    /// <summary>
    /// Two-entry arrays seeded with 2.25 grip and 0.48 side grip; being public and serialized,
    /// these initializers apply only to a newly added or reset component, and saved inspector
    /// values win afterward.
    /// </summary>
    public float[] FrontWheel_OriginalGrip = new float[2] { 2.25f, 2.25f };
    public float[] FrontWheel_OriginalSideGrip = new float[2] { 0.48f, 0.48f };
    public float[] RearWheel_OriginalGrip = new float[2] { 2.25f, 2.25f };
    public float[] RearWheel_OriginalSideGrip = new float[2] { 0.48f, 0.48f };


    private bool changeGrip;


    private GameObject tempGoal;
    private GameObject tempController;

	// Player settings
	[Space(5)]
    public int playerCurrentWaypoint;

    /// <summary>
    /// The current and last waypoint indices are public ints starting at 0, while
    /// playerNextWaypoint stays private and unserialized.
    /// </summary>
    public int playerLastCurrentWaypoint;

    private int playerNextWaypoint;

	// AI settings

	[Space(5)]

    public float[] velocidades;

    /// <summary>
    /// velocidades, giroRuedas, giroRuedasVolver and angle are serialized arrays with no
    /// initializer, so their lengths come only from saved inspector data, and nothing in the
    /// declarations keeps the four lengths equal.
    /// </summary>
    public float[] giroRuedas;

	public float[] giroRuedasVolver;

	public float[] angle;


	public bool disableThisShit;
	public float debug__Speed;
	public float debug__Steer;
	public float debug__MaxSteeringAngle;
	public float debug__Multiplier;
	public float debug__wheelAngle;

    /// <summary>
    /// Base wheel-spin thresholds; useCustomTerrainWheelSpinConstraints with
    /// customMinWheelSpinSpeed and its recover pair further down form a parallel private set, and
    /// the destination fields near the end a third one.
    /// </summary>
    public float minWheelSpinSpeed;

	public float minWheelSpinSpeedRecover;

	public float maxWheelSpinSpeedRecover;

	public bool showDebugInfo;



    //-- RESPAWN Settings --//

    public bool canCarRespawn;

    //Respawn Time
    [Tooltip("Tiempo minimo entre dos respawns (player)")]
    public float isPlayerRespawnTime;
    /// <summary>
    /// isPlayerRespawnTime and respawnTime are separate minimum intervals for the player and for
    /// AI, as their tooltips state; both are zero unless set in the inspector.
    /// </summary>
    [Tooltip("Tiempo minimo entre dos respawns (IA)")]
    public float respawnTime;


    /// <summary>
    /// Private timer for recovery at low speed, starting at zero for each instance.
    /// </summary>
    private float currentTimeAtMinSpeedToRecover;

    
    private bool canShowRespawnButton;

    // Car reverse loop conditions

    private float timeReversing;

	/// <summary>
	/// recoverCarFromReverseLoop is public but hidden and pairs with the private timeReversing
	/// above; recoverCarStuckAtSameWP pairs with timeAtSameWP in the same way.
	/// </summary>
	[HideInInspector]
    public bool recoverCarFromReverseLoop;

    // Car at same WP conditions

    private float timeAtSameWP;

	[HideInInspector]

    public bool recoverCarStuckAtSameWP;



    private float pointDistance;

	[HideInInspector]

    public Transform pointsContainer;

	[HideInInspector]

	public Transform pointsContainerNormal;

	[HideInInspector]

	public Transform pointsContainerEx;


    /// <summary>
    /// Private, unserialized copies of the next-waypoint coefficients, so they start at zero rather
    /// than at any inspector value.
    /// </summary>
    private float nextMinWPCoefOriginal;

    private float nextMaxWPCoefOriginal;



    [HideInInspector]

    public bool playerRespawnPressed;

	[HideInInspector]

    public bool coroutineRecoverCarStarted;

    /// <summary>
    /// Private bookkeeping (finalPoint, maxClutch, lastStarted, hasStarted, mal) is unserialized:
    /// ints and floats start at zero, bools false, references null.
    /// </summary>
    private int finalPoint;

	private AudioSource maxClutch;
    private bool lastStarted;

    private bool hasStarted;

    private bool mal;

    public float MaxSpeed;

	private GameplayManager gameplayManager;

	private GameManager gameManager;

	[HideInInspector]

	public GameplayUIManager gameplayUI;

    private SoundBank soundBank;

    // Player #
    [SerializeField]
    private int playerNum;

    private int currentLap;
    private int initialPos;

    private float slipstreamCounter;

    private bool slipstreamEnabled;

    private bool backwards;
	[Space(10)]
	public bool carSoundsDisabled;

	/// <summary>
	/// The Header text, Spanish for "do not change", marks racerFinished and the fields after it as
	/// values watched at runtime; anything set here in the inspector is still serialized.
	/// </summary>
	[Space(10)]
	[Header("Debug - no cambiar")]
	[Space(2)]
	public bool racerFinished;

	public bool racerFinishedTimeAttack;

    public bool useWaypointsEx;

    public bool onExRoute;

    public PlayerInput input;

    /// <summary>
    /// countLap and countLap20p have no access modifier, so they are private and unserialized; the
    /// same applies to playerArrow, playerLabel and uiPanel.
    /// </summary>
    CountLap countLap;

	CountLap countLap20p;

	UISprite playerArrow;

	UILabel playerLabel;

	Transform uiPanel;

	[HideInInspector]

	public float basicMaxRPM;

	private LightsSetup lightsSetup;

	private GameMaster gameMaster;

	private SparksManager sparksManager;

	private SparksTerrainManager sparksTerrainManager;

	/// <summary>
	/// Each RACE END option is an independent serialized toggle, false unless enabled in the
	/// inspector.
	/// </summary>
	[Space(15)]
	[Header("RACE END Settings")]
	public bool changeWheelSideGripRaceEnd;

	public bool changeskidmarkMinslipRatioRaceEnd;
	[Space(2)]
	public bool changeFinalDriveRaceEnd;
	[Space(2)]
	public bool changeMaxSteeringAngleRaceEnd;

	/// <summary>
	/// This Space, the next Space, the Header and the last Space all decorate minimapMarks, because
	/// attributes bind to the next declaration across blank lines; the inspector draws each
	/// decorator in order.
	/// </summary>
	[Space(15)]

	[Space(15)]
	[Header("MINIMAP Settings")]
	[Space(5)]
	public GameObject[] minimapMarks;
	/// <summary>
	/// Two marker local positions, one named for the normal case and one for first position, beside
	/// the firstPosIAMarker object near the top.
	/// </summary>
	public Vector3 localPositionIAMarkerNormal;
	public Vector3 localPositionIAMarkerFirst;

	[Space(15)]
	[Header("ARCADE MODE Settings")]
	[Space(5)]

	public bool arcadeModeOn;
	public bool arcadeCollision;
	private float collisionRPM;
	/// <summary>
	/// follower is typed from the PathCreation.Examples namespace and is private, so it is assigned
	/// at runtime rather than in the inspector.
	/// </summary>
	private PathCreation.Examples.PathFollower follower;
	public TriggerSide.TRIGGER_SIDE LastCollisionSide;
	[Space(4)]
	[Header("Control [CURVES]")]
	[Space(2)]
	public bool variationsOnlyByBrakeCondition;
	public bool variationsOnlyByHandbrakeCondition;
	[Space(2)]
	[Header("- Max and Min Suspension conditions to consider that is a Curve:")]
	public bool onlyChangeIfHandbrake;
	[Space(2)]
	[Header("- Center of Mass:")]
	[Space(2)]
	public bool changeCenterMassCurves;
	public bool interpolateCenterMassCurves;
	[Space(4)]
	[Header("- Total Car Mass:")]
	[Space(2)]
	public bool changeTotalMassCurves;
	public bool interpolateTotalMassCurves;
	[Space(4)]
	[Header("- Differential:")]
	[Space(2)]
	public bool changeDifferentialCurves;
	public bool interpolateDifferentialCurves;
	[Space(4)]
	[Header("- Grip:")]
	[Space(2)]
	public bool changeWheelGrip;
	public bool interpolateGripCurves;
	[Space(2)]
	public bool changeWheelSideGrip;
	public bool interpolateSideGripCurves;
	[Space(4)]
	[Header("- Suspension:")]
	[Space(2)]
	public bool changeSuspensionHeightCurves;
	public bool interpolateSuspensionHeightCurves;
	[Space(2)]
	public bool changeSuspensionStiffnessCurves;
	public bool interpolateSuspensionStiffnessCurves;
	[Space(2)]
	public bool changeSuspensionReleaseCoefCurves;
	public bool interpolateSuspensionReleaseCoefCurves;

	/// <summary>
	/// changeAngularDragJumps sits with the private initialRbAngularDrag, initialRbDrag and
	/// coroutineChangeAngularDragStarted further down.
	/// </summary>
	[Space(15)]
	[Header("Control [JUMP]")]
	[Space(2)]
	public bool changeAngularDragJumps;

	// Debug fake drift
	[Header("Fake Drift")]
	[Space(2)]
	public bool fakeDriftOn;
	public Transform fakeDriftRotationObject;

    public Transform fakeWheelFL;
    public Transform fakeWheelFR;
    public Transform fakeWheelRL;
    public Transform fakeWheelRR;


	/// <summary>
	/// Five terrains (road, grass, snow, sand, glass) each get a max speed and a recovery speed;
	/// the NoBRAKE set below repeats all five with separate MIN and MAX speeds plus recovery,
	/// fifteen values in all.
	/// </summary>
	public float speedAtMAXCarSpeedRoad;
	public float speedAtMAXCarSpeedGrass;
	public float speedAtMAXCarSpeedSnow;
	public float speedAtMAXCarSpeedSand;
	public float speedAtMAXCarSpeedGlass;

	public float recoverySpeedRoad;
	public float recoverySpeedGrass;
	public float recoverySpeedSnow;
	public float recoverySpeedSand;
	public float recoverySpeedGlass;

	public bool inverseRecoverIfSlow;

	public float engine_steer_info;

	public bool fakeDriftInAir;

	public int currentTerrain;

	//No Brake

	public float speedAtMINCarSpeedRoadNoBRAKE;

	public float speedAtMAXCarSpeedRoadNoBRAKE;

    public float speedAtMINCarSpeedGrassNoBRAKE;

    public float speedAtMAXCarSpeedGrassNoBRAKE;

    public float speedAtMINCarSpeedSnowNoBRAKE;

    public float speedAtMAXCarSpeedSnowNoBRAKE;

    public float speedAtMINCarSpeedSandNoBRAKE;

    public float speedAtMAXCarSpeedSandNoBRAKE;

    public float speedAtMINCarSpeedGlassNoBRAKE;

    public float speedAtMAXCarSpeedGlassNoBRAKE;



    public float recoverySpeedRoadNoBRAKE;

    public float recoverySpeedGrassNoBRAKE;

    public float recoverySpeedSnowNoBRAKE;

    public float recoverySpeedSandNoBRAKE;

    public float recoverySpeedGlassNoBRAKE;



    public SmoothTransformConstraint smoothTransformConstraint;

    //ARCADE MODE
    [Space(15)]
    public bool enableAlwaysIgnoreLayerOnWheels;
    [Space(15)]
    public bool arcadePhysics;

    /// <summary>
    /// arcadeSettings and arcadePhysicsController are private and unserialized, so only
    /// arcadePhysics and enableAlwaysIgnoreLayerOnWheels are set from the inspector.
    /// </summary>
    ArcadePhysicsSettings arcadeSettings;
    ArcadePhysicsController arcadePhysicsController;

    /// <summary>
    /// A stored DOTween Tween or Sequence handle is what allows that specific animation to be
    /// killed or queried later; without it a running tween cannot be addressed on its own.
    /// </summary>
    Tween myTween;
    Sequence mySequence;

    private bool playerControlsBlockedByCrash;

    //--- LOGRO ---
    [Space(15)]
    AchievementManager achievementManager;
    bool multiplayerAchievementUnlocked;
    /// <summary>
    /// The achievement flag arrays have no initializer and are not serialized, so they stay null
    /// until assigned, and indexing one earlier throws a NullReferenceException.
    /// </summary>
    bool[] achievementSpeedUnlocked;
    bool allSpeedAchievementsUnlocked;
    bool[] achievementDriftUnlocked;
    bool allDriftAchievementsUnlocked;
    bool[] achievementJumpUnlocked;
    bool allJumpAchievementsUnlocked;
    bool achievementTurboUnlocked;
    bool enableTurboAchievement;
    /// <summary>
    /// jumpTime and lastJumpTime are private floats starting at zero; driftTime and lastDriftTime
    /// further down are their public, inspector-visible drift counterparts.
    /// </summary>
    float jumpTime;
    float lastJumpTime;

    //-- VIBRATION ---
    [Space(15)]
	[Header("Car Vibration Settings")]
    [Space(5)]
    public bool CarVibration;

    public GameObject vibrateObject;

	/// <summary>
	/// Private state for the first vibration mode; the V2 mode below keeps its own flags and
	/// tweeners.
	/// </summary>
	private float vibrationTime;

	private bool vibrationUp;

	[Header("Vibration V2")]
	[Space(5)]
	public bool useV2Vibration;

	private bool useCustomTerrainVibration;
	private bool useCustomTerrainInput;
	private bool useCustomTerrainWheelSpinConstraints;
	private float customMinWheelSpinSpeed;
	private float customMinWheelSpinSpeedRecover;
	private float customMaxWheelSpinSpeedRecover;
	private bool customFixAngleDiference;

	public ChangeTerrainSettings cts;
	/// <summary>
	/// Position and rotation vibration have separate Tweener handles, so either can be stopped or
	/// replaced without touching the other.
	/// </summary>
	private DG.Tweening.Tweener vibrationTweenerPosition;

	private DG.Tweening.Tweener vibrationTweenerRotation;

	/// <summary>
	/// The test group lets the inspector drive vibration by hand; Range turns speedSimulation into
	/// a 0 to 300 slider, though code may still assign values outside that range.
	/// </summary>
	[Header("Vibration V2 Test")]
	[Space(5)]
	[Range(0,300)]
	public float speedSimulation;
	public SparksTerrainManager.TERRAIN_TYPE testTerrain;
	public bool testVibration;

	[Header("Debug achievement data")]
	[Space(5)]
	public float debug_driftRatio;
	public bool isFakeDrifting;
	public float driftTime;
	public float lastDriftTime;

	[Header("Debug Reduce Speed if Player is Slow -debug data-")]
	[Space(5)]
	public bool playerReachedActivationSpeed;
	public bool reduceSpeedActive;
	public bool reduceSpeedActive_rango2;
	public bool reduceSpeedActive_rango3;
	public bool IAReducedSpeed;
	public bool IAReducedSpeed_rango2;
	public bool IAReducedSpeed_rango3;
	float _reducedFinalGearIA;
	float _reducedFinalGearIA_rango2;
	float _reducedFinalGearIA_rango3;

	// Debug variables references
	[Header("DEBUG References")]
	[Space(5)]
	public Transform thisTransform;

	public bool canFix;
    public float fixTemp;

    public int counterRecovers;

    public bool isCollisionFlying;

    public GameObject fadeObjectRef;

    public Animator fadeAnimator;

    public CenterOfMassMarker centerOfMass;

    public Transform centerOfMassTransform;

    public Rigidbody rigidBody;

    /// <summary>
    /// Four wheel references by position, kept apart from the hidden wheels array near the top.
    /// </summary>
    public RGKCar_Wheel wheelFL;
    public RGKCar_Wheel wheelFR;
    public RGKCar_Wheel wheelRL;
    public RGKCar_Wheel wheelRR;

    // Debug fake drift
    public Quaternion startRotation;
    public Quaternion endRotation;
    public bool isRotatingRight;
    public SmoothTransformConstraint chasisTransformConstraint;
    public float oldSpeedTransformConstraint;
    public float prevCarYRotation;
    public float currentCarYRotation;
    


    /// <summary>
    /// Public snapshot values for center of mass, mass, per-wheel grip and side grip, differential
    /// and suspension, shown in the inspector for watching.
    /// </summary>
    public Vector3 centerOfMassPos;
    public Color initialColorCenterOfMass;
    public float totalMass;
    public float wheelFL_Grip;
    public float wheelFR_Grip;
    public float wheelRL_Grip;
    public float wheelRR_Grip;
    public float wheelFL_SideGrip;
    public float wheelFR_SideGrip;
    public float wheelRL_SideGrip;
    public float wheelRR_SideGrip;
    public float currentDifferential;
    public float currentSuspensionHeight;
    public float currentSuspensionStiffness;
    public float currentSuspensionReleaseCoef;

    public Vector3 suspensionForceWheelFL;
    public Vector3 suspensionForceWheelFR;
    public Vector3 suspensionForceWheelRL;
    public Vector3 suspensionForceWheelRR;

    /// <summary>
    /// The center of mass has a changing flag per axis and per side, but only one recover flag per
    /// axis and one pair of lerp fields per axis, so left and right changes on an axis share the
    /// same recovery state.
    /// </summary>
    private bool changingX_Right_Curve;
    private bool changingY_Right_Curve;
    private bool changingZ_Right_Curve;
    private bool changingX_Left_Curve;
    private bool changingY_Left_Curve;
    private bool changingZ_Left_Curve;
    private bool recoverX_Curve;
    private bool recoverY_Curve;
    private bool recoverZ_Curve;

    private bool changingTotalMass_curve;
    private bool recoverTotalMass_curve;

    private bool changingDifferential_curve;
    private bool recoverDifferential_curve;

    private bool changingFLGrip_curve;
    private bool recoverFLGrip_curve;
    private bool changingFRGrip_curve;
    private bool recoverFRGrip_curve;
    private bool changingRLGrip_curve;
    private bool recoverRLGrip_curve;
    private bool changingRRGrip_curve;
    private bool recoverRRGrip_curve;

    private bool changingFLSideGrip_curve;
    private bool recoverFLSideGrip_curve;
    private bool changingFRSideGrip_curve;
    private bool recoverFRSideGrip_curve;
    private bool changingRLSideGrip_curve;
    private bool recoverRLSideGrip_curve;
    private bool changingRRSideGrip_curve;
    private bool recoverRRSideGrip_curve;

    private bool changingSuspensionHeight_curve;
    private bool recoverSuspensionHeight_curve;

    private bool changingSuspensionStiffness_curve;
    private bool recoverSuspensionStiffness_curve;

    private bool changingSuspensionReleaseCoef_curve;
    private bool recoverSuspensionReleaseCoef_curve;

    /// <summary>
    /// Per axis, the center-of-mass variation has a Min, a Current and a Max_Recover value, nine
    /// floats in all.
    /// </summary>
    public float centerOfMassVariationX_Min;
    public float centerOfMassVariationY_Min;
    public float centerOfMassVariationZ_Min;

	public float centerOfMassVariationX_Current;
    public float centerOfMassVariationY_Current;
    public float centerOfMassVariationZ_Current;

	public float centerOfMassVariationX_Max_Recover;
    public float centerOfMassVariationY_Max_Recover;
    public float centerOfMassVariationZ_Max_Recover;

	/// <summary>
	/// Total mass, differential, each wheel's grip and side grip, and the three suspension values
	/// each follow the same initial, current and recovering layout.
	/// </summary>
	public float totalMassInitial;
	public float totalMassCurrent;
	public float totalMassRecovering;

	public float differentialInitial;
	public float differentialCurrent;
	public float differentialRecovering;

	public float initialWheelFLGrip;
	public float initialWheelFRGrip;
	public float initialWheelRLGrip;
	public float initialWheelRRGrip;

	public float currentWheelFLGrip;
	public float currentWheelFRGrip;
	public float currentWheelRLGrip;
	public float currentWheelRRGrip;

	public float recoverWheelFLGrip;
	public float recoverWheelFRGrip;
	public float recoverWheelRLGrip;
	public float recoverWheelRRGrip;

	public float initialWheelFLSideGrip;
	public float initialWheelFRSideGrip;
	public float initialWheelRLSideGrip;
	public float initialWheelRRSideGrip;

	public float currentWheelFLSideGrip;
	public float currentWheelFRSideGrip;
	public float currentWheelRLSideGrip;
	public float currentWheelRRSideGrip;

	public float recoverWheelFLSideGrip;
	public float recoverWheelFRSideGrip;
	public float recoverWheelRLSideGrip;
	public float recoverWheelRRSideGrip;

	public float suspensionHeightInitial;
	public float suspensionHeightCurrent;
	public float suspensionHeightRecovering;

	public float suspensionStiffnessInitial;
	public float suspensionStiffnessCurrent;
	public float suspensionStiffnessRecovering;

	public float suspensionReleaseCoefInitial;
	public float suspensionReleaseCoefCurrent;
	public float suspensionReleaseCoefRecovering;

	/// <summary>
	/// Every lerp field starts at zero; each matches one changing or recover flag above, except
	/// center of mass, which is grouped per axis only.
	/// </summary>
	private float lerpChangingX_Curves;
	private float lerpChangingY_Curves;
	private float lerpChangingZ_Curves;
	private float lerpRecoveringX_Curves;
	private float lerpRecoveringY_Curves;
	private float lerpRecoveringZ_Curves;

	private float lerpChangingTotalMass_Curves;
	private float lerpRecoveringTotalMass_Curves;

	private float lerpChangingDifferential_Curves;
	private float lerpRecoveringDifferential_Curves;

	private float lerpChangingFLGrip_Curves;
	private float lerpRecoveringFLGrip_Curves;
	private float lerpChangingFRGrip_Curves;
	private float lerpRecoveringFRGrip_Curves;
	private float lerpChangingRLGrip_Curves;
	private float lerpRecoveringRLGrip_Curves;
	private float lerpChangingRRGrip_Curves;
	private float lerpRecoveringRRGrip_Curves;

	private float lerpChangingFLSideGrip_Curves;
	private float lerpRecoveringFLSideGrip_Curves;
	private float lerpChangingFRSideGrip_Curves;
	private float lerpRecoveringFRSideGrip_Curves;
	private float lerpChangingRLSideGrip_Curves;
	private float lerpRecoveringRLSideGrip_Curves;
	private float lerpChangingRRSideGrip_Curves;
	private float lerpRecoveringRRSideGrip_Curves;

	private float lerpChangingSuspensionHeight_Curves;
	private float lerpRecoveringSuspensionHeight_Curves;

	private float lerpChangingSuspensionStiffness_Curves;
	private float lerpRecoveringSuspensionStiffness_Curves;

	private float lerpChangingSuspensionReleaseCoef_Curves;
	private float lerpRecoveringSuspensionReleaseCoef_Curves;



    /// <summary>
    /// Private counterpart to the public, hidden coroutineRecoverCarStarted declared earlier; the
    /// two are separate fields.
    /// </summary>
    private bool coroutineRecoverStarted;
    
    private float initialRbAngularDrag;
    private float initialRbDrag;


    private bool coroutineChangeAngularDragStarted;

	// Debug auxiliar variables
	public float currentSteering;
    public float currentSpeed;

    private CameraRig cameraRig;

    public bool playerHasToStop;

	private bool initChangeWheelGrip;

    private bool initChangeWheelSideGrip;

	private bool initUseWheelSpinConstraints;

    //Sound
    private AudioSource collisionSound;
    private AudioSource fakedriftSound;
    private FakedriftSoundSettings fakeDriftSoundOption;
    public Quaternion fakeDriftChasisTransform_NewRot;

    DirectorUp directorUp;

    GoalManager goalManager;
    float targetFinalGear;

	//--- Steamworks Overlay ---
	Callback<GameOverlayActivated_t> overlayIsOn;
	//--- Steamworks Overlay ---

	private string currentLayerCache;

    /// <summary>
    /// currentLayerCache, a string that is null until assigned, is declared just above ignoredTemp
    /// and layerChangeStarted, which start at zero and false.
    /// </summary>
    private float ignoredTemp;

	private bool layerChangeStarted;

    // Minitubo with Escape Key
    bool miniTurboUsed;
    /// <summary>
    /// Three separate conditions (respawn, first gear, reverse) gate the mini turbo, alongside the
    /// single miniTurboUsed flag and the gas-pedal requirement below.
    /// </summary>
    bool canUseMiniTurboRespawn;
    bool canUseMiniTurbo1stGear;
    bool canUseMiniTurboReverse;

    float miniTurboTime;
    float miniTurboUsableTime;

    bool miniTurboNeedsGasPedal;

    //--- NITRO FEEDBACK ---

    AudioClip nitroAudio;
    GameObject NosFireObject;

    float currentDelay;

    /// <summary>
    /// inverseRecoveryCurve is a serialized AnimationCurve, while useAnimationCurve and
    /// disableNormalRecovery are its toggles; the timer above is private and starts at zero.
    /// </summary>
    float inverseRecoverytimeCount;

    public bool useAnimationCurve;

    public bool disableNormalRecovery;

    public AnimationCurve inverseRecoveryCurve;




    /// <summary>
    /// Three private rotations for the chassis (local and world) and for the transform; as structs
    /// they default to all-zero quaternions, not identity, until assigned.
    /// </summary>
    Quaternion startChasisLocalRotation;
    Quaternion startChasisRotation;
    Quaternion startTransformRotation;

    /// <summary>
    /// A Coroutine handle can be passed to StopCoroutine to stop that particular run without
    /// stopping the component's other coroutines.
    /// </summary>
    Coroutine restoreDamping;

    /// <summary>
    /// Particle emission state: last_ holds one pair of circle and smoke rates and toZero_ another,
    /// with two bool switches.
    /// </summary>
    bool particlesEnabled;
    bool setFakeParticlesToZero;
    float last_circleParticleRate;
    float last_smokeParticleRate;

    float toZero_circleParticleRate;
    float toZero_smokeParticleRate;

    /// <summary>
    /// Private int starting at zero, separate from the unrelated timers.
    /// </summary>
    int frameCounter;

    bool interiorCamera;

	/// <summary>
	/// Four points and a start time held as fields, so they can be set in one place and read in
	/// another within the component.
	/// </summary>
	Vector3 gizmoStartPoint;
    Vector3 gizmoEndPointFull;
    Vector3 gizmoEndPoint;
    Vector3 gizmoEndPointCar;
    float startTime;

    /// <summary>
    /// Private counterpart to the public isCollisionFlying flag declared earlier.
    /// </summary>
    private bool isDetectingCollisionFlying;

    /// <summary>
    /// The destination values mirror the max car speed, wheel-spin speed, recover and angle
    /// thresholds; all are private and start at zero.
    /// </summary>
    float destinationMaxCarSpeed;
    float destinationMinWheelSpinSpeed;
    float destinationMaxWheelSpinSpeed;
	float destinationMinWheelSpinSpeedRecover;

	float destinationMaxWheelSpinSpeedRecover;

    float destinationMinWheelSpinAngle;
    float destinationMaxWheelSpinAngle;


    //--- DEBUG ---

    float timeStep;
    /// <summary>
    /// timeSpan and timeStep, with the two angle readings after them, are private and unserialized;
    /// only showCarControllerDebug and turboPressedIA below appear in the inspector.
    /// </summary>
    float timeSpan;

    float debug_angleY_Fake;
    float debug_angleY_Chasis;

    public bool showCarControllerDebug;

    public bool turboPressedIA;



}
