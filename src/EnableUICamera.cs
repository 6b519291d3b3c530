/*
 * Waits out a presentation delay, then turns on the player camera rig and hands audio listening to
 * the main camera. Start lengthens the delay by the optional animation clip. Update counts time
 * and calls EnableCameraRig once. CanPause opens pausing and minimaps, then destroys this object.
 */
using UnityEngine;

public class EnableUICamera : MonoBehaviour {

	public Animation anim;
	public float duration = 3.0f;
	bool canWork;
	float timer;
	[HideInInspector]
	public CameraRig cameraRig;
	GameObject mainCam;
	// Use this for initialization
	void Start () {
		canWork = true;
		if (anim != null) {
			duration += anim.clip.length;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once a main camera with its own listener exists, this object's listener is removed,
		// leaving the camera's.
		if (mainCam == null) {
			mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
			if (mainCam != null) {
				if(mainCam.GetComponent<AudioListener>() != null){
					Destroy(gameObject.GetComponent<AudioListener> ());
				}
			}
		}
		if (canWork) {
			// Example: with duration 3 and a 2-second clip, the rig is enabled on the first frame
			// after 5 seconds.
			if (timer <= duration) {
				timer += Time.deltaTime;
			} else {
				canWork = false;
				EnableCameraRig ();
			}
		}
	}

	void EnableCameraRig(){
		if (cameraRig == null) {
			cameraRig = DirectorUp.FindAndGetCameraRigByNumPlayers ();
		}
		if (cameraRig != null) {
			Camera[] cameras = cameraRig.GetComponentsInChildren<Camera> ();

			foreach (Camera cam in cameras) {
				cam.enabled = true;
			}
			cameraRig.GetComponent<CameraRig> ().Setup ();
			cameraRig.gameObject.SetActive (true);
			cameraRig.isUI0Enabled = true;
			cameraRig.isUI1Enabled = true;
			cameraRig.isUI2Enabled = true;
			cameraRig.isUI3Enabled = true;
		}
		Destroy (gameObject.GetComponent<AudioListener> ());

		// Camera.main must exist here; it gets a listener if it has none.
		Camera cam2 = Camera.main;
		if (cam2.GetComponent<AudioListener> () == null) {
			cam2.gameObject.AddComponent<AudioListener> ();
		}
	}
	void CanPause(){
		// All four players may pause only when the presentation camera did not already allow it.
		if (!DirectorUp._canPauseOnPresentationCamera) {
			GameplayUIManager gm = GameObject.Find ("_UI").GetComponent<GameplayUIManager> ();
			gm.canPauseP1 = true;
			gm.canPauseP2 = true;
			gm.canPauseP3 = true;
			gm.canPauseP4 = true;
		}
		cameraRig.EnableAllMiniMap ();	
		Destroy (gameObject);
	}

}
