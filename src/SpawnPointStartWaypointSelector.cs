/*
 * Turns the assigned waypoint object's numeric name into a zero-based start index when the
 * component wakes.
 */
using UnityEngine;
using RacingGameKit;

public class SpawnPointStartWaypointSelector : MonoBehaviour
{
    public GameObject StartWaypoint;
    [HideInInspector]
    public int startWaypoint = 0;

    void Awake()
    {
        int wp;
        if (StartWaypoint != null && int.TryParse(StartWaypoint.name, out wp))
        {
            // For example, the name "3" yields 2; a non-numeric name or a missing object keeps 0.
            startWaypoint = wp - 1;
        }
    }
}
