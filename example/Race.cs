// The track scenes: what every race scene holds ("_RaceManager", "_GameplayManager", "_UI" with the
// pause menu and the result screens, "_WayPoints", the start lights, the camera rig and HUD) and the
// cars the race spawns. A lap is: the car enters the points of "_WayPoints" in order, then the first
// again ("enter <car> WP1" ... "enter <car> WP0"). Human cars are named after their CarType, AI cars
// "AI_<n>" (after the cup's aiCarPrefabs) or "AI" (offroad, by difficulty; "AI_F1").
using System.Collections.Generic;
using RacingGameKit;
using RacingGameKit.RGKCar;
using RacingGameKit.Racers;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Sizes every per-racer table built here: the AI prefab slots, the sixteen lap rows of
        /// CountLap and the sixteen result rows. It matches the sixteen entries of the points
        /// table.
        /// </summary>
        public const int MaxRacers = 16;
        /// <summary>
        /// Sets how many WP points, WPEx points and guide points each track gets, all 100 units
        /// apart along z. With 4 the main points sit at z 0, 100, 200 and 300, and a lap runs WP1,
        /// WP2, WP3 and back to WP0.
        /// </summary>
        public const int WayPointCount = 4;

        /// <summary>
        /// Prefab caches for the whole program. A car key is "H:" or "A:" plus its name, so one
        /// name can exist once as a human car and once as an AI car. A repeated call returns the
        /// cached object untouched: a second Car("Jeep", true, CarType.Land) still gives the car
        /// whose idCarName is "Jeep".
        /// </summary>
        static readonly Dictionary<string, GameObject> cars = new Dictionary<string, GameObject>();
        /// <summary>
        /// Rigs are keyed by name alone, so the player count given with a name counts only on the
        /// first call.
        /// </summary>
        static readonly Dictionary<string, GameObject> rigs = new Dictionary<string, GameObject>();

        // The game that is running (the track scenes are shared by name between the games).
        static Game Current
        {
            // Scans Games on every access and returns the first game whose Type equals
            // DirectorUp._gameType.
            get
            {
                foreach (Game g in Games)
                {
                    if (g.Type == DirectorUp._gameType)
                        return g;
                }
                // When no game matches, the first entry is used, so Games must not be empty.
                return Games[0];
            }
        }

        // A car prefab: the controller, the RGK engine, setup, racer and AI driver, the performance
        // tuning, the body and chassis colliders the triggers look for and the camera target.
        public static GameObject Car(string name, bool human, CarType type = CarType.Jeep)
        {
            // The key prefix keeps human and AI builds of one name apart.
            string key = (human ? "H:" : "A:") + name;
            GameObject car;
            // On a cache hit the method returns before any setup, so each key is configured once.
            if (cars.TryGetValue(key, out car))
                return car;
            car = Host.Prefab(name);
            if (human)
                car.tag = "Player";
            // Every car gets the same Rigidbody, engine, brake and nitro values whether human or
            // AI; the type argument only changes idCarName.
            Add<Rigidbody>(car);
            RGKCar_Setup setup = Add<RGKCar_Setup>(car);
            setup.EngineData.EngineMaxRPM = 8000f;
            setup.EngineData.EngineMaxTorque = 400f;
            setup.EngineData.GearFinalRatio = 4f;
            setup.WheelData.FrontBrakeTorque = 1500f;
            setup.WheelData.RearBrakeTorque = 1000f;
            setup.WheelData.HandBrakeTorque = 1000f;
            setup.EngineData.Automatic = true;
            setup.Nitro.NitroEnable = true;
            setup.Nitro.InitialAmount = 5f;
            setup.Nitro.ForceAdd = 3000f;
            setup.Nitro.RefillSpeed = 1f;
            setup.Nitro.maxNitroStock = 3;
            Add<RGKCar_Engine>(car);
            Add<RGKCar_CarAudioAdvanced>(car);
            // Human cars register as "Player", AI cars with an empty name.
            Add<Racer_Register>(car).RacerName = human ? "Player" : "";
            Add<RGK_Racer_Pro_AI>(car);
            Add<LightsSetup>(car);
            CarController controller = Add<CarController>(car);
            controller.isPlayer = human;
            // A human car's id is its CarType name, e.g. CarType.Land gives "Land". The F1 car
            // passes CarType.Black, so it gets "Black" while its leaderboard name is "F1".
            controller.idCarName = human ? type.ToString() : "";
            // The leaderboard name is the prefab name for humans and AI alike, e.g. "AI" or
            // "AI_F1".
            controller.leaderboardName = name;
            controller.canCarRespawn = true;
            Add<CarPerfomance>(car).isPlayer = human;
            // One box collider sits on the root as the body. "ChasisCollider" and the trigger
            // "SignalChecker" are child objects, so they are found by those child names.
            Add<BoxCollider>(car);
            Add<BoxCollider>("ChasisCollider", car);
            Add<BoxCollider>("SignalChecker", car).isTrigger = true;
            // Must exist before CarScenery runs, because HumanCarUI finds its target by
            // transform.Find("_CameraTarget").
            Obj("_CameraTarget", car);
            // The component added earlier is looked up again here, since that Add result was not
            // kept.
            LightsSetup lights = car.GetComponent<LightsSetup>();
            lights.useFrontLights = true;
            // The car has a single headlight, and it alone makes up frontLightsOne.
            lights.frontLightsOne = new[] { Add<Light>("HeadLight", car) };
            // Builds one trigger per side. Set is given the member name "side"; the right gets
            // DERECHA and the left IZQUIREDA.
            Set(Add<TriggerSide>("SideRight", car), "side", TriggerSide.TRIGGER_SIDE.DERECHA);
            Set(Add<TriggerSide>("SideLeft", car), "side", TriggerSide.TRIGGER_SIDE.IZQUIREDA);
            // Jumping and dynamic AI spawning ride only on human cars.
            if (human)
            {
                Add<Jump>(car);
                Add<DynamicAISpawnSystem>(car);
            }
            Add<WheelMaterial>("Wheels", car);
            // Adds the minimap icon, the rigidbody fix and the human-only or AI-only helpers
            // described in Scenery.
            CarScenery(car, human);
            // Cached only once fully built, so a later call never sees a half-made car.
            cars[key] = car;
            return car;
        }

        // A camera rig: one chase camera and one HUD (CarUI) per player, "_UI0".."_UI3".
        static GameObject CameraRigPrefab(string name, int players)
        {
            // The rig cache works like the car cache; a hit skips FillRig entirely.
            GameObject rig;
            if (rigs.TryGetValue(name, out rig))
                return rig;
            rig = Host.Prefab(name);
            rig.tag = "camerarig";
            // The rig goes into the cache before FillRig fills it.
            rigs[name] = rig;
            FillRig(rig, players);
            return rig;
        }

        static void FillRig(GameObject rig, int players)
        {
            // Index i ties together camera i, HUD i, panel i and finish labels i across the
            // parallel arrays, which are all sized to the player count.
            CameraRig cr = Add<CameraRig>(rig);
            TimeAttackHud(rig);
            cr.gameCameras = new Camera[players];
            cr.UI = new GameObject[players];
            cr.UIPanels = new UIPanel[players];
            cr.finishPosLabels = new UILabel[players];
            cr.finishPosLabelNames = new UILabel[players];
            // The rig gets an empty listener array; no AudioListener is added per player here.
            cr.audioListeners = new AudioListener[0];
            // For 4 players this yields MainCamera0..MainCamera3 and _UI0.._UI3 under one rig.
            for (int i = 0; i < players; i++)
            {
                GameObject cam = Obj("MainCamera" + i, rig, "MainCamera");
                cr.gameCameras[i] = Add<Camera>(cam);
                Add<Race_Camera>(cam);
                GameObject ui = Obj("_UI" + i, rig);
                cr.UI[i] = ui;
                cr.UIPanels[i] = Add<UIPanel>(ui);
                // Runs before the CarUI is added. It puts the checkpoint arrow on the camera and,
                // for player 0 only, the compass on the HUD.
                HudScenery(cam, ui, i);
                Add<Camera>("UICamera", ui);
                CarUI hud = Add<CarUI>(ui);
                hud.PlayerNumber = i;
                // Each HUD starts disabled, with PlayerNumber telling it which player it shows.
                hud.enabled = false;
                hud.position = Label("Position", ui);
                hud.positionName = Label("PositionName", ui);
                hud.velocity = Label("Speed", ui);
                hud.velocityName = Label("SpeedUnit", ui);
                hud.lapUI = Label("Lap", Obj("LapCounter", ui));
                hud.gearLabel = Label("Gear", ui);
                hud.rpmSlotRoot = Obj("Slots", Obj("Rpm", ui)).transform;
                // Builds eight RPM slots, Slot0..Slot7, under Rpm/Slots.
                for (int j = 0; j < 8; j++)
                    Obj("Slot" + j, hud.rpmSlotRoot.gameObject);
                hud.nitroBar = Add<UIProgressBar>("NitroBar", ui);
                hud.nitroLabel = Label("Nitro", hud.nitroBar.gameObject);
                cr.finishPosLabels[i] = Label("FinishPos", ui, "", false);
                cr.finishPosLabelNames[i] = Label("FinishPosName", ui);
                Add<UITexture>(Obj("CurveSign" + i, ui));
                // Only the first player's HUD gets the navigation sign with its texture and text.
                if (i == 0)
                {
                    GameObject sign = Obj("NavigationSign0", ui);
                    Add<UITexture>("Sign", sign);
                    Label("Text", sign);
                }
            }
        }

        // A track scene of the running game.
        static void TrackScene(string scene)
        {
            // The game is read once, so every later branch in this method sees the same game.
            Game g = Current;
            Managers(g);
            GameObject raceObject = Obj("_RaceManager");
            Race_Manager race = Add<Race_Manager>(raceObject);
            Race_Audio audio = Add<Race_Audio>(raceObject);
            audio.BackgroundMusic = Clips("race_music", 2, 120f);
            audio.RaceStart = Clip("race_start");
            audio.RaceCountDown = Clip("race_countdown");
            // Only F1 adds its own race music manager beside Race_Audio.
            if (g.Type == GameType.F1)
                Add<F1RaceMusicManager>(raceObject);
            race.TimerCountdownFrom = 3;
            // The AI prefab array is only sized here, with one slot per possible racer.
            race.AIRacerPrefab = new GameObject[MaxRacers];

            GameObject points = Obj("_WayPoints");
            Add<WayPointManager>(points);
            // Points sit on one straight line at z 0, 100, 200 and 300, each with a trigger box
            // for cars to enter.
            for (int i = 0; i < WayPointCount; i++)
            {
                GameObject wp = Obj("WP" + i, points);
                wp.transform.position = new Vector3(0f, 0f, 100f * i);
                Add<WayPointItem>(wp);
                Add<BoxCollider>(wp).isTrigger = true;
            }
            race.Waypoints = points;
            // The finish marker is a child of WP0, the point a lap ends on. GetChild(0) relies on
            // WP0 being the first child created.
            Obj("_FinishPoint", points.transform.GetChild(0).gameObject);

            GameplayManager gm = Add<GameplayManager>("_GameplayManager");
            gm.preRaceCounter = 1f;
            // First place earns 10 points, second 8, and so on down to 1 for eighth. Ninth to
            // sixteenth earn 0, with one entry per MaxRacers slot.
            gm.playerPoints = new List<int> { 10, 8, 6, 5, 4, 3, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0 };
            gm.playerColors = new List<Texture>();
            // Four player colours, one per player slot of a four-player rig.
            for (int i = 0; i < 4; i++)
                gm.playerColors.Add(Texture("player_color" + i));
            // Each human difficulty gets its own car type. The cache keys them "H:Jeep", "H:Land"
            // and so on.
            gm.humanPrefabEasy = Car("Jeep", true, CarType.Jeep);
            gm.humanPrefabMedium = Car("Land", true, CarType.Land);
            gm.humanPrefabHard = Car("Buggy", true, CarType.Buggy);
            gm.humanPrefabVeryHard = Car("MonsterTruck", true, CarType.MonsterTruck);
            gm.humanPrefabSpeedy = Car("Speedy", true, CarType.Speedy);
            // All five AI difficulties share the one cached "A:AI" prefab.
            gm.aiPrefabEasy = gm.aiPrefabMedium = gm.aiPrefabHard = gm.aiPrefabVeryHard = gm.aiPrefabSpeedy = Car("AI", false);
            gm.humanPrefabF1 = Car("F1", true, CarType.Black);
            gm.aiPrefabF1 = Car("AI_F1", false);
            SoundBank(Obj("SoundBank", gm.gameObject));

            // Must be created before TrackScenery, whose TV camera finds it with
            // GameObject.Find("Semaforo").
            GameObject lights = Obj("Semaforo");
            Animation lightsAnimation = Add<Animation>(lights);
            lightsAnimation.AddClip(Host.AnimationClip("Semaforo_Start", 3f), "Semaforo_Start");
            Add<F1SemaforoFix>(lights).delayTime = 4f;
            // Builds three lamps, Lamp0..Lamp2, each carrying a halo and F1DisableHalo.
            for (int i = 0; i < 3; i++)
            {
                // Each lamp glows with a halo (Unity's own component, which scripts reach only by name).
                GameObject lamp = Obj("Lamp" + i, lights);
                lamp.AddComponent(typeof(Light).Assembly.GetType("UnityEngine.Halo"));
                Add<F1DisableHalo>(lamp);
            }

            Add<AudioSource>("Lanzador_Fireworks").clip = Clip("fireworks", 5f);
            RaceUI(g);

            // With a camera from the scene, a four-player rig is filled in place rather than taken
            // from the prefab cache, and no presentation camera is built.
            if (DirectorUp._useCameraFromScene)
            {
                // Uses a null parent and the same "camerarig" string that CameraRigPrefab sets as
                // the tag.
                FillRig(Obj("CameraRig", null, "camerarig"), 4);
            }
            else if (g.Type == GameType.F1)
            {
                // F1's fly-by over the grid; then it fades to the race cameras.
                F1IntroCamera intro = Add<F1IntroCamera>("Presentation_Camera");
                Add<Camera>(intro.gameObject);
                Add<AudioListener>(intro.gameObject);
                Obj("PostProcessing", intro.gameObject);
                intro.duration = 1f;
                intro.finishPosition = new Vector3(0f, 5f, -10f);
                intro.finishRotation = new Vector3(15f, 0f, 0f);
                intro.finishPositionMulti = new Vector3(0f, 10f, -20f);
                // Linear 0 to 1 curves make position and rotation advance in proportion to elapsed
                // time over the one-second duration.
                intro.positionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                intro.rotationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                intro.fade = Fade("Fade", intro.gameObject);
            }
            else
            {
                // Non-F1 games get a plain presentation camera with a one-second duration instead
                // of the fly-by.
                EnableUICamera presentation = Add<EnableUICamera>("Presentation_Camera");
                Add<Camera>(presentation.gameObject);
                Add<AudioListener>(presentation.gameObject);
                presentation.duration = 1f;
            }
            // TrackScenery comes last, so the start lights and triggers already exist when it
            // runs.
            TrackTriggers();
            TimeAttackTrack(g);
            TrackScenery();
        }

        // One of each trigger of a track, for the player's car to enter ("enter <car> <trigger>";
        // the turbo, terrain and signal triggers look for the car's "ChasisCollider" or
        // "SignalChecker": "enter <car>/ChasisCollider Turbo").
        static void TrackTriggers()
        {
            // Each trigger is a child of "_Triggers" placed at z 50, between WP0 and WP1.
            GameObject root = Obj("_Triggers");
            Trigger<TriggerTurbo>("Turbo", root);
            // The refill trigger has oneShot set.
            Trigger<TriggerTurboRefill>("TurboRefill", root).oneShot = true;
            Trigger<TriggerRespawnCarOutOfBounds>("TrackBounds", root);
            TriggerLights lights = Trigger<TriggerLights>("Tunnel", root);
            lights.affectOnFrontLights = true;
            TriggerSkybox sky = Trigger<TriggerSkybox>("Sunset", root);
            sky.dayTimeToChange = TriggerSkybox.DAY_TIME.DAY_TO_SUNSET;
            sky.useSkyboxBlending = false;
            // The sunset skybox is a material made in code, given only its name.
            sky.skyboxSunsetMaterial = new Material();
            sky.skyboxSunsetMaterial.name = "SkyboxMat_Sunset";
            sky.itemsToAffect = new TriggerItem[0];
            sky.fogSettings = ScriptableObject.CreateInstance<FogSettings>();
            sky.fogSettings.fogDensity = 0.05f;
            // A zero duration for the fog settings.
            sky.fogSettings.duration = 0f;
            Trigger<TriggerSounds>("Crowd", root).clipsFXToPlay = new[] { Clip("crowd_cheer", 5f) };
            TriggerCamera finish = Trigger<TriggerCamera>("FinishCamera", root);
            finish.transformToTeleportCamera = Obj("CameraSpot", finish.gameObject).transform;
            finish.transformToTeleportCamera.position = new Vector3(10f, 5f, 0f);
            Trigger<TriggerUI>("CurveWarning", root).curveSignTexture = Texture("curve_left");
            NavigationSystem navigation = Add<NavigationSystem>("NavigationSystem");
            // Seven curve sign textures, curve_sign0..curve_sign6.
            navigation.CurveSignTextures = new Texture[7];
            for (int i = 0; i < 7; i++)
                navigation.CurveSignTextures[i] = Texture("curve_sign" + i);
            navigation.showText = true;
            // The left table has seven entries and the right six. The shared loop runs i from 0 to
            // 6 and fills the right table only while i < 6, so right indices 0..5 are filled.
            navigation.signSoundsLeft = new NavigationSystem.SignSound[7];
            navigation.signSoundsRight = new NavigationSystem.SignSound[6];
            for (int i = 0; i < 7; i++)
            {
                navigation.signSoundsLeft[i] = new NavigationSystem.SignSound();
                navigation.signSoundsLeft[i].sonidos = Clips("voice_left" + i, 1, 1f);
                if (i < 6)
                {
                    navigation.signSoundsRight[i] = new NavigationSystem.SignSound();
                    navigation.signSoundsRight[i].sonidos = Clips("voice_right" + i, 1, 1f);
                }
            }
            // The signal trigger sits under a "Curve" child, so its path is
            // _Triggers/Curve/Signal.
            Trigger<NextSignalTrigger>("Signal", Obj("Curve", root)).signalType = NavigationSystem.SIGNAL_TYPE.LEFT_90;
            TriggerSwapGameObject swap = Trigger<TriggerSwapGameObject>("BridgeSwap", root);
            // The swap pair is two labels: the standing bridge is the target, the fallen one the
            // source.
            swap.targetGameObject = Label("Bridge", root, "BRIDGE: STANDING").gameObject;
            swap.sourceGameObject = Label("BrokenBridge", root, "BRIDGE: FALLEN").gameObject;
            swap.useTranformPosAndEnable = true;
            swap.disableTargetObject = true;
            Add<BoxCollider>("Barrier", root);
            // Shortcut has exRoute set. The WPEx points below lie at x 20, parallel to the main
            // points at x 0, and get no WayPointManager or WayPointItem.
            Trigger<WaypointsRouteSelection>("Shortcut", root).exRoute = true;
            GameObject ex = Obj("_WayPointsEx");
            for (int i = 0; i < WayPointCount; i++)
                Obj("WPEx" + i, ex).transform.position = new Vector3(20f, 0f, 100f * i);
            GameObject barrel = Obj("Barrel", root);
            Add<BoxCollider>(barrel);
            Add<MeshRenderer>(barrel);
            Animation breaking = Add<Animation>(barrel);
            breaking.clip = Host.AnimationClip("Barrel_Break", 2f);
            DestructibleObject destructible = Add<DestructibleObject>(barrel);
            destructible.clipsFXToPlayBreakObject = new AudioClip[0];
            GameObject sparks = Obj("SparksManager");
            Add<SparksManager>(sparks);
            // Builds two spark objects, each with ParticleKiller.timeAlive 1.
            for (int i = 0; i < 2; i++)
            {
                GameObject spark = Obj("Spark" + i, sparks, false);
                Add<ParticleSystem>(spark);
                Add<ParticleKiller>(spark).timeAlive = 1f;
            }
            Trigger<ChangeTerrainSettings>("Mud", root);
            // Mud is found again as a direct child named "Mud" of "_Triggers" to add the second
            // component, so that name must stay unique there.
            Add<ChangeTerrainTrigger>(root.transform.Find("Mud").gameObject);
        }

        /// <summary>
        /// Creates the child, positions it, gives it a trigger box and adds the component T last,
        /// returning T.
        /// </summary>
        static T Trigger<T>(string name, GameObject parent) where T : Component
        {
            GameObject go = Obj(name, parent);
            go.transform.position = new Vector3(0f, 0f, 50f);
            Add<BoxCollider>(go).isTrigger = true;
            return Add<T>(go);
        }

        static void SoundBank(GameObject go)
        {
            SoundBank bank = Add<SoundBank>(go);
            bank.countDown = Clips("countdown", 3);
            bank.go = Clips("go", 2);
            bank.bip = Clip("bip");
            bank.finalBip = Clip("final_bip");
            bank.hurryUp = Clips("hurry_up", 2);
            bank.publicStart = Clips("public_start", 2);
            bank.publicAmbient = Clip("public_ambient");
            bank.startEngine = Clips("start_engine", 2);
            bank.publicImpact = Clips("public_impact", 2);
            bank.carImpact = Clips("car_impact", 2);
            bank.carFall = Clips("car_fall", 2);
            bank.finalLap = Clips("final_lap", 2);
            bank.endRace = Clips("end_race", 2);
            bank.winner = Clips("winner", 2);
            bank.welcome = Clips("welcome", 2);
            bank.timeOut = Clips("time_out", 2);
            bank.firstPlayerImpact = Clips("first_player_impact", 2);
        }

        // "_UI": the track info, the lap counters and countdown, the pause and confirm menus, the
        // results table and the championship standings.
        static void RaceUI(Game g)
        {
            GameObject root = Obj("_UI");
            GameplayUIManager ui = Add<GameplayUIManager>(root);
            ui.fade = Fade("Fade", root);
            ui.offTvText = Label("OffTV", root);

            ui.trackInfoPanel = Obj("TrackInfo", root);
            // The tweens are added disabled, so the panel stays put until something enables them.
            Add<TweenPosition>(ui.trackInfoPanel).enabled = false;
            Add<TweenAlpha>(ui.trackInfoPanel).enabled = false;
            ui.trackNameLabel = Label("TrackName", ui.trackInfoPanel);
            ui.lapsLabel = Label("Laps", ui.trackInfoPanel);
            ui.championshipTrackCounter = Label("TrackCounter", ui.trackInfoPanel);

            CountLap count = Add<CountLap>("CountLap", root);
            count.playerLaps = new GameObject[MaxRacers];
            // Sixteen lap rows, Laps0..Laps15, each with an ActualLaps and a TotalLaps sprite.
            for (int i = 0; i < MaxRacers; i++)
            {
                count.playerLaps[i] = Obj("Laps" + i, count.gameObject);
                Add<UISprite>("ActualLaps", count.playerLaps[i]);
                Add<UISprite>("TotalLaps", count.playerLaps[i]);
            }
            count.timer = Obj("Timer", count.gameObject);
            // Five digit sprites form the timer readout.
            foreach (string digit in new[] { "Minutes", "SecondsDec", "SecondsUn", "CentDec", "CentUn" })
                Add<UISprite>(digit, count.timer);
            count.countDown = Obj("CountDown", count.gameObject, false);
            Add<UISprite>(count.countDown);
            Add<TweenAlpha>(count.countDown).enabled = false;

            ui.pauseMenu = Obj("PauseMenu", root, false);
            Label("Title", ui.pauseMenu, "PAUSE");
            ui.cButton = PauseButton("Continue", ui.pauseMenu, "CONTINUE", ui.ResumeButton);
            ui.rButton = PauseButton("Restart", ui.pauseMenu, "RESTART", ui.RestartButton);
            ui.eButton = PauseButton("Exit", ui.pauseMenu, "EXIT", ui.ExitButton);
            // The pause buttons stay in the order Continue, Restart, Exit; the confirm buttons are
            // Yes, No.
            ui.pauseButtons = new[] { ui.cButton.GetComponent<UIButton>(), ui.rButton.GetComponent<UIButton>(), ui.eButton.GetComponent<UIButton>() };
            ui.confirmMenu = Obj("ConfirmMenu", root, false);
            Label("Title", ui.confirmMenu, "ARE YOU SURE?");
            ui.confirmButtons = new[]
            {
                PauseButton("Yes", ui.confirmMenu, "YES", ui.YesButton).GetComponent<UIButton>(),
                PauseButton("No", ui.confirmMenu, "NO", ui.NoButton).GetComponent<UIButton>(),
            };

            ui.endContainer = Obj("EndContainer", root, false);
            ui.endPanel = Obj("Results", root);
            Add<TweenPosition>(ui.endPanel).enabled = false;
            Add<TweenAlpha>(ui.endPanel).enabled = false;
            ui.positionList = Obj("Positions", ui.endPanel);
            ui.playerList = Obj("Names", ui.endPanel);
            ui.timeList = Obj("Times", ui.endPanel);
            // The result table has three columns of rows named P1..P16. Only the position column
            // gets text, "1" to "16".
            for (int i = 0; i < MaxRacers; i++)
            {
                Label("P" + (i + 1), ui.positionList, (i + 1).ToString());
                Label("P" + (i + 1), ui.playerList);
                Label("P" + (i + 1), ui.timeList);
            }
            ui.finishLabel = Label("FinishLabel", ui.endContainer);
            ui.newRecordLabel = Label("NewRecord", ui.endContainer);
            // The continue button hangs off the UI root, while the exit button sits inside the end
            // container.
            ui.continueButton = Obj("ContinueButton", root);
            Label("Label", ui.continueButton);
            ui.exitButton = Obj("ExitButton", ui.endContainer, false);
            Label("Label", ui.exitButton, "EXIT");

            ui.timeTrialPanel = Obj("TimeTrialPanel", root, false);
            ui.timeTrialPanel_Title = Label("Title", ui.timeTrialPanel);
            ui.timeTrialBestTime = Label("BestTime", ui.timeTrialPanel);
            ui.timeTrialTrackCounter = Label("TrackCounter", ui.timeTrialPanel);
            // The time-trial UI receives the CountLap just built.
            TimeTrialUI(ui, count);

            GameObject board = Obj("ChampionshipLeaderboard", root, false);
            ui.championshipLeaderboard = Add<UIPanel>(board);
            Add<TweenPosition>(board).enabled = false;
            Label("Title", board, "STANDINGS");
            Standings(board);
        }

        static GameObject PauseButton(string name, GameObject parent, string text, EventDelegate.Callback click)
        {
            // Button makes the UIButton and the callback is added to its onClick. The GameObject
            // is returned, so callers that need the UIButton fetch it again with GetComponent.
            UIButton button = Button(name, parent, text);
            button.onClick.Add(new EventDelegate(click));
            return button.gameObject;
        }
    }
}
