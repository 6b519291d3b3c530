/*
 * Flies an intro camera from its starting pose to a finish pose over duration, shaped by two
 * animation curves, then hands over to the race cameras. When the time is up, EnableCameraRig
 * fades, switches on the rig's cameras and gives Camera.main the audio listener; after the fade's
 * duration OtherFade turns this camera off and fades back, and one second later CanPause enables
 * pausing and minimaps and destroys this object.
 */
using System;
using UnityEngine;

public class F1IntroCamera : MonoBehaviour {

    public float duration;

    [Header("Single player")]
    public Vector3 finishPosition;
    public Vector3 finishRotation;

    [Space(5)]
    public AnimationCurve positionCurve;
    public AnimationCurve rotationCurve;

    private Vector3 initPosition;
    private Quaternion initRotation;
    private Quaternion finishRotationQuaternion;

    [Header("Multiplayer player")]
    public Vector3 finishPositionMulti = Vector3.zero;
    public Vector3 finishRotationMulti = Vector3.zero;
    private float durationFactor = 1.0f;
    private float reverseDurationFactor = 1.0f;
    private Quaternion finishRotationQuaternionMulti;

    private bool canWork;
    private float timer;

    public TweenAlpha fade;

    public CameraRig cameraRig;

    private GameObject mainCam;

	void Start () {
        initPosition = transform.position;
        initRotation = transform.rotation;

        canWork = true;
        timer = 0;
        
        // With proportional distance and a racer count above the minimum and below 20,
        // durationFactor = 20 / (racers + offset); 10 racers with offset 0 give 2. With
        // _alwaysSameDuration the fly keeps its full duration but reads the position curve only up
        // to 0.5; otherwise the factor moves to reverseDurationFactor and the fly ends at duration
        // / 2, stopping both curves at 0.5.
        if(DirectorUp._cup.NumRacers < 20 && DirectorUp._cup.NumRacers > DirectorUp._minNumRacersToUse && DirectorUp._proportionalDistance)
        {
            durationFactor = 20.0f / (DirectorUp._cup.NumRacers + DirectorUp._offset);
            if (!DirectorUp._alwaysSameDuration)
            {
                reverseDurationFactor = durationFactor;
                durationFactor = 1.0f;
            }
        }

        finishRotationQuaternion = Quaternion.Euler(finishRotation);
        finishRotationQuaternionMulti = Quaternion.Euler(finishRotationMulti);
	}
	
	void Update () {
        // Once a main camera with its own AudioListener exists, this object's listener is removed,
        // leaving the main camera's.
        if(mainCam == null)
        {
            mainCam = GameObject.FindGameObjectWithTag("MainCamera");
			if(mainCam != null && mainCam.GetComponent<AudioListener>() != null) {
                Destroy(gameObject.GetComponent<AudioListener>());
            }
        }

		if(canWork) {
            if(timer <= (duration / reverseDurationFactor)) {
                // A zero finishPositionMulti means no multiplayer pose is set, so the
                // single-player pose is used even in multiplayer.
                if(finishPositionMulti != Vector3.zero && GameManager.Instance.GameplayMode == GameMode.Multiplayer) {
    				transform.SetPositionAndRotation(
                        Vector3.Lerp(initPosition, finishPositionMulti, positionCurve.Evaluate(timer / (duration * durationFactor))),
                        Quaternion.Lerp(initRotation, finishRotationQuaternionMulti, rotationCurve.Evaluate(timer / duration))
                    );
                } else {
    				transform.SetPositionAndRotation(
                        Vector3.Lerp(initPosition, finishPosition, positionCurve.Evaluate(timer / (duration * durationFactor))),
                        Quaternion.Lerp(initRotation, finishRotationQuaternion, rotationCurve.Evaluate(timer / duration))
                    );
                }

    			// The timer advances after the pose is applied, so the first frame uses curve
    			// input 0.
    			timer += Time.deltaTime;
            }
    		else
            {
                canWork = false;

                EnableCameraRig();
    	    }
        }
	}

    void EnableCameraRig()
    {
        fade.PlayReverse();
        
        // The other cameras have to be enabled here.
        if (cameraRig == null)
        {
            cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers();
        }

        if (cameraRig != null)
        {
            Camera[] cameras = cameraRig.GetComponentsInChildren<Camera>();
            foreach (Camera cam in cameras)
            {
                cam.enabled = true;
            }

            cameraRig.GetComponent<CameraRig>().Setup();
            
            cameraRig.gameObject.SetActive(true);

            cameraRig.isUI0Enabled = true;
            cameraRig.isUI1Enabled = true;
            cameraRig.isUI2Enabled = true;
            cameraRig.isUI3Enabled = true;
        }

        Destroy(gameObject.GetComponent<AudioListener>());

        Camera mc = Camera.main;
        // Camera.main gets a listener if it has none, taking over from the one destroyed just
        // above.
        if(mc.GetComponent<AudioListener>() == null) {
            mc.gameObject.AddComponent<AudioListener>();
        }

        Invoke("OtherFade", fade.duration);
    }
    private void OtherFade()
    {
        gameObject.GetComponent<Camera>().enabled = false;
        fade.PlayForward();

        Transform postprocessing = transform.Find("PostProcessing");

        if(postprocessing != null)
        {
            postprocessing.gameObject.SetActive(false);
        }

        Invoke("CanPause", 1);
    }

    private void CanPause()
    {
        if (!DirectorUp._canPauseOnPresentationCamera){
            GameplayUIManager gameplayUIManager = GameObject.Find("_UI").GetComponent<GameplayUIManager>();
            gameplayUIManager.canPauseP1 = true;
            gameplayUIManager.canPauseP2 = true;
            gameplayUIManager.canPauseP3 = true;
            gameplayUIManager.canPauseP4 = true;
        }
        cameraRig.EnableAllMiniMap();
        Destroy(gameObject);
    }

}
