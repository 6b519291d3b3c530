/*
 * Refills a car's nitro from a trigger in one of two modes chosen by oneShot. In continuous mode,
 * OnTriggerStay calls DoTriggerFunctions on each physics contact while a player car stays inside.
 * It adds nitro gradually and turns a full tank into one stock unit, and is skipped whenever
 * turboMix is set. In one-shot mode, OnTriggerEnter calls DoTriggerFunctionsOneShot once, adding a
 * stock unit or filling the tank, after which triggerUsed blocks any further use. Both paths act
 * only when detectPlayerOnly is true.
 */
using System;
using UnityEngine;
using RacingGameKit;

public class TriggerTurboRefill : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)]
    public bool detectPlayerOnly = true;

    public bool oneShot;

    public bool useDefaultNitroSettings = true;

    /// <summary>
    /// When useDefaultNitroSettings is set, the first refill call overwrites this with the car's
    /// own RefillSpeed, and the value then stays.
    /// </summary>
    public float refillSpeed = 20.0f;

    //Debug
    [Header("Debug References")]
    [Space(5)]
    public CarController carController;
    public bool triggerUsed = false;

    // Use this for initialization
    void Start()
    {

    }

    void DoTriggerFunctions(Collider other)
    {
        carController = other.transform.root.gameObject.GetComponent<CarController>();

        if (carController != null)
        {
            if (carController.isPlayer == true || carController.input != null)
            {
                //Fill Standard Nitro Amount
                if(useDefaultNitroSettings == true)
                {
                    refillSpeed = carController.carSetup.Nitro.RefillSpeed;
                }

                if (carController.carSetup.Nitro.NitroLeft < carController.carSetup.Nitro.InitialAmount)
                {
                    // For example, with refillSpeed 20 and a delta of 0.02 s, each call adds 20 ×
                    // 0.02 / 3 ≈ 0.133. The result is not clamped, so the tank can end slightly
                    // above InitialAmount.
                    carController.carSetup.Nitro.NitroLeft += (refillSpeed * Time.deltaTime) / 3;
                }
                else
                {
                    //Stock Nitros Left
                    if (carController.carSetup.Nitro.stockNitros == true)
                    {
                        // A full tank is banked as one stock unit and emptied, so staying inside
                        // alternates between filling and banking. Once stock reaches
                        // maxNitroStock, nothing more changes.
                        if (carController.carSetup.Nitro.nitroStockLeft < carController.carSetup.Nitro.maxNitroStock)
                        {
                            carController.carSetup.Nitro.nitroStockLeft += 1;

                            carController.carSetup.Nitro.NitroLeft = 0;
                        }
                    }
                }
            }
        }
    }

    void DoTriggerFunctionsOneShot(Collider other)
    {
        carController = other.transform.root.gameObject.GetComponent<CarController>();

        if (carController != null)
        {
            if (carController.isPlayer == true || carController.input != null)
            {
                if (carController.carSetup.Nitro.stockNitros == true)
                {
                    if (carController.carSetup.Nitro.nitroStockLeft < carController.carSetup.Nitro.maxNitroStock)
                    {
                        // With stocking on, a tank holding nitro earns a stock unit. An empty tank
                        // gets a stock unit under turboMix and is filled otherwise.
                        if (carController.carSetup.Nitro.NitroLeft > 0)
                        {
                            carController.carSetup.Nitro.nitroStockLeft += 1;
                        }
                        else
                        {
                            if (DirectorUp._cup.turboMix == true)
                            {
                                carController.carSetup.Nitro.nitroStockLeft += 1;
                            }
                            else
                            {
                                carController.carSetup.Nitro.NitroLeft = carController.carSetup.Nitro.InitialAmount;
                            }
                        }
                    }
                }
                else
                {
                    // Without stocking, the tank is simply filled to its initial amount.
                    carController.carSetup.Nitro.NitroLeft = carController.carSetup.Nitro.InitialAmount;
                }

                // This is set even when stock was already at maximum and nothing changed, so the
                // trigger is still spent.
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

        // Continuous refilling is handled by OnTriggerStay instead.
        if (oneShot == false)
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

        // A one-shot trigger works only once for the lifetime of this component.
        if (triggerUsed == true)
        {
            return;
        }

        // When detectPlayerOnly is false, no car gets a refill.
        if (detectPlayerOnly == true)
        {
            if (other.tag.Equals("MainCamera") || (other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera")) || other.gameObject.layer == 24)
            {
                return;
            }

            CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

            if (hitrb != null)
            {
                if (hitrb.isPlayer == true || hitrb.input != null)
                {
                    DoTriggerFunctionsOneShot(other);
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (this.enabled == false)
        {
            return;
        }

        if (oneShot == true)
        {
            return;
        }

        // turboMix turns continuous refilling off entirely.
        if(DirectorUp._cup.turboMix == true)
        {
            return;
        }

        if (detectPlayerOnly == true)
        {
            if (other.tag.Equals("MainCamera") || (other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera")) || other.gameObject.layer == 24)
            {
                return;
            }

            CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

            if (hitrb != null)
            {
                if(hitrb.isPlayer == true || hitrb.input != null)
                {
                    DoTriggerFunctions(other);
                }
            }
        }
    }
}
