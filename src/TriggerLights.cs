/*
 * When a collider enters this trigger, it switches a car's front lights, all its lights, or both,
 * on or off, and does so only once. OnTriggerEnter filters each entry by game state, the used flag
 * and optionally player identity, then hands off to DoTriggerFunctions, which sets triggerUsed so
 * later entries are ignored.
 */
using UnityEngine;
using RacingGameKit;

// Attach this script in a new empty trigger object

public class TriggerLights : MonoBehaviour
{
    [Header("Trigger Settings")]
    [Space(5)] public bool detectPlayerOnly = true;

    public bool affectOnAllLights;
    public bool turnOnAllLights;

    [Space(10)] public bool affectOnFrontLights;
    public bool turnOnFrontLights = true;

    [Header("Debug References")]
    [Space(15)] public LightsSetup carLightsSetup;

    public Racer_Register carRacerRegister;

    public bool triggerUsed;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void DoTriggerFunctions(Collider other)
    {
        // LightsSetup is read from the entering collider itself, not its root; a collider without
        // one leaves triggerUsed false, so a later entry can still fire.
        carLightsSetup = other.GetComponent<LightsSetup>();
        if (carLightsSetup != null)
        {
            if (affectOnFrontLights)
            {
                carLightsSetup.SetupFrontLights(turnOnFrontLights);
            }

            // Both flags can be set, in which case all lights are applied after the front lights.
            if (affectOnAllLights)
            {
                carLightsSetup.SetupAllLights(turnOnAllLights);
            }

            triggerUsed = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (this.enabled == false)
            return;

        // In these two modes the trigger stops acting once the race is finished or the game is
        // over.
        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        if (triggerUsed)
        {
            return;
        }

        if (detectPlayerOnly)
        {
            // Camera colliders, their direct children and layer 24 never count as the player.
            if (other.tag.Equals("MainCamera") ||
                other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera") ||
                other.gameObject.layer == 24) // Player Body (skidmarks and cinemachine triggers usage)
            {
                return;
            }

            CarController carController = other.transform.root.gameObject.GetComponent<CarController>();
            if (carController != null)
            {
                // A car counts as the player if it is flagged so or has an input assigned.
                if (carController.isPlayer || carController.input != null)
                {
                    carRacerRegister = other.gameObject.GetComponent<Racer_Register>();
                    // The Racer_Register must be on the same collider and the car must not be
                    // going the wrong way.
                    if (carRacerRegister == null || carRacerRegister.IsWrongWay)
                    {
                        return;
                    }
                    DoTriggerFunctions(other);
                }
            }
        }
        else
        {
            DoTriggerFunctions(other);
        }
    }
}
