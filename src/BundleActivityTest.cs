/*
 * Defines a fixed, inspector-selectable list of offroad and rally activity names, each mapped to
 * an integer from 0 to 10.
 */
using UnityEngine;
using RacingGameKit;

public class BundleActivityTest : MonoBehaviour
{
	public enum ACTIVITY_NAMES { offroad_germany = 0, offroad_spain = 1, offroad_usa = 2, offroad_uk = 3, offroad_australia = 4, offroad_ghana = 5, offroad_france = 6, offroad_china = 7, rally_easy = 8, rally_normal = 9, rally_hard = 10 }
    public ACTIVITY_NAMES activityName;

    private string activityID = "";
}
