/*
 * Holds a car in place before the race starts, then releases it when the race begins. From
 * delayWork seconds after Start, StartWork polls every 0.1 s until CarController reports the car
 * on the ground. Once it is grounded, the car is frozen once during pre-race frames, either by
 * making the Rigidbody kinematic or by setting the engine handbrake. After the race starts,
 * Kinematic mode unfreezes the car once, while HandBrake mode writes handbrake 0 on every race
 * frame. Once the race has finished, Update changes nothing.
 */
using UnityEngine;
using RacingGameKit;
using RacingGameKit.RGKCar;

public class FixCarRigidbody : MonoBehaviour 
{
    public enum FIXMODE
    {
        Kinematic = 0,
        HandBrake = 1
    }

    #region PRIVATE_MEMBERS
    /// <summary>
    /// Ensures the pre-race freeze is applied only once.
    /// </summary>
    private bool done;
	private bool canWork;
	/// <summary>
	/// Ensures Kinematic mode clears isKinematic only once after the start.
	/// </summary>
	private bool started;

    private Rigidbody carRigidbody;
    private Race_Manager raceManager;
    private CarController carController;
    private RGKCar_Engine carEngine;
	#endregion
	#region PUBLIC_MEMBERS
	public float minVelocity;
	public float delayWork;
    public FIXMODE fixMode = FIXMODE.Kinematic;
	#endregion
	#region MONO_BEHAVIOUR

    #region START
    void Start () 
	{
		raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
		carRigidbody = GetComponent<Rigidbody>();
        carController = GetComponent<CarController>();
        carEngine = GetComponent<RGKCar_Engine>();
        done = false;
		canWork = false;
		started = false;
		// Polling begins after delayWork and stops once the car is grounded.
		InvokeRepeating("StartWork", delayWork, 0.1f);
	}
	#endregion

    #region UPDATE
    void Update () 
	{
		if(!raceManager.IsRaceFinished)
		{
			if(raceManager.IsRaceStarted)
			{
                if (fixMode == FIXMODE.Kinematic)
                {
                    // Only an already-kinematic body is released, so a car that was never frozen
                    // is left untouched.
                    if(!started)
                        if(carRigidbody.isKinematic)
                        {
                            carRigidbody.isKinematic = false;
                            started = true;
                        }
                }
                else
                {
                    // HandBrake mode releases the brake on every frame while the race runs, not
                    // just once.
                    carEngine.handbrake = 0;
                    started = true;
                }
			}
			else
			{
                if (canWork)
                {
                    // Freezes only when the car is not falling faster than 0.1 m/s, e.g. a y
                    // velocity of -0.05 freezes but -0.5 waits.
                    if (carRigidbody.velocity.y > -0.1f && !done)
                    {
                        if (fixMode == FIXMODE.Kinematic)
                        {
                            carRigidbody.isKinematic = true;
                            done = true;
                        }
                        else
                        {
                            carEngine.handbrake = 1;
                            done = true;
                        }
                    }
                }
			}
		}
	}
	#endregion

	#endregion

	#region CUSTOM_FUNCTIONS

    #region START_WORK
    void StartWork()
	{
        if (carController.OnGround())
        {
            canWork = true;
            CancelInvoke("StartWork");
        }
	}
	#endregion

	#endregion
}
