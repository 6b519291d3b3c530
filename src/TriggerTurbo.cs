/*
 * Gives a car a timed special-nitro boost when one of its colliders enters this trigger.
 * OnTriggerEnter filters out the camera, layer 24, unlisted collider names and non-player cars,
 * then DoTriggerFunctions saves the car's special force values. It replaces them with the car's
 * standard nitro values or this component's own, and fills special nitro. Update then holds full
 * throttle each frame until SpecialNitroLeft reaches zero, switches special nitro off, and drops
 * the car reference. When useDefaultNitroSettings is set, it also writes the saved values back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;

public class TriggerTurbo : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)]
    public bool detectPlayerOnly = true;

    /// <summary>
    /// An empty list turns name filtering off; otherwise the entering collider's own name must
    /// match an entry exactly.
    /// </summary>
    public List<string> onlyDetectCollidersWithName = new List<string> { "ChasisCollider" };

    public float nitroAmountToFill = 30;

    public bool useDefaultNitroSettings = true;
    public float nitrousPower = 20.0f;
    public float powerBalance = 1.0f;

    /// <summary>
    /// Values read from the car on entry; Update writes them back when the boost ends with
    /// useDefaultNitroSettings set.
    /// </summary>
    private float initialNitrousPower;
    private float initialPowerBalance;

    //Debug
    [Header("Debug References")]
    [Space(5)]
    public CarController carController;
    public bool triggerUsed = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (carController != null && triggerUsed == true)
        {
            // A remaining amount of zero or less ends the boost.
            if (carController.carSetup.Nitro.SpecialNitroLeft <= 0)
            {
                carController.engine.UseSpecialNitro = false;

                if (useDefaultNitroSettings == true)
                {
                    carController.carSetup.Nitro.SpecialForceBalance = initialPowerBalance;
                    carController.carSetup.Nitro.SpecialForceAdd = initialNitrousPower;
                }

                carController = null;
            }
            else
            {
                // Full throttle is forced on every frame while special nitro remains.
                carController.engine.throttle = 1.0f;
            }
        }
    }

    void DoTriggerFunctions(Collider other)
    {
        // The car is found from the root of the collider's hierarchy, so any child collider of the
        // car works.
        carController = other.transform.root.gameObject.GetComponent<CarController>();

        if (carController != null)
        {
            // This player check applies whatever detectPlayerOnly is, so a car with neither
            // isPlayer nor input gets no boost here.
            if (carController.isPlayer == true || carController.input != null)
            {
                carController.engine.UseSpecialNitro = true;
                carController.engine.autoSpendNitro = true;

                if (useDefaultNitroSettings == true)
                {
                    initialPowerBalance = carController.carSetup.Nitro.SpecialForceBalance;
                    initialNitrousPower = carController.carSetup.Nitro.SpecialForceAdd;

                    carController.carSetup.Nitro.SpecialForceBalance = carController.carSetup.Nitro.ForceBalance;
                    carController.carSetup.Nitro.SpecialForceAdd = carController.carSetup.Nitro.ForceAdd;
                }
                else
                {
                    initialPowerBalance = carController.carSetup.Nitro.SpecialForceBalance;
                    initialNitrousPower = carController.carSetup.Nitro.SpecialForceAdd;

                    carController.carSetup.Nitro.SpecialForceBalance = powerBalance;
                    carController.carSetup.Nitro.SpecialForceAdd = nitrousPower;
                }


                // Update watches this amount to decide when the boost ends.
                carController.carSetup.Nitro.SpecialNitroLeft = nitroAmountToFill;

                triggerUsed = true;
            }
        }
    }



    void OnTriggerEnter(Collider other)
    {
        if(this.enabled == false)
        {
            return;
        }

        // In these two modes no boost is given once the race is finished or the game is over.
        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        // Colliders tagged MainCamera, or whose parent is, are skipped, and so are colliders on
        // layer 24.
        if (other.CompareTag("MainCamera") || (other.transform.parent != null && other.transform.parent.CompareTag("MainCamera")) || other.gameObject.layer == 24 ||
            (onlyDetectCollidersWithName.Count > 0 && !onlyDetectCollidersWithName.Contains(other.transform.name)))
        {
            return;
        }

        CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

        if (hitrb != null)
        {
            if (detectPlayerOnly == false || hitrb.isPlayer == true || hitrb.input != null)
            {
                DoTriggerFunctions(other);
            }
        }
    }
}
