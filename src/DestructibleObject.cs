/*
 * Breaks a track object when a car hits it, using Unity collision callbacks. A hit from any car
 * with a CarController plays break sounds, unless playerOnly filters out non-player cars. A player
 * car at or above minCollisionSpeed breaks the object: it may blink or hide, spawn particles, slow
 * the car and play its animation. The object then disables its collider and sets a destroyed flag
 * so it reacts only once. Any other car is stopped dead instead. Update drives the blink once it
 * is switched on, and ComputeIncidentVelocity supplies the car velocity used for the slowdown.
 */
using RacingGameKit.RGKCar;
using UnityEngine;

public class DestructibleObject : MonoBehaviour
{
    [Space]
    public float minCollisionSpeed = 60f;
    /// <summary>
    /// When set, cars without the player flag are ignored entirely: no sound and no velocity
    /// change.
    /// </summary>
    public bool playerOnly;
    /// <summary>
    /// Share of the car's post-impact velocity it keeps after breaking the object; 50 halves it,
    /// and 0 skips the change and leaves physics alone.
    /// </summary>
    public float speedReductionPercentage = 50f;
    [Space]
    public bool desactivarObjeto;

    [Space]
    [Range(0f, 9f)]
    public float blinkSpeed;

    /// <summary>
    /// Total blink duration in seconds, after which the renderer stays hidden.
    /// </summary>
    public float blinkTime = 3f;
    private bool blinkEnabled;

    [Space]
    public Transform particleSpawnPoint;

    public ParticleSystem particleObject;
    [Space]
    public AudioClip[] clipsFXToPlayBreakObject;

    public bool randomOneFXSoundOnlyBreakObject;
    private AudioSource[] audioSourcesFX;

    [Space]
    private new Animation animation;

    [HideInInspector]
    public RGKCar_CarAudioAdvanced CarAudio;

    /// <summary>
    /// Set once the object breaks; afterwards every collision is ignored.
    /// </summary>
    private bool destroyed;
    private MeshRenderer rend;

    private void Start()
    {
        CarAudio = GetComponent(typeof(RGKCar_CarAudioAdvanced)) as RGKCar_CarAudioAdvanced;
        rend = GetComponent<MeshRenderer>();
        animation = GetComponent<Animation>();
    }

    private void Update()
    {
        if (blinkEnabled)
        {
            Blink();
        }
    }

    private float blinkTimer = 0f;
    private float blinkGlobalTimer = 0f;

    private void Blink()
    {
        // Both branches count up to the same interval and flip the renderer, so visible and hidden
        // phases last equally long; with blinkTime 3 and blinkSpeed 5 that is about six
        // half-second phases. The global timer is never reset, so blinking runs once.
        if (blinkGlobalTimer < blinkTime)
        {
            blinkGlobalTimer += Time.deltaTime;
            if (rend.enabled)
            {
                blinkTimer += Time.deltaTime;
                if (blinkTimer > blinkSpeed * 0.1f)
                {
                    rend.enabled = false;
                    blinkTimer = 0;
                }
            }
            else
            {
                blinkTimer += Time.deltaTime;
                if (blinkTimer > blinkSpeed * 0.1f)
                {
                    rend.enabled = true;
                    blinkTimer = 0;
                }
            }
        }
        else
        {
            // When time runs out the renderer is hidden for good, even if desactivarObjeto was
            // off.
            blinkEnabled = false;
            rend.enabled = false;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Unity still sends collision messages to disabled components, so this check is what makes
        // disabling the script turn the behaviour off.
        if (!enabled) return;

        if (destroyed == false)
        {
            Vector3 otherVelocity;

            var carController = collision.gameObject.GetComponent<CarController>();
            if (carController && carController != null)
            {
                if (playerOnly && !carController.isPlayer)
                {
                    return;
                }

                // Sound plays for any accepted car before the speed check, so a hit that does not
                // break the object is still audible.
                PlayMusicEffectsBreakObject();

                ComputeIncidentVelocity(carController.rigidBody, collision,
                    out otherVelocity);

                if (carController.isPlayer && carController.Speed >= minCollisionSpeed)
                {
                    if (blinkSpeed > 0)
                    {
                        blinkEnabled = true;
                    }

                    if (desactivarObjeto)
                    {
                        rend.enabled = false;
                    }

                    if (particleObject != null)
                    {
                        ParticleSystem explosion = Instantiate(particleObject) as ParticleSystem;
                        if (particleSpawnPoint != null)
                        {
                            explosion.transform.position = particleSpawnPoint.position;
                            explosion.transform.rotation = particleSpawnPoint.rotation;
                        }
                        else
                        {
                            explosion.transform.position = transform.position;
                        }

                        var emission = explosion.emission;
                        emission.enabled = true;
                    }

                    if (speedReductionPercentage > 0)
                    {
                        // Replaces the current velocity rather than scaling it: the car's
                        // estimated post-impact velocity times the percentage, e.g. 50 gives half
                        // of it.
                        collision.gameObject.GetComponent<Rigidbody>().velocity =
                            otherVelocity * (speedReductionPercentage / 100);
                    }

                    if (animation != null)
                    {
                        animation.Play();
                    }

                    // Turning off the collider lets cars pass through and stops further collision
                    // callbacks.
                    GetComponent<Collider>().enabled = false;
                    destroyed = true;
                }
                else
                {
                    // Non-player cars and players below minCollisionSpeed are halted completely,
                    // so the object acts like a solid wall.
                    collision.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
            }
            else
            {
                Debug.Log("NO CARCONTROLLER!! en " + collision.gameObject.name + " - " + collision.collider.name);
            }
        }
    }

    /// <summary>
    /// Estimates velocities just after contact from Unity's total impulse. The other body, the car
    /// hitting this object, gains impulse divided by its mass. The return value is the given body's
    /// velocity minus that same term.
    /// </summary>
    private static Vector3 ComputeIncidentVelocity(Rigidbody body, Collision collision, out Vector3 otherVelocity)
    {
        // Compute impulse direction
        var impulse = collision.impulse;
        // Flips the impulse to point along the first contact's normal so the correction has a
        // consistent sign; GetContact(0) needs at least one contact point.
        if (Vector3.Dot(collision.GetContact(0).normal, impulse) < 0)
            impulse *= -1;

        // Initialize other velocity (in case collider body is null)
        otherVelocity = Vector3.zero;

        // Get the other body
        var otherBody = collision.rigidbody;
        if (otherBody != null)
        {
            // Get other body velocity
            otherVelocity = otherBody.velocity;

            // Add velocity change due to recoil from impulse
            if (!otherBody.isKinematic)
                otherVelocity += impulse / otherBody.mass;
        }

        // Compute and return this body's velocity
        return body.velocity - impulse / body.mass;
    }

    private void PlayMusicEffectsBreakObject()
    {
        if (clipsFXToPlayBreakObject != null && clipsFXToPlayBreakObject.Length > 0)
        {
            // A fresh array and fresh AudioSource components are created on every call, added to
            // this GameObject and left in place after playing.
            audioSourcesFX = new AudioSource[clipsFXToPlayBreakObject.Length];

            if (randomOneFXSoundOnlyBreakObject == false)
            {
                for (int i = 0; i < clipsFXToPlayBreakObject.Length; i++)
                {
                    if (clipsFXToPlayBreakObject[i] != null)
                    {
                        audioSourcesFX[i] = gameObject.AddComponent<AudioSource>();
                        // Scales the new source's volume by the global effects volume setting.
                        audioSourcesFX[i].volume = audioSourcesFX[i].volume * GameMaster.Instance.effectsVolume;

                        audioSourcesFX[i].clip = clipsFXToPlayBreakObject[i];
                        audioSourcesFX[i].Play();
                    }
                }
            }
            else
            {
                // Integer Random.Range excludes the upper bound, so the index is always a valid
                // clip slot.
                var musicFXId = Random.Range(0, clipsFXToPlayBreakObject.Length);
                audioSourcesFX[musicFXId] = gameObject.AddComponent<AudioSource>();
                audioSourcesFX[musicFXId].volume = audioSourcesFX[musicFXId].volume * GameMaster.Instance.effectsVolume;

                audioSourcesFX[musicFXId].clip = clipsFXToPlayBreakObject[musicFXId];
                audioSourcesFX[musicFXId].Play();
            }
        }
    }
}
