/*
 * Treats this trigger as the bounds that player cars must stay inside. When a car leaves,
 * OnTriggerExit freezes that player's controls through a DirectorUp stop flag and starts the car's
 * RecoverCarInSeconds coroutine. It records the coroutine in coroutinesRecover and sets
 * coroutineRecoverCarStarted. OnTriggerEnter and OnTriggerStay undo this if the car is back
 * inside: they clear the stop flag, stop every recorded coroutine and reset the marker. All three
 * handlers skip camera colliders and layer 24, and in WorldRallyCup or Arcade they stop once the
 * race is finished or over.
 */
using UnityEngine;

// Attach this script in a new empty trigger object (exit trigger)

public class TriggerRespawnCarOutOfBounds : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerExit(Collider other)
    {
        if (this.enabled == false)
            return;

        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        if (other.tag.Equals("MainCamera") ||
            other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera") ||
            other.gameObject.layer == 24)
        {
            return;
        }

        // GetComponentInParent on the root checks the root itself, the same object the other
        // triggers query.
        CarController carController = other.transform.root.GetComponentInParent<CarController>();

        if (carController != null)
        {
            if (carController.isPlayer || carController.input != null)
            {
                // The marker keeps a car with several colliders, or repeated exits, from starting
                // a second recovery.
                if (!carController.coroutineRecoverCarStarted)
                {
                    // joystickNum 1 to 4 selects the stop flag; other values start recovery
                    // without freezing controls.
                    switch (carController.joystickNum)
                    {
                        case 1:
                            DirectorUp._stopControlsPlayer1 = true; break;
                        case 2:
                            DirectorUp._stopControlsPlayer2 = true; break;
                        case 3:
                            DirectorUp._stopControlsPlayer3 = true; break;
                        case 4:
                            DirectorUp._stopControlsPlayer4 = true; break;
                    }

                    // The IEnumerator is stored so Stay and Enter can later stop this exact
                    // coroutine through the car.
                    carController.coroutinesRecover.Add(carController.RecoverCarInSeconds(DirectorUp._secondsRecoverCarOut, true));
                    carController.StartCoroutine(carController.coroutinesRecover[carController.coroutinesRecover.Count - 1]);

                    carController.coroutineRecoverCarStarted = true;
                }
            }
        }
    }

    /// <summary>
    /// Repeats the cancellation each physics step while the car overlaps the trigger.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (this.enabled == false)
            return;

        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        if (other.tag.Equals("MainCamera") ||
            other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera") ||
            other.gameObject.layer == 24)
        {
            return;
        }

        CarController carController = other.transform.root.GetComponentInParent<CarController>();

        // While playerRespawnPressed is set, overlapping neither releases controls nor stops
        // recovery coroutines.
        if (carController != null && carController.playerRespawnPressed)
        {
            return;
        }

        if (carController != null)
        {
            if (carController.isPlayer || carController.input != null)
            {
                // Acts only after an exit has started recovery; otherwise staying inside changes
                // nothing.
                if (carController.coroutineRecoverCarStarted)
                {
                    switch (carController.joystickNum)
                    {
                        case 1:
                            DirectorUp._stopControlsPlayer1 = false; break;
                        case 2:
                            DirectorUp._stopControlsPlayer2 = false; break;
                        case 3:
                            DirectorUp._stopControlsPlayer3 = false; break;
                        case 4:
                            DirectorUp._stopControlsPlayer4 = false; break;
                    }

                    // Stops every recorded coroutine, not just the latest, then clears the list so
                    // the next exit starts fresh.
                    if (carController.coroutinesRecover != null && carController.coroutinesRecover.Count > 0)
                    {
                        foreach (System.Collections.IEnumerator coroutineRecover in carController.coroutinesRecover)
                        {
                            carController.StopCoroutine(coroutineRecover);
                        }
                        carController.coroutinesRecover.Clear();
                    }

                    // Resetting the marker lets the next exit start a new recovery.
                    carController.coroutineRecoverCarStarted = false;
                }
            }
        }
    }

    /// <summary>
    /// Same cancellation as OnTriggerStay, run once when the car comes back in, without the respawn
    /// check.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (this.enabled == false)
            return;

        if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
        {
            if (TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver)
            {
                return;
            }
        }

        if (other.tag.Equals("MainCamera") ||
            other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera") ||
            other.gameObject.layer == 24)
        {
            return;
        }

        CarController carController = other.transform.root.GetComponentInParent<CarController>();

        if (carController != null)
        {
            if (carController.isPlayer || carController.input != null)
            {
                if (carController.coroutineRecoverCarStarted)
                {
                    switch (carController.joystickNum)
                    {
                        case 1:
                            DirectorUp._stopControlsPlayer1 = false; break;
                        case 2:
                            DirectorUp._stopControlsPlayer2 = false; break;
                        case 3:
                            DirectorUp._stopControlsPlayer3 = false; break;
                        case 4:
                            DirectorUp._stopControlsPlayer4 = false; break;
                    }

                    if (carController.coroutinesRecover != null && carController.coroutinesRecover.Count > 0)
                    {
                        foreach (System.Collections.IEnumerator coroutineRecover in carController.coroutinesRecover)
                        {
                            carController.StopCoroutine(coroutineRecover);
                        }

                        carController.coroutinesRecover.Clear();
                    }

                    carController.coroutineRecoverCarStarted = false;
                }
            }
        }
    }
}
