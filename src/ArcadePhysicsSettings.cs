/*
 * Holds per-car tuning for arcade-style crash handling and runs two crash effects itself: chassis
 * crash animations and a short camera-target follow. Awake registers the configured clips on the
 * chassis Animation component and remembers the camera target's starting local position.
 * StartCameraMovement arms the follow, and Update drives it each frame through UpdateCamera. The
 * follow ends either when duration runs out or when StopCameraMovement is called, and both put the
 * target back at the remembered position. PlayAnimation relies on the clip names that
 * SetAnimations registered.
 */
using DG.Tweening;
using UnityEngine;

public class ArcadePhysicsSettings : MonoBehaviour
{
    #region PUBLIC
    public bool bounceOnWalls = true;
    public bool bounceOnOtherCars;
    [Tooltip("Comprueba que el coche no queda mirando a una pared al rotar")]
    public bool checkIfFacingWall;

    [Tooltip("Tiempo para reactivar la colisión arcade después de un choque. Evita comportamientos raros")]
    public float arcadePhysicsCoolDown = 1f;
    [Tooltip("Aumenta el Drag para frenar más el coche")]
    public float arcadeDragOnCollision = 0.5f;
    [Tooltip("Aumenta el angularDrag para evitar giros raros tras una colisión")]
    public float arcadeAngularDragOnCollision = 4f;
    [Tooltip("No rota el coche si la velocidad es menor que la indicada")]
    public float minSpeedForRotate = 30f;
    [Tooltip("No rota el coche si chocas yendo marcha atrás")]
    public bool doNotRotateInReverse = true;

    [Space(5)]
    public string tagToIgnore = "";
    public bool aimRotation = true;
    public float minDistanceFromNextWaypoint = 20f;
    [Range(0, 1)]
    [Tooltip("Reduce la velocidad (Con 0 se para en seco, con 1 no frena nada)")]
    public float velocityReductionRatio = 0.8f;

    public int nextWaypointOffset_direction;
    public int nextWaypointOffset_rotation;
    [Header("WheelGrip when crash (-1 disabled)")]
    public bool changeWheelGripWhenCrash;
    public float frontWheel_Grip = -1f;
    public float frontWheel_SideGrip = -1f;
    public float rearWheel_Grip = -1f;
    public float rearWheel_SideGrip = -1f;
    [Tooltip("Tiempo para recuperar el angularDrag original")]
    public float gripRecoverTime = 1f;

    [Header("Real Physics Settings")]
    public bool useRealPhysics;
    public bool forceDOTWEENRotation = true;
    public ForceMode forceMode = ForceMode.Acceleration;
    public bool blockPlayerControls;
    [Tooltip("X = Velocidad, Y = Multiplicador")]
    public Vector2[] bounceMultiplierPair;
    public RotateMode rotateMode;

    [Header("Dotween Settings")]
    public float speedToFullTravel = 150f;
    public float travelTime = 1f;
    public bool useLookAt = true;
    public float minVelocityForSmallCrash = 50f;
    public float minVelocityForMediumCrash = 100f;
    public float minVelocityForBigCrash = 150f;

    [Header("Animations")]
    public bool useAnimations;
    public GameObject chasis;
    public AnimationClip[] carSmallCrashAnimation;
    public AnimationClip[] carMediumCrashAnimation;
    public AnimationClip[] carBigCrashAnimation;

    [Header("Camera Settings")]
    public bool animateCamera;
    public GameObject cameraTarget;
    public float duration;

    [Header("--- Debug info ---")]
    public float bounceMultiplier = 1f;

    #endregion

    #region PRIVATE
    /// <summary>
    /// Enabled state of the Race_Camera found under the main camera, captured when a follow run
    /// starts and written back when it times out.
    /// </summary>
    private bool rgkCameraEnabled;
    private Vector3 initPosition;
    private Quaternion initRotation;
    private Quaternion finishRotationQuaternion;
    
    /// <summary>
    /// True while a follow run is active; set only by StartCameraMovement and cleared by the
    /// timeout or by StopCameraMovement.
    /// </summary>
    private bool canWork;
    /// <summary>
    /// Seconds elapsed in the current run, compared against duration each frame.
    /// </summary>
    private float timer;

    /// <summary>
    /// Cached after the first tag lookup so later starts skip the search.
    /// </summary>
    private GameObject mainCam;
    #endregion

    #region HIDDEN
    public int currentWaypoint;
    public int currentWaypointForDirection;
    public int currentWaypointForRotation;
    public float velocity;

    public float fakeDriftAngle;
    #endregion

    #region A) MonoBehaviour GameLoop
    void Awake()
    {
        //Cambio animaciones de coche modulares
        if (useAnimations && chasis != null)
        {
            SetAnimations();
        }

        if (animateCamera && cameraTarget != null)
        {
            // Captured once here; every end of a follow run restores the target to this position.
            initPosition = cameraTarget.transform.localPosition;
        }

    }

    // Update is called once per frame
    void Update()
    {
        UpdateCamera();
    }

    #endregion
    #region B) Events
    public void StartCameraMovement()
    {
        // Resetting the timer while a run is already active restarts the countdown without
        // re-reading the camera flag.
        timer = 0;
        if (mainCam == null)
        {
            mainCam = GameObject.FindGameObjectWithTag("MainCamera");
        }

        if (mainCam != null)
        {
            if (mainCam.GetComponentInChildren<RacingGameKit.Race_Camera>() != null)
            {
                // Only the first start of a run captures the flag; if no Race_Camera is found,
                // canWork stays false and the run never begins.
                if (!canWork)
                {
                    rgkCameraEnabled = mainCam.GetComponentInChildren<RacingGameKit.Race_Camera>().enabled;
                    canWork = true;
                }
            }
        }
    }

    public void StopCameraMovement()
    {
        canWork = false;
        // Requires cameraTarget to be set; unlike the timed end, this leaves the Race_Camera
        // enabled flag as it is.
        cameraTarget.transform.localPosition = initPosition;
    }

    void UpdateCamera()
    {
        if (canWork)
        {
            // Uses <=, so even with duration 0 the target follows for one frame; at 60 fps a
            // duration of 0.5 gives about 30 frames.
            if (timer <= duration)
            {
                // Both positions are local, each to its own parent, and the target is lifted one
                // unit on Y.
                cameraTarget.transform.localPosition = chasis.transform.localPosition + new Vector3(0, 1, 0);
                timer += Time.deltaTime;
            }
            else
            {
                canWork = false;
                if (mainCam != null)
                {
                    if (mainCam.GetComponentInChildren<RacingGameKit.Race_Camera>() != null)
                    {
                        // Writes back the flag saved when the run started.
                        mainCam.GetComponentInChildren<RacingGameKit.Race_Camera>().enabled = rgkCameraEnabled;
                    }
                }
                cameraTarget.transform.localPosition = initPosition;
            }
        }
    }

    #endregion

    #region C) Animations

    public void SetAnimations()
    {
        // Adds an Animation component when the chassis has none, so AddClip always has a target.
        Animation anim = chasis.GetComponent<Animation>();
        if (anim == null)
        {
            anim = chasis.AddComponent<Animation>();
        }

        //Small Crash
        if (carSmallCrashAnimation.Length != 0)
        {
            // Each clip is registered as the prefix plus its index, e.g. three small clips become
            // SmallCrash0, SmallCrash1 and SmallCrash2. The arrays must not be null, since Length
            // is read.
            for (int i = 0; i < carSmallCrashAnimation.Length; i++)
            {
                anim.AddClip(carSmallCrashAnimation[i], "SmallCrash" + i);
            }
        }
        //Medium Crash
        if (carMediumCrashAnimation.Length != 0)
        {
            for (int i = 0; i < carMediumCrashAnimation.Length; i++)
            {
                anim.AddClip(carMediumCrashAnimation[i], "MediumCrash" + i);
            }
        }
        //Big Crash
        if (carBigCrashAnimation.Length != 0)
        {
            for (int i = 0; i < carBigCrashAnimation.Length; i++)
            {
                anim.AddClip(carBigCrashAnimation[i], "BigCrash" + i);
            }
        }
    }

    /// <summary>
    /// Plays a random clip from the named group by rebuilding the names SetAnimations registered.
    /// Names other than the three groups fall through the switch and play nothing. chasis must be
    /// set.
    /// </summary>
    public void PlayAnimation(string animationName)
    {
        Animation anim = chasis.GetComponent<Animation>();
        if (anim != null)
        {
            switch (animationName)
            {
                case "SmallCrash":
                    // Random.Range with int arguments excludes the maximum, so with three clips
                    // the index is 0, 1 or 2, matching the registered names.
                    anim.Play("SmallCrash" + Random.Range(0, carSmallCrashAnimation.Length));
                    break;
                case "MediumCrash":
                    anim.Play("MediumCrash" + Random.Range(0, carMediumCrashAnimation.Length));
                    break;
                case "BigCrash":
                    anim.Play("BigCrash" + Random.Range(0, carBigCrashAnimation.Length));
                    break;
            }
        }
    }
    #endregion
}
