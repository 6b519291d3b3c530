/*
 * Asset that groups per-terrain overrides for wheel material, vibration, input curve, wheel spin
 * limits, fake drift and drag. Each header groups its settings, and most groups start with a bool
 * that marks whether they apply.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewTerrainSettings", menuName = "TrackGenerator/NewTerrainSettings")]
public class TerrainSettings : ScriptableObject {

	[Header("Terrain Settings (-1 in absolute to disable)")]
	[Space(5)]
	public bool terrainModificatorIsAbsolute = false;
	public WheelMaterialConfiguration terrainSettings;

	[Header("Vibration")]
	[Space(5)]
	public bool changeVibrationSettings = false;
	public CarController.CarVibrationMode vibrationSettings = CarController.CarVibrationMode.defaultSettings;

	[Header("Input Settings")]
	[Space(5)]
	public bool changeInputSettings = false;
	/// <summary>
	/// The default linear curve maps 0 to 0 and 1 to 1, so the input passes through unchanged.
	/// </summary>
	public AnimationCurve analogCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public bool fixAngleDiference = false;

	[Header("Wheel Spin Constraints")]
	[Space(5)]
	public bool changeWheelSpinConstraints = false;
	/// <summary>
	/// All three limits default to 0.
	/// </summary>
	public float minWheelSpinSpeed = 0.0f;
	public float minWheelSpinSpeedRecover = 0.0f;
	public float maxWheelSpinSpeedRecover = 0.0f;

	[Header("FakeDrift Settings")]
	[Space(5)]
	public float fakeDriftMultiplier = 1.0f;
	public float maxCarSpeed = 170.0f;
	public float maxWheelSpinSpeed = 1.0f;
	public float minWheelSpinAngle = 10.0f;
	public float maxWheelSpinAngle = 45.0f;

	[Header("Drag Settings (-1 to disable)")]
	[Space(5)]
	public float drag = -1.0f;
	public float angularDrag = -1.0f;

}
