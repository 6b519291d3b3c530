/*
 * Switches a scene camera to a fixed viewpoint when a qualifying object enters this trigger.
 * OnTriggerEnter filters the collider, keeping player cars that have finished or objects matched
 * by tag or name list, and calls DoTriggerFunctions. DoTriggerFunctions records the target, starts
 * a delayed coroutine and resets the chained previousTriggerCamera. After the delay the coroutine
 * sets changeCamera. Update then finds the camera by name, teleports it once to
 * transformToTeleportCamera, and each frame aims it at the target and optionally scales its field
 * of view by distance.
 */
using UnityEngine;

// Attach this script in a new empty trigger object

public class TriggerCamera : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)] public bool detectPlayerOnly = true;

    [Space(15)]
    [Header("Camera Settings")]
    [Space(5)] public string raceManagerName = "_RaceManager";

    public string[] tagsObjectsToDetect;
    public string[] namesObjectsToDetect;

    public bool followTriggerObject = true;
    public TriggerCamera previousTriggerCamera;
    [Space(5)] public float secondsDelayToChangeCamera = 1f;
    public Camera mainCamera;
    public Transform transformToTeleportCamera;

    [Space(5)] public bool changeFieldOfViewByTargetDistance;
    public float newFieldOfView = 45;
    public float minFieldOfView = 20;
    public float maxFieldOfView = 60;

    [Header("Debug References")]
    [Space(15)] public GameObject targetToLookAt;

    public RacingGameKit.Race_Manager raceManager;
    public bool changeCamera;
    public bool cameraTransformChanged;

    /// <summary>
    /// Set in the player path of OnTriggerEnter; Update reads it to choose the split-screen camera
    /// name.
    /// </summary>
    private CarController carController;

    private void Awake()
    {
    }

    private void Start()
    {
        if (GameObject.Find(raceManagerName) != null)
        {
            raceManager = GameObject.Find(raceManagerName).GetComponent<RacingGameKit.Race_Manager>();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Nothing happens until the delayed coroutine sets changeCamera; the next trigger in the
        // chain clears it again.
        if (changeCamera)
        {
            if (mainCamera != null)
            {
                if (transformToTeleportCamera != null)
                {
                    // cameraTransformChanged makes the teleport and the initial newFieldOfView
                    // happen once per activation, so later frames only aim and resize; the next
                    // trigger in the chain resets it.
                    if (!cameraTransformChanged)
                    {
                        // Detaching keeps the camera at the teleport point instead of moving with
                        // its former parent.
                        mainCamera.transform.parent = null;
                        mainCamera.transform.position = transformToTeleportCamera.position;
                        mainCamera.transform.rotation = transformToTeleportCamera.rotation;
                        mainCamera.fieldOfView = newFieldOfView;
                        cameraTransformChanged = true;
                    }

                    if (followTriggerObject && targetToLookAt != null)
                    {
                        mainCamera.transform.LookAt(targetToLookAt.transform.position);
                    }

                    if (changeFieldOfViewByTargetDistance && targetToLookAt != null)
                    {
                        float distance = Vector3.Distance(targetToLookAt.transform.position,
                        mainCamera.transform.position);

                        // Field of view shrinks one degree per unit of distance. With max 60 and
                        // min 20, distance 15 gives 45, and distance 50 gives 10, which is clamped
                        // to 20. This overrides newFieldOfView from the first frame.
                        mainCamera.fieldOfView = Mathf.Clamp(
                            maxFieldOfView - distance,
                            minFieldOfView,
                            maxFieldOfView);
                    }
                }
            }
            else
            {
                // The camera is looked up by name every frame until found, so the teleport starts
                // a frame later. For a player car the joystick index minus one is appended:
                // joystickNum 2 looks for "MainCamera1", and joystickNum 1 for "MainCamera0".
                string mainCameraName = "MainCamera";
                if (carController != null)
                {
                    // split screen support
                    if (carController.isPlayer || carController.input != null)
                    {
                        mainCameraName += (carController.joystickNum - 1).ToString();
                    }
                }
                if (GameObject.Find(mainCameraName) != null)
                {
                    mainCamera = GameObject.Find(mainCameraName).GetComponent<Camera>();
                }
            }
        }
    }

    private System.Collections.IEnumerator ChangingCameraInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        changeCamera = true;
    }

    private void DoTriggerFunctions(GameObject gameObject)
    {
        // The target is set at once, but the camera only moves after secondsDelayToChangeCamera.
        StartCoroutine(ChangingCameraInSeconds(secondsDelayToChangeCamera));
        targetToLookAt = gameObject;
        // Resetting the previous trigger stops its Update from driving the camera and makes it
        // look up the camera again. It also clears its target so it accepts a new entry.
        if (previousTriggerCamera != null)
        {
            previousTriggerCamera.targetToLookAt = null;
            previousTriggerCamera.mainCamera = null;
            previousTriggerCamera.changeCamera = false;
            previousTriggerCamera.cameraTransformChanged = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (this.enabled == false)
            return;

        if (DirectorUp._cup.useTriggersCameraFinish == false || GameManager.Instance.GameplayMode == GameMode.Multiplayer)
            return;

        // One target per activation: further entries are ignored until a later trigger that lists
        // this one as previousTriggerCamera clears it.
        if (targetToLookAt != null)
        {
            return;
        }

        if (detectPlayerOnly)
        {
            if (other.tag.Equals("MainCamera") ||
                other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera") ||
                other.gameObject.layer == 24) // Player Body (skidmarks and cinemachine triggers usage)
            {
                return;
            }

            // The car is read from the collider's root. Its joystickNum picks which GameManager
            // finished flag applies; any other value leaves finished false.
            carController = other.transform.root.gameObject.GetComponent<CarController>();
            bool finished = false;
            if (carController != null)
            {
                switch (carController.joystickNum)
                {
                    case 1:
                    finished = GameManager.Instance.isPlayer1finished;
                    break;
                    case 2:
                    finished = GameManager.Instance.isPlayer2finished;
                    break;
                    case 3:
                    finished = GameManager.Instance.isPlayer3finished;
                    break;
                    case 4:
                    finished = GameManager.Instance.isPlayer4finished;
                    break;
                }
            }

            // useTriggersCameraFinish is known to be true here, so only a car that has finished
            // gets past this check; a missing car also returns.
            if (DirectorUp._cup.useTriggersCameraFinish && !finished)
                return;

            if (carController != null)
            {
                if (carController.isPlayer || carController.input != null)
                {
                    DoTriggerFunctions(other.gameObject);
                }
            }
        }
        else
        {
            // Tags take precedence, and the name list is used only when the tag list is null or
            // empty. Each matching entry calls DoTriggerFunctions, so duplicate entries start more
            // than one coroutine.
            if (tagsObjectsToDetect != null && tagsObjectsToDetect.Length > 0)
            {
                for (int i = 0; i < tagsObjectsToDetect.Length; i++)
                {
                    if (other.tag.Equals(tagsObjectsToDetect[i]))
                    {
                        DoTriggerFunctions(other.gameObject);
                    }
                }
            }
            else if (namesObjectsToDetect != null && namesObjectsToDetect.Length > 0)
            {
                for (int i = 0; i < namesObjectsToDetect.Length; i++)
                {
                    if (other.name.Equals(namesObjectsToDetect[i]))
                    {
                        DoTriggerFunctions(other.gameObject);
                    }
                }
            }
        }
    }
}
