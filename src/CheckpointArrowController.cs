/*
 * Points a player's on-screen arrow, plus an optional compass object named Brujula, toward where
 * the car should go next. For each player car, LateUpdate finds its arrow by joystick number and
 * shows it only between race start and finish. It then follows the selected mode: race checkpoints
 * handled by Race_Manager and Racer_Register, or sorted waypoints or guidepoints that advance as
 * the car gets close, or a chosen object. UpdateArrow flattens positions to the ground plane,
 * moves a smoothed target toward the real one, and turns the signed horizontal angle into arrow
 * yaw and roll. The component disables itself on non-player cars and when no arrow can be found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;
using UnityEngine.UI;
using RacingGameKit.AI;

public class CheckpointArrowController : MonoBehaviour
{
    public bool enableCheckpointArrow = true;
    public enum CHECKPOINTARROW_MODE { Checkpoints, Waypoints, Guidepoints, FollowObject }
    public CHECKPOINTARROW_MODE CheckpointArrowMode;
    public GameObject ObjectToFollow;
    /// <summary>
    /// Percentage of the yaw angle also applied as roll; at 50, a 30° turn gives 15° of roll.
    /// </summary>
    [Range(0, 100)]
    public int inclinacionLateral = 50;
    /// <summary>
    /// Horizontal distance at which the arrow moves to the next point; in Guidepoints mode each
    /// point's own guidepointDistance replaces it.
    /// </summary>
    public float distanciaSiguienteWaypoint = 50f;
    /// <summary>
    /// -1 until the arrow has been looked up for this car's player.
    /// </summary>
    private int playerNumber = -1;
    public Race_Manager RaceManager;
    public Racer_Register RacerRegister;
    public CarController carController;
    public GameObject CheckpointArrow;
    private GameObject Brujula;
    private int textureIndex;
    /// <summary>
    /// Compass faces under Brujula; only one is enabled at a time and SelectL cycles through them.
    /// </summary>
    private UITexture[] textureArray;
    public Transform GamerDistanceChecker;
    public int currentWaypoint;
    private int nextWaypoint;
    private Transform[] WaypointArray; // points group
    private Transform[] GuidepointArray; // tag
    private bool isFirstTime = true;
    /// <summary>
    /// Vector3.zero means the smoothed target has not been placed yet; UpdateArrow starts it at the
    /// player's position.
    /// </summary>
    private Vector3 updatedTarget = Vector3.zero;
    /// <summary>
    /// Maximum distance per second the smoothed target moves toward the real one.
    /// </summary>
    public float smoothSpeed = 100f;
    Vector3 arrowCurrentAngles;
    Vector3 arrowTargetAngles;
    float speed = 6f;
    float turnSmoothVelocity;
    float turnSmoothTime = 0.1f;

    void Start()
    {
        RaceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
        RacerRegister = GetComponent<Racer_Register>();
        carController = GetComponent<CarController>();

        // Optimización - desactivamos el componente si este coche no es jugador
        if (!carController.isPlayer) this.enabled = false;
    }

    void LateUpdate()
    {
        if (!this.enabled) return;

        // Runs once for a player, and again on any frame the arrow reference is null, such as when
        // it has been destroyed.
        if ((playerNumber < 0 && carController.isPlayer) || CheckpointArrow == null)
        {
            // joystickNum is 1-based, so player 1 looks for CheckpointArrow_00, using the
            // two-digit format.
            playerNumber = carController.joystickNum - 1;
            GamerDistanceChecker = transform.Find("_DistancePoint");

            CheckpointArrow = GameObject.Find("CheckpointArrow_" + playerNumber.ToString("00"));
            Debug.Log("-------CheckpointArrow_" + playerNumber.ToString("00") + " activa!");

            // -------------- BRUJULA
            if (GameObject.Find("Brujula") != null)
            {
                Brujula = GameObject.Find("Brujula");
                textureArray = Brujula.transform.GetComponentsInChildren<UITexture>();
                // Starts at 1, so only the first compass face stays enabled, matching textureIndex
                // 0.
                for (int i = 1; i < textureArray.Length; i++)
                {
                    textureArray[i].enabled = false;
                }
            }
        }
        // Seguimos sin CheckpointArrow por algún motivo
        if (CheckpointArrow == null)
        {
            this.enabled = false;
            return;
        }

        if (!enableCheckpointArrow)
        {
            CheckpointArrow.SetActive(false);
            this.enabled = false;
            return;
        }
        else
        {
            // Shows the arrow and compass only while a race is running; they are hidden before the
            // start and after the finish.
            CheckpointArrow.SetActive(enableCheckpointArrow && RaceManager.IsRaceStarted && !RaceManager.IsRaceFinished);
            if (Brujula != null)
                Brujula.SetActive(enableCheckpointArrow && RaceManager.IsRaceStarted && !RaceManager.IsRaceFinished);
        }

        if (enableCheckpointArrow)
        {
            switch (CheckpointArrowMode)
            {
                // In Checkpoints mode the race manager and racer register steer the arrow; this
                // component only hands them the object.
                case CHECKPOINTARROW_MODE.Checkpoints:
                    RaceManager.EnableCheckpointArrow = true;
                    RacerRegister.CheckpointArrow = CheckpointArrow;
                    break;
                case CHECKPOINTARROW_MODE.Waypoints:
                    // Built on first use and kept, so points added to the scene later are not
                    // picked up.
                    if (WaypointArray == null)
                        WaypointArray = GetWaypointArray();
                    UpdateArrowWaypoints(WaypointArray);
                    break;
                case CHECKPOINTARROW_MODE.Guidepoints:
                    if (GuidepointArray == null)
                        GuidepointArray = GetGuidepointArray();
                    UpdateArrowWaypoints(GuidepointArray);
                    break;
                case CHECKPOINTARROW_MODE.FollowObject:
                    UpdateArrowFollowObject();
                    break;
            }
        }
    }

    /// <summary>
    /// We can create a Transform array with all wavepoints taken from its container Transform reference.
    /// </summary>
    Transform[] GetWaypointArray()
    {
        // Takes the children of the car's pointsContainer and orders them by name parsed as an
        // integer, so 1, 2, 10 sort numerically; a non-numeric name makes Convert.ToInt32 throw.
        if (carController == null) return null;

        Transform container = carController.pointsContainer;

        List<Component> wayPoints = new List<Component>();
        for (int i = 0; i < container.childCount; i++)
        {
            wayPoints.Add(container.GetChild(i) as Component);
        }
        List<Transform> tempArray = wayPoints.ConvertAll(c => (Transform)c);

        tempArray.Remove(container.transform);
        tempArray.Sort((a, b) => Convert.ToInt32(a.name).CompareTo(Convert.ToInt32(b.name)));
        return tempArray.ToArray();
    }

    /// <summary>
    /// Algo parecido a lo anterior, pero con tag['Guidepoint']
    /// </summary>
    Transform[] GetGuidepointArray()
    {
        List<Component> wayPoints = new List<Component>();

        // Only tagged objects that carry a GuidepointInfo are used; they are ordered by orden, and
        // List.Sort gives no fixed order for equal values.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Guidepoint");
        for (int i = 0; i < gos.Length; i++)
        {
            if ((bool)gos[i].GetComponent<GuidepointInfo>())
            {
                wayPoints.Add(gos[i].transform as Component);
            }
        }

        List<Transform> tempArray = wayPoints.ConvertAll(c => (Transform)c);

        tempArray.Sort((a, b) => a.GetComponent<GuidepointInfo>().orden.CompareTo(b.GetComponent<GuidepointInfo>().orden));
        return tempArray.ToArray();
    }

    /// <summary>
    /// Update arrow with waypoints modes
    /// </summary>
    private void UpdateArrowWaypoints(Transform[] WaypointArray)
    {
        // Once this racer has finished, the arrow keeps its last direction.
        if (RacerRegister.IsRacerFinished) return;

        if (WaypointArray != null)
        {
            if (CheckpointArrowMode == CHECKPOINTARROW_MODE.Guidepoints)
            {
                distanciaSiguienteWaypoint = WaypointArray[currentWaypoint].GetComponent<GuidepointInfo>().guidepointDistance;
            }

            // Advances at most one point per frame and wraps to 0 after the last, so with 5
            // points, reaching index 4 moves on to index 0.
            if (Vector3.Distance(WaypointArray[currentWaypoint].transform.position, transform.position) < distanciaSiguienteWaypoint)
            {
                currentWaypoint += 1;

                if (currentWaypoint >= WaypointArray.Length)
                {
                    currentWaypoint = 0;
                }
            }

            // Height is dropped so distance and direction are measured only in the horizontal
            // plane.
            Vector3 waypointUpdatedPos = ConvertV3(WaypointArray[currentWaypoint].transform.position);
            UpdateArrow(waypointUpdatedPos);
        }
    }

    private void UpdateArrowFollowObject()
    {
        if (ObjectToFollow != null)
        {
            Vector3 objectUpdatedPos = ConvertV3(ObjectToFollow.transform.position);
            UpdateArrow(objectUpdatedPos);
        }
        else Debug.Log("---------Object to follow null!!!!");
    }

    private void UpdateArrow(Vector3 targetPosition)
    {
        // Measures from the _DistancePoint child found in LateUpdate rather than from the car's
        // pivot.
        Transform gamer = GamerDistanceChecker.transform;
        Vector3 playerProjectedPos = ConvertV3(gamer.position);

        if (updatedTarget == Vector3.zero)
        {
            updatedTarget = playerProjectedPos;
        }
        // The smoothed target moves at most smoothSpeed * deltaTime per frame, about 1.67 units at
        // 100 and 60 fps, so the arrow swings gradually when the next point jumps.
        updatedTarget = Vector3.MoveTowards(updatedTarget, targetPosition, smoothSpeed * Time.deltaTime);
        Vector3 directionWP = (updatedTarget - playerProjectedPos).normalized;

        Debug.DrawLine(gamer.position, targetPosition, Color.yellow);
        Debug.DrawLine(gamer.position, updatedTarget, Color.magenta);

        if (CheckpointArrow != null)
        {
            // Vector3.Angle is unsigned (0–180), so the sign of the cross product's y decides the
            // side: positive means the target is to the right, giving positive yaw and roll.
            if (Vector3.Cross(gamer.forward, directionWP).y > 0)
                arrowTargetAngles = new Vector3(CheckpointArrow.transform.eulerAngles.x,
                Vector3.Angle(gamer.forward, directionWP),
                Vector3.Angle(gamer.forward, directionWP) * (inclinacionLateral / 100f)
                );


            else
                arrowTargetAngles = new Vector3(CheckpointArrow.transform.eulerAngles.x,
                -Vector3.Angle(gamer.forward, directionWP),
                -Vector3.Angle(gamer.forward, directionWP) * (inclinacionLateral / 100f)
                );

            // Set directly each frame; the only smoothing comes from updatedTarget.
            CheckpointArrow.transform.eulerAngles = arrowTargetAngles;
        }
        else Debug.Log("---------Checkpoint arrow null!!!!");

        if (Brujula != null)
        {
            // The compass rotates around its Z axis by the negative of the arrow's yaw.
            Brujula.transform.eulerAngles = new Vector3(
                0,
                0,
                -arrowTargetAngles.y
                );

            // Each SelectL press enables the next compass face and disables the rest, wrapping
            // back to the first after the last.
            if (Manager_Input.GetButtonDown(carController.PlayerNum, Manager_Input.BUTTON.SelectL))
            {
                textureIndex++;
                if (textureIndex >= textureArray.Length)
                    textureIndex = 0;

                for (int i = 0; i < textureArray.Length; i++)
                {
                    if (i == textureIndex)
                        textureArray[i].enabled = true;
                    else
                        textureArray[i].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns this object about Y to face along targetPosition's horizontal components read as a
    /// direction, so (1, y, 1) gives 45°; a zero horizontal vector normalises to zero and is
    /// skipped.
    /// </summary>
    private void UpdateArrow3(Vector3 targetPosition)
    {
        Transform gamer = GamerDistanceChecker.transform;
        float x1 = targetPosition.x;
        float y1 = targetPosition.z;

        Vector3 direction = new Vector3(x1, 0f, y1).normalized;

        if (direction.magnitude >= 0.1f)
        {
            float targetAngles = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            float angles = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngles, ref turnSmoothVelocity, turnSmoothTime);
            transform.rotation = Quaternion.Euler(0f, targetAngles, 0f);
        }
    }

    /// <summary>
    /// Bloquear el eje -y- a 0 En el vector indicado y lo devolvemos convertido.
    /// </summary>
    private Vector3 ConvertV3(Vector3 v3)
    {
        // Sets y to 0 so later distances and angles ignore height differences such as slopes.
        return new Vector3(v3.x, 0, v3.z);
    }
}
