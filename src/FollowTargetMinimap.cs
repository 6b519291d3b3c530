/*
 * Keeps this object over the player's car on the XZ plane at its own height, optionally copying
 * the car's yaw, and looks for the player car whenever no target is set.
 */
using UnityEngine;

public class FollowTargetMinimap : MonoBehaviour
{
    public Transform target;
    public bool rotate = true;

    private void LateUpdate()
    {
        if (target != null)
        {
            transform.position = new Vector3(target.position.x, transform.position.y,
                target.position.z);

            if (rotate)
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
                    target.localEulerAngles.y, transform.localEulerAngles.z);
        }
        else
        {
            // Scans all cars each frame until a player car is found; positioning starts the
            // following frame because of the return.
            var players = FindObjectsOfType<CarController>();
            foreach (CarController cc in players)
            {
                if (cc.isPlayer)
                {
                    target = cc.transform;
                    return;
                }
            }
        }
    }
}
