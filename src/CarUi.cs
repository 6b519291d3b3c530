/*
 * Drives one player's race HUD: position, speed, laps, nitro or turbo-mix bars, RPM lights,
 * speedometer needle and gear. Start claims a camera slot, reads the cup settings in DirectorUp to
 * show or hide widgets, and schedules Initialization 0.1 s later. Initialization, or later
 * ChangeTarget, binds the HUD to a car and sets canWork. From then on each Update pulls fresh
 * values from the car in GetReferences, redraws them in UpdateUI, records the standing in
 * GameMaster while the race runs, and hides the HUD once the player has finished outside
 * multiplayer.
 */
using UnityEngine;
using DG.Tweening;
using RacingGameKit.Sounds;
using RacingGameKit;
using RacingGameKit.RGKCar;
using UnityEngine.UI;

public class CarUI : MonoBehaviour
{

    /// <summary>
    /// Zero-based player index; Initialization matches it against CarController.PlayerNum - 1, and
    /// Start uses it to pick the P1 to P4 traction dial.
    /// </summary>
    public int PlayerNumber;
    /// <summary>
    /// Stays false until Initialization or ChangeTarget has cached the car's components; Update
    /// does nothing before then.
    /// </summary>
    private bool canWork = false;

    //HUD Ui Elements
    public UILabel position;
    public UILabel positionName;
    public UILabel velocity;
    public UILabel velocityName;
    public UILabel lapUI;
    public UIProgressBar nitroBar;
    public UILabel nitroLabel;
    public UIProgressBar turboMixBar;
    /// <summary>
    /// Child texture named Target of the turbo-mix bar, found in Start and sized to mark the target
    /// range.
    /// </summary>
    private UITexture turboMixTarget;
    private bool nitroBarInitialized = false;
    public UIProgressBar raceProgress;
    public UITexture minimap;
    public UITexture traffic;
    public UITexture mirror;
    public Transform rpmSlotRoot;
    public UILabel gearLabel;
    public UITexture speedometerBackground;
    public UITexture speedometerNeedle;
    private bool speedometerModeOn = true;
    public GameObject speedometerRef;
    public Color gearRearColor = Color.red;
    public Color gearNormalColor = Color.white;
    public Color gearMaxColor = Color.yellow;
    /// <summary>
    /// Needle angles in degrees for zero RPM and for RPMNeedleMaxValue; UpdateUI sweeps the needle
    /// between them in proportion to engine RPM.
    /// </summary>
    public float RPMNeedleMinValueAngle = -134f;
    public float RPMNeedleMaxValueAngle = -0f;
    public float RPMNeedleMaxValue = 9000.0f;

    //End HUD Ui Elements

    private GameObject[] players;
    private GameObject targetPlayer;
    private DirectorUp directorUp;
    private int playerStanding;
    private float playerSpeed;
    private int lap;
    private int laps;
    private float auxRPM;

    private int slotIndex;
    private int number;

    private RacingGameKit.Racer_Register register;

    private RacingGameKit.RGKCar.RGKCar_Engine engine;

    private RacingGameKit.Race_Manager raceManager;

    private RacingGameKit.RGKCar.RGKCar_Setup setup;

    private CarController controller;
    private GameObject[] rpmSlots;

    private GameMaster gameMaster;
    private GameManager gameManager;

    public Texture2D speedOMeterDial;
    public Texture2D speedOMeterPointer;
    public float maxSpeed = 150;
    public int minAnglePointer = -90;
    public int maxAnglePointer = 180;

    // Start is called before the first frame update
    void Start()
    {
        gameMaster = GameMaster.Instance;
        gameManager = GameManager.Instance;
        directorUp = FindObjectOfType<DirectorUp>();

		// Binding to a car is deferred by 0.1 s; canWork keeps Update from touching the car
		// references until Initialization has set them.
		canWork = false;
        Invoke("Initialization", 0.1f);

		if(GameObject.Find("_RaceManager")) {
			raceManager = GameObject.Find("_RaceManager").GetComponent<Race_Manager>();
		}

        // Takes the shared counter's current value; the increment a few lines below hands the next
        // HUD the following number.
        number = gameMaster.cameraUsedSlots;

        // The RPM lights are rpmSlotRoot's direct children in sibling order, so child i is the
        // light for band i in UpdateUI.
        if(rpmSlotRoot != null) {
		    rpmSlots = new GameObject[rpmSlotRoot.childCount];
		    for(int i = 0; i < rpmSlots.Length; i++)
		    {
		        rpmSlots[i] = rpmSlotRoot.transform.GetChild(i).gameObject;
		    }
        }

		gameMaster.cameraUsedSlots++;

        if (DirectorUp._speedometerModeOn)
        {
            speedometerModeOn = true;
        }
        else
        {
            speedometerModeOn = false;
        }

        // In speedometer mode the RPM light bar is hidden and each optional widget is shown only
        // if the cup asks for it. The nitro bar starts hidden; Update reveals it once the race
        // starts.
        if (speedometerModeOn)
        {
            if(rpmSlotRoot != null) {
                rpmSlotRoot.transform.parent.gameObject.SetActive(false);
            }

            nitroBar.gameObject.SetActive(false);
            if(turboMixBar != null)
            {
                turboMixBar.gameObject.SetActive(DirectorUp._cup.turboMix);
                foreach (UITexture texture in turboMixBar.gameObject.transform.GetComponentsInChildren<UITexture>())
                {
                    if (texture.name == "Target")
                    {
                        turboMixTarget = texture;
                        break;
                    }
                }
                // The bar is treated as 192 units wide, centred at zero, with the target range in
                // percent; size is rounded up to even so size / 2 is exact. Example: ini 40, end
                // 65 give 25 / 100 * 192 = 48 wide, placed at 76.8 - 96 + 24 = 4.8, covering -19.2
                // to 28.8.
                int size = (int)(((float)DirectorUp._cup.tmTargetEnd - (float)DirectorUp._cup.tmTargetIni) / 100f * 192f);
                if (size % 2 != 0) size++;
                turboMixTarget.SetDimensions(size, 20);
                turboMixTarget.transform.localPosition = new Vector3((((float)DirectorUp._cup.tmTargetIni/100) * 192) - 96 + (size / 2), 0, 0);
                // In turbo-mix mode nitroLabel is replaced by the bar's child label named Turbo,
                // which UpdateUI fills with the TurboMix count.
                if (DirectorUp._cup.turboMix)
                {
                    foreach (UILabel label in turboMixBar.gameObject.transform.GetComponentsInChildren<UILabel>())
                    {
                        if (label.name == "Turbo")
                        {
                            nitroLabel = label;
                            break;
                        }
                    }
                }
            }

            if (raceProgress != null)
            {
                raceProgress.gameObject.SetActive(DirectorUp._cup.showRaceProgress);
            }

            if(minimap != null)
            {
                minimap.gameObject.SetActive(DirectorUp._cup.showMinimapCirculo);
            }

            if (traffic != null)
            {
                traffic.gameObject.SetActive(DirectorUp._cup.showMinimapTraffic);
            }

            if (mirror != null)
            {
                mirror.gameObject.SetActive(DirectorUp._cup.activeRearviewCamera);
            }

            if (lapUI != null)
            {
                lapUI.parent.gameObject.SetActive(DirectorUp._cup.showLapCounter);
            }

            // Switches off the camera rendering a hidden minimap, not only its widget;
            // GameObject.Find returns only active objects, so an already inactive camera object is
            // left as it is.
            if (!DirectorUp._cup.showMinimapCirculo)
            {
                GameObject mmobj = GameObject.Find("MinimapCamera");
                if (mmobj && mmobj.GetComponentInChildren<Camera>() != null)
                {
                    mmobj.GetComponentInChildren<Camera>().enabled = false;
                    mmobj.SetActive(false);
                }
            }

            if (!DirectorUp._cup.showMinimapTraffic)
            {
                GameObject mmobj = GameObject.Find("TrafficCamera");
                if (mmobj && mmobj.GetComponentInChildren<Camera>() != null)
                {
                    mmobj.GetComponentInChildren<Camera>().enabled = false;
                    mmobj.SetActive(false);
                }
            }
        }

        if (speedometerBackground != null)
        {
            // PlayerNumber 0 to 3 picks the automatic or manual traction dial for players 1 to 4;
            // other values keep the texture already assigned.
            switch (PlayerNumber)
            {
                case 0:
                    speedometerBackground.mainTexture = DirectorUp._useAutomaticTractionP1 ? DirectorUp._automaticTractionTexture : DirectorUp._manualTractionTexture;
                    break;
                case 1:
                    speedometerBackground.mainTexture = DirectorUp._useAutomaticTractionP2 ? DirectorUp._automaticTractionTexture : DirectorUp._manualTractionTexture;
                    break;
                case 2:
                    speedometerBackground.mainTexture = DirectorUp._useAutomaticTractionP3 ? DirectorUp._automaticTractionTexture : DirectorUp._manualTractionTexture;
                    break;
                case 3:
                    speedometerBackground.mainTexture = DirectorUp._useAutomaticTractionP4 ? DirectorUp._automaticTractionTexture : DirectorUp._manualTractionTexture;
                    break;
            }
        }

        if(velocityName != null)
        {
            velocityName.text = DirectorUp._useMPHLabelSpeed ? "Mph" : "Kmh";
        }
    }

    void Update()
    {
        //Si el log está activado aquí no hay actualizaciones
        if (Manager_Input._logCanvas != null && Manager_Input._logCanvas.activeSelf)
            return;

        if (canWork)
        {
			GetReferences();
			UpdateUI();

            // Runs once: on the first frame where the controller reports nitro initialised and the
            // race has started, the bar appears only for cups with nitrous and without turbo mix.
            if (!nitroBarInitialized && controller.nitroInicialization && raceManager.IsRaceStarted)
            {
                if(nitroBar != null)
                {
                    nitroBar.gameObject.SetActive(DirectorUp._cup.haveNitrous && !DirectorUp._cup.turboMix);
                }
                nitroBarInitialized = true;
            }

			// While the race and this racer are still running, the standing is copied to
			// GameMaster every frame, to the per-player field in two-player mode, so it holds the
			// last position before finishing.
			if(!raceManager.IsRaceFinished && !controller.racerRegister.IsRacerFinished && !controller.racerFinished) {
                if(gameMaster.TwoPlayers) {
                    if(controller.PlayerNum == 1) {
                        gameMaster.previousStanding1 = playerStanding;
                    } else if(controller.PlayerNum == 2) {
                        gameMaster.previousStanding2 = playerStanding;
                    }
                } else {
                    gameMaster.previousStanding = playerStanding;
                }
            } else {
                //The gameManager tells if a player finished
                bool playerFinished = false;
                // joystickNum 1 to 4 selects the matching GameManager flag; any other value leaves
                // playerFinished false.
                switch (controller.joystickNum)
                {
                    case 1:
                        playerFinished = GameManager.Instance.isPlayer1finished;
                        break;
                    case 2:
                        playerFinished = GameManager.Instance.isPlayer2finished;
                        break;
                    case 3:
                        playerFinished = GameManager.Instance.isPlayer3finished;
                        break;
                    case 4:
                        playerFinished = GameManager.Instance.isPlayer4finished;
                        break;
                    default:
                        break;
                }

                // In these two modes a racer also counts as finished when the time-attack race is
                // over or lost and the controller marks its time-attack finish.
                if (DirectorUp._cup.gameMode == GameMode.WorldRallyCup || DirectorUp._cup.gameMode == GameMode.Arcade)
                {
                    //If time needed to finish the track is over
                    if ((TimeAttackManager.isRaceFinished || TimeAttackManager.isGameOver) && controller.racerFinishedTimeAttack) playerFinished = true;
                }

                // Deactivating the HUD object stops its Update; in multiplayer the HUD stays up
                // after finishing.
                if (playerFinished && DirectorUp._gameMode != GameMode.Multiplayer)
                { 
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Picks the Player-tagged car whose one-based PlayerNum minus one equals PlayerNumber, so
    /// PlayerNumber 1 matches PlayerNum 2; with no match it falls back to the car at index
    /// PlayerNumber of the tag search. It then caches the car's components and zeroes the stored
    /// previous standing before enabling Update.
    /// </summary>
    void Initialization()
    {
        players = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].GetComponent<CarController>().PlayerNum - 1 == PlayerNumber)
            {
                targetPlayer = players[i];
                break;
            }
        }

        if (targetPlayer == null)
        {
            targetPlayer = players[PlayerNumber];
        }

        register = targetPlayer.GetComponent<Racer_Register>();
        engine = targetPlayer.GetComponent<RGKCar_Engine>();
        setup = targetPlayer.GetComponent<RGKCar_Setup>();
        controller = targetPlayer.GetComponent<CarController>();

        playerStanding = 0;
        if(gameMaster.TwoPlayers) {
            if(controller.PlayerNum == 1) {
                gameMaster.previousStanding1 = 0;
            } else if(controller.PlayerNum == 2) {
                gameMaster.previousStanding2 = 0;
            }
        } else {
            gameMaster.previousStanding = 0;
        }
        canWork = true;
    }

    /// <summary>
    /// Rebinds the HUD to another car; raceManager and the standings already stored in GameMaster
    /// are kept as they are.
    /// </summary>
    public void ChangeTarget(GameObject player)
    {
        targetPlayer = player;

        register = targetPlayer.GetComponent<Racer_Register>();
        engine = targetPlayer.GetComponent<RGKCar_Engine>();
        setup = targetPlayer.GetComponent<RGKCar_Setup>();
        controller = targetPlayer.GetComponent<CarController>();

        canWork = true;
    }

    /// <summary>
    /// Samples what UpdateUI draws: speed in mph or km/h following DirectorUp._useMPHLabelSpeed,
    /// and RPM as a fraction of the engine maximum, e.g. 4500 of 9000 gives 0.5.
    /// </summary>
    void GetReferences()
    {
        playerStanding = register.RacerStanding;
        playerSpeed = DirectorUp._useMPHLabelSpeed ? engine.SpeedAsMile : engine.SpeedAsKM;
        lap = register.GamerCurrentLap;
        laps = raceManager.RaceLaps;
        auxRPM = engine.RPM / setup.EngineData.EngineMaxRPM;
    }

    void UpdateUI()
    {
        // The bar value is NitroLeft / 5, so 2.5 left fills half. A non-zero
        // _minAmountTurboLeftPlayer switches the fill texture: above min / InitialAmount (0.2 for
        // min 1, initial 5) the ready texture, otherwise the not-ready one, which is set only
        // while nitro is not in use.
        nitroBar.value = setup.Nitro.NitroLeft / 5f;
        if (DirectorUp._minAmountTurboLeftPlayer != 0.0f)
        {
            if (nitroBar.value > DirectorUp._minAmountTurboLeftPlayer / setup.Nitro.InitialAmount)
            {
                if(DirectorUp._turboReadyTexture != null)
                {
                    nitroBar.foregroundWidget.mainTexture = DirectorUp._turboReadyTexture;
                }
            }
            else
            {
                if(DirectorUp._turboNotReadyTexture != null && !engine.UseNitro)
                {
                    nitroBar.foregroundWidget.mainTexture = DirectorUp._turboNotReadyTexture;
                }
            }
        }

        // With stocked nitros the label shows the remaining count, e.g. Turbo x2; in turbo-mix
        // mode the block below overwrites it with the TurboMix wording.
        if (nitroLabel != null)
        {
            if (setup.Nitro.stockNitros)
            {
                nitroLabel.text = "Turbo x" + setup.Nitro.nitroStockLeft.ToString();
            }
        }

        if (turboMixBar != null)
        {
            if (DirectorUp._cup.turboMix)
            {
                turboMixBar.value = setup.Nitro.turboMixValue;
                if (nitroLabel != null)
                {
                    if (setup.Nitro.stockNitros)
                    {
                        nitroLabel.text = "TurboMix x" + setup.Nitro.nitroStockLeft.ToString();
                    }
                }
            }
        }

        // Training hides the lap counter's parent every frame; other modes show current over total
        // laps, e.g. 2 / 3.
        if(gameManager.GameplayMode == GameMode.Training)
        {
            lapUI.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            lapUI.text = lap.ToString() + " / " + laps.ToString();
        }

        // Racing modes show the standing with its own colour and localised name for first, second
        // and third; any other standing, including 0 or 5 and above, uses the LABEL_FOURTH text.
        // Training, None and other modes hide the position.
        switch (DirectorUp._gameMode)
        {
            case GameMode.None:
                position.enabled = false;
                positionName.text = "";
                break;
            case GameMode.Championship:
            case GameMode.Multiplayer:
            case GameMode.WorldRallyCup:
            case GameMode.Arcade:
                position.enabled = DirectorUp._cup.showPositionLabel;
                position.text = playerStanding.ToString();
                switch (playerStanding)
                {
                    case 1:
                        position.gradientBottom = new Color32(246, 209, 4, 255);
                        positionName.gradientBottom = new Color32(246, 209, 4, 255);
                        positionName.text = Localization.instance.Get("LABEL_FIRST");
                    break;
                    case 2:
                        position.gradientBottom = Color.gray;
                        positionName.gradientBottom = Color.gray;
                        positionName.text = Localization.instance.Get("LABEL_SECOND");
                    break;
                    case 3:
                        position.gradientBottom = new Color32(199, 119, 34, 255);
                        positionName.gradientBottom = new Color32(199, 119, 34, 255);
                        positionName.text = Localization.instance.Get("LABEL_THIRD");
                    break;
                    default:
                        position.gradientBottom = new Color32(19, 38, 89, 255);
                        positionName.gradientBottom = new Color32(19, 38, 89, 255);
                        positionName.text = Localization.instance.Get("LABEL_FOURTH");
                    break;
                }
                break;
            // Time trial reuses the position label for the total race time, moving it to x 1040,
            // enlarging and left-aligning it every frame; positionName keeps whatever text it had.
            case GameMode.TimeTrial:
                position.enabled = true;
                position.transform.localPosition = new Vector3(1040, position.transform.localPosition.y, position.transform.localPosition.z);
                position.fontSize = 60;
                position.alignment = NGUIText.Alignment.Left;
                position.text = gameManager.FormatTime(raceManager.TimeTotal, true, 3, true);
                break;
            case GameMode.Training:
                position.enabled = false;
                positionName.text = "";
                break;
            default:
                position.enabled = false;
                positionName.text = "";
                break;
        }

        velocity.text = playerSpeed.ToString("F0");

        // Maps the RPM fraction to one of eight light bands, 0 to 7; for example 0.5 falls in 0.45
        // to 0.50 and gives 3, and 0.9 gives 6.
        if (auxRPM <= 0.15f)
        {
            slotIndex = 0;
        } else if (auxRPM > 0.15f && auxRPM <= 0.30f)
        {
            slotIndex = 1;
        } else if (auxRPM > 0.30f && auxRPM <= 0.45f)
        {
            slotIndex = 2;
        } else if (auxRPM > 0.45f && auxRPM <= 0.50f)
        {
            slotIndex = 3;
        } else if (auxRPM > 0.50f && auxRPM <= 0.65f)
        {
            slotIndex = 4;
        } else if (auxRPM > 0.65f && auxRPM < 0.80f)
        {
            slotIndex = 5;
        } else if (auxRPM > 0.80f && auxRPM <= 0.95f)
        {
            slotIndex = 6;
        } else if (auxRPM > 0.95f)
        {
            slotIndex = 7;
        }

        // Outside neutral, slots 0 through slotIndex are lit and the rest switched off; with
        // slotIndex 3 and eight slots, the first four light.
        if (engine.Gear != 0)
        {
            for (int i = 0; i < rpmSlots.Length; i++)
            {
                rpmSlots[i].SetActive(true);
            }

            for (int i = 0; i < rpmSlots.Length; i++)
            {
                if (i > slotIndex)
                {
                    rpmSlots[i].SetActive(false);
                }
            }
            #region Speedometer
            if (speedometerNeedle != null)
            {
                // With the defaults, min -134 and max 0, the sweep is 180 + 46 - 0 = 226 degrees
                // and the angle is 226 - RPM / 9000 * 226: 226 (the same as -134) at 0 RPM, 113 at
                // 4500 and 0 at 9000.
                var totalRotationAngle = 180 + (180 + RPMNeedleMinValueAngle) - RPMNeedleMaxValueAngle;
                var diff = engine.RPM / RPMNeedleMaxValue;
                var rotationPoint = 180 + (180 + RPMNeedleMinValueAngle) - diff * totalRotationAngle;
                speedometerNeedle.transform.eulerAngles = new Vector3(0, 0, rotationPoint);
            }
            #endregion
        } else if (engine.SpeedAsKM <= 5.0f) {
            // In neutral at 5 km/h or less the needle rests at the minimum angle; in neutral above
            // that speed the needle and the lights keep their last state.
            if(speedometerNeedle != null) {
                speedometerNeedle.transform.eulerAngles = new Vector3(0, 0, RPMNeedleMinValueAngle);
            }
        }

        // Gear 0 shows N, -1 shows R in the reverse colour, and the controller's maxEngineGears
        // gear gets the max colour.
        if (engine.Gear == 0)
        {
            gearLabel.color = gearNormalColor;
            gearLabel.text = "N";
        }
        else if (engine.Gear == -1)
        {
            gearLabel.color = gearRearColor;
            gearLabel.text = "R";
        }
        else
        {
            if (engine.Gear == controller.maxEngineGears)
            {
                gearLabel.color = gearMaxColor;
            }
            else
            {
                gearLabel.color = gearNormalColor;
            }
            gearLabel.text = engine.Gear.ToString();
        }
    }
}
