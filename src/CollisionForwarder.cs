/*
 * On collision or trigger entry, logs an error-level message naming this object when a
 * CarController is assigned, or a warning when none is; neither handler passes anything to the
 * controller.
 */
using UnityEngine;

public class CollisionForwarder : MonoBehaviour
{
    public CarController forwardToCarController;

    void OnCollisionEnter(Collision collision)
    {
        if (forwardToCarController!= null) {
            Debug.LogError("Collision forwarder: " + this.name);
            return;
        }
        Debug.LogWarning(this.name + "- CollisionForwarder carController is null");
    }

    void OnTriggerEnter(Collider other) {
        if (forwardToCarController!= null) {
            Debug.LogError("Trigger forwarder: " + this.name);
            return;
        }
        Debug.LogWarning(this.name + "- CollisionForwarder carController is null");
    }
}
