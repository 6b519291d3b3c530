/*
 * Shows navigation signs one at a time on a scene UI object found by name, driven by queued show
 * and hide requests. ShowSignal filters each request, gives it an id and queues it. Update takes
 * the next signal only when the sign exists, nothing is shown and no post-hide pause is running.
 * ShowNextSignal then sets the texture, flip, rotation and label, and may play a random clip.
 * HideSignal queues an id, and Update hides the sign only when that id is the one on screen,
 * either at once or after a delay. After hiding, a waitAfterHide pause can block the next signal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NavigationSystem : MonoBehaviour {
	[Header("Visualization Settings")]
	[Space(5)]
	public bool showTurbos;
	public bool showRamps = true;
	public bool showModifiers;
	public bool showObstacles;
	public bool useSoundsObstacles = true;
	public bool useSoundsCurves = true;
	public bool useSignObstacles;
	public bool showText;
	public float waitBeforeHide;
	public float waitAfterHide;
    /// <summary>
    /// Copied from the inspector fields in Awake. Update tests the static _waitBeforeHide to choose
    /// between hiding now and scheduling, while the scheduled Invoke uses the instance field.
    /// </summary>
    public static float _waitBeforeHide;
    public static float _waitAfterHide;

	[Header("Size and position of sign")]
	[Space(5)]
	public Vector2 signPosition;
	public Vector2 signScale;
	public float offset;

    [Header("Curves signs (30, 45, 60, 75, 90, 180, obstacle)")]
	[Space(5)]
	public Texture[] CurveSignTextures;

	[Header("Sign Sounds LEFT (30, 45, 60, 75, 90, 180, obstacle)")]
	[Space(5)]
	public SignSound[] signSoundsLeft;

	[Header("Sign Sounds RIGHT (30, 45, 60, 75, 90, 180)")]
	[Space(5)]
	public SignSound[] signSoundsRight;
	public bool alwaysUseLeft;

	[Header("Angle by piece (default) or by follower")]
	[Space(5)]
	public bool angleByPiece = true;

	[Header("Debug settings")]
	[Space(5)]
	public bool showDebugText;
    public static bool _showDebugText;

    /// <summary>
    /// The numeric order matters. LEFT_30..LEFT_180 are 1..6 and RIGHT_30..RIGHT_180 are 7..12;
    /// subtracting 1 or 7 gives the texture and sound index. Values below 13 count as curves when
    /// the label is chosen.
    /// </summary>
    public enum SIGNAL_TYPE { NONE,
		LEFT_30,
		LEFT_45,
		LEFT_60,
		LEFT_75,
		LEFT_90,
		LEFT_180,
		RIGHT_30,
		RIGHT_45,
		RIGHT_60,
		RIGHT_75,
		RIGHT_90,
		RIGHT_180,
		TURBO,
		MODIFIER,
		OBSTACLE,
		RAMP
	};

	/// <summary>
	/// Indexed by (int)SIGNAL_TYPE, so it holds one entry per enum member in the same order (17
	/// entries).
	/// </summary>
	static string[] textos = new string[] { "", "L30", "L45", "L60", "L75", "L90", "L180", "R30", "R45", "R60", "R75", "R90", "R180", "TURBO!", "PUDDLE!", "OBSTACLE!", "JUMP!" };
	
	[System.Serializable]
	public class SignSound { public AudioClip[] sonidos; }
	// Private stuff
	private string signObjectname = "NavigationSign0";
    private GameObject sign;
	private UITexture signTexture;
	private UILabel signLabel;
	private GameObject signObstacles;
	private UITexture signObstaclesTexture;
	private UILabel signObstaclesLabel;
	/// <summary>
	/// Set while a HideNextSignal Invoke is pending, so Update does not schedule another one on
	/// each frame of the wait.
	/// </summary>
	private bool hiding;
	private GameObject follower;
	private int lastIdSignal = -1;
	/// <summary>
	/// Id of the signal currently on the sign; -1 means the sign is free.
	/// </summary>
	private int currentShow = -1;
	/// <summary>
	/// False during the waitAfterHide pause; CanShowAgain sets it back.
	/// </summary>
	private bool canShow = true;
	/// <summary>
	/// Static and shared with OnGUI, which draws it as debug text.
	/// </summary>
	private static string labelText;
	private AudioSource audioSourcesFX;
    private Queue<SignalData> signalShowQueue = new Queue<SignalData>();
    private Queue<int> signalHideQueue = new Queue<int>();

    public struct SignalData
    {
        public int idSignal;
        public SIGNAL_TYPE signalType;
        public float angle;

        public SignalData(int idSignal, SIGNAL_TYPE signalType, float angle)
        {
            this.idSignal = idSignal;
            this.signalType = signalType;
            this.angle = angle;
        }
    }

	// Static singleton property
	private static NavigationSystem mInstance = null;
	/// <summary>
	/// Returns the component already in the scene if there is one; otherwise it creates a
	/// persistent GameObject (DontDestroyOnLoad) carrying a new NavigationSystem.
	/// </summary>
	public static NavigationSystem instance { get {
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(NavigationSystem)) as NavigationSystem;
				if (mInstance == null) {
					GameObject navigationManager = new GameObject ("NavigationSystem");
					DontDestroyOnLoad (navigationManager);
					mInstance = navigationManager.AddComponent<NavigationSystem> ();
				}
			}
			return mInstance;
		}
	}

	void Awake() {
		GetStaticReferences ();
	}

	// Update is called once per frame
	void Update () {
		// Retries the lookup every frame until the sign object exists in the scene.
		if (this.sign == null)
			FindNavigationElements ();
		if (follower == null && !angleByPiece)
			FindFollower ();

		if (sign != null && signalShowQueue.Count > 0 && currentShow == -1 && canShow) {
			ShowNextSignal ();
		}
        
		// Only the front hide request is checked, and only against the shown id. A hide for a
		// signal still waiting in the show queue waits until that signal is shown.
		if (signalHideQueue.Count > 0 && currentShow == signalHideQueue.Peek()) {

			// With no delay the sign clears this frame; otherwise a single delayed call is
			// scheduled.
			if (_waitBeforeHide == 0) {
				HideNextSignal ();
			} else if (!hiding) {
				hiding = true;
				Invoke ("HideNextSignal", waitBeforeHide);
			}
		}
	}

	void GetStaticReferences() {
		_waitAfterHide = waitAfterHide;
		_waitBeforeHide = waitBeforeHide;
		_showDebugText = showDebugText;
	}

	void FindNavigationElements() {
		// Uses the first UITexture and UILabel found under the sign. The label sits 90 units below
		// signPosition.
		sign = GameObject.Find (signObjectname);
		if (sign == null) {
		} else {
			// Primero obtenemos los Game Objects
			
			signTexture = sign.transform.GetComponentInChildren<UITexture>();
			signLabel = sign.transform.GetComponentInChildren<UILabel>();

			// Colocamos la señal correctamente
			if (signTexture != null) {
				signTexture.transform.localPosition = signPosition;
				signTexture.transform.localScale = signScale;

				// Rotamos un poco la señal
				sign.transform.localEulerAngles = new Vector3 (45f, 0f, 0f);
			}
			if (signLabel != null) {
				signLabel.transform.localPosition = signPosition + new Vector2 (0f, -90f);
				signTexture.transform.localScale = signScale;
			}

			// A nonzero offset wraps the label and texture in a new pivot, which is then moved up
			// by offset units in local space.
			if (this.offset != 0) {
				GameObject navigationPivotGO = new GameObject ("NavigationPivot");
				navigationPivotGO.transform.parent = signLabel.transform.parent;
				navigationPivotGO.transform.localPosition = Vector3.zero;
				navigationPivotGO.transform.localRotation = Quaternion.identity;
				navigationPivotGO.transform.localScale = Vector3.one;
				
				signLabel.transform.parent = navigationPivotGO.transform;
				signTexture.transform.parent = navigationPivotGO.transform;
				
				navigationPivotGO.transform.localPosition = new Vector3 (0f, offset, 0f);
			}

			// Duplicamos el GO y lo colocamos debajo de este
			signObstacles = Instantiate<GameObject> (sign, sign.transform.position, sign.transform.rotation, sign.transform.parent);

			signObstaclesTexture = signObstacles.transform.GetComponentInChildren<UITexture>();
			signObstaclesLabel = signObstacles.transform.GetComponentInChildren<UILabel>();

			signObstaclesLabel.transform.localPosition += new Vector3 (0f, 90f);
			signObstaclesTexture.transform.localPosition += new Vector3 (0f, 90f);
            
			// Requests queued before the sign was found are discarded here.
			signalShowQueue = new Queue<SignalData>();
			signalHideQueue = new Queue<int>();
		}
	}

	void FindFollower() {
		follower = GameObject.FindGameObjectWithTag("Follower");
	}

	/// <summary>
	/// Returns to the free state and lets the next signal show at once. It dereferences signTexture
	/// and signLabel, so the sign must already have been found.
	/// </summary>
	public void ClearQueues() {
		currentShow = -1;
		canShow = true;
		signTexture.mainTexture = null;
		signLabel.text = "";
		signalShowQueue.Clear();
		signalHideQueue.Clear ();
	}

    // NextSignalTrygger calls showSignal passing the trygger type
    public int ShowSignal(SIGNAL_TYPE signalType, float angle, int idSignal) {
        // Rejected requests return -1 before any id is allocated.
        bool nothingToShow = CurveSignTextures == null || CurveSignTextures.Length == 0;
		if (nothingToShow)
			return -1;

		// if you want turbos do not stop here, if not return
		if (signalType == SIGNAL_TYPE.TURBO && !showTurbos)
			return -1;

		if (signalType == SIGNAL_TYPE.MODIFIER && !showModifiers)
			return -1;

		if (signalType == SIGNAL_TYPE.OBSTACLE && !showObstacles)
			return -1;

        if (signalType == SIGNAL_TYPE.RAMP && !showRamps)
            return -1;

        // -1 asks for a new id. The first auto request gets 0 and the next gets 1. A caller that
        // passes its own id reuses it and leaves the counter unchanged.
        if (idSignal == -1) {
            idSignal = lastIdSignal + 1;
            lastIdSignal = idSignal;
        }
        SignalData signal = new SignalData(idSignal, signalType, angle);
        signalShowQueue.Enqueue(signal);
        
		return idSignal;
	}

    /// <summary>
    /// Linear scan of pending show requests; used by HideSignal to accept ids not yet displayed.
    /// </summary>
    private bool SignalQueueContains(int idSignal)
    {
        foreach(SignalData signal in signalShowQueue)
        {
            if (signal.idSignal == idSignal)
                return true;
        }
        return false;
    }

    private void ShowNextSignal () {

        // With a post-hide pause, canShow stays false until HideNextSignal schedules CanShowAgain.
        if (waitAfterHide != 0)
        {
            canShow = false;
        }

        if (signalShowQueue.Count == 0) {
            currentShow = -1;
            return;
        }

        SignalData signalData = signalShowQueue.Dequeue();

        int leftIndex = -1;
		int rightIndex = -1;
        switch (signalData.signalType) {
            case SIGNAL_TYPE.LEFT_30: 
            case SIGNAL_TYPE.LEFT_45: 
            case SIGNAL_TYPE.LEFT_60: 
            case SIGNAL_TYPE.LEFT_75: 
            case SIGNAL_TYPE.LEFT_90: 
            case SIGNAL_TYPE.LEFT_180:
                // LEFT_30 (1) uses texture 0 and LEFT_180 (6) uses texture 5. Right turns reuse
                // the same textures, mirrored.
                signTexture.mainTexture = CurveSignTextures [(int)signalData.signalType-1];
				signTexture.flip = UITexture.Flip.Nothing;
               
                if (signSoundsLeft.Length > (int)signalData.signalType-1 && useSoundsCurves) {
					leftIndex = (int)signalData.signalType - 1;
				}
                break;
            case SIGNAL_TYPE.RIGHT_30:
            case SIGNAL_TYPE.RIGHT_45:
            case SIGNAL_TYPE.RIGHT_60:
            case SIGNAL_TYPE.RIGHT_75:
            case SIGNAL_TYPE.RIGHT_90:
            case SIGNAL_TYPE.RIGHT_180:
                signTexture.mainTexture = CurveSignTextures [(int)signalData.signalType-7];
				signTexture.flip = UITexture.Flip.Horizontally;
                // The digits after "RIGHT_" are parsed. For RIGHT_90 the angle gains 180 - 90 =
                // 90; RIGHT_30 adds 150 and RIGHT_180 adds 0.
                signalData.angle += 180 - int.Parse(SIGNAL_TYPE.GetName(typeof(SIGNAL_TYPE), signalData.signalType).Substring(6));

                if (signSoundsRight.Length > (int)signalData.signalType-7 && useSoundsCurves) {
					rightIndex = (int)signalData.signalType-7;
				}
                break;
            case SIGNAL_TYPE.TURBO:
                if (useSignObstacles) {
					// Turbo, modifier, obstacle and ramp all use the last texture and the last
					// left sound entry.
					signTexture.mainTexture = CurveSignTextures[CurveSignTextures.Length - 1];
					signTexture.flip = UITexture.Flip.Nothing;
				}
				if (signSoundsLeft.Length != 0 && useSoundsObstacles) {
					leftIndex = signSoundsLeft.Length - 1;
				}
				break;
            case SIGNAL_TYPE.MODIFIER:
			if (useSignObstacles) {
				signTexture.mainTexture = CurveSignTextures [CurveSignTextures.Length - 1];
				signTexture.flip = UITexture.Flip.Nothing;
			}
			if (signSoundsLeft.Length != 0 && useSoundsObstacles) {
					leftIndex = signSoundsLeft.Length - 1;
				}
				break;
            case SIGNAL_TYPE.OBSTACLE:
			if (useSignObstacles) {
				signTexture.mainTexture = CurveSignTextures [CurveSignTextures.Length - 1];
				signTexture.flip = UITexture.Flip.Nothing;
			}
			if (signSoundsLeft.Length != 0 && useSoundsObstacles) {
					leftIndex = signSoundsLeft.Length - 1;
				}
				break;
            case SIGNAL_TYPE.RAMP:
                if (useSignObstacles)
                {
                    signTexture.mainTexture = CurveSignTextures[CurveSignTextures.Length - 1];
                    signTexture.flip = UITexture.Flip.Nothing;
                }
                if (signSoundsLeft.Length != 0 && useSoundsObstacles)
                {
                    leftIndex = signSoundsLeft.Length - 1;
                }
                break;
        }

        // The sign is rotated about z by -60 minus the chosen angle. For example, an angle of 90
        // gives -150.
        if (!angleByPiece && follower != null) {
			sign.transform.localEulerAngles = new Vector3 (45f, 0f, -60f - follower.transform.localEulerAngles.y);
		} else {
            sign.transform.localEulerAngles = new Vector3 (45f, 0f, -60f - signalData.angle);
        }

        // labelText is always updated for the debug overlay. The UI label shows non-curve texts
        // only when useSignObstacles is set.
        labelText = textos [(int)signalData.signalType];
		if (signLabel != null && showText) {
			if ((int)signalData.signalType < 13 || useSignObstacles)
				signLabel.text = labelText;
		}


		// When no left sound was chosen, a right-curve index is used to pick from signSoundsLeft
		// instead, so RIGHT_45 plays signSoundsLeft[1].
		if (alwaysUseLeft && leftIndex == -1) {
			leftIndex = rightIndex;
			rightIndex = -1;
		}

		if (leftIndex != -1) {
			// One AudioSource is added on first need and reused. Its volume is refreshed from
			// GameMaster on each play.
			if (audioSourcesFX == null) {
				audioSourcesFX = gameObject.AddComponent<AudioSource> ();
			}
			audioSourcesFX.volume = GameMaster.Instance.effectsVolume;

			// An entry with no clips plays nothing.
			if (signSoundsLeft [leftIndex].sonidos.Length != 0) {
                int random = Random.Range(0, signSoundsLeft[leftIndex].sonidos.Length);
				audioSourcesFX.clip = signSoundsLeft [leftIndex].sonidos [random];
				audioSourcesFX.Play();
			}
		}
		if (rightIndex != -1) {
			if (audioSourcesFX == null) {
				audioSourcesFX = gameObject.AddComponent<AudioSource> ();
			}
			audioSourcesFX.volume = GameMaster.Instance.effectsVolume;

			if (signSoundsRight [rightIndex].sonidos.Length != 0) {
                int random = Random.Range(0, signSoundsRight[rightIndex].sonidos.Length);
				audioSourcesFX.clip = signSoundsRight [rightIndex].sonidos [random];
				audioSourcesFX.Play();
			}
		}

		// Marks the sign busy even if no texture was set for this type.
		currentShow = signalData.idSignal;
    }

	public void HideSignal(int idSignal) {
		// Ignores ids that are neither shown nor pending. Repeated calls queue the same id again.
		if (currentShow != idSignal && !SignalQueueContains(idSignal) )
			return;

        signalHideQueue.Enqueue(idSignal);
    }

	private void HideNextSignal() {
		// Cleared first so Update can schedule the next delayed hide.
		hiding = false;
		if (signalHideQueue.Count == 0) {
			currentShow = -1;
			return;
		}

        signalHideQueue.Dequeue();

        labelText = "";
		if (signTexture != null) {
			signTexture.mainTexture = null;
			signTexture.flip = UITexture.Flip.Nothing;
		}
		if (signLabel != null) {
			signLabel.text = labelText;
		}

		// Blocks showing for waitAfterHide seconds; CanShowAgain runs through Invoke by name.
		if (waitAfterHide != 0) {
			canShow = false;
			Invoke ("CanShowAgain", waitAfterHide);
		}

		currentShow = -1;
	}

	void CanShowAgain() {
		canShow = true;
	}

	/// <summary>
	/// Debug overlay in the top 60% of the screen with a font size of 16% of the screen height. At
	/// a height of 1080, the rect is 648 high and the font size is 172.
	/// </summary>
	void OnGUI() {
		if(_showDebugText) {

			int w = Screen.width;
			int h = Screen.height;
			
			GUIStyle style = new GUIStyle();
			
			Rect rect = new Rect(0, 0, w, h * 60 / 100);
			style.alignment = TextAnchor.MiddleCenter;
			style.fontSize = h * 16 / 100;
			style.normal.textColor = new Color (0.0f, 1.0f, 1.0f, 0.6f);
            string text = labelText;
			GUI.Label(rect, text, style);
		}
	}
}
