/*
 * Limits how many AI racers are active by switching their GameObjects on and off, based on how far
 * ahead or behind the player's car they are in waypoints. Start gathers the player's waypoints,
 * refreshes skidmark systems and starts a coroutine that collects the non-player AI. It also
 * schedules UpdateAISpawnSystem every updateFrequency seconds. Once the race or the player
 * finishes, hidden AI that have not finished get their end-of-race logic run and the repeating
 * check stops. activeAIs and maxAIs are shared with OnGUI for an on-screen readout.
 */
using System.Collections;
using RacingGameKit;
using RacingGameKit.Racers;
using UnityEngine;
using UnityEngine.UI;

public class DynamicAISpawnSystem : MonoBehaviour
{
    /// <summary>
    /// Seconds between spawn checks; read once in Start, so changing it later has no effect.
    /// </summary>
    public float updateFrequency = 1f;

    private Race_Manager raceManager;
    private CarController carController;

    private RGK_Racer_Pro_AI[] racersList;
    private Transform[] WaypointArray;

    private Component[][] fakeCarComponents;
    private bool[][] fakeCarComponentsEnabled;

    private bool isRaceStarted = false;


    private int currentWaypoint = 0;

    private Manager_Boost manager_Boost;
    private int activeAIs;

    private int maxAIs;

    void Start()
    {
        raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
        manager_Boost = FindObjectOfType<Manager_Boost>();

        carController = GetComponent<CarController>();

        if (carController != null)
        {
            if (carController.isPlayer == false)
            {
                // Only the player's car drives spawning; on other cars the component switches
                // itself off, and the repeating invoke still scheduled below returns at its
                // enabled check.
                enabled = false;
            }

            if (DirectorUp._cup.useDynamicAISpawnSystem == false)
            {
                enabled = false;
            }

            WaypointArray = new Transform[carController.pointsContainer.childCount];
            for (var i = 0; i < WaypointArray.Length; i++)
            {
                WaypointArray[i] = carController.pointsContainer.GetChild(i);
            }

            // Each skidmark system rescans car controllers so it picks up the cars present at this
            // point.
            if (FindObjectsOfType<RacingGameKit.RGKCar.RGKCar_Skidmarks>() != null)
            {
                RacingGameKit.RGKCar.RGKCar_Skidmarks[] allSkidmarks =
                    FindObjectsOfType<RacingGameKit.RGKCar.RGKCar_Skidmarks>();
                foreach (RacingGameKit.RGKCar.RGKCar_Skidmarks skidMarks in allSkidmarks)
                {
                    skidMarks.FindCarControllers();
                }
            }

            StartCoroutine(GetRacersList());
        }

        InvokeRepeating("UpdateAISpawnSystem", 1, updateFrequency);
    }

    void UpdateAISpawnSystem()
    {
        if (enabled == false) return;
        isRaceStarted = raceManager.IsRaceStarted;

        if (racersList != null && !raceManager.IsRaceFinished && !carController.racerFinished)
        {
            currentWaypoint = carController.GetClosestWP(WaypointArray, transform.position);

            for (int i = 0; i < racersList.Length; i++)
            {
                // Player waypoint minus AI waypoint: negative means the AI is ahead, positive
                // means behind, and zero leaves it as it is. E.g. player at 40 and AI at 55 give
                // −15; with forwardAISpawnWaypoints 20 the AI is activated.
                int waypointDistance = currentWaypoint - racersList[i].getCurrentWaypoint();
                if (waypointDistance < 0)
                {
                    if (Mathf.Abs(waypointDistance) < DirectorUp._cup.forwardAISpawnWaypoints)
                    {
                        if (!racersList[i].transform.gameObject.activeSelf)
                        {
                            racersList[i].gameObject.SetActive(true);
                            // activeAIs changes only when an AI's active state flips, so it counts
                            // up and down from the total set in GetRacersList.
                            activeAIs++;
                        }
                    }
                    else
                    {
                        if (racersList[i].transform.gameObject.activeSelf)
                        {
                            // An AI far ahead is hidden before the start, and during the race only
                            // if the cup allows disabling faraway AI.
                            if (!isRaceStarted || DirectorUp._cup.disableFarawayAI)
                            {
                                racersList[i].gameObject.SetActive(false);
                                activeAIs--;
                            }
                        }
                    }
                }

                if (waypointDistance > 0)
                {
                    if (waypointDistance > DirectorUp._cup.backwardAISpawnWaypoints)
                    {
                        if (racersList[i].gameObject.activeSelf)
                        {
                            // Reduces to: race not started, or both out of camera view and
                            // disableFarawayAI set. A visible AI falling behind mid-race is
                            // therefore never hidden.
                            if ((!raceManager.IsRaceStarted || !racersList[i].carController.IsInsideOfCameraView()) &&
                                (!raceManager.IsRaceStarted || DirectorUp._cup.disableFarawayAI))
                            {
                                racersList[i].gameObject.SetActive(false);
                                activeAIs--;
                            }
                        }
                    }
                    else
                    {
                        if (!racersList[i].gameObject.activeSelf)
                        {
                            racersList[i].gameObject.SetActive(true);
                            activeAIs++;
                        }
                    }
                }
            }

            // Tracks the peak for the readout, ignoring counts of 25 or more.
            if (activeAIs > maxAIs && activeAIs < 25)
            {
                maxAIs = activeAIs;
            }
        }
        else
        {
            // Race or player finished: each hidden, unfinished non-player AI gets EndRaceLogic
            // called directly, then the repeating check is cancelled.
            for (int i = 0; i < racersList.Length; i++)
            {
                if (racersList[i] != null && !racersList[i].carController.isPlayer && !racersList[i].transform.gameObject.activeSelf)
                {
                    if (!racersList[i].carController.racerFinished)
                    {
                        racersList[i].carController.EndRaceLogic();
                    }
                }
            }

            CancelInvoke("UpdateAISpawnSystem");
        }
    }

    private IEnumerator GetRacersList()
    {
        // Waits 0.1 s before scanning; the first spawn check runs at 1 s, so the list is normally
        // ready by then.
        yield return new WaitForSeconds(0.1f);
        var allRacers = FindObjectsOfType<RGK_Racer_Pro_AI>();
        racersList = new RGK_Racer_Pro_AI[allRacers.Length];

        int tempRacers = 0;
        for (int i = 0; i < allRacers.Length; i++)
        {
            if (!allRacers[i].transform.GetComponent<CarController>().isPlayer)
            {
                racersList[tempRacers] = allRacers[i];
                tempRacers++;
            }
        }
        // The array is sized for every racer first, then shrunk to the number of non-player AI
        // kept.
        System.Array.Resize(ref racersList, tempRacers);

        activeAIs = racersList.Length;
    }

    //----stats max AI active
    void OnGUI()
    {
        if (manager_Boost.ShowFPS)
        {
            int w = Screen.width;
            int h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Integer percentages of screen height: at 1080 px the label sits at y 951 with height
            // and font size 43, right-aligned across the full width.
            Rect rect = new Rect(0, h - (h * 12 / 100), w, h * 4 / 100);
            style.alignment = TextAnchor.LowerRight;
            style.fontSize = h * 4 / 100;
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            string text = "";
            text = string.Format("AI - Active:{0:00}  Max:{1:00}", activeAIs, maxAIs);
            GUI.Label(rect, text, style);
        }
    }
}
