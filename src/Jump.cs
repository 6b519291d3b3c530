/*
 * Makes a car jump. Each frame it checks the jump button on the car's own controller when the cup
 * allows jumping. A press while the car is grounded plays the jump sound and adds upward and
 * forward velocity.
 */
using RacingGameKit.RGKCar;
using UnityEngine;

public class Jump : MonoBehaviour
{
    public CarController carController;
    private Rigidbody rb;

    public Manager_Input.BUTTON jumpKey = Manager_Input.BUTTON.ButtonUpR;
    public float jumpVerticalForce = 10f;
    public float jumpHorizontalForce = 10f;

    [HideInInspector]
    public RGKCar_CarAudioAdvanced CarAudio;

    void Start()
    {
        carController = transform.GetComponent<CarController>();
        rb = GetComponent<Rigidbody>();
        CarAudio = GetComponent(typeof(RGKCar_CarAudioAdvanced)) as RGKCar_CarAudioAdvanced;
    }

    void Update()
    {
        if (carController != null && DirectorUp._cup.useJumpButton)
        {
            // Fires once per press, read from the joystick number assigned to this car.
            if (Manager_Input.GetButtonDown(carController.joystickNum, jumpKey))
            {
                Salta();
            }
        }
    }

    private void Salta()
    {
        if (carController.OnGround())
        {
            if (CarAudio != null)
            {
                CarAudio.ApplyJump();
            }

            Debug.Log("------salto pulsado!");
            // Velocity is changed directly, so mass does not matter: with both values at 10 the
            // car gains 10 along its own up axis and 10 along its own forward axis.
            rb.velocity += jumpVerticalForce * transform.up;
            rb.velocity += jumpHorizontalForce * transform.forward;
        }
    }
}
