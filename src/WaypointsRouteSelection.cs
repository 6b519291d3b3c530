/*
 * Trigger that switches cars between the normal and ex waypoint routes. The player car gets both
 * useWaypointsEx and onExRoute set to exRoute, then reloads its route through ChangeWaypoints.
 * Other cars only have onExRoute updated, and only if they already use the ex waypoints.
 */
using UnityEngine;

public class WaypointsRouteSelection : MonoBehaviour
{
    public bool exRoute;
    CarController car;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<CarController>() != null)
        {
            if (other.gameObject.GetComponent<CarController>().isPlayer)
            {
                car = other.gameObject.GetComponent<CarController>();
                car.useWaypointsEx = exRoute;
                car.onExRoute = exRoute;
                car.ChangeWaypoints();
            }
            else
            {
                car = other.gameObject.GetComponent<CarController>();
                if (car.useWaypointsEx)
                {
                    car.onExRoute = exRoute;
                }
            }
        }
    }
}
