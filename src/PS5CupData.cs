using System;
using UnityEngine;

// The cups that a PS5 activity starts: cups[n] is the cup of the activity numbered n
// in BundleActivityTest.ACTIVITY_NAMES ("offroad_germany" = 0 .. "rally_hard" = 10).
public class PS5CupData : ScriptableObject
{
    public CupManager[] cups;

    public CupManager GetCup(string activityID)
    {
        if (Enum.IsDefined(typeof(BundleActivityTest.ACTIVITY_NAMES), activityID))
        {
            int n = (int)Enum.Parse(typeof(BundleActivityTest.ACTIVITY_NAMES), activityID);
            if (n < cups.Length)
            {
                return cups[n];
            }
        }
        Debug.Log("PS5CupData: no cup for activity " + activityID);
        return null;
    }
}
