/*
 * Asset form of the arcade crash settings, created from the Assets menu as NewArcadeSettings and
 * referenced like any ScriptableObject asset. It carries fields much like ArcadePhysicsSettings,
 * and adds collider disabling, follower distances, a blend mode, a travel length and left and
 * right crash clips. The only code here is OnValidate, which derives useLookAt from rotationType.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewArcadeSettings", menuName = "ArcadeSettings")]
public class ArcadeSettingsObject : ScriptableObject
{
    public bool bounceOnWalls = true;
    public bool bounceOnOtherCars;
    public bool disableColliderAfterHit;
    public List<string> collidersToDisable = new List<string> { "cube", "diagon" };

    [Header("Speed Settings")]
    public float minSpeedForCrash = 50;

    [Header("Arcade Physics Cooldown")]
    [Tooltip("Tiempo para reactivar la colisión arcade después de un choque. Evita comportamientos raros")]
    public float arcadePhysicsCoolDown = 1f;

    [Header("Drag Settings")]
    [Tooltip("Aumenta el Drag para frenar más el coche")]
    public float arcadeDragOnCollision = 0.5f;
    [Tooltip("Aumenta el angularDrag para evitar giros raros tras una colisión")]
    public float arcadeAngularDragOnCollision = 4f;

    [Header("Waypoint Settings")]
    public bool useFollower;

    public float distancePosition;

    public float distanceRotation = 2f;

    public bool aimForTheNextWaypoint = true;
    public float minDistanceFromNextWaypoint = 20;
    public int nextWaypointOffset_direction;
    public int nextWaypointOffset_rotation;

    [Tooltip("Reduce la velocidad (Con 0 se para en seco, con 1 no frena nada)"), Range(0, 1)]
    public float velocityReductionRatio = 0.8f;

    [Tooltip("Comprueba que el coche no queda mirando a una pared al rotar")]
    public bool checkIfFacingWall;

    [Tooltip("No rota el coche si la velocidad es menor que la indicada (lookat)")]
    public float minSpeedForRotate = 30;

    [Tooltip("No rota el coche si chocas yendo marcha atrás")]
    public bool doNotRotateInReverse = true;

    [Header("WheelGrip when crash (-1 disabled)")]
    public bool changeWheelGripWhenCrash;
    public float frontWheel_Grip = -1;
    public float frontWheel_SideGrip = -1;
    public float rearWheel_Grip = -1;
    public float rearWheel_SideGrip = -1;
    [Tooltip("Tiempo para recuperar el angularDrag original")]
    public float gripRecoverTime = 1f;

    [Header("Real Physics Settings")]
    public bool useRealPhysics;
    public bool forceDOTWEENRotation = true;
    public ForceMode forceMode = ForceMode.Acceleration;
    public bool blockPlayerControls;

    [Header("Bounce multiplier")]
    public float bounceMultiplier = 1;

    [Header("Dotween Settings")]
    public bool blendMode = true;
    public float speedToFullTravel = 150;
    /// <summary>
    /// Range limits only the inspector slider; code can still assign values outside 0 to 200.
    /// </summary>
    [Range(0, 200)]
    public float travelLenghtPerCent = 50;
    public float travelTime = 1;
    public ArcadeCollisionRotationType rotationType = ArcadeCollisionRotationType.LoolAtPoint;

    /// <summary>
    /// Hidden because OnValidate overwrites it from rotationType whenever the asset is edited.
    /// </summary>
    [HideInInspector]
    public bool useLookAt = true;
    public RotateMode rotateMode = RotateMode.WorldAxisAdd;


    [Header("Animations")]
    public bool useAnimations;
    public float adjustAnimationSpeed = 1;
    public AnimationClip[] carCrashAnimationLeft;
    public AnimationClip[] carCrashAnimationRight;

    private void OnValidate()
    {
        // True only for LoolAtPoint; any other rotation type clears it. OnValidate runs in the
        // editor, so a rotationType changed from code at runtime is not mirrored here.
        useLookAt = rotationType == ArcadeCollisionRotationType.LoolAtPoint;
    }
}
