// Stand-in for NGUI's RealTime: the time that runs whatever Time.timeScale is.
using UnityEngine;

public static class RealTime
{
    public static float time
    {
        get { return Time.unscaledTime; }
    }
}
