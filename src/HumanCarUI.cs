/*
 * Points the camera at a target transform and, if enabled, slides that target forward with speed:
 * local z = km/h ÷ distance, e.g. 120 km/h with distance 20 gives z = 6.
 */
using UnityEngine;
using RacingGameKit.RGKCar;

public class HumanCarUI : MonoBehaviour
{
    public bool moveCameraWithSpeed;
    [Range(0, 30)]
    public float distance;

    public Transform targetTransform;

    private RGKCar_Engine carEngine;

    void Awake() 
	{
        // Only assigns the camera target when an object named Camera_Master exists.
        if (GameObject.Find("Camera_Master"))
        {
            GameObject.Find("Camera_Master").GetComponent<CameraProMovement>().target = targetTransform;
        }
	}
	
	// Initialization
	void Start()
	{
        carEngine = GetComponent<RGKCar_Engine>();
	}

    // Update is called once per frame
    void Update()
    {
        if (moveCameraWithSpeed)
        {
            // Vector3.Lerp clamps t to 1, so once Time.time passes 1 the target moves straight to
            // the computed point each frame.
            targetTransform.localPosition = Vector3.Lerp(targetTransform.localPosition, new Vector3(0, 0, carEngine.SpeedAsKM / distance), Time.time);
        }
    }


}
