/*
 * Drives a leaderboard screen. It shows a loading placeholder, picks board IDs from the game type
 * and the current cup's difficulty, and passes them to Leaderboard.LoadLeaderboard. GetGlobalData,
 * GetYourData and GetFriendsData store the arrays handed to them. Only the friends callback marks
 * the data ready and swaps the placeholder for the list objects. SetLoading runs on every enable
 * and on the Xbox_Y button while no load is in progress. It first clears all cached arrays so old
 * results are not shown during a reload.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardLogic : MonoBehaviour
{
    /// <summary>
    /// Global board names and scores, parallel by index. GetGlobalData fills them and SetLoading
    /// clears them.
    /// </summary>
    public string[] _leaderboardNames;
    public float[] _leaderboardScores;
    [SerializeField] public string[] _friendsNames;
    [SerializeField] public float[] _friendsScores;
    
    public List<Transform> list;    
    
    /// <summary>
    /// GetFriendsData assigns these the same array references as _friendsNames and _friendsScores,
    /// so both pairs point at the same arrays.
    /// </summary>
    [SerializeField] public string[] _finalFriendsNames;
    [SerializeField] public float[] _finalFriendsScores;

    /// <summary>
    /// Parallel arrays for the player's own entries: index i gives a name, a score and a ranking
    /// position.
    /// </summary>
    public string[] _yourNames;
    public float[] _yourScores;
    public int[] _yourPositions;

    /// <summary>
    /// _loading stays true from SetLoading until SetShowing and blocks the refresh button. Only
    /// GetFriendsData sets _ready.
    /// </summary>
    bool _loading;
    bool _ready;

    public GameObject loadingObject;
    public GameObject[] listObjects;

    public RankingMenu rankingMenu;
    public Leaderboard leaderboard;
    public FriendsLeaderboard friendsLeaderboard;

    void Start()
    {
    }


    void OnEnable()
    {
        // Missing references are filled from the GameMaster singleton's object, or from this
        // object for RankingMenu, before SetLoading needs leaderboard.
        if (leaderboard == null)
        {
            leaderboard = GameMaster.Instance.gameObject.GetComponent<Leaderboard>();
        }
        if (friendsLeaderboard == null)
        {
            friendsLeaderboard = GameMaster.Instance.gameObject.GetComponent<FriendsLeaderboard>();
        }
        if (rankingMenu == null)
        {
            rankingMenu = GetComponent<RankingMenu>();
        }

        // Every enable starts a fresh load.
        SetLoading();
    }

    // Update is called once per frame
    void Update()
    {
        // Refresh is ignored while a load is in progress, so an outstanding request is not
        // restarted.
        if (!loading && Input.GetButtonDown("Xbox_Y"))
        {
            SetLoading();
        }
    }

    public void SetLoading()
    {
        OnScreenLog.Add("LeaderboardLogic: set loading");
        _leaderboardNames = null;
        _leaderboardScores = null;
        _friendsNames = null;
        _friendsScores = null;
        _finalFriendsNames = null;
        _finalFriendsScores = null;
        _yourNames = null;
        _yourScores = null;
        _yourPositions = null;
        _loading = true;
        _ready = false;

        // The list objects are hidden and the placeholder shown until SetShowing reverses it.
        for (int i = 0; i < listObjects.Length; i++)
        {
            listObjects[i].SetActive(false);
        }
        loadingObject.SetActive(true);

        string mainID;
        string secondaryID;

        // If the game type or difficulty matches no case below, the empty strings are what reach
        // LoadLeaderboard.
        mainID = "";
        secondaryID = "";
        
        // Rally boards set only mainID, so secondaryID stays empty for them.
        if (GameMaster.Instance.gameType == GameType.RALLY)
        {
            
            switch (GameManager.Instance.Cup.difficulty)
            {
                case Cup.Difficulty.NorthAmerica:
                    mainID = "TTNorthAmerica"; //--> North America Time Trial
                    break;
                case Cup.Difficulty.Europe:
                    mainID = "TTEurope"; //--> Europe Time Trial
                    break;
                case Cup.Difficulty.Asia:
                    mainID = "TTAsia"; //--> Asia Time Trial
                    break;
                case Cup.Difficulty.Africa:
                    mainID = "TTAfrica"; //--> Africa Time Trial
                    break;
                case Cup.Difficulty.SouthAmerica:
                    mainID = "TTSouthAmerica"; //--> South America Time Trial
                    break;
            }
        }
        else if (GameMaster.Instance.gameType == GameType.F1)
        {
            // F1 boards set both a main ID and a per-country secondary ID.
            switch (GameManager.Instance.Cup.difficulty)
            {
                case Cup.Difficulty.USA:
                    mainID = "TTUSA"; // --> USA F1 Time Trial
                    secondaryID = "TrialUS";
                    break;
                case Cup.Difficulty.CANADA:
                    mainID = "TTCANADA"; // --> Canada F1 Time Trial
                    secondaryID = "TrialCa";
                    break;
                case Cup.Difficulty.ITALY:
                    mainID = "TTITALY"; // --> Italy F1 Time Trial
                    secondaryID = "TrialIT";
                    break;
                case Cup.Difficulty.FRANCE:
                    mainID = "TTFRANCE"; // --> France F1 Time Trial
                    secondaryID = "TrialFR";
                    break;
                case Cup.Difficulty.UK:
                    mainID = "TTUK"; // --> UK F1 Time Trial
                    secondaryID = "TrialUK";
                    break;
                case Cup.Difficulty.Germany:
                    mainID = "TTGERMANY"; // --> Germany F1 Time Trial
                    secondaryID = "TrialGE";
                    break;
                case Cup.Difficulty.Spain:
                    mainID = "TTSPAIN"; // --> Spain F1 Time Trial
                    secondaryID = "TrialSP";
                    break;
                case Cup.Difficulty.BRASIL:
                    mainID = "TTBRASIL"; // --> Brazil F1 Time Trial
                    secondaryID = "TrialBR";
                    break;
                case Cup.Difficulty.CHINA:
                    mainID = "TTCHINA"; // --> China F1 Time Trial
                    secondaryID = "TrialCH";
                    break;
                case Cup.Difficulty.JAPAN:
                    mainID = "TTJAPAN"; // --> Japan F1 Time Trial
                    secondaryID = "TrialJP";
                    break;
            }
        }

       

        // Both IDs go to the Leaderboard component resolved in OnEnable.
        leaderboard.LoadLeaderboard(mainID, secondaryID);
    }

    /// <summary>
    /// Ends the loading state and shows the list. It leaves _ready unchanged.
    /// </summary>
    public void SetShowing()
    {
        OnScreenLog.Add("LeaderboardLogic: set showing");
        _loading = false;
        loadingObject.SetActive(false);
        for (int i = 0; i < listObjects.Length; i++)
        {
            listObjects[i].SetActive(true);
        }
    }

    public void GetGlobalData(string[] outNames, float[] outScores)
    {
        OnScreenLog.Add("LeaderboardLogic: global data loaded");
        _leaderboardNames = outNames;
        _leaderboardScores = outScores;
    }
    public void GetYourData(string[] outNames, float[] outScores, int[] outPositions)
    {
        OnScreenLog.Add("LeaderboardLogic: your position data loaded");
        _yourNames = outNames;
        _yourScores = outScores;
        _yourPositions = outPositions;
    }
    /// <summary>
    /// This is the only path that sets ready and calls SetShowing. The screen therefore leaves its
    /// loading state when friends data arrives, whether or not the global or personal data has come
    /// in.
    /// </summary>
    public void GetFriendsData(string[] outNames, float[] outScores)
    {
        OnScreenLog.Add("LeaderboardLogic: friends data loaded");
        _friendsNames = outNames;
        _friendsScores = outScores;

        // Assigned through the properties, so these share array references with the friends
        // arrays.
        finalFriendsNames = _friendsNames;
        finalFriendsScores = _friendsScores;

        OnScreenLog.Add("LeaderboardLogic: friends ranking data sent. Everything OK");
        _ready = true;



        SetShowing();
    }

    #region Getters y Setters

    /// <summary>
    /// Each property in this region reads or writes its backing field with no extra logic.
    /// </summary>
    public bool loading
    {
        get
        {
            return _loading;
        }

        set
        {
            _loading = value;
        }
    }

    public float[] leaderboardScores
    {
        get
        {
            return _leaderboardScores;
        }

        set
        {
            _leaderboardScores = value;
        }
    }

    public string[] leaderboardNames
    {
        get
        {
            return _leaderboardNames;
        }

        set
        {
            _leaderboardNames = value;
        }
    }

    public string[] yourNames
    {
        get
        {
            return _yourNames;
        }

        set
        {
            _yourNames = value;
        }
    }

    public float[] yourScores
    {
        get
        {
            return _yourScores;
        }

        set
        {
            _yourScores = value;
        }
    }

    public int[] yourPositions
    {
        get
        {
            return _yourPositions;
        }

        set
        {
            _yourPositions = value;
        }
    }
    public string[] friendsNames
    {
        get
        {
            return _friendsNames;
        }

        set
        {
            _friendsNames = value;
        }
    }
    public float[] friendsScores
    {
        get
        {
            return _friendsScores;
        }

        set
        {
            _friendsScores = value;
        }
    }

    public string[] finalFriendsNames
    {
        get
        {
            return _finalFriendsNames;
        }

        set
        {
            _finalFriendsNames = value;
        }
    }
    public float[] finalFriendsScores
    {
        get
        {
            return _finalFriendsScores;
        }

        set
        {
            _finalFriendsScores = value;
        }
    }

    public bool ready
    {
        get
        {
            return _ready;
        }

        set
        {
            _ready = value;
        }
    }




    #endregion
}
