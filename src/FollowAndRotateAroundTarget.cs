/*
 * Once doAction is set, parents objToRotate to target, places it at followStartPos, then each
 * frame aims it at the target plus an offset and orbits it around that point. If objToRotate has a
 * Camera, its field of view swings back and forth between the min and max values, and the object's
 * world height does the same between minY and maxY; equal min and max turn either swing off.
 */
using UnityEngine;

public class FollowAndRotateAroundTarget : MonoBehaviour
{
    public Vector3 rotAxis = Vector3.up;
    public GameObject objToRotate;
    public GameObject target;
    public Vector3 posToChangeTargetPosition;
    public float speedAngleRot;

    [Space(2)]
    public float minFieldOfView = 45;
    public float maxFieldOfView = 45;
    public float secondsInterpolateFieldOfView = 2;

    [Space(2)]
    public float minY = 45;
    public float maxY = 45;
    public float secondsInterpolateY = 2;

    private bool changingToMaxFoV = true;
    private bool changingToMaxY = true;

    public Vector3 followStartPos;

    public bool doAction;

    private bool resetedPos = false;

    private float currentFoV;

    private Camera cameraObj;
    private float lerpChangingTimeFoV = 0;
    private float lerpChangingTimeY = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (doAction && objToRotate != null && target != null) {
            // resetedPos is private and never cleared, so this setup runs only on the first active
            // frame.
            if (!resetedPos) {
                objToRotate.transform.parent = target.transform;
                objToRotate.transform.localPosition = followStartPos;
                cameraObj = objToRotate.GetComponent<Camera>();
                if (cameraObj != null) {
                    cameraObj.fieldOfView = minFieldOfView;
                    currentFoV = minFieldOfView;
                }
                resetedPos = true;
            }


            objToRotate.transform.LookAt(target.transform.position + posToChangeTargetPosition);
            // RotateAround moves and turns the object by speedAngleRot degrees per second about
            // rotAxis through the aim point, so it keeps facing the point LookAt chose.
            objToRotate.transform.RotateAround(target.transform.position + posToChangeTargetPosition, rotAxis, speedAngleRot * Time.deltaTime);

            if (cameraObj != null) {
                if (minFieldOfView != maxFieldOfView) {
                    if (changingToMaxFoV) {
                        if (cameraObj.fieldOfView < maxFieldOfView) {
                            // The lerp factor grows by deltaTime/seconds, e.g. from 45 to 60 over
                            // 2 seconds the view is 52.5 after one second; Lerp clamps at 1, so
                            // the view lands on exactly 60 and the next frame flips direction.
                            lerpChangingTimeFoV += Time.deltaTime / secondsInterpolateFieldOfView;
                            cameraObj.fieldOfView = Mathf.Lerp(minFieldOfView, maxFieldOfView, lerpChangingTimeFoV);
                        } else if (cameraObj.fieldOfView >= maxFieldOfView) {
                            lerpChangingTimeFoV = 0f;
                            changingToMaxFoV = false;
                        }
                    } else {
                        if (cameraObj.fieldOfView > minFieldOfView) {
                            lerpChangingTimeFoV += Time.deltaTime / secondsInterpolateFieldOfView;
                            cameraObj.fieldOfView = Mathf.Lerp(maxFieldOfView, minFieldOfView, lerpChangingTimeFoV);
                        } else if (cameraObj.fieldOfView <= minFieldOfView) {
                            lerpChangingTimeFoV = 0f;
                            changingToMaxFoV = true;
                        }
                    }
                }
            }
            if(minY != maxY) {
                if (changingToMaxY) {
                    if (objToRotate.transform.position.y < maxY) {
                        lerpChangingTimeY += Time.deltaTime / secondsInterpolateY;
                        // Height comes from the lerp between minY and maxY, not from the current
                        // y, so the first upward step puts the object near minY wherever it
                        // started.
                        objToRotate.transform.position = new Vector3(objToRotate.transform.position.x, Mathf.Lerp(minY, maxY, lerpChangingTimeY), objToRotate.transform.position.z);
                    } else if (objToRotate.transform.position.y >= maxY) {
                        lerpChangingTimeY = 0f;
                        changingToMaxY = false;
                    }
                } else {
                    if (objToRotate.transform.position.y > minY) {
                        lerpChangingTimeY += Time.deltaTime / secondsInterpolateY;
                        objToRotate.transform.position = new Vector3(objToRotate.transform.position.x, Mathf.Lerp(maxY, minY, lerpChangingTimeY), objToRotate.transform.position.z);
                    } else if (objToRotate.transform.position.y <= minY) {
                        lerpChangingTimeY = 0f;
                        changingToMaxY = true;
                    }
                }
            }
        }
    }
}
