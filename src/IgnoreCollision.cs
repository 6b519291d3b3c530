/*
 * Makes a prop react to being hit by a car. When a rigidbody carrying a CarController strikes it
 * faster than minVelocity, it can stop colliding with all of that car's colliders and can blink
 * out of sight and deactivate. OnCollisionEnter either starts blinking at once or schedules
 * EnableParpadeo after hideDelay. Update then blinks frame by frame and finally switches off the
 * renderer, the collider and the GameObject.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
    /// <summary>
    /// Written on every car hit, including ones too slow to count.
    /// </summary>
    public float debug_last_hit_velocity;
    public float minVelocity = 0.5f;
    public bool ignoreAfterCollision;
    public bool hideAfterCollision = true;
    public float hideDelay = 2;
    Collider thisCollider;
    bool parpadeo;
    MeshRenderer thisMeshRenderer;
    public int ratio = 2;
    public int totalParpadeos = 10;
    int counter;
    int numeroParpadeos;

    private void Awake()
    {
        thisCollider = GetComponent<Collider>();
        thisMeshRenderer = GetComponent<MeshRenderer>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.rigidbody != null)
        {
            if (collision.rigidbody.GetComponent<CarController>() != null)
            {
                debug_last_hit_velocity = collision.relativeVelocity.magnitude;
                if (collision.relativeVelocity.magnitude > minVelocity)
                {
                    if (ignoreAfterCollision)
                    {
                        // Takes every collider under the car's rigidbody object, so child
                        // colliders also stop hitting this one.
                        var colliders = collision.rigidbody.gameObject.GetComponentsInChildren<Collider>();
                        foreach (var item in colliders)
                        {
                            Physics.IgnoreCollision(thisCollider, item);
                        }
                    }
                    if (hideAfterCollision)
                    {
                        if (hideDelay > 0)
                        {
                            // Invoke finds the method by its string name, so renaming
                            // EnableParpadeo breaks the delayed start.
                            Invoke("EnableParpadeo", hideDelay);
                        }
                        else
                        {
                            parpadeo = true;
                        }
                    }
                }
            }
        }
    }

    void EnableParpadeo()
    {
        parpadeo = true;
    }
    private void Update()
    {
        if (parpadeo)
        {
            if (thisMeshRenderer != null)
            {
                if (numeroParpadeos < totalParpadeos)
                {
                    // The counter counts frames and resets after each toggle, so the renderer
                    // flips every ratio frames. With ratio 2 and totalParpadeos 10, that is ten
                    // flips over twenty frames, an even count that leaves the renderer as it
                    // started before the final switch-off.
                    counter++;
                    if (counter % ratio == 0)
                    {
                        thisMeshRenderer.enabled = !thisMeshRenderer.enabled;
                        numeroParpadeos++;
                        counter = 0;
                    }
                }
                else
                {
                    thisMeshRenderer.enabled = false;
                    thisCollider.enabled = false;
                    gameObject.SetActive(false);
                    // Resetting the count lets the object blink again if it is reactivated.
                    numeroParpadeos = 0;
                    parpadeo = false;
                }

            }
            else
            {
                // Without a renderer there is nothing to blink, so the flag is dropped and the
                // object stays active.
                parpadeo = false;
            }
        }
    }
}
