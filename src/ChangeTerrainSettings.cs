/*
 * Holds per-zone override values for terrain, drag, vibration, input, fake drift and wheel-spin
 * limits; ChangeTerrainTrigger hands this component to a CarController while a car is inside the
 * zone. It only stores values and has no behaviour of its own.
 */
using UnityEngine;

public class ChangeTerrainSettings : MonoBehaviour
{
    [Header("Terrain Settings (-1 in absolute to disable)")]
    [Space(5)]
    public bool terrainModificatorIsAbsolute;
    public WheelMaterialConfiguration terrainSettings;
    [Header("Drag Settings (-1 to disable)")]
    [Space(5)]
    public float drag = -1;
    public float angularDrag = -1;

    [Header("Vibration")]
    [Space(5)]
    public bool changeVibrationSettings;
    public CarController.CarVibrationMode vibrationSettings = CarController.CarVibrationMode.defaultSettings;
    /// <summary>
    /// The default linear curve maps 0 to 0 and 1 to 1, leaving values on that range unchanged.
    /// </summary>
    public AnimationCurve analogCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [Header("Input Settings")]
    [Space(5)]
    public bool changeInputSettings;
    public bool fixAngleDiference;
    [Header("FakeDrift Settings")]
    [Space(5)]
    public float fakeDriftMultiplier = 1;
    public float maxCarSpeed = 170;
    public float maxWheelSpinSpeed = 1;
    public float minWheelSpinAngle = 10;
    public float maxWheelSpinAngle = 45;

    [Header("Wheel Spin Constraints")]
    [Space(5)]
    public bool changeWheelSpinConstraints;
    public float minWheelSpinSpeed;
    public float minWheelSpinSpeedRecover;
    public float maxWheelSpinSpeedRecover;

}
