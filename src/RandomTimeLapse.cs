/*
 * Repeatedly toggles the attached Collider on and off, holding each state for a random time
 * between the matching min and max fields. Update schedules one Invoke per phase, and the wait
 * flag blocks more scheduling until EnableThis or DisableThis flips the collider and clears it.
 */
using UnityEngine;

public class RandomTimeLapse : MonoBehaviour {

    public float minTimeEnabled;
    public float maxTimeEnabled;

    public float minTimeDisabled;
    public float maxTimeDisabled;

    private float enabledTime;
    private float disabledTime;

    /// <summary>
    /// True while a toggle is pending, so Update does not queue another Invoke every frame.
    /// </summary>
    private bool wait;

    // Update is called once per frame
    void Update ()
    {

        if (wait == false)
        {
            if (this.GetComponent<Collider>().enabled == true)
            {
                enabledTime = Random.Range(minTimeEnabled, maxTimeEnabled);
                wait = true;
                Invoke("DisableThis", enabledTime);
            }
            else
            {
                disabledTime = Random.Range(minTimeDisabled, maxTimeDisabled);
                wait = true;
                Invoke("EnableThis", disabledTime);
            }
        }

	}

    void EnableThis()
    {
        this.GetComponent<Collider>().enabled = true;
        wait = false;
    }

    void DisableThis()
    {
        this.GetComponent<Collider>().enabled = false;
        wait = false;
    }
}
