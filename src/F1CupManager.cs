/*
 * Walks a cup through its tracks: trackNames, trackScenes and laps are parallel arrays read at
 * actualTrack, which NextTrack advances and ResetCup returns to zero.
 */
using UnityEngine;

public class F1CupManager : MonoBehaviour {

    public string cupName;
    public string[] trackNames;
    public string[] trackScenes;
    public int[] laps;

    private int actualTrack;

    private bool finished;

	// Use this for initialization
	void Awake () {
        actualTrack = 0;
	}
	
	public void NextTrack()
    {
        // Finished turns true when the index reaches trackNames.Length; the ActualTrack getters
        // then index past the arrays' ends until ResetCup or the setter moves it back.
        actualTrack++;
        if (actualTrack == trackNames.Length)
        {
            finished = true;
        }
    }

    public void ResetCup()
    {
        actualTrack = 0;
        finished = false;
    }

    public int ActualTrack
    {
        get
        {
            return actualTrack;
        }

        set
        {
            actualTrack = value; 
        }
    }

    public bool Finished
    {
        get
        {
            return finished;
        }
    }

    public int ActualTrackLaps
    {
        get
        {
            return laps[actualTrack];
        }
    }

    public string ActualTrackName
    {
        get
        {
            return trackNames[actualTrack];
        }
    }

    public string ActualTrackScene
    {
        get
        {
            return trackScenes[actualTrack];
        }
    }
}
