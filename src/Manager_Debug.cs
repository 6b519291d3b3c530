/*
 * Shows an in-game debug panel whose labels carry messages and level data, and places it on
 * screen. Awake copies showLog into a static flag, then GetAllReferences finds the panel, log and
 * main-data objects by tag and caches them in static fields that the static print methods use from
 * anywhere. With logging off the panel is hidden and the other lookups are skipped, leaving those
 * fields null, so SetLogPosition and both print methods return without effect. A completed lookup
 * sets gotReferences, and Update then reapplies the chosen position once.
 */
using UnityEngine;

public class Manager_Debug : MonoBehaviour
{
    public enum POS_LOG
    {
        Middle = 0,
        Left,
        Right,
        Down,
        Up,
        Down_Right,
        Down_Left,
        Up_Right,
        Up_Left
    }

    [Header("Debug Settings")]
    [Space(10)]
    public bool showLog;
    public POS_LOG logPosition = POS_LOG.Down_Right;
    /// <summary>
    /// Must be set before GetAllReferences runs, which is why Awake copies it first.
    /// </summary>
    public static bool _showLog; //in game debug log
    /// <summary>
    /// Static caches filled by GetAllReferences; each is searched for only while still null, so
    /// later calls keep existing references.
    /// </summary>
    public static GameObject DebugPanel;
    public static GameObject DebugLog;
    public static GameObject DebugMainData;
    
    //Log Positions Definition
    [Header("Log Positions Definition")]
    [Space(10)]
    public GameObject Middle;
    /// <summary>
    /// Each Vector3 is a local position applied to both the log and the main-data objects when its
    /// POS_LOG value is selected.
    /// </summary>
    public Vector3 posLog_Middle;
    public GameObject Left;
    public Vector3 posLog_Left;
    public GameObject Right;
    public Vector3 posLog_Right;
    public GameObject Down;
    public Vector3 posLog_Down;
    public GameObject Up;
    public Vector3 posLog_Up;
    public GameObject DownRight;
    public Vector3 posLog_DownRight;
    public GameObject DownLeft;
    public Vector3 posLog_DownLeft;
    public GameObject UpRight;
    public Vector3 posLog_UpRight;
    public GameObject UpLeft;
    public Vector3 posLog_UpLeft;
    
    /// <summary>
    /// Set after a full lookup and consumed by the next Update, which reapplies the log position
    /// and clears it.
    /// </summary>
    public static bool gotReferences = false;

    void Awake()
    {
        _showLog = showLog;
        GetAllReferences();
        SetLogPosition();
    }

    /// <summary>
    /// Can be called repeatedly from other classes; only references that are still null are
    /// searched for.
    /// </summary>
    public static void GetAllReferences()
    {
        GameObject go = null;
        if (DebugPanel == null)
        {
            go = GameObject.FindGameObjectWithTag("DebugPanel");
            if (go != null)
            {
                DebugPanel = go;
                // With logging off the panel is hidden and the method returns before the other
                // lookups, so gotReferences stays false.
                if (!_showLog)
                {
                    DebugPanel.SetActive(false);
                    return;
                }
            }
            else
            {
                Debug.Log("Manager_Debug Error can't find GameObject with tag \"DebugPanel\"");
            }
        }

        // Reached when the panel was already cached or not found; the remaining lookups are still
        // skipped when logging is off.
        if(!_showLog)//debug not active
        {
            return;
        }

        if (DebugLog == null)
        {
            go = GameObject.FindGameObjectWithTag("DebugLog");
            if (go != null)
            {
                DebugLog = go;
            }
            else
            {
                Debug.Log("Manager_Debug Error can't find GameObject with tag \"DebugLog\"");
            }
        }

        if (DebugMainData == null)
        {
            go = GameObject.FindGameObjectWithTag("DebugMainData");
            if (go != null)
            {
                DebugMainData = go;
            }
            else
            {
                Debug.Log("Manager_Debug Error can't find GameObject with tag \"DebugMainData\"");
            }
        }

        // Set even when a tag was not found, so Update still calls SetLogPosition, which then
        // returns early.
        gotReferences = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Also fires on the first frame after Awake, since Awake's own lookup sets the flag.
        if (gotReferences)
        {
            SetLogPosition();
            gotReferences = false;
        }

    }

    /// <summary>
    /// Moves both objects to the same local position chosen by logPosition; a value without a case
    /// leaves them where they are.
    /// </summary>
    public void SetLogPosition()
    {
        if (DebugLog == null || DebugMainData == null)//debug not active or disabled
        {
            return;
        }
        switch (logPosition)
        {
            case POS_LOG.Middle:
                DebugLog.transform.localPosition = posLog_Middle;
                DebugMainData.transform.localPosition = posLog_Middle;
                break;
            case POS_LOG.Left:
                DebugLog.transform.localPosition = posLog_Left;
                DebugMainData.transform.localPosition = posLog_Left;
                break;
            case POS_LOG.Right:
                DebugLog.transform.localPosition = posLog_Right;
                DebugMainData.transform.localPosition = posLog_Right;
                break;
            case POS_LOG.Down:
                DebugLog.transform.localPosition = posLog_Down;
                DebugMainData.transform.localPosition = posLog_Down;
                break;
            case POS_LOG.Up:
                DebugLog.transform.localPosition = posLog_Up;
                DebugMainData.transform.localPosition = posLog_Up;
                break;
            case POS_LOG.Down_Left:
                DebugLog.transform.localPosition = posLog_DownLeft;
                DebugMainData.transform.localPosition = posLog_DownLeft;
                break;
            case POS_LOG.Down_Right:
                DebugLog.transform.localPosition = posLog_DownRight;
                DebugMainData.transform.localPosition = posLog_DownRight;
                break;
            case POS_LOG.Up_Left:
                DebugLog.transform.localPosition = posLog_UpLeft;
                DebugMainData.transform.localPosition = posLog_UpLeft;
                break;
            case POS_LOG.Up_Right:
                DebugLog.transform.localPosition = posLog_UpRight;
                DebugMainData.transform.localPosition = posLog_UpRight;
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// Replaces, rather than appends to, the text of the first UILabel found under DebugLog; does
    /// nothing when logging is off or the object was never found.
    /// </summary>
    public static void PrintOnDebugLog(string msg)
    {
        if(!_showLog)//debug not active
        {
            return;
        }

        if (DebugLog != null)
        {
            UILabel lbl = DebugLog.GetComponentInChildren<UILabel>();
            if (lbl != null)
            {
                lbl.text = msg;
            }
            else
            {
                Debug.Log("Manager_Debug Error can't find UILabel on DebugLog GameObject");
            }
        }
    }

    /// <summary>
    /// Routes each label under DebugMainData by its object name: lblLevelName gets the level,
    /// lblBestScore the score, and any other label name is logged.
    /// </summary>
    public static void PrintOnMainData(string levelName, string levelBestScore)
    {
        if (!_showLog)//debug not active
        {
            return;
        }

        if (DebugMainData != null)
        {
            UILabel[] labels = DebugMainData.GetComponentsInChildren<UILabel>();

            foreach (UILabel lbl in labels)
            {
                if (lbl != null)
                {
                    switch (lbl.name)
                    {
                        case "lblLevelName":
                            lbl.text = "Level: " + levelName;
                            break;
                        case "lblBestScore":
                            lbl.text = "BestScore: " + levelBestScore;
                            break;
                        default:
                            Debug.Log("Manager_Debug Error can't find UILabel \"" + lbl.name + "\" on MainData GameObject");
                            break;
                    }
                }
            }
            
        }
    }
}
