/*
 * Per-car inspector data: a name, raw speed, acceleration, grid and weight figures, each paired
 * with a 0–10 point rating, plus a gear count.
 */
using UnityEngine;

public class RallyCarStatistics : MonoBehaviour
{
    [Header("Car Information")]
    [Space(2)]
    public string carName;
    public float maxSpeed;
    [Range(0, 10)]
    public int maxSpeedPoints;
    public float acceleration;
    [Range(0, 10)]
    public int accelerationPoints;
    public float grid;
    [Range(0, 10)]
    public int gridPoints;
    public float weight;
    [Range(0, 10)]
    public int weightPoints;
    public int maxEngineGears = 6;
}
