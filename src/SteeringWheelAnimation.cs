/*
 * Sets this object's local rotation to a Z-axis angle taken from the steer value of the
 * RGKCar_Engine on the root object, scaled by 70. MoveLeft and MoveRight apply the same formula,
 * so the direction comes from steer's sign.
 */
using RacingGameKit.RGKCar;
using UnityEngine;

public class SteeringWheelAnimation : MonoBehaviour
{
    public float maxAngle;

    public float speed;

    private Vector3 actualRotation;

    private Transform steeringTransform;

    private void Start()
    {
        steeringTransform = GetComponent<Transform>();
    }

    public void MoveLeft()
    {
        // X and Y are reset to zero. For example, steer 0.5 gives 35 degrees about Z.
        base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, base.transform.root.GetComponent<RGKCar_Engine>().steer * 70f));
        _ = base.transform.root.GetComponent<RGKCar_Engine>().steer;
    }

    public void MoveRight()
    {
        base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, base.transform.root.GetComponent<RGKCar_Engine>().steer * 70f));
        _ = base.transform.root.GetComponent<RGKCar_Engine>().steer;
    }

    public void MoveMiddle()
    {
        _ = base.transform.root.GetComponent<RGKCar_Engine>().steer;
    }
}
