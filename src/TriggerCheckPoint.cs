/*
 * Adds extra time in WorldRallyCup and Arcade modes when a player car passes this checkpoint, at
 * most once per checkpoint. Start finds the TimeAttackManager on the object tagged camerarig and
 * the waypoint index nearest this trigger. Update retries the manager lookup and a player
 * Racer_Register each frame until both are found. OnTriggerEnter filters for a player car going
 * the right way and hands off to DoTriggerFunctions. DoTriggerFunctions adds time, appends the
 * waypoint indices to the car's debug text and, in WorldRallyCup, resyncs the car's distance point
 * index.
 */
using UnityEngine;
using RacingGameKit;

// Attach this script in a new empty trigger object

public class TriggerCheckPoint : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)] public bool detectPlayerOnly = true;
    public bool ignoreWrongWay;

    public string[] tagsObjectsToDetect;
    public string[] namesObjectsToDetect;

    [Header("Debug References")]
    [Space(15)] public TimeAttackManager timeAttackManager;

    public Racer_Register carRacerRegister;
    /// <summary>
    /// Index among the waypoint container's children, fixed at Start and written only into the
    /// debug line.
    /// </summary>
    public int closestWaypoint;

    /// <summary>
    /// Set only after a successful pass, so rejected or wrong-way entries leave the checkpoint
    /// usable.
    /// </summary>
    private bool triggerUsed;

    private void Start()
    {
        timeAttackManager = GameObject.FindGameObjectWithTag("camerarig") != null ? GameObject.FindGameObjectWithTag("camerarig").GetComponent<TimeAttackManager>() : null;
        closestWaypoint = findClosestWaypoint();
    }

    private int findClosestWaypoint()
    {
        float distance = Mathf.Infinity;
        float currentDistance;

        int nearestPoint = 0;
        int nearestPoint_secondTry = 0;

        Race_Manager raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();

        // check the transform - by order (no 'global' waypoints)
        Transform _waypoints = GameObject.Find("_WayPoints") != null ? GameObject.Find("_WayPoints").transform : null;
        if (_waypoints == null)
        {
            // Without a _WayPoints object, the Race_Manager's waypoint container is used and
            // activated if it is inactive.
            _waypoints = raceManager.Waypoints.transform;
            if (_waypoints != null && _waypoints.gameObject.activeSelf == false)
            {
                _waypoints.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < _waypoints.childCount; i++)
        {
            currentDistance = Vector3.Distance(transform.position, _waypoints.GetChild(i).position);
            if (currentDistance < distance)
            {
                distance = currentDistance;
                // The previous best index is kept whenever a closer child is found, and the larger
                // of the two is returned. If child 3 is closest first and child 1 is closer later,
                // secondTry is 3 and the result is 3.
                nearestPoint_secondTry = nearestPoint;
                nearestPoint = i;
            }
        }

        // fix possible wrong closest waypoint point - second try => actual waypoint is always > than [previous waypoint - 1]
        nearestPoint = nearestPoint > nearestPoint_secondTry ? nearestPoint : nearestPoint_secondTry;

        return nearestPoint;
    }

    // Update is called once per frame
    private void Update()
    {
        // check car
        if (carRacerRegister == null)
        {
            Racer_Register[] cars = GameObject.FindObjectsOfType<Racer_Register>();
            // Scans every Racer_Register each frame until a player is found; with several players,
            // the last one in the array wins.
            for (int i = 0; i < cars.Length; i++)
            {
                if (cars[i].IsPlayer)
                {
                    carRacerRegister = cars[i];
                }
            }
        }

        // check
        if (timeAttackManager == null && GameObject.FindGameObjectWithTag("camerarig") != null && GameObject.FindGameObjectWithTag("camerarig").GetComponent<TimeAttackManager>() != null)
        {
            timeAttackManager = GameObject.FindGameObjectWithTag("camerarig").GetComponent<TimeAttackManager>();
        }
    }

    private void DoTriggerFunctions(Collider other)
    {
        // A CarController is required on the collider's own object, though the one on its root is
        // the one used.
        if (other.gameObject.GetComponent<CarController>() != null)
        {
            CarController carController = other.transform.root.gameObject.GetComponent<CarController>();
            if (timeAttackManager != null)
            {
                timeAttackManager.AddExtraTime();
            }
            carController.debug_checkpoint_info += string.Format("{0}! c_wp: {1},  p_wp: {2},  p_dp: {3}\n", transform.name.Replace("Trigger_", ""), closestWaypoint, carController.playerCurrentWaypoint, carController.racerRegister.CurrentDistancePointIndex);

            // Sets the distance point index to the waypoint tracked by the car controller.
            if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup)
                carController.racerRegister.CurrentDistancePointIndex = carController.playerCurrentWaypoint;

            triggerUsed = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (this.enabled == false)
            return;

        // In any other mode the trigger returns at once.
        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }
        else
        {
            return;
        }

        if (triggerUsed)
            return;

        if (detectPlayerOnly)
        {
            if (other.tag.Equals("MainCamera") ||
                other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera") ||
                other.gameObject.layer == 24) // Player Body (skidmarks and cinemachine triggers usage)
            {
                return;
            }

            CarController carController = other.transform.root.gameObject.GetComponent<CarController>();
            if (carController != null)
            {
                if (carController.isPlayer || carController.input != null)
                {
                    carRacerRegister = other.gameObject.GetComponent<Racer_Register>();
                    // The register must be on the collider's own object. If it is missing, or the
                    // car is going the wrong way and ignoreWrongWay is off, the method returns
                    // without using the checkpoint.
                    if (carRacerRegister == null || (carRacerRegister.IsWrongWay && !ignoreWrongWay))
                    {
                        return;
                    }
                    DoTriggerFunctions(other);
                }
            }
        }
    }
}
