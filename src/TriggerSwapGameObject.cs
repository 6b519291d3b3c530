/*
 * Replaces one scene object with another a fixed delay after a qualifying collider first enters
 * this trigger. Awake hides the source object, and Start can replace either reference with its
 * root object. OnTriggerEnter filters the collider, and DoTriggerFunctions starts the
 * SwapObjectInSeconds coroutine. After the delay, the source is either instantiated as a copy at
 * the target's pose or moved onto the target and enabled. The target can then be destroyed,
 * disabled and moved to where the source was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;

public class TriggerSwapGameObject : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)]
    public bool detectPlayerOnly = true;

    public string[] tagsObjectsToDetect;
    public string[] namesObjectsToDetect;

    [Header("- Target:")]
    [Space(5)]
    public GameObject targetGameObject;
    /// <summary>
    /// Applied in Start: the reference becomes the top of its hierarchy, so the whole root is
    /// swapped.
    /// </summary>
    public bool getFromRootTargetGameObject;

    public bool destroyTargetObject;
    public bool disableTargetObject;

    [Header("- Source:")]
    [Space(5)]
    public GameObject sourceGameObject;
    public bool getFromRootSourceGameObject;

    /// <summary>
    /// Takes priority over useTranformPosAndEnable; with neither set, the coroutine does nothing
    /// after the delay.
    /// </summary>
    public bool usePrefabInstantiate;
    public bool useTranformPosAndEnable;

    [Space(15)]
    [Header("GameObjects References")]
    [Space(5)]
    public float secondsDelaySwapingObjects = 1.0f;
    public bool exchangeTargetObjectPosWithSourceObjectPos = true;

    //Debug
    [Space(15)]
    [Header("Debug References")]
    [Space(5)]
    public bool triggerUsed = false;

    void Awake()
    {
        // Runs before Start, so it hides the assigned object even if Start later replaces the
        // reference with its root; sourceGameObject must be assigned.
        sourceGameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        if (targetGameObject != null && sourceGameObject != null)
        {
            if (getFromRootTargetGameObject == true)
            {
                targetGameObject = targetGameObject.transform.root.gameObject;
            }

            if (getFromRootSourceGameObject == true)
            {
                sourceGameObject = sourceGameObject.transform.root.gameObject;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Enable/Disable Game Object Parts and subparts

    void DisableGameObjectParentsAndChildrens(GameObject objRef)
    {
        // Deactivates each active descendant separately, as well as objRef itself. They then stay
        // inactive even if objRef is reactivated later.
        Transform[] transformChildrens = objRef.GetComponentsInChildren<Transform>();
        foreach (Transform child in transformChildrens)
        {
            child.gameObject.SetActive(false);
        }

        objRef.SetActive(false);
    }
    #endregion


    //------ Wait  Triggers -------

    /// <summary>
    ///  Wait to start a trigger Swap Objects
    /// </summary>
    IEnumerator SwapObjectInSeconds(float seconds)
    {
        // WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds(seconds);

        if (targetGameObject != null && sourceGameObject != null)
        {
            //Use prefab instance
            if (usePrefabInstantiate == true)
            {
                // The copy takes the target's position, rotation and parent. It starts inactive
                // because the source was deactivated in Awake, hence the SetActive call.
                GameObject newSourceInstance = Instantiate(sourceGameObject, targetGameObject.transform.position, targetGameObject.transform.rotation,
                    targetGameObject.transform.parent);

                newSourceInstance.SetActive(true);

                // Destroy takes effect at the end of the frame, so the target can still be
                // disabled and moved below in this step.
                if (destroyTargetObject == true)
                {
                    Destroy(targetGameObject);
                }

                if (disableTargetObject == true)
                {
                    DisableGameObjectParentsAndChildrens(targetGameObject);
                }

                // In this branch the source stays where it is, so the target moves to the source's
                // pose.
                if (exchangeTargetObjectPosWithSourceObjectPos == true)
                {
                    targetGameObject.transform.position = sourceGameObject.transform.position;
                    targetGameObject.transform.rotation = sourceGameObject.transform.rotation;
                }
            }
            else if (useTranformPosAndEnable == true)
            {
                // Stores the source's pose before the source is moved onto the target, so the
                // target can take the old spot afterwards and the two objects exchange places.
                Vector3 storedSourceGO_TargetGO_Position = new Vector3(sourceGameObject.transform.position.x, sourceGameObject.transform.position.y, sourceGameObject.transform.position.z);
                Quaternion storedSourceGO_TargetGO_Rotation = new Quaternion(sourceGameObject.transform.rotation.x, sourceGameObject.transform.rotation.y, sourceGameObject.transform.rotation.z, sourceGameObject.transform.rotation.w);

                //Use transformObject
                sourceGameObject.transform.position = targetGameObject.transform.position;
                sourceGameObject.transform.rotation = targetGameObject.transform.rotation;

                sourceGameObject.SetActive(true);

                if (destroyTargetObject == true)
                {
                    Destroy(targetGameObject);
                }

                if (disableTargetObject == true)
                {
                    DisableGameObjectParentsAndChildrens(targetGameObject);
                }

                if (exchangeTargetObjectPosWithSourceObjectPos == true)
                {
                    targetGameObject.transform.position = storedSourceGO_TargetGO_Position;
                    targetGameObject.transform.rotation = storedSourceGO_TargetGO_Rotation;
                }
            }
        }
    }

    void DoTriggerFunctions(GameObject gameObject)
    {
        // Starts the delayed swap and marks the trigger used so later entries return early.
        StartCoroutine(SwapObjectInSeconds(secondsDelaySwapingObjects));

        triggerUsed = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (this.enabled == false)
        {
            return;
        }

        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        if (triggerUsed == true)
        {
            return;
        }

        // Player mode checks only for a car; it does not consult a Racer_Register or wrong-way
        // state.
        if (detectPlayerOnly == true)
        {
            if (other.tag.Equals("MainCamera") || (other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera")) || other.gameObject.layer == 24)
            {
                return;
            }

            CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

            if (hitrb != null && (hitrb.isPlayer == true || hitrb.input != null))
            {
                DoTriggerFunctions(other.gameObject);
            }
        }
        else
        {
            // Tags take precedence, and names are checked only when no tags are configured. Each
            // match calls DoTriggerFunctions, so a collider matching several entries starts
            // several swap coroutines.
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
