/*
 * Makes this camera follow a target. Each frame it eases toward a point at a fixed x offset and
 * fixed height from the target, then sets z equal to the target's z. Nothing moves until a target
 * is assigned.
 */
using UnityEngine;

public class CameraProMovement : MonoBehaviour
{
    public float speed; 
    public Transform target;
    Vector3 velocity = Vector3.zero;
    Vector3 position;
    bool canWork;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (canWork)
        {
            // speed is passed as SmoothDamp's smoothing time, so larger values make the camera
            // follow more slowly.
            transform.position = (Vector3.SmoothDamp(transform.position, new Vector3(target.position.x + 64.44787f, 64.05192f, target.position.z), ref velocity, speed));
            // Overwriting z after smoothing means only x and y lag behind the target.
            var AuxTr = transform.position;
            AuxTr.z = target.position.z;
            transform.position = AuxTr;

        }
        else
        {
            if (target != null)
            {
                canWork = true;
            }
        }
    }
}
