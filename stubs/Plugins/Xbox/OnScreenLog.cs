// Stand-in for OnScreenLog, the Xbox One plugin samples' on-screen log: writes to the log.
using UnityEngine;

public static class OnScreenLog
{
    public static void Add(string msg)
    {
        Debug.Log(msg);
    }
}
