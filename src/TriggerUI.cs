/*
 * Shows a curve-sign texture on a player's UI element when that player's car enters this trigger,
 * then clears it after a delay. OnTriggerEnter filters the collider and calls DoTriggerFunctions.
 * That method finds the UI object named from curveSignNamePrefix and the car's joystick number,
 * sets its UITexture texture and color, and starts DisableUIInSeconds on that UITexture. The
 * coroutine later removes the texture and applies disabledTextureColor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;

public class TriggerUI : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)]
    public bool detectPlayerOnly = true;

    public string[] tagsObjectsToDetect;
    public string[] namesObjectsToDetect;

    [Space(15)]
    public string curveSignNamePrefix = "CurveSign";

    public Texture curveSignTexture;

    public Color enabledTextureColor = Color.white;
    /// <summary>
    /// Applied when the sign is hidden; its alpha is 0.
    /// </summary>
    public Color disabledTextureColor = new Color(255, 255, 255, 0);

    public float secondsToDisableUI = 5.0f;

    //Debug
    [Space(15)]
    [Header("Debug References")]
    [Space(5)]
    public GameObject uiObjectRef;
    public Racer_Register carRacerRegister;

    public bool triggerUsed = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator DisableUIInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        //Disable UI
        if (uiObjectRef != null)
        {
            UITexture uiTextureRef = uiObjectRef.GetComponent<UITexture>();

            if (uiTextureRef != null)
            {
                // Clears the texture as well as changing the color, so the element shows nothing.
                uiTextureRef.mainTexture = null;
                uiTextureRef.color = disabledTextureColor;
            }
        }

    }

    void DoTriggerFunctions(Collider other)
    {
        CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

        if (hitrb != null)
        {
            if (hitrb.isPlayer == true || hitrb.input != null)
            {
                // Subtracts one from joystickNum, so with the default prefix joystick 1 finds
                // CurveSign0. Only cars flagged as player or with an input set this reference;
                // otherwise the previous uiObjectRef is reused.
                uiObjectRef = GameObject.Find(curveSignNamePrefix + (hitrb.joystickNum - 1).ToString());
            }
        }

        if (uiObjectRef != null)
        {
            UITexture uiTextureRef = uiObjectRef.GetComponent<UITexture>();

            if (uiTextureRef != null)
            {
                uiTextureRef.mainTexture = curveSignTexture;
                uiTextureRef.color = enabledTextureColor;

                // Cancels a pending hide from an earlier trigger, so the new sign stays for the
                // full secondsToDisableUI.
                uiTextureRef.StopAllCoroutines();
                // The coroutine runs on the UITexture, so deactivating this trigger's object does
                // not cancel it.
                uiTextureRef.StartCoroutine(DisableUIInSeconds(secondsToDisableUI));
            }
        }

        triggerUsed = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if(this.enabled == false)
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

        if (detectPlayerOnly == true)
        {
            if (other.tag.Equals("MainCamera") || (other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera")) || other.gameObject.layer == 24)
            {
                return;
            }

            CarController hitrb = other.transform.root.gameObject.GetComponent<CarController>();

            if (hitrb != null && (hitrb.isPlayer == true || hitrb.input != null))
            {
                carRacerRegister = other.gameObject.GetComponent<Racer_Register>();

                // Returns without setting triggerUsed, so a later entry in the right direction can
                // still fire the trigger.
                if (carRacerRegister == null || carRacerRegister.IsWrongWay == true)
                {
                    return;
                }

                DoTriggerFunctions(other);
            }
        }
        else
        {
            // In tag or name mode, DoTriggerFunctions still looks for a car to pick the UI object;
            // a collider without a car reuses whatever uiObjectRef was set last.
            if (tagsObjectsToDetect != null && tagsObjectsToDetect.Length > 0)
            {
                for (int i = 0; i < tagsObjectsToDetect.Length; i++)
                {
                    if (other.tag.Equals(tagsObjectsToDetect[i]))
                    {
                        DoTriggerFunctions(other);
                    }
                }
            }
            else if (namesObjectsToDetect != null && namesObjectsToDetect.Length > 0)
            {
                for (int i = 0; i < namesObjectsToDetect.Length; i++)
                {
                    if (other.name.Equals(namesObjectsToDetect[i]))
                    {
                        DoTriggerFunctions(other);
                    }
                }
            }
        }
    }
}
