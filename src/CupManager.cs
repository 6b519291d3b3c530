/*
 * Holds one cup's configuration, set in the Unity Inspector, and tracks progress through the cup's
 * ordered track list. The configuration covers nitro, AI, UI, finish behaviour, car performance,
 * tokens, achievements and scene-object modifiers. actualTrack is the shared cursor: NextTrack
 * advances it, and ActualTrackLaps, ActualTrackName and ActualTrackScene read the parallel arrays
 * laps, trackNames and trackScenes at that index. During a season championship, NextTrack also
 * advances and saves circuit, unlock and session counters on GameMaster, using either the
 * single-player or the two-player set. ResetCup returns the cursor, finished flag and unlock flag
 * to their start values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CupManager : MonoBehaviour 
{
	[Space(20)]
	[Header("UNLOCK CARS (After finish Race)______________________________________________________________")]
	[Space(5)]
	public string nameRootWinUnlockMenu = "Arcade WinUnlock";
	public string nameWinUnlockMenu = "";

	/// <summary>
	/// Racer count that NumRacers returns on its low-performance branch. It is private but
	/// serialized, so it can still be edited in the Inspector.
	/// </summary>
	[SerializeField]
	private int numRacers = 1;
	/// <summary>
	/// Racer count that NumRacers returns on higher performance modes outside multiplayer. The
	/// NumRacers setter never writes this field.
	/// </summary>
	public int numRacersHighPerformance = 1;
	[Space(20)]
	private bool finished;

	[Space(15)]
	[Header("NITROUS Settings______________________________________________________________")]
	[Space(5)]
	public bool haveNitrous = false;
	public bool oneShotNitro = false;
	public bool spendNitroInAir = true;
	public bool canUseNitroStopped = false;
	public bool canUseNitroInAir = false;
	public bool startWithFullNitro = false;
	[Header("Stock Nitros")]
	public bool stockNitros = false;
	public int initialNitroStock = 0;
	public int maxNitroStock = 3;
	public bool continuousNitro = false;
	public bool inAirRefill = false;
	public bool fakeDriftRefill = false;

	[Header("Tipo de recarga")]
	public bool brakeRefill = true;
	public float nitrousMinAngleRefill = 20;
	public float nitrousMaxAngleRefill = 100;
	public float RefillSpeed = 1;
	public float InitialAmount = 5;

	[Header("Force Balance (Power Balance)")]
	public float ForceBalance = 1;
	[Header("ForceAdd (Nitrous Power)")]
	public float ForceAdd = 25;

	[Header("Override Nitro Settings")]
	public bool overrideNitroSettings = false;
	
	[Header("MiniTurbo Settings")]
	public bool useMiniTurbo = false;

	[Header("TurboMix Settings")]
	public bool turboMix = false;
	/// <summary>
	/// Range only bounds these two values to 0..100 on the Inspector slider; values assigned from
	/// code are not clamped.
	/// </summary>
	[Range(0,100)]
	public int tmTargetIni = 90;
	[Range(0,100)]
	public int tmTargetEnd = 100;
	public float tmSpeed = 1;
	public bool tmPingPong = true;
	/// <summary>
	/// The default curve maps 0 to 0 and 1 to 1 linearly.
	/// </summary>
	public AnimationCurve tmCurve = AnimationCurve.Linear(0f,0f,1f,1f);
	

	[Space(10)]
	[Header("WaypointsEx Settings______________________________________________________________")]
	public bool useWaypointsEx = false;
	public bool playerUsesWpEx = false;
	public int percentageOfCarsInWaypointEx = 50;
	public bool selectWaypointsExByPosition = false;

	[Space(10)]
	[Header("Dynamic AI Settings______________________________________________________________")]
	public bool useDynamicAISpawnSystem = false;
	public int forwardAISpawnWaypoints = 5;
	public int backwardAISpawnWaypoints = 5;
	public bool disableFarawayAI = true;
	public bool showMinimapCirculo  = false;
	public bool showMinimapTraffic = false;
	public bool showRaceProgress = false;
	public int[] checkPointLocationsInRaceProgress;

	[Space(10)]
	[Header("UI Settings______________________________________________________________")]
	public bool showPositionLabel = true;
	public bool showIntroLapLabel = true;
	public bool showLapCounter = true;
	public bool showMinimap = true;
	
	[Space(10)]
	[Header("Other Settings______________________________________________________________")]
	public bool useJumpButton;
	public bool OverrrideJumpSettings;
	public float jumpHorizontalForce;
	public float jumpVerticalForce = 3;
	
	public bool useHandBrake = true;

	[Space(10)]
	public bool reverseSpawnpoints = false;

	public bool showExtraTimeNumber = true;
	public bool showExtraTimeLabel = true;

	[Space(10)]
	public bool disableAICarSoundsOnFinish = false;
	public bool disablePlayerCarSoundsOnFinish = false;

	[Space(15)]
	[Header("TIME ATTACK Settings______________________________________________________________")]
	public int numOfCheckPointsToSAVE;
	[Space(5)]
	public bool useClockFormatTimmer = false;
	public float maxTime;
	public float extraTime;	

	[Space(10)]
	[Header("Finish Settings______________________________________________________________")]
	public bool useTriggersCameraFinish = false;
	public bool stopEndingCamera = false;
	public float secondsToStopCarFinish;
	public float secondsToShowUIFinish;
	public int finishWaypoint;
	public bool useFinishWaypointYPosition = false;
	public bool useFinishWaypointFromExRoute = false;
	public bool rotateEndingCamera = true;
	public bool usePlayerFinishPoint = true;
	public float playerFinishVelocityImpulse = 40.0f;

	[Space(5)]
	public float finalDriveHuman;
	public float engineTorqueHuman;
	public float frontBrakeTorqueHuman;
	public float rearBrakeTorqueHuman;
	public float frontHandBrakeTorqueHuman;
	public float rearHandBrakeTorqueHuman;
	public float turboPowerHuman;
	public float frontWheelGripHuman;
	public float frontWheelSideGripHuman;
	public float rearWheelGripHuman;
	public float rearWheelSideGripHuman;
	public float enableKinematicFinishDelay = 3.0f;

	[Space(15)]
	[Header("Human Car Performance______________________________________________________________")]
	[Space(5)]
	public bool PlayerEnableCarPerformance = true;
	public int defaultWinTokens = 1;

	[Space(15)]
	[Header("Player Win Tokens______________________________________________________________")]
	[Space(5)]
	public bool useCustomWinTokens = false;
	public int[] TokensWinByPosition; 

	[Space(5)]
	public bool StartOnFirstIA = false;

	[Space(5)]
	public PerfomanceType perfomanceType = PerfomanceType.ID;
	
	public float finalDrive;
	public float engineTorque;
	public float frontBrakeTorque;
	public float rearBrakeTorque;
	public float frontHandBrakeTorque;
	public float rearHandBrakeTorque;
	public float turboPower;
	public float frontWheelGrip;
	public float frontWheelSideGrip;
	public float rearWheelGrip;
	public float rearWheelSideGrip;

	[Space(15)]
	[Header("AI Car Performance______________________________________________________________")]
	[Space(5)]
	public bool IAEnableCarPerformance = true;

	[Space(15)]
	[Header("AI Tokens Distribution______________________________________________________________")]
	[Space(5)]
	public bool useCustomDistibution = false;
	public float[] AITokensDistribution;
	public float defaultTokens = 0;

	private bool _hadUnlock;

	[Space(20)]
	[Header("\"SceneObjectsModifier\" Settings______________________________________________________________")]
	[Space(5)]
	public bool enableSceneObjectsModifier;
	public SceneObjectsModifier.TYPE_OF_SEARCH typeOfSearch;
	public SceneObjectsModifier.ACTION action;
	public SceneObjectsModifier.ACTION_EVENT_FUNCTION actionEventFunction;
	[Space(5)]
	[Header("GameObjects Search IDs (\"SceneObjectsModifier\")")]
	[Space(5)]
	public string[] searchIds;
	
	[Header("\"SceneObjectsModifierGroup2\" Settings")]
	[Space(5)]
	public bool enableSceneObjectsModifierGroup2;
	public SceneObjectsModifierGroup2.TYPE_OF_SEARCH typeOfSearchGroup2;
	public SceneObjectsModifierGroup2.ACTION actionGroup2;
	public SceneObjectsModifierGroup2.ACTION_EVENT_FUNCTION actionEventFunctionGroup2;
	[Space(5)]
	[Header("GameObjects Search IDs (\"SceneObjectsModifierGroup2\")")]
	[Space(5)]
	public string[] searchIdsGroup2;
	
	[Header("\"SceneObjectsModifierGroup3 (PS4/XboxONE/Low end)\" Settings")]
	[Space(5)]
	public bool enableSceneObjectsModifierGroup3;
	public SceneObjectsModifierGroup3.TYPE_OF_SEARCH typeOfSearchGroup3;
	public SceneObjectsModifierGroup3.ACTION actionGroup3;
	public SceneObjectsModifierGroup3.ACTION_EVENT_FUNCTION actionEventFunctionGroup3;
	[Space(5)]
	[Header("GameObjects Search IDs (\"SceneObjectsModifierGroup3 (PS4/XboxONE/Low end)\")")]
	[Space(5)]
	public string[] searchIdsGroup3;

	/// <summary>
	/// In the Inspector this appears under the SceneObjectsModifierGroup3 search-ID header, since
	/// the next Header sits on achievementOnRaceFinish.
	/// </summary>
	public GameObject[] carsToUnlock;
	[Header("ACHIEVEMENT (After finish Race)______________________________________________________________")]
	[Space(5)]	
	public bool achievementOnRaceFinish;
	public AchievementID achievement;
	public int achievementByTime;
	public int achievementByPosition;
	[Header("ACHIEVEMENT 2 (After finish Race)____________________________________________________________")]
	[Space(5)]	
	public bool achievementOnRaceFinish2;
	public AchievementID achievement2;
	public int achievementByTime2;
	public int achievementByPosition2;

	[Space(10)]
	public bool stopRaceAfterRaceFinish = false;
	public bool sortPlayersByPoints = false;
	public GameMode gameMode;
	public bool SeasonChampionship = false;
	
	public Difficulty difficulty;
	public float lastplayerTimer;
	/// <summary>
	/// Gives the racer count for the current performance setting. numRacers is returned when
	/// Manager_Boost._performanceMode is its zero value or LOW, or when GameManager is in
	/// Multiplayer; otherwise numRacersHighPerformance is returned. Example: numRacers 4,
	/// numRacersHighPerformance 8, a high mode and single-player gives 8. The setter writes only
	/// numRacers, so on the high branch a value you set does not come back from the getter.
	/// </summary>
	public int NumRacers
    {
		get
		{
			if (Manager_Boost._performanceMode == 0 || Manager_Boost._performanceMode == Manager_Boost.PERFORMANCE_MODE.LOW || GameManager.Instance.GameplayMode == GameMode.Multiplayer) 
			{
				return numRacers;
			}
			else 
			{
				return numRacersHighPerformance;
			}
		}
		set 
		{
			this.numRacers = value;
		}
	}
	
	public bool includeAI = false;
	public bool activeRearviewCamera = false;
	
	public int numTrack = 0;
	
	// Use this for initialization
	void Awake()
	{
		// Clears the track cursor and unlock flag. finished is untouched here; it starts false as
		// a non-serialized private field, and ResetCup clears all three.
		actualTrack = 0;
		_hadUnlock = false;

	}
	
	public CheckPointsDetect checkPointsDetection;
	
	
	/// <summary>
	/// Advances the cup by one track for the listed game types; any other game type does nothing.
	/// Outside a season championship, it only moves actualTrack and sets finished once the cursor
	/// passes the last track. Example: with three trackNames, a call at index 2 moves to 3 and
	/// finishes. That path never sets finished back to false, so a new cup needs ResetCup first.
	/// </summary>
	public void NextTrack()
	{
		switch(GameMaster.Instance.gameType)
		{
		case GameType.ARCADE:
		case GameType.OR:
		case GameType.RALLY:
		case GameType.NASCAR:
		case GameType.F1:
			if (!SeasonChampionship) 
			{
				actualTrack ++;
				if (actualTrack == trackNames.Length)
				{
					finished = true;
				}
			}
			else
			{
				// The two-player session uses its own training flag, circuit counter and session
				// counter (the fields ending in 1). lastUnlockedCircuit is shared by both
				// branches.
				if(!GameMaster.Instance.TwoPlayers)
				{
					// In training nothing advances or is saved, not even actualTrack.
					if (!GameMaster.Instance.isTraining)
					{
						actualTrack ++;
						if (GameManager.Instance.GameplayMode == GameMode.Championship)
						{
							// In Championship mode the circuit counter follows the track cursor.
							// When it passes lastUnlockedCircuit, that circuit is recorded as
							// unlocked and hadUnlock reports it. Example: raceCircuit going from 2
							// to 3 with lastUnlockedCircuit 2 unlocks circuit 3.
							GameMaster.Instance.raceCircuit ++;
							if (GameMaster.Instance.lastUnlockedCircuit < GameMaster.Instance.raceCircuit)
							{
								_hadUnlock = true;
								GameMaster.Instance.lastUnlockedCircuit = GameMaster.Instance.raceCircuit;
							}
						}
						// After the last track, actualTrack equals trackNames.Length, one past the
						// end of the arrays. The ActualTrack getters must not be read again until
						// ResetCup or a new ActualTrack value. In Championship mode the circuit
						// restarts at 0 and the session count goes up.
						if (actualTrack == trackNames.Length)
						{
							finished = true;
							if (GameManager.Instance.GameplayMode == GameMode.Championship)
							{
								GameMaster.Instance.raceCircuit = 0;
								GameMaster.Instance.championshipSession++;
							}
							Debug.Log("CupManager: cup finished");
						}
						else
						{
							finished = false;
						}
						// Saves after every counted race, whether or not the cup has finished.
						GameMaster.Instance.SaveData();
					}
				}
				else
				{
					if (!GameMaster.Instance.isTraining1)
					{
						actualTrack ++;
						if (GameManager.Instance.GameplayMode == GameMode.Championship)
						{
							GameMaster.Instance.raceCircuit1 ++;
							if (GameMaster.Instance.lastUnlockedCircuit < GameMaster.Instance.raceCircuit1)
							{
								_hadUnlock = true;
								GameMaster.Instance.lastUnlockedCircuit = GameMaster.Instance.raceCircuit1;
							}
						}
						if (actualTrack == trackNames.Length)
						{
							finished = true;
							if (GameManager.Instance.GameplayMode == GameMode.Championship)
							{
								GameMaster.Instance.raceCircuit1 = 0;
								GameMaster.Instance.championshipSession1++;
							}
							Debug.Log("CupManager: two players cup finished");
						}
						else
						{
							finished = false;
						}
						GameMaster.Instance.SaveData();
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns the cup to its first track with no finish or unlock recorded. GameMaster counters
	/// are left unchanged.
	/// </summary>
	public void ResetCup()
	{
		actualTrack = 0;
		finished = false;
		_hadUnlock = false;
	}

	/// <summary>
	/// Shared index into trackNames, trackScenes and laps. It must stay below their lengths for the
	/// ActualTrack getters to work. It is settable directly as well as through ActualTrack.
	/// </summary>
	public int actualTrack = 0;
	public int ActualTrack
	{
		get
		{
			return actualTrack;
		}
		set
		{
			actualTrack = value;
		}
	}
	
	public bool Finished
	{
		get
		{
			return finished;
		}
	}
	
	/// <summary>
	/// Returns laps for the current track, or 1 whenever DirectorUp._oneLapCircuits is set; in that
	/// case laps is not indexed at all.
	/// </summary>
	public int ActualTrackLaps
	{
		get
		{
			if(DirectorUp._oneLapCircuits == false) 
			{
				return laps[actualTrack];
			}
			else
			{
				return 1;
			}
		}
	}
	
	/// <summary>
	/// trackNames holds localization keys. The getter returns localized text, while the setter
	/// stores the given string unchanged, so on the next read it is looked up as a key.
	/// </summary>
	public string ActualTrackName
	{
		get
		{
			return Localization.instance.Get(trackNames[actualTrack]);
		}
		set
		{
			trackNames[actualTrack] = value;
		}
	}
	
	public string ActualTrackScene
	{
		get
		{
			return trackScenes[actualTrack];
		}
	}
	
	public CarType PlayerCar
	{
		get
		{
			return playerCar;
		}
	}

	/// <summary>
	/// Set by NextTrack when a championship circuit is newly unlocked. Cleared by Awake and
	/// ResetCup, and also writable from outside.
	/// </summary>
	public bool hadUnlock
	{
		get
		{
			return _hadUnlock;
		}
		set
		{
			_hadUnlock = value;
		}
	}

	public CarType playerCar;
	public string cupName;
	public int cupIndex;
	public string[] trackNames;
	public string[] trackScenes;
	public int[] laps;
	
	public MinimapMarkSize[] minimapMarkSizes;
	
	public GameObject[] aiCarPrefabs;

	/// <summary>
	/// Serializable, so arrays of it such as minimapMarkSizes can be edited in the Inspector.
	/// </summary>
	[System.Serializable]
	public struct MinimapMarkSize
	{
		public float PlayerMarkSize;
		public float IANormalMarkSize;
		public float IARivalMarkSize;
	}
	
	public enum PerfomanceType
	{
		ID,
		POSITION,
		NUMPLAYER
	}
}
