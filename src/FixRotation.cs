/*
 * Overrides an object's rotation unless DirectorUp._isWildTrax is set. In normal mode a fixed
 * world rotation of 90° about X is reapplied after every frame. In traffic mode pitch is pinned to
 * 90 and roll to 0 while the current local yaw is kept.
 */
using UnityEngine;

public class FixRotation : MonoBehaviour
{
    private Quaternion localRotation;
    private Quaternion rotation;


    private void Awake()
    {
        // Negates the root's local Y angle to counter its yaw. This value is applied only in
        // normal mode.
        localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x,  -transform.root.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.x);

        // When the static flag is set, neither Awake nor LateUpdate touches the transform.
        if (!DirectorUp._isWildTrax)
        {
            if (rotationMode == ROTATION_MODE.normal)
            {
                transform.localRotation = localRotation;
                // LateUpdate reapplies this world rotation after Update code has run, so parent
                // motion cannot tilt the object.
                rotation = Quaternion.Euler(90, 0, 0);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(90, 0, 0);
            }
        }
    }

    private void LateUpdate()
    {
        if (!DirectorUp._isWildTrax)
        {
            if (rotationMode == ROTATION_MODE.normal)
            {
                transform.rotation = rotation;
            }
            else
            {
                // Reads the local Y back each frame so yaw set elsewhere survives.
                transform.localRotation = Quaternion.Euler(90, transform.localRotation.eulerAngles.y, 0);
            }
        }
    }

    [System.Serializable]
    public enum ROTATION_MODE { normal = 0, traffic = 1 }
    public ROTATION_MODE rotationMode;
}
