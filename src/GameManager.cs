/*
 * Holds race session state that outlives scene loads, as a ScriptableObject reached through the
 * static Instance: race settings, per-player controllers and cars, cup and multiplayer points, and
 * time-trial and time-attack times. Most array sizes come from the static player count, which
 * GameManagerInitialization sets from GameMaster's game type. Assigning Cup copies the cup's
 * first-track settings into these fields and clears the points. A scene-load handler drops cup
 * mode and reruns initialization when BundleOptions asks for it. Unlocks, high scores and
 * time-attack checkpoints are stored through SaveManager keys, each write followed by
 * SaveManager.Save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : ScriptableObject
{
	public string nextScene = "MainScene";
	public string stageName = "";
	public string activeMenu = "";
	private int laps = 3;
	/// <summary>
	/// Starts at 50 so the field initializers below get arrays. GameManagerInitialization and
	/// OnSceneLoaded later overwrite it, and reallocations use the new value, so arrays made at
	/// different moments can differ in length.
	/// </summary>
	private static int globalPlayers = 50;
	private bool includeIA = true;
	private RacingGameKit.RaceTypeEnum raceType = RacingGameKit.RaceTypeEnum.Circuit;
	/// <summary>
	/// Indexed by playerNum - 1 in the controller methods, so player numbers are 1-based.
	/// </summary>
	private PlayerInput[] ctrls = new PlayerInput[globalPlayers];
	private CarType[] playerCars = new CarType[globalPlayers];
	public int[] cupPoints = new int[globalPlayers];
	private int[] pointsVariation = new int[globalPlayers];
	public int[] lastPlayerPointsOrder = new int[4];
	public Difficulty difficulty = Difficulty.None;
	public string[] aiNames = new string[globalPlayers];
	public string realP2Name = "";

	/// <summary>
	/// One slot per track, indexed by cup.ActualTrack in SetTrackTime. TimeTrialTimes and
	/// TimeAttackTimes both expose this same array.
	/// </summary>
	public float[] timeTrialTimes = new float[12];
	public int stageIndex;
	public int players;
	public int[] playerPoints;

	public int[] lastPlayersOrder;
	public ChampionType cType;

	public CupManager cup;

	private Difficulty lastUnlock;
	
	/// <summary>
	/// Created eagerly. The getter below recreates it when the reference compares equal to null,
	/// and Unity's overloaded == also reports a destroyed object as null.
	/// </summary>
	private static GameManager instance = ScriptableObject.CreateInstance<GameManager>();

	public static GameManager Instance
	{ 
		get 
		{
			if(instance == null)
			{
				instance = ScriptableObject.CreateInstance<GameManager>();
			}
			return instance;
		}
	}

	private GameMode gameMode;

	public const int MAX_NUM_RACES = 20;
	public const int MAX_NUM_CHECKPOINTS = 18;

	public int[] PointsVariation 
	{
		get 
		{
			return pointsVariation;
		}
	}

	public int[] CupPoints 
	{
		get 
		{
			return cupPoints;
		}
		set 
		{
			cupPoints = value;
		}
	}

	public int[] PlayerPoints 
	{
		get 
		{
			return playerPoints;
		}
		set 
		{
			playerPoints = value;
		}
	}

	/// <summary>
	/// The OR type first strips any "_night" or "_Atardece" suffix. If the name contains "rack",
	/// Random.Range(0,3) returns 0, 1 or 2, choosing plain, "_night" or "_Atardece". For example,
	/// "Track2_night" becomes "Track2" and may then become "Track2_Atardece". The F1 type only
	/// strips the suffixes. Other types store the value unchanged. Writing the public field or
	/// using the Cup setter bypasses all of this.
	/// </summary>
	public string NextScene {
		get {
			return nextScene;
		}
		set {
			string nextSceneAux = value;
			switch ( GameMaster.Instance.gameType )
			{
			case GameType.OR:
				if(nextSceneAux.Contains("_Atardece")){
					nextSceneAux = nextSceneAux.Replace("_Atardece", "");
				}
				if(nextSceneAux.Contains("_night")){
					nextSceneAux = nextSceneAux.Replace("_night","");
				}
				if(nextSceneAux.Contains("rack")){
					int aux = Random.Range(0,3);
					switch (aux)
					{
					case 0:
						break;
					case 1:
							nextSceneAux += "_night";
						break;
					case 2:
							nextSceneAux += "_Atardece";
						break;
					}
				}
				break;
			case GameType.F1:
				if(nextSceneAux.Contains("_Atardece")){
					nextSceneAux = nextSceneAux.Replace("_Atardece", "");
				}
				if(nextSceneAux.Contains("_night")){
					nextSceneAux = nextSceneAux.Replace("_night","");
				}
				break;
			}
			nextScene = nextSceneAux;
		}
	}

	public int Players {
		get {
			return players;
		}
		set {
			players = value;
		}
	}

	public bool IncludeIA {
		get {
			return includeIA;
		}
		set {
			includeIA = value;
		}
	}

	public int Laps {
		get {
			return laps;
		}
		set {
			laps = value;
		}
	}

	public RacingGameKit.RaceTypeEnum RaceType {
		get {
			return raceType;
		}
		set {
			raceType = value;
		}
	}

	public string StageName {
		get {
			return stageName;
		}
		set {
			stageName = value;
		}
	}

	public int StageIndex {
		get {
			return stageIndex;
		}
		set {
			stageIndex = value;
		}
	}

	public string ActiveMenu {
		get {
			return activeMenu;
		}
		set {
			activeMenu = value;
		}
	}

	public Difficulty DifficultyLevel {
		get {
			return difficulty;
		}
		set {
			difficulty = value;
		}
	}

	/// <summary>
	/// The value must be non-null, with non-empty trackNames, trackScenes and laps arrays, because
	/// track 0 is read at once. The order matters: the cup's settings are copied first, then points
	/// and times are cleared, and cup.ResetCup runs last.
	/// </summary>
	public CupManager Cup {
		get {
			return cup;
		}
		set {
			cup = value;

			difficulty = cup.difficulty;
			stageName = cup.trackNames[0];
			stageIndex = cup.cupIndex;
			nextScene = cup.trackScenes[0];

			// A set DirectorUp one-lap flag overrides the cup's own lap count.
			if ( DirectorUp._oneLapCircuits )
			{
				laps = 1;
			} 
			else 
			{
				laps = cup.laps[0];
			}

			// Player 1's car is taken from the cup only when neither this object nor DirectorUp is
			// in Multiplayer mode.
			if(gameMode != GameMode.Multiplayer && DirectorUp._gameMode != GameMode.Multiplayer)
			{
				playerCars[0] = cup.PlayerCar;
			}

			includeIA = true;
			if ( DirectorUp._gameMode != GameMode.Multiplayer )
			{
				players = 1;
			}

			cupPoints = new int[globalPlayers];
			lastPlayersOrder = new int[globalPlayers];
			pointsVariation = new int[globalPlayers];
			for ( int i = 0; i < globalPlayers; ++i  )
			{
				cupPoints[i] = 0;
				lastPlayersOrder[i] = 0;
				pointsVariation[i] = 0;
			}

			this.timeTrialTimes = new float[12];

			gameMode = GameMode.Championship;

            /**********  MULTIPLAYER  ***********/
            for (int i = 1; i < 5; i++)
							UnassignController (i + 1);
			bool twoPlayers = GameMaster.Instance.TwoPlayers;

			cup.ResetCup();
		}
	}

	public GameMode GameplayMode 
	{
		get
		{
			return gameMode;
		}
		set
		{
			gameMode = value;
		}
	}

    public string[] AInames 
	{
		get{return aiNames;}
	}

	/// <summary>
	/// Sums all 12 slots, so tracks not yet raced add 0.
	/// </summary>
	public float TotalTime 
	{
		get {
			float total = 0;
			for ( int i = 0; i < timeTrialTimes.Length; ++i )
			{
				total += timeTrialTimes[i];
			}
			return total;
		}
	}

	private int playerJoystick;
	public int PlayerJoystick
	{
		get{return playerJoystick;}
		set{playerJoystick = value;}
	}

    private int[] mpJoystick = new int[globalPlayers];
    public int[] mpJoy
	{
        get { return mpJoystick; }
        set { mpJoystick = value; }
	}

	private int lastUnlockInt = 1;
	public int LastUnlockInt{
		get{return lastUnlockInt;}
		set{lastUnlockInt = value;}
	}

	private float[] highScoreInt = new float[5];
	public float[] HighScore{
		get{return highScoreInt;}
		set{highScoreInt = value;}
	}

	public CarType[] PlayerCars
	{
		get{return playerCars;}
		set{playerCars = value;}
	}

	private bool allWin;
	public bool AllWin{
		get{return allWin;}
		set{allWin = value;}
	}

	private float traveledDistance;
	public float TraveledDistance{
		get{return traveledDistance;}
		set{traveledDistance = value;}
	}

	/// <summary>
	/// Unity calls this when the object is created, and OnSceneLoaded calls it again by hand. The
	/// DirectorUp lookup finds the scene's instance, or returns null when there is none.
	/// </summary>
	public void Awake(){
		directorUp = GameObject.FindObjectOfType<DirectorUp> ();
		Debug.Log ("Awaking GameManager......");
		GameManagerInitialization ();
	}

	/// <summary>
	/// On creation, Unity runs both Awake and OnEnable, so initialization runs twice. The
	/// scene-load subscription is added on each enable.
	/// </summary>
	public void OnEnable(){
		SceneManager.sceneLoaded += OnSceneLoaded ;
		GameManagerInitialization ();
	}

	private string xliveName;
	public string XliveName
	{
		get{return xliveName;}
		set{xliveName = value;}
	}
	private bool rankInitialized = false;
	public bool RankInitialized
	{
		get{return rankInitialized;}
		set{rankInitialized = value;}
	}

	private bool commonUploaded;
	public bool CommonUploaded
	{
		get{ return commonUploaded;}
		set{ commonUploaded = value;}
	}

	public Difficulty LastUnlock {
		get {
			return lastUnlock;
		}
		set {
			lastUnlock = value;
		}
	}

	public float[] TimeTrialTimes {
		get {
			return timeTrialTimes;
		}
		set {
			timeTrialTimes = value;
		}
	}
	/// <summary>
	/// Alias of TimeTrialTimes. Both read and write the same field.
	/// </summary>
	public float[] TimeAttackTimes {
		get {
			return timeTrialTimes;
		}
		set {
			timeTrialTimes = value;
		}
	}

	/// <summary>
	/// Resizes the player arrays for the current game type and clears the points. It then restores
	/// the highest unlocked difficulty and picks the AI name set. Types not listed in the switch
	/// keep the previous player count.
	/// </summary>
	public void GameManagerInitialization()
	{
		switch ( GameMaster.Instance.gameType )
		{
		case GameType.OR:
			globalPlayers = 8;
			break;
		case GameType.F1:
			globalPlayers = 16;
			break;
		case GameType.RALLY:
			globalPlayers = DirectorUp._numRacers;
			break;
		case GameType.NASCAR:
			globalPlayers = DirectorUp._numRacers;
			break;
		}

		// Multiplayer points start at -1 rather than 0. GivePointsToPlayer adds onto these values
		// unless it reallocates the array first.
		playerPoints = new int[globalPlayers];
		needToResetMultiplayerPoints = false;
		for ( int i = 0; i < playerPoints.Length; ++i )
		{
			playerPoints[i] = -1;
		}
		lastPlayersOrder = new int[globalPlayers];

		if ( cupPoints.Length != globalPlayers ) 
		{
			cupPoints = new int[globalPlayers];
		}
		if ( pointsVariation.Length != globalPlayers ) 
		{
			pointsVariation = new int[globalPlayers];
		}
		if ( lastPlayersOrder.Length != globalPlayers ) 
		{
			lastPlayersOrder = new int[globalPlayers];
		}

		for ( int p = 0; p < globalPlayers; ++p ) 
		{
			cupPoints[p] = 0;
			pointsVariation[p] = 0;
			lastPlayersOrder[p] = 0;
		}

		// Find the highest unlocked cup
		if ( CheckCup (Difficulty.Speedy) ) {
			LastUnlock = Difficulty.Speedy;
		} else if ( CheckCup (Difficulty.VeryHard) ) {
			LastUnlock = Difficulty.VeryHard;
		} else if ( CheckCup (Difficulty.Hard) ) {
			LastUnlock = Difficulty.Hard;
		} else if ( CheckCup (Difficulty.Normal) ) {
			LastUnlock = Difficulty.Normal;
		}

		// Setting up AI label names
		if ( !DirectorUp._aiNamesFromCarController )
		{
			// This stores DirectorUp's array reference itself, so the two share one array. The
			// other branch makes an array of null names sized by the championship player count.
			aiNames = DirectorUp._aiDefaultNames;
		}
		else
		{
			aiNames = new string[ DirectorUp._championshipPlayers ];
		}

		// Reading index 1 needs at least two names. Otherwise the indexer throws.
		if ( aiNames != null )
			realP2Name = aiNames[1];

		OnScreenLog.Add ("GameManager: initialization complete");
	}

	/// <summary>
	/// Acts only for the F1 type. It copies the cup, its lap count and its game mode into
	/// DirectorUp only when DirectorUp holds a different cup. Outside Multiplayer, it also sets the
	/// racer count from a non-null cup.
	/// </summary>
	public void setCupOnDirector()
	{
		if ( GameMaster.Instance.gameType == GameType.F1 )
		{
			if ( DirectorUp._cup != cup )
			{
				DirectorUp._cup = cup;

				if ( DirectorUp._oneLapCircuits )
				{
					DirectorUp._numLaps = 1;
				}
				else
				{
					DirectorUp._numLaps = cup.laps[0];
				}
				DirectorUp._gameMode = cup.gameMode;
			}

			if ( GameplayMode != GameMode.Multiplayer )
			{
				if ( cup != null )
				{
					DirectorUp._numRacers = cup.NumRacers;
				}
			}
		}
	}

	DirectorUp directorUp;
	public bool needToResetMultiplayerPoints;

	public Dictionary<string, float[]> savedTimeAttackTimes;
	public bool savedTimeAttackTimesFromActivity;
	public bool isPlayer1finished;
	public bool isPlayer2finished;
	public bool isPlayer3finished;
	public bool isPlayer4finished;

	/// <summary>
	/// Runs on every scene load, but resets only when a BundleOptions object exists, its flag is
	/// set, and the loaded scene belongs to its bundle. The flag is cleared first, so one request
	/// causes one reset.
	/// </summary>
	private void OnSceneLoaded(Scene scene, LoadSceneMode mode){
		if ( GameObject.Find("BundleOptions") != null )
		{
			BundleOptions bo = GameObject.Find("BundleOptions").GetComponent<BundleOptions>();
			if ( bo.fromBundleGameManager && bo.IsSceneInBundle(scene.name) ) 
			{
				bo.fromBundleGameManager = false;

				activeMenu = null;
				// The player count is set before DesactivateCupMode because that method sizes its
				// arrays with it. Awake then calls GameManagerInitialization, which sets the count
				// again for the game type.
				switch ( GameMaster.Instance.gameType )
				{
				case GameType.OR:
					globalPlayers = 8;
					break;
				case GameType.F1:
					globalPlayers = 16;
					break;
				case GameType.RALLY:
					globalPlayers = 4;
					break;
				case GameType.NASCAR:
					DirectorUp._numRacers = DirectorUp._championshipPlayers;
					globalPlayers = DirectorUp._numRacers;
					break;
				}
				// DesactivateCupMode does nothing when no cup is set. cup is nulled below for that
				// case too.
				DesactivateCupMode ();
				ResetMultiplayerPoints ();
				savedTimeAttackTimes = null;
				cup = null;
				Awake ();
			}
		}
	}
	#region Score
	/// <summary>
	/// Negative times are shown as their absolute value. Zero returns the dash placeholder.
	/// Example: 83.4567 s rounds to 83457 ms, giving 1 min 23 s. The remainder 456.7 formats as
	/// "457", so the result is "01:23:457". T.Minutes excludes hours, so times of one hour or more
	/// wrap. FractionMinutes caps the minutes at 9.
	/// </summary>
	public string FormatTime (float TimeValue, bool ShowFraction = true, float FractionDecimals = 3f, bool FractionMinutes = false)
	{
		string Result = "--:--:---";
		if (!ShowFraction)
		{
			Result = "--:--";
		}

		if (TimeValue < 0)
		{
			TimeValue = Mathf.Abs (TimeValue);
		}

		if (TimeValue > 0)
		{
			System.TimeSpan T = System.TimeSpan.FromMilliseconds (System.Math.Round (TimeValue * 1000.0));
			float Minutes = T.Minutes;
			if (Minutes > 9 && FractionMinutes == true)
			{
				Minutes = 9f;
			}
			float Seconds = T.Seconds;
			float Milliseconds = ((TimeValue * 1000f) % 1000f);
			// The seconds come from the rounded span, but this remainder is raw. Example: 5.9996 s
			// rounds to 6000 ms, which is 6 s, while the raw remainder is 999.6. Zeroing it gives
			// "00:06:000" rather than a second counted twice.
			if (Milliseconds >= 999)
			{
				Milliseconds = 0f;
			}
			if (ShowFraction)
			{
				if (FractionDecimals == 2)
				{
					Result = string.Format ("{0:00}:{1:00}:{2:00}", Minutes, Seconds, Milliseconds);
				} else if ( FractionDecimals == 3 )
				{
					Result = string.Format ("{0:00}:{1:00}:{2:000}", Minutes, Seconds, Milliseconds);
				}
				else
				{
					Result = string.Format ("{0:00}:{1:00}:{2:0}", Minutes, Seconds, Milliseconds);
				}

			} else
			{
				Result = string.Format ("{0:00}:{1:00}", Minutes, Seconds);
			}
		}
		return Result;
	}

	/// <summary>
	/// Returns the whole seconds within the hour as a plain number. For 83.4567, that is 1 × 60 +
	/// 23 = 83, giving "83". Zero or negative zero gives "00".
	/// </summary>
	public string FormatTimeSeconds (float TimeValue)
	{
		string result = "00";

		if (TimeValue < 0)
		{
			TimeValue = Mathf.Abs (TimeValue);
		}

		if (TimeValue > 0)
		{
			System.TimeSpan T = System.TimeSpan.FromMilliseconds (System.Math.Round (TimeValue * 1000.0));
			float Minutes = T.Minutes;
			float Seconds = T.Seconds;
			float Milliseconds = ((TimeValue * 100f) % 100f);

			result = string.Format ("{00}", Seconds + (Minutes * 60));
			
		}
		return result;
	}

	/// <summary>
	/// The input must have three colon-separated integer parts, such as "01:23:457", which becomes
	/// 83.457. The two-part output of FormatTime without the fraction would fail at values[2]. The
	/// placeholder and any zero time return the sentinel 100000.
	/// </summary>
	public float FormatTimeToFloat ( string timeValue )
	{
		if ( timeValue.Equals("--:--:---") )
		{
			timeValue = "00:00:000";
		}

		float result = 100000;
		string[] values = timeValue.Split(':');
		string minute = values[0];
		string seconds = values[1];
		string milliseconds = values[2];

		System.TimeSpan stringToFormat = new System.TimeSpan( 0, 0, int.Parse( minute ), int.Parse( seconds ), int.Parse( milliseconds ) );

		if ( !timeValue.Equals("00:00:000") )
		{
			if ( stringToFormat != default(System.TimeSpan ))
			{
                result = (float) stringToFormat.TotalSeconds;
			}
		}

		Debug.Log ("GameManager ---------- FormatTimeToFloat() result: " + result.ToString ());

		return result;
    }

	#endregion

	#region Controllers
	/// <summary>
	/// playerNum is 1-based. 0, or any value above the array length, throws.
	/// </summary>
	public void AssignController (int playerNum, PlayerInput input)
	{
		ctrls [playerNum - 1] = input;
	}

	public void UnassignController (int playerNum)
	{
		ctrls [playerNum - 1] = null;
	}

	public PlayerInput GetController (int playerNum)
	{
		return ctrls [playerNum - 1];
	}
	#endregion

	public void SelectCar (int playerNum, CarType car)
	{
		playerCars [playerNum - 1] = car;
	}

	public CarType PlayerCar (int playerNum)
	{
		return playerCars [playerNum - 1];
	}

	/// <summary>
	/// If an array's length differs from playerAmmount, it is replaced with a zeroed array, and
	/// earlier totals are lost. For example, after initialization with 16 slots, playerAmmount 4
	/// gives new 4-slot arrays before adding. The variation slot keeps only the latest award.
	/// </summary>
	public void GivePointsToPlayer ( int playerAmmount, int playerNum, int points, bool addVariation )
	{
		if ( playerPoints.Length != playerAmmount ) 
		{
			playerPoints = new int[playerAmmount];
		}
		if ( pointsVariation.Length != playerAmmount ) 
		{
			pointsVariation = new int[playerAmmount];
		}
		playerPoints [playerNum - 1] += points;
		if ( addVariation ) 
		{
			pointsVariation [playerNum - 1] = points;
		}
	}

	/// <summary>
	/// Same resizing rule as GivePointsToPlayer. Here the variation is always overwritten with this
	/// race's points.
	/// </summary>
	public void AddCupPoints ( int playerAmmount, int playerNum, int points )
	{
		if ( cupPoints.Length != playerAmmount ) 
		{
			cupPoints = new int[playerAmmount];
		}
		if ( pointsVariation.Length != playerAmmount ) 
		{
			pointsVariation = new int[playerAmmount];
		}
		cupPoints [playerNum - 1] += points;
		pointsVariation [playerNum - 1] = points;
	}

	public void ResetPointsVariation ()
	{
		pointsVariation = new int[globalPlayers];
		for ( int i = 0; i < pointsVariation.Length; i++ )
		{
			pointsVariation [i] = 0;
		}
	}
		
	/// <summary>
	/// Needs a cup whose ActualTrack is below 12. After UpdateDifficulty, this array is the
	/// HighScore array, so writes show up there too.
	/// </summary>
	public void SetTrackTime ( float time )
	{
		timeTrialTimes [cup.ActualTrack] = time;
	}

	public float GetTrackTime ( int track )
	{
		return timeTrialTimes [track];
	}

	/// <summary>
	/// VeryHard is saved under "Very Hard" and every other level under its enum name. CheckCup uses
	/// the same mapping, so the two keys always match. Any non-zero stored value counts as
	/// unlocked.
	/// </summary>
	public void UnlockCup (Difficulty difficulty)
	{
		LastUnlock = difficulty;

		SaveManager.SetInt ( difficulty == Difficulty.VeryHard ? "Very Hard" : difficulty.ToString (), 1 );
		SavePlayerPrefs ();
	}

	public bool CheckCup (Difficulty difficulty)
	{ 
		return System.Convert.ToBoolean ( (SaveManager.GetInt ( difficulty == Difficulty.VeryHard ? "Very Hard" : difficulty.ToString (), 0 )) );
	}

	#region ChampionType
	public void SetTraditional ()
	{
		cType = ChampionType.Traditional;
		Debug.Log ("GameManager: Traditional Mode loaded");
	}

	public void SetAlwaysLast ()
	{
		cType = ChampionType.AlwaysLast;
		Debug.Log ("GameManager: Always Last Mode loaded");
	}

	public void SetLastRace ()
	{
		cType = ChampionType.LastRace;
		Debug.Log ("GameManager: Last Race Mode loaded");
	}

	public void SetLastRaceI ()
	{
		cType = ChampionType.LastRaceI;
		Debug.Log ("GameManager: Last Race Inverted Mode loaded");
	}
	#endregion

	#region PlayerPrefs
	public void SavePlayerPrefs ()
	{
		SaveManager.Save();
	}

	/// <summary>
	/// LastUnlockInt is cast straight to Difficulty. Assigning highScoreInt shares that array with
	/// timeTrialTimes, so later writes through either one show up in both.
	/// </summary>
	public void UpdateDifficulty ()
	{
		// Load the difficulty for current user
		LastUnlock = (Difficulty)LastUnlockInt;

		if ( GameMaster.Instance.XboxName != null )
		{
			XliveName = GameMaster.Instance.XboxName;
		}

		// Restore common high score
		timeTrialTimes = highScoreInt;

		OnScreenLog.Add ("GameManager: difficulty updated to " + LastUnlock.ToString () + " for user: " + GameMaster.Instance.XboxName);
	}
	#endregion

	/// <summary>
	/// Only acts while a cup is set, so with no cup even gameMode is left unchanged. It restores
	/// the non-cup defaults: 3 laps, no AI, 0 players, and the Jeep for types other than RALLY and
	/// NASCAR. It also frees controllers 1 and 2.
	/// </summary>
	public void DesactivateCupMode ()
	{
		if ( cup != null )
		{
			cup = null;
			stageName = "";
			stageIndex = 0;
			nextScene = "";
			laps = 3;
			if ( GameMaster.Instance.gameType != GameType.RALLY && GameMaster.Instance.gameType != GameType.NASCAR )
			{
				playerCars [0] = CarType.Jeep;
			}
			includeIA = false;

			players = 0;

			cupPoints = new int[globalPlayers];
			lastPlayersOrder = new int[globalPlayers];
			pointsVariation = new int[globalPlayers];
			for ( int i = 0; i < globalPlayers; ++i  )
			{
				cupPoints[i] = 0;
				lastPlayersOrder[i] = 0;
				pointsVariation[i] = 0;
			}

			this.timeTrialTimes = new float[12];

			ResetTimeTrial ();

			gameMode = GameMode.None;

			UnassignController (1);
			UnassignController (2);

			Debug.Log ("GameManager: cup values reset complete");
		}
	}

	/// <summary>
	/// Which GameMaster circuit arrays are cleared depends on TwoPlayers.
	/// </summary>
	public void ResetPoints ()
	{
		cupPoints = new int[globalPlayers];
		lastPlayersOrder = new int[globalPlayers];
		pointsVariation = new int[globalPlayers];
		if (GameMaster.Instance.TwoPlayers)
		{
			GameMaster.Instance.circuitPoints1 = new int[globalPlayers];
			GameMaster.Instance.circuitOrder1 = new int[globalPlayers];
		} else
		{
			GameMaster.Instance.circuitPoints = new int[globalPlayers];
			GameMaster.Instance.circuitOrder = new int[globalPlayers];
		}

		Debug.Log ("GameManager: points reset");
	}

	/// <summary>
	/// Unlike initialization, this leaves the entries at 0, not -1.
	/// </summary>
	public void ResetMultiplayerPoints()
	{
		playerPoints = new int[globalPlayers];

		// Reset this flag
		needToResetMultiplayerPoints = false;
	}

	public void ResetMultiplayerPointsByNumPlayers ( int numPlayers )
	{
		playerPoints = new int[numPlayers];

		// Reset this flag
		needToResetMultiplayerPoints = false;
	}

	/// <summary>
	/// Each UnlockCup call already saves. The final call saves once more.
	/// </summary>
	public void UnlockAll ()
	{
		Debug.Log ("GameManager: all items unlocked");
		UnlockCup (Difficulty.Normal);
		UnlockCup (Difficulty.Hard);
		UnlockCup (Difficulty.VeryHard);
		UnlockCup (Difficulty.Speedy);
		SavePlayerPrefs ();
	}

	public void MasterSave()
	{
		OnScreenLog.Add ("GameManager: auto-save completed (every minute)");
		SavePlayerPrefs ();
	}

	/// <summary>
	/// Only LastUnlock is reset. The saved unlock keys stay, so the next initialization can restore
	/// a higher level through CheckCup.
	/// </summary>
	public void DeleteData()
	{
		Debug.Log ("GameManager: all data erased");
		LastUnlock = Difficulty.Easy;
		SavePlayerPrefs ();
	}

	public void DeleteLocalData()
	{
		Debug.Log ("GameManager: all local data erased without saving");
		LastUnlock = Difficulty.Easy;
	}

	public float GetHighScore (Difficulty difficulty)
	{
		return SaveManager.GetFloat ("New_HighScore-" + difficulty.ToString (), 0);
	}

	/// <summary>
	/// Lower times are better, and a stored 0 means no record. With 95.2 stored, 93.1 is saved,
	/// while 97 is ignored.
	/// </summary>
	public void SetHighScore (Difficulty difficulty, float highScore)
	{

		if ( GetHighScore (difficulty) > highScore || GetHighScore (difficulty) == 0 ) 
		{
			SaveManager.SetFloat ("New_HighScore-" + difficulty.ToString (), highScore);
			SavePlayerPrefs ();
		}
	}

	public void SetHighScoreToLeaderboard (Difficulty difficulty, float highScore)
	{
	}

	/// <summary>
	/// Uses a separate key prefix from the local high score.
	/// </summary>
	public float GetLastUploadedHighScore ( Difficulty difficulty )
	{
		return SaveManager.GetFloat ("New_LU-HighScore-" + difficulty.ToString (), 0);
	}

	public void SetLastUploadedHighScore ( Difficulty difficulty, float highScore )
	{
		SaveManager.SetFloat ("New_LU-HighScore-" + difficulty.ToString(), highScore);
		SavePlayerPrefs ();
	}

	/// <summary>
	/// DirectorUp._cup must be non-null. GetTimeAttackTimes must already have loaded an entry keyed
	/// by its name, and a "_UI" object with GameplayUIManager must exist. For NASCAR, each car not
	/// yet saved as unlocked is saved and flagged on its CarController.
	/// </summary>
	public void SetTimeAttackTimes(float totalTime, bool forceSave)
	{
		GameType gT = GameMaster.Instance.gameType;
		if ( gT == GameType.RALLY )
		{
			if ( DirectorUp._cup.difficulty == Difficulty.Normal || DirectorUp._cup.difficulty == Difficulty.Hard )
			{
				if ( SaveManager.GetInt("Sport",0) != 1 )
				{
					SaveManager.SetInt("Sport",1);
				}
			}
		}
		else if ( gT == GameType.NASCAR )
		{
			if ( DirectorUp._cup != null )
			{
				// Unlock the cars of the current cup
				foreach ( GameObject g in DirectorUp._cup.carsToUnlock )
				{
					CarController c = g.GetComponent<CarController>();
					if ( c != null )
					{
						if ( c.idCarSelectorOrder > -1 )
						{
							if ( SaveManager.GetInt( c.idCarSelectorOrder.ToString(), 0 ) != 1 )
							{
								c.carsToUnlock = true;
								SaveManager.SetInt( c.idCarSelectorOrder.ToString(), 1 );
							}
						}
					}
				}
			}
		}

		// Slot 0 holds the total time. A stored 0 means no record, a lower time beats it, and
		// forceSave bypasses the check. On a new record, every loaded track's checkpoints are
		// written back.
		if ( savedTimeAttackTimes[DirectorUp._cup.name][0] == 0 || totalTime < savedTimeAttackTimes[DirectorUp._cup.name][0] || forceSave )
		{
			GameObject.Find("_UI").GetComponent<GameplayUIManager>().activateNewRecordLabel = true;
			savedTimeAttackTimes[DirectorUp._cup.name][0] = totalTime;
			foreach ( string track in savedTimeAttackTimes.Keys )
			{
				for ( int j = 0; j < savedTimeAttackTimes[track].Length; j++ )
				{
					SaveManager.SetFloat("TimeAttack_" + track + "_CheckPoint" + j, savedTimeAttackTimes[track][j]);
				}
			}
		}
				
		SavePlayerPrefs ();
	}

	/// <summary>
	/// The first call builds one entry per cup: numOfCheckPointsToSAVE + 1 slots, each read from
	/// "TimeAttack_&lt;name&gt;_CheckPoint&lt;j&gt;" with 0 as the default. Duplicate cup names
	/// make Add throw. Later calls ignore cups and reload only the existing keys.
	/// </summary>
	public void GetTimeAttackTimes(CupManager[] cups)
	{
		if ( savedTimeAttackTimes == null )
		{
			// Inicializar el diccionario
			savedTimeAttackTimes = new Dictionary<string, float[]>();
			
			// Para cada track
			
			for ( int i = 0; i < cups.Length; i++ )
			{
				// Name
				string key = cups[i].name;
				int checkPointSize = cups[i].numOfCheckPointsToSAVE + 1;
				// Value template
				float[] valueByTrack = new float[checkPointSize];
				// Load de playerPrefs x0, x1, ... , xN
				for ( int j = 0; j < checkPointSize; j++ )
				{
					valueByTrack[j] = SaveManager.GetFloat( "TimeAttack_" + key + "_CheckPoint" + j, 0 );
				}
				// Add key-value to Dictionary
				savedTimeAttackTimes.Add(key, valueByTrack);
			}
		}
		else
		{
			// Reload the stored values for every track
			Dictionary<string, float[]> auxToUpdateDict = new Dictionary<string, float[]>();
			foreach ( string key in savedTimeAttackTimes.Keys )
			{
				float[] values = null;
				values = new float[savedTimeAttackTimes[key].Length];
				for ( int i = 0; i < savedTimeAttackTimes[key].Length; i++ )
				{
					values[i] = SaveManager.GetFloat( "TimeAttack_" + key + "_CheckPoint" + i, 0 );
				}
				// Add the updated values
				auxToUpdateDict.Add( key, values );
			}

			savedTimeAttackTimes = auxToUpdateDict;
		}
	}

	public void ResetTimeTrial ()
	{
		timeTrialTimes = new float[12];
	}

	/// <summary>
	/// Sized by the current player count. Other point arrays and their lengths are left untouched.
	/// </summary>
	public void ResetCupPoints ()
	{
		cupPoints = new int[globalPlayers];

		for ( int i = 0; i < cupPoints.Length; i++ )
		{
			cupPoints [i] = 0;
		}

	}
}
