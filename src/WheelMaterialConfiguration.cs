using System;

// The grip of the front and rear wheels on one kind of ground.
[Serializable]
public class WheelMaterialConfiguration
{
    public WheelAttributes frontAttributes = new WheelAttributes();
    public WheelAttributes rearAttributes = new WheelAttributes();
}

[Serializable]
public class WheelAttributes
{
    public float wheelGrip;
    public float sideGrip;
}
