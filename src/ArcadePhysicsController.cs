/*
 * Picks crash settings by speed and plays crash animations on a chassis. Awake copies each
 * settings asset's minimum crash speed into minSpeedRanges, warns about a non-zero first threshold
 * or repeated thresholds, and registers clips for assets that use animations. GetArcadeSettings
 * returns the asset with the highest threshold not above a given speed. PlayAnimation uses that
 * asset to rebuild a clip name in the same format SetAnimations registered it under. Awake must
 * run before either lookup, since it fills minSpeedRanges.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ArcadePhysicsController class is a generic class to handle tags, speed, animations or bounce times.
/// </summary>
public class ArcadePhysicsController : MonoBehaviour
{
    public float bounceMultiplier = 1f;

    /// <summary>
    /// TagToIgnore calls Contains on this list directly, so it has to be assigned in the inspector
    /// before collisions are checked.
    /// </summary>
    [Space(5)] public List<string> tagsToIgnore;

    /// <summary>
    /// GetArcadeSettings scans backwards and takes the first threshold not above the speed, so
    /// entries are assumed to be in ascending minSpeedForCrash order.
    /// </summary>
    [SerializeField][Space(5)]
    private ArcadeSettingsObject[] arcadeSettings;

    [Space(5)] public GameObject chasis;

    [Header("--- Debug info ---")]
    public float[] minSpeedRanges;
    public int currentWaypoint;
    public int currentWaypointForDirection;
    public int currentWaypointForRotation;
    public float velocity;
    public float fakeDriftAngle;

    //Awake
    private void Awake()
    {

        // Sized to arcadeSettings so the same index refers to the same asset in both arrays.
        minSpeedRanges = new float[arcadeSettings.Length];
        for (int i = 0; i < arcadeSettings.Length; i++)
        {
            //get min speed values
            minSpeedRanges[i] = arcadeSettings[i].minSpeedForCrash;

            //some overall checkings
            //Check: first array element should begin at zero value
            if (i == 0 && minSpeedRanges[i] > 0.0f)
            {
                // When the first threshold is above zero, speeds below it match no entry, and
                // GetArcadeSettings returns null for them.
                Debug.LogWarning("ArcadePhysicsController: " + arcadeSettings[i].name + " "
                    + " no empieza en 0. En el rango de velocidad de 0 a " + arcadeSettings[i].minSpeedForCrash +
                    " no habrá choque arcade");
            }

            //Check: same minimum speed values
            if (i > 0 && minSpeedRanges[i] == minSpeedRanges[i - 1])
            {
                // With equal thresholds, the backward scan always reaches the later entry first.
                // For example, with 0, 20, 20 a speed of 25 returns index 2, and index 1 is never
                // returned.
                Debug.LogWarning("ArcadePhysicsController: " + arcadeSettings[i].name + " "
                    + " tiene la misma velocidad mínima otro 'arcadeSetting' y no se utilizará");
            }

            //Check: Animations in use
            if (arcadeSettings[i].useAnimations)
            {
                // Clips can only be registered on an existing chassis, so a missing chassis logs
                // an error instead.
                if (chasis != null)
                {
                    SetAnimations(arcadeSettings[i]);
                }
                else
                {
                    Debug.LogError("ArcadePhysicsController: Falta 'chasis' para poder usar las animaciones");
                }
            }

        }
    }

    /// <summary>
    /// Walks from the highest index down and stops at the first threshold not above speed. With
    /// thresholds {0, 30, 60} and speed 45, i=2 fails (45 &lt; 60) and i=1 matches. A speed below
    /// every threshold returns null.
    /// </summary>
    public ArcadeSettingsObject GetArcadeSettings(float speed)
    {

        ArcadeSettingsObject ret = null;

        for (int i = minSpeedRanges.Length - 1; i >= 0; i--)
        {
            if (speed >= minSpeedRanges[i])
            {
                ret = arcadeSettings[i];
                break;
            }
        }

        return ret;
    }

    public bool TagToIgnore(string tag)
    {
        return tagsToIgnore.Contains(tag);
    }

    /////////// ANIMATIONS /////////////////

    /// <summary>
    /// Assign animation to Component <see cref="Animation"/>
    /// </summary>
    /// <param name="aso"></param>
    public void SetAnimations(ArcadeSettingsObject aso)
    {
        //Animation
        Animation animation = chasis.GetComponent<Animation>();
        // Reuses an existing Animation component or adds one, so every settings asset registers
        // into the same component.
        if (animation == null)
        {
            animation = chasis.AddComponent<Animation>();
        }

        //add animations
        int onceCounter = 0;
        // Each counter only reaches 1. onceCounter marks that left clips exist, and loopCounter
        // marks that right clips exist.
        int loopCounter = 0;

        if (aso.carCrashAnimationLeft.Length > 0)
        {
            onceCounter++;

            //Set anims
            for (int i = 0; i < aso.carCrashAnimationLeft.Length; i++)
            {
                // Names follow "CrashLeft_<minSpeed>_<index>", e.g. threshold 30 and the second
                // clip give "CrashLeft_30_1". The threshold keeps names distinct between assets.
                animation.AddClip(aso.carCrashAnimationLeft[i], "CrashLeft_" + aso.minSpeedForCrash + "_" + i);
            }
        }

        if (aso.carCrashAnimationRight.Length > 0)
        {
            loopCounter++;

            //Set anims
            for (int i = 0; i < aso.carCrashAnimationRight.Length; i++)
            {
                animation.AddClip(aso.carCrashAnimationRight[i], "CrashRight_" + aso.minSpeedForCrash + "_" + i);
            }
        }

        //check errors
        if (onceCounter == 0 || loopCounter == 0)
        {
            // Both sides need at least one clip, because PlayAnimation may choose either side.
            Debug.LogError("ArcadePhysicsController: " + aso.name +
                " debe tener al menos una animación izquierda y una derecha. O desconectar 'UseAnimation'");
        }
    }

    /// <summary>
    /// Play a random crash animation for the given speed
    /// </summary>
    public void PlayAnimation(float speed, bool animationLeft)
    {
        string randomAnim;
        Animation animation = chasis.GetComponent<Animation>();
        if (animation != null)
        {
            // A speed below every threshold yields null, and then nothing plays.
            ArcadeSettingsObject aso = GetArcadeSettings(speed);
            if (aso == null)
            {
                return;
            }

            if (animationLeft)
            {
                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to Length-1 and matches the suffixes registered in SetAnimations.
                randomAnim = "CrashLeft_" + aso.minSpeedForCrash + "_" + Random.Range(0, aso.carCrashAnimationLeft.Length);
            }
            else
            {
                randomAnim = "CrashRight_" + aso.minSpeedForCrash + "_" + Random.Range(0, aso.carCrashAnimationRight.Length);
            }

            // The playback speed comes from the chosen asset and is set before Play.
            animation[randomAnim].speed = aso.adjustAnimationSpeed;
            animation.Play(randomAnim);
        }
    }

}
