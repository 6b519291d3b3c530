/*
 * Tracks whether this object is inside a trigger tagged "Suelo". Once the race has started and
 * while it stays inside, it runs a repeating countdown from dumpTempInit. Leaving the trigger
 * stops and rewinds the countdown.
 */
using UnityEngine;

public class AIDumpDetection : MonoBehaviour
{
    private bool isDump;
    private float dumpTemp;
    public float dumpTempInit;
    RacingGameKit.Race_Manager raceManager;

    // Use this for initialization
    void Start()
    {
        isDump = false;
        dumpTemp = dumpTempInit;
        raceManager = GameObject.Find("_RaceManager").GetComponent<RacingGameKit.Race_Manager>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (raceManager.IsRaceStarted)
        {
            if (isDump)
            {
                // Example: with dumpTempInit 2, about two seconds inside bring dumpTemp to zero,
                // where it is rewound to 2 and starts again.
                dumpTemp -= Time.deltaTime;
                if (dumpTemp <= 0.0f)
                {
                    dumpTemp = dumpTempInit;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Suelo")
        {
            isDump = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Suelo")
        {
            isDump = false;
            dumpTemp = dumpTempInit;
        }
    }
}
