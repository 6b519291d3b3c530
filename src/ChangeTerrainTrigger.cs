/*
 * While a car's matching collider is inside this trigger, its CarController's cts points at this
 * object's ChangeTerrainSettings, and leaving clears it. Without that settings component the
 * trigger deactivates its own GameObject in Awake.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChangeTerrainTrigger : MonoBehaviour {
    public List<string> onlyDetectCollidersWithName = new List<string>{"ChasisCollider"};
    public bool detectPlayerOnly;

    private ChangeTerrainSettings cts;

    void Awake() {
        cts = GetComponent<ChangeTerrainSettings>();
        if(cts == null) {
            this.gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other) {
        // An empty name list lets every collider through; by default only a collider named
        // ChasisCollider counts.
        if (onlyDetectCollidersWithName.Count > 0 && !onlyDetectCollidersWithName.Contains(other.transform.name)) {
            return;
        }
        CarController carController = other.transform.root.gameObject.GetComponent<CarController>();
        if (carController != null) {
            // Cars are skipped only when they are neither the player nor have an input assigned.
            if (detectPlayerOnly && !carController.isPlayer && carController.input == null) {
                return;
            }
            carController.cts = cts;
        }

    }
    void OnTriggerExit(Collider other) {
        if (onlyDetectCollidersWithName.Count > 0 && !onlyDetectCollidersWithName.Contains(other.transform.name)) {
            return;
        }
        CarController carController = other.transform.root.gameObject.GetComponent<CarController>();
        if (carController != null) {
            if (detectPlayerOnly && !carController.isPlayer && carController.input == null) {
                return;
            }
            // Cleared unconditionally, so with overlapping zones leaving either one removes
            // whatever settings the car currently holds.
            carController.cts = null;
        }

    }

 
}
