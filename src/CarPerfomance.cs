/*
 * Tunes one car's physics setup at race start from five stats: maxSpeed, acceleration, brake, kers
 * and drag. Start first works out a slot number for the car. Human cars then take their stats from
 * GameMaster, either championship saves or per-slot arrays. AI cars take them from the cup's token
 * rules. Start then schedules SetUpCarPlayer or SetUpCar 0.1 s later, or disables the component
 * when the cup turns the feature off for that kind of car. Both setup methods scale each stat's
 * shortfall from 10 by a DirectorUp._cup coefficient and apply it to RGKCar_Setup and
 * WheelMaterial values, so a stat of 10 leaves the car unchanged.
 */
using UnityEngine;
using RacingGameKit;
using RacingGameKit.RGKCar;

public class CarPerfomance : MonoBehaviour
{
    /// <summary>
    /// Set per car in the Inspector. It picks the human or AI branch in Start, which stat source is
    /// used, and which cup switch and setup method apply.
    /// </summary>
    public bool isPlayer;

    [HeaderAttribute("Debug -read only-")]
    public int position;
    /// <summary>
    /// AI stat level. It equals maxSpeed after the default table, or the token value in custom
    /// mode, e.g. 8 for slot 4 in the default table.
    /// </summary>
    public float tokens;

    /// <summary>
    /// Both flags are derived once from GameManager.GameplayMode in Start; when the mode is neither
    /// championship nor arcade, both stay false.
    /// </summary>
    bool isChampion = false;
    bool isArcade = false;

    /// <summary>
    /// Slot number. It indexes the GameMaster arrays for non-championship humans and selects the AI
    /// row in the default table or the custom distribution.
    /// </summary>
    int playerNum;

    /// <summary>
    /// Stat scale where 10 is neutral: the setup methods apply (10 - stat) times a coefficient, so
    /// lower stats weaken the car more.
    /// </summary>
    float maxSpeed;
    float acceleration;
    float brake;
    float kers;
    float drag;
    /// <summary>
    /// Copied into EngineData.Automatic and AutoReverse by both setup methods.
    /// </summary>
    bool isAutomatic;

    /// <summary>
    /// Serializable pairing of a slot number with a points total.
    /// </summary>
    [System.Serializable]
    public class PerfomanceSlot
    {
        public int points;
        public int playerNum;
        
        // Constructor which takes a parameter  
        public PerfomanceSlot(int num, int num2)
        {
            // Argument order matters: the first argument is the slot number and the second is the
            // points.
            playerNum = num;
            points = num2;
            Debug.Log("Well Done");
        }
    }

    RGKCar_Setup carSetup;
    private CarController carController;
    private GameManager gameManager;
    private GameMaster gameMaster;

    // Use this for initialization
    void Start()
    {
        // The components and singletons cached here are used again by the delayed setup methods.
        carSetup = GetComponent<RGKCar_Setup>();
        carController = GetComponent<CarController>();
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;

        // Sets the initial nitro fill; both setup methods repeat this assignment when they run.
        carSetup.Nitro.NitroLeft = DirectorUp._cup.startWithFullNitro ? carSetup.Nitro.InitialAmount : 0f;

        if (gameManager.GameplayMode == GameMode.Championship)
        {
            isChampion = true;
        }
        if (gameManager.GameplayMode == GameMode.Arcade)
        {
            isArcade = true;
        }

        // Championship cars and arcade AI cars take their slot from the cup's performance rule.
        // Arcade humans and all other modes use PlayerNum - 1, e.g. PlayerNum 1 gives slot 0. If
        // the rule matches no case, playerNum stays 0.
        if (isChampion || (isArcade && !isPlayer))
        {
            switch (DirectorUp._cup.perfomanceType)
            {
                case CupManager.PerfomanceType.ID:
                    // Reverses the numbering: PlayerNum 1 gives slot 19 and PlayerNum 20 gives
                    // slot 0, which in the default AI table are the weakest and strongest rows.
                    playerNum = 20 - carController.PlayerNum;
                    break;
                case CupManager.PerfomanceType.POSITION:
                    playerNum = carController.InitialPos;
                    break;
                case CupManager.PerfomanceType.NUMPLAYER:
                    playerNum = carController.joystickNum;
                    break;
            }
        }
        else
        {
            playerNum = carController.PlayerNum - 1;
        }

        this.position = playerNum;

        if (isPlayer)
        { //is Player

            if (isChampion)
            {
                // In two-player mode the per-player saves are read by PlayerNum. A PlayerNum other
                // than 1 or 2 matches neither branch and leaves the stats at their field values.
                if (gameMaster.TwoPlayers == true)
                {
                    if (carController.PlayerNum == 1)
                    {
                        maxSpeed = gameMaster.saveCarMaxSpeed1;
                        acceleration = gameMaster.saveCarAcceleration1;
                        brake = gameMaster.saveCarBrake1;
                        kers = gameMaster.saveCarKers1;
                        drag = gameMaster.saveCarDrag1;
                        // A traction value of 1 means automatic; any other value selects a manual
                        // gearbox.
                        isAutomatic = (gameMaster.saveCarTraction1 == 1) ? true : false;
                    }
                    else if (carController.PlayerNum == 2)
                    {
                        maxSpeed = gameMaster.saveCarMaxSpeed2;
                        acceleration = gameMaster.saveCarAcceleration2;
                        brake = gameMaster.saveCarBrake2;
                        kers = gameMaster.saveCarKers2;
                        drag = gameMaster.saveCarDrag2;
                        isAutomatic = (gameMaster.saveCarTraction2 == 1) ? true : false;
                    }
                }
                else
                {
                    maxSpeed = gameMaster.saveCarMaxSpeed;
                    acceleration = gameMaster.saveCarAcceleration;
                    brake = gameMaster.saveCarBrake;
                    kers = gameMaster.saveCarKers;
                    drag = gameMaster.saveCarDrag;
                    isAutomatic = (gameMaster.saveCarTraction == 1) ? true : false;
                }

                // Manual gearboxes get a short 0.05 clutch time; automatics keep whatever clutch
                // time the setup already has.
                if (!isAutomatic)
                    carSetup.EngineData.ClutchTime = 0.05f;
            }
            else
            {
                // Non-championship humans index every GameMaster array with PlayerNum - 1, so each
                // array needs an entry at that index.
                maxSpeed = gameMaster.carMaxSpeed[playerNum];
                acceleration = gameMaster.carAcceleration[playerNum];
                brake = gameMaster.carBrake[playerNum];
                kers = gameMaster.carKers[playerNum];
                drag = gameMaster.carDrag[playerNum];
                isAutomatic = (gameMaster.carTraction[playerNum] == 1) ? true : false;

                if (!isAutomatic)
                    carSetup.EngineData.ClutchTime = 0.05f;
            }

        }
        else
        { //is IA

            // AI cars are always automatic, whichever distribution applies.
            isAutomatic = true;

            if (DirectorUp._cup.useCustomDistibution)
            {
                // Falls back to defaultTokens when the slot is past the array end, e.g. slot 12
                // with a 10-entry array.
                if (playerNum < DirectorUp._cup.AITokensDistribution.Length)
                {
                    tokens = DirectorUp._cup.AITokensDistribution[playerNum];
                }
                else
                {
                    tokens = DirectorUp._cup.defaultTokens;
                }

                // A single token value drives all five stats equally.
                maxSpeed = tokens;
                acceleration = tokens;
                brake = tokens;
                kers = tokens;
                drag = tokens;
            }
            else
            {
                // Default table: each stat = 10 - 0.5 × slot. Slot 0 gives 10, slot 4 gives 8 and
                // slot 19 gives 0.5. Slots outside 0–19 match no case and keep the stats' previous
                // values, which are 0 on a fresh component.
                switch (playerNum)
                {
                    case 19:
                        maxSpeed = 0.5f;
                        acceleration = 0.5f;
                        brake = 0.5f;
                        kers = 0.5f;
                        drag = 0.5f;
                        break;
                    case 18:
                        maxSpeed = 1f;
                        acceleration = 1f;
                        brake = 1f;
                        kers = 1f;
                        drag = 1f;
                        break;
                    case 17:
                        maxSpeed = 1.5f;
                        acceleration = 1.5f;
                        brake = 1.5f;
                        kers = 1.5f;
                        drag = 1.5f;
                        break;
                    case 16:
                        maxSpeed = 2f;
                        acceleration = 2f;
                        brake = 2f;
                        kers = 2f;
                        drag = 2f;
                        break;
                    case 15:
                        maxSpeed = 2.5f;
                        acceleration = 2.5f;
                        brake = 2.5f;
                        kers = 2.5f;
                        drag = 2.5f;
                        break;
                    case 14:
                        maxSpeed = 3f;
                        acceleration = 3f;
                        brake = 3f;
                        kers = 3f;
                        drag = 3f;
                        break;
                    case 13:
                        maxSpeed = 3.5f;
                        acceleration = 3.5f;
                        brake = 3.5f;
                        kers = 3.5f;
                        drag = 3.5f;
                        break;
                    case 12:
                        maxSpeed = 4f;
                        acceleration = 4f;
                        brake = 4f;
                        kers = 4f;
                        drag = 4f;
                        break;
                    case 11:
                        maxSpeed = 4.5f;
                        acceleration = 4.5f;
                        brake = 4.5f;
                        kers = 4.5f;
                        drag = 4.5f;
                        break;
                    case 10:
                        maxSpeed = 5f;
                        acceleration = 5f;
                        brake = 5f;
                        kers = 5f;
                        drag = 5f;
                        break;
                    case 9:
                        maxSpeed = 5.5f;
                        acceleration = 5.5f;
                        brake = 5.5f;
                        kers = 5.5f;
                        drag = 5.5f;
                        break;
                    case 8:
                        maxSpeed = 6f;
                        acceleration = 6f;
                        brake = 6f;
                        kers = 6f;
                        drag = 6f;
                        break;
                    case 7:
                        maxSpeed = 6.5f;
                        acceleration = 6.5f;
                        brake = 6.5f;
                        kers = 6.5f;
                        drag = 6.5f;
                        break;
                    case 6:
                        maxSpeed = 7f;
                        acceleration = 7f;
                        brake = 7f;
                        kers = 7f;
                        drag = 7f;
                        break;
                    case 5:
                        maxSpeed = 7.5f;
                        acceleration = 7.5f;
                        brake = 7.5f;
                        kers = 7.5f;
                        drag = 7.5f;
                        break;
                    case 4:
                        maxSpeed = 8f;
                        acceleration = 8f;
                        brake = 8f;
                        kers = 8f;
                        drag = 8f;
                        break;
                    case 3:
                        maxSpeed = 8.5f;
                        acceleration = 8.5f;
                        brake = 8.5f;
                        kers = 8.5f;
                        drag = 8.5f;
                        break;
                    case 2:
                        maxSpeed = 9f;
                        acceleration = 9f;
                        brake = 9f;
                        kers = 9f;
                        drag = 9f;
                        break;
                    case 1:
                        maxSpeed = 9.5f;
                        acceleration = 9.5f;
                        brake = 9.5f;
                        kers = 9.5f;
                        drag = 9.5f;
                        break;
                    case 0:
                        maxSpeed = 10f;
                        acceleration = 10f;
                        brake = 10f;
                        kers = 10f;
                        drag = 10f;
                        break;
                }

                // Lowers every stat by 0.5 after the table, e.g. slot 0 becomes 9.5 and slot 19
                // becomes 0. It applies only in the default-table path, not with a custom
                // distribution.
                if (DirectorUp._cup.StartOnFirstIA)
                {
                    maxSpeed -= 0.5f;
                    acceleration -= 0.5f;
                    brake -= 0.5f;
                    kers -= 0.5f;
                    drag -= 0.5f;
                }
            }

            // Records the final level, including the StartOnFirstIA reduction.
            tokens = maxSpeed;
        }

        // The 0.1 s delay is scheduled by method name through Invoke, so renaming the setup
        // methods would stop them from running. The return skips the disable at the end.
        if (isPlayer && DirectorUp._cup.PlayerEnableCarPerformance)
        {
            Invoke("SetUpCarPlayer", 0.1f);
            return;
        }
        if (!isPlayer && DirectorUp._cup.IAEnableCarPerformance)
        {
            Invoke("SetUpCar", 0.1f);
            return;
        }
        // Reached when the cup switch for this car type is off: no setup runs and the component is
        // disabled, while the stats stay readable through dragValue.
        enabled = false;
    }

    /// <summary>
    /// Read-only access to the drag stat chosen in Start.
    /// </summary>
    public float dragValue
    {
        get
        {
            return drag;
        }
    }

    /// <summary>
    /// Each stat's shortfall d = 10 - stat scales a cup coefficient. With maxSpeed 8 and finalDrive
    /// 0.1, the final ratio grows by 0.2; with acceleration 8 and engineTorque 50, the maximum
    /// torque drops by 100. Edits are relative to the current values, so a second call compounds
    /// them. A stat above 10, possible with custom tokens, makes d negative and moves each value
    /// the other way.
    /// </summary>
    public void SetUpCar()
    {
        carSetup.Nitro.NitroLeft = DirectorUp._cup.startWithFullNitro ? carSetup.Nitro.InitialAmount : 0f;
        carSetup.EngineData.GearFinalRatio += (10f - maxSpeed) * DirectorUp._cup.finalDrive;
        // Captured after the adjustment, so the stored AI final gear already includes the maxSpeed
        // shortfall.
        carController.originalIAFinalGear = carSetup.EngineData.GearFinalRatio;
        carSetup.EngineData.EngineMaxTorque -= (10f - acceleration) * DirectorUp._cup.engineTorque;
        carSetup.WheelData.FrontBrakeTorque -= (10f - brake) * DirectorUp._cup.frontBrakeTorque;
        carSetup.WheelData.RearBrakeTorque -= (10f - brake) * DirectorUp._cup.rearBrakeTorque;
        carSetup.WheelData.HandBrakeTorqueFront -= (10f - brake) * DirectorUp._cup.frontHandBrakeTorque;
        carSetup.WheelData.HandBrakeTorque -= (10f - brake) * DirectorUp._cup.rearHandBrakeTorque;
        carSetup.Nitro.ForceAdd -= (10f - kers) * DirectorUp._cup.turboPower;

        //Wheel colliders
        WheelMaterial wheel = GetComponentInChildren<WheelMaterial>();
        // The first WheelMaterial found on this object or its children is edited. All five surface
        // profiles get the same reduction, with separate front and rear coefficients, e.g. drag 6
        // and frontWheelGrip 0.05 lowers each front wheelGrip by 0.2.
        wheel.road.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGrip;
        wheel.grass.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGrip;
        wheel.snow.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGrip;
        wheel.sand.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGrip;
        wheel.glass.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGrip;

        wheel.road.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGrip;
        wheel.grass.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGrip;
        wheel.snow.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGrip;
        wheel.sand.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGrip;
        wheel.glass.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGrip;

        // Sideways grip follows the same drag shortfall but uses its own front and rear
        // coefficients.
        wheel.road.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGrip;
        wheel.grass.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGrip;
        wheel.snow.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGrip;
        wheel.sand.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGrip;
        wheel.glass.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGrip;

        wheel.road.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGrip;
        wheel.grass.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGrip;
        wheel.snow.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGrip;
        wheel.sand.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGrip;
        wheel.glass.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGrip;

        // Raised only after every grip value has been changed.
        carController.reloadMaterials = true;
        // The gearbox mode and auto-reverse both follow the traction choice made in Start.
        carSetup.EngineData.Automatic = isAutomatic;
        carSetup.EngineData.AutoReverse = isAutomatic;
    }

    /// <summary>
    /// Same sequence as SetUpCar but with the *Human coefficients, and it does not store
    /// originalIAFinalGear.
    /// </summary>
    public void SetUpCarPlayer()
    {
        carSetup.Nitro.NitroLeft = DirectorUp._cup.startWithFullNitro ? carSetup.Nitro.InitialAmount : 0f;
        carSetup.EngineData.GearFinalRatio += (10f - maxSpeed) * DirectorUp._cup.finalDriveHuman;
        carSetup.EngineData.EngineMaxTorque -= (10f - acceleration) * DirectorUp._cup.engineTorqueHuman;
        carSetup.WheelData.FrontBrakeTorque -= (10f - brake) * DirectorUp._cup.frontBrakeTorqueHuman;
        carSetup.WheelData.RearBrakeTorque -= (10f - brake) * DirectorUp._cup.rearBrakeTorqueHuman;
        carSetup.WheelData.HandBrakeTorqueFront -= (10f - brake) * DirectorUp._cup.frontHandBrakeTorqueHuman;
        carSetup.WheelData.HandBrakeTorque -= (10f - brake) * DirectorUp._cup.rearHandBrakeTorqueHuman;
        carSetup.Nitro.ForceAdd -= (10f - kers) * DirectorUp._cup.turboPowerHuman;

        //Wheel colliders
        WheelMaterial wheel = GetComponentInChildren<WheelMaterial>();
        wheel.road.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGripHuman;
        wheel.grass.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGripHuman;
        wheel.snow.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGripHuman;
        wheel.sand.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGripHuman;
        wheel.glass.frontAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.frontWheelGripHuman;

        wheel.road.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGripHuman;
        wheel.grass.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGripHuman;
        wheel.snow.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGripHuman;
        wheel.sand.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGripHuman;
        wheel.glass.rearAttributes.wheelGrip -= (10f - drag) * DirectorUp._cup.rearWheelGripHuman;

        wheel.road.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGripHuman;
        wheel.grass.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGripHuman;
        wheel.snow.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGripHuman;
        wheel.sand.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGripHuman;
        wheel.glass.frontAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.frontWheelSideGripHuman;

        wheel.road.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGripHuman;
        wheel.grass.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGripHuman;
        wheel.snow.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGripHuman;
        wheel.sand.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGripHuman;
        wheel.glass.rearAttributes.sideGrip -= (10f - drag) * DirectorUp._cup.rearWheelSideGripHuman;

        carController.reloadMaterials = true;
        carSetup.EngineData.Automatic = isAutomatic;
        carSetup.EngineData.AutoReverse = isAutomatic;
    }


}
