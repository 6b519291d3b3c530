using UnityEngine;

// The grip of a car's wheels on each kind of ground; CarPerfomance tunes it from the cup.
public class WheelMaterial : MonoBehaviour
{
    public WheelMaterialConfiguration road = new WheelMaterialConfiguration();
    public WheelMaterialConfiguration grass = new WheelMaterialConfiguration();
    public WheelMaterialConfiguration snow = new WheelMaterialConfiguration();
    public WheelMaterialConfiguration sand = new WheelMaterialConfiguration();
    public WheelMaterialConfiguration glass = new WheelMaterialConfiguration();
}
