/*
 * In Arcade mode, this builds a chain of checkpoint triggers under the "_CheckPoints" object and
 * swaps which goal-text object is shown. Start hides every text and spawns extra checkpoints. It
 * then collects every child of that parent into allCheckPoints, gives each trigger the player's
 * Racer_Register, turns off all of their colliders and shows text 0. After that, the
 * EnableNextCheckPoint coroutine enables colliders one at a time along the list.
 * ChangeFirstGoalText and ChangeGoalText pick the shown text from the game mode and from how the
 * lap compares with the lap total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;

public class GoalManager : MonoBehaviour
{
    /// <summary>
    /// Index 0 is shown at Start, index 1 is used for TimeTrial and Arcade, index 2 for other
    /// modes, and the last entry on the final lap, so ChangeFirstGoalText needs at least three
    /// entries.
    /// </summary>
    public List<GameObject> goalTexts;

    public TriggerCheckPoint checkPointPrefab;
    public List<TriggerCheckPoint> allCheckPoints;
    
    private GameObject checkPointParent;
    /// <summary>
    /// Overwritten with the lap total on every ChangeGoalText call.
    /// </summary>
    private int lastLap = 3;

    [HideInInspector]
    public int currentLap;

    /// <summary>
    /// Index of the checkpoint whose collider EnableNextCheckPoint keeps enabled; it only moves
    /// forward.
    /// </summary>
    public int currentCheckPoint;

    private DirectorUp directorUp;
    private GameObject currentText;

    // Start is called before the first frame update
    void Start()
    {
        if (DirectorUp._gameMode == GameMode.Arcade)
        {
            checkPointParent = GameObject.Find("_CheckPoints");
            directorUp = FindObjectOfType<DirectorUp>();

            DisableAllTexts();
            SpawnAllCheckPoints();
            DisableAllCheckPoints();

            currentText = goalTexts[0];
            currentText.SetActive(true);
        }
    }

    private void SpawnAllCheckPoints()
    {
        if (DirectorUp._gameMode == GameMode.Arcade)
        {
            // With _numLaps of 3, two prefab copies are added, each placed at the parent's own
            // position.
            for (int i = 0; i < DirectorUp._numLaps - 1; i++)
            {
                TriggerCheckPoint cp = Instantiate(checkPointPrefab, checkPointParent.transform);
                cp.transform.position = checkPointParent.transform.position;
            }

            // This picks up every child, including any that were already under the parent, and
            // names them from CheckPointTrigger_1 upward.
            for(int i = 0; i < checkPointParent.transform.childCount; i++)
            {
                allCheckPoints.Add(checkPointParent.transform.GetChild(i).GetComponent<TriggerCheckPoint>());
                allCheckPoints[i].name = "CheckPointTrigger_" + (i + 1);
            }

            if(allCheckPoints.Count > 0)
            {
                // DisableAllCheckPoints runs right after this in Start, so this collider is
                // switched off again.
                allCheckPoints[currentCheckPoint].transform.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    private void DisableAllTexts()
    {
        for(int i = 0; i < goalTexts.Count; i++)
        {
            goalTexts[i].SetActive(false);
        }
    }

    public IEnumerator EnableNextCheckPoint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // The delay comes first, so the checks see the state at the time the wait ends, not when
        // the coroutine was started.
        if (DirectorUp._gameMode == GameMode.Arcade && allCheckPoints.Count > 0 && currentCheckPoint < allCheckPoints.Count)
        {
            TriggerCheckPoint oldcheckPoint = allCheckPoints[currentCheckPoint].GetComponent<TriggerCheckPoint>();
            bool active = allCheckPoints[currentCheckPoint].transform.GetComponent<BoxCollider>().enabled;
            // With three checkpoints and index 0 active, 0 is disabled and 1 enabled. At index 2,
            // the last one, nothing advances and 2 is simply re-enabled. An inactive current
            // checkpoint stays current and is enabled.
            if (currentCheckPoint < (allCheckPoints.Count - 1) && active)
            {
                allCheckPoints[currentCheckPoint].transform.GetComponent<BoxCollider>().enabled = false;
                currentCheckPoint++;
            }
            if (allCheckPoints.Count > currentCheckPoint)
            {
                allCheckPoints[currentCheckPoint].transform.GetComponent<BoxCollider>().enabled = true;
                // The checkpoint that was current before advancing receives the player's register.
                FindPlayerRaceRegister(oldcheckPoint);
            }
        }
    }

    private void DisableAllCheckPoints()
    {
        if (DirectorUp._gameMode == GameMode.Arcade)
        {
            for (int i = 0; i < allCheckPoints.Count; i++)
            {
                TriggerCheckPoint trigger = allCheckPoints[i].GetComponent<TriggerCheckPoint>();

                // Both branches disable the collider; the else branch also fills in a missing
                // register first.
                if (trigger.carRacerRegister != null)
                    allCheckPoints[i].transform.GetComponent<BoxCollider>().enabled = false;
                else
                {
                    FindPlayerRaceRegister(trigger);
                    allCheckPoints[i].transform.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
    }

    void FindPlayerRaceRegister(TriggerCheckPoint trigger)
    {
        Racer_Register[] playerRegister = FindObjectsOfType<Racer_Register>();

        if (playerRegister == null)
            return;

        // Every player register overwrites the previous one, so the last one found is kept.
        for (int i = 0; i < playerRegister.Length; i++)
        {
            if (playerRegister[i].IsPlayer)
                trigger.carRacerRegister = playerRegister[i];
        }
    }

    public void ChangeGoalText(GameMode gameMode, int lap, int totalLaps)
    {
        currentLap = lap;
        lastLap = totalLaps;

        // In Multiplayer this never switches, so the multiplied total passed below has no effect
        // here.
        if(gameMode != GameMode.Multiplayer && currentLap == totalLaps && goalTexts[goalTexts.Count -1] != null)
        {
            DisableAllTexts();
            currentText = goalTexts[goalTexts.Count - 1];
            currentText.SetActive(true);
        }
    }

    public void ChangeFirstGoalText(GameMode gameMode, int lap, int totalLaps)
    {
        currentLap = lap;

        DisableAllTexts();

        switch (gameMode)
        {
            case GameMode.TimeTrial:
            case GameMode.Arcade:
                currentText = goalTexts[1];
                // If this is the final lap, ChangeGoalText replaces index 1 with the last text
                // before it is activated.
                ChangeGoalText(gameMode, currentLap, totalLaps);
                break;
            case GameMode.Multiplayer:
                currentText = goalTexts[2];
                ChangeGoalText(gameMode, currentLap, totalLaps * DirectorUp._numPlayers);
                break;
            default:
                currentText = goalTexts[2];
                ChangeGoalText(gameMode, currentLap, totalLaps);
                break;
        }

        currentText.SetActive(true);
    }
}
