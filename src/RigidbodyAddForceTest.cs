/*
 * Setting applyForce pushes the rigidbody once along its forward axis. After retroForceDelay
 * seconds it sets the car engine's brake to retroForce, and debug_brake mirrors that brake value
 * every frame.
 */
using UnityEngine;

public class RigidbodyAddForceTest : MonoBehaviour {

    private Rigidbody rb;
    public bool applyForce;
    public float force = 1;
    public ForceMode forceMode = ForceMode.Acceleration;

    public float retroForce = 1;
    public float retroForceDelay = 1;

    public float debug_brake;

    CarController car;

    void Start () {
        car = GetComponent<CarController>();
        rb = GetComponent<Rigidbody>();
    }
	

	void Update () {
        if (applyForce)
        {
            rb.AddForce(transform.forward * force, forceMode);
            // This string must match the RetroForce method name, or Invoke will not call it.
            Invoke("RetroForce", retroForceDelay);
            // Clearing the flag limits each setting of it to a single push.
            applyForce = false;
        }

        debug_brake = car.engine.brake;
	}

    void RetroForce()
    {
        car.engine.brake = retroForce;
    }

    
}
