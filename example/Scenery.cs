// The scene helpers that a track, a car or a menu holds beside the game's managers: minimap,
// mirror, sun, spark pools, ambience, props, a TV camera and the guide points on the tracks; the
// checkpoint arrow and compass in each player's view; the chassis helpers, steering wheel and
// arrow controller on the cars; the blinking title, the controls images, the FPS display and
// F1's menu music on the menus.
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static void TrackScenery()
        {
            GameObject root = Obj("_Scenery");
            Add<CameraProMovement>("Camera_Master", root);
            GameObject minimap = Obj("MinimapCamera", root, "CameraMinimap");
            Add<Camera>(minimap);
            Add<FollowTargetMinimap>(minimap);
            GameObject mirror = Obj("RearviewCamera", root, "RearviewCamera");
            Add<Camera>(mirror);
            Add<MirroredCamera>(mirror);
            GameObject sun = Add<SunLogic>("Sun", root).gameObject;
            Add<Light>("Morning", sun);
            Add<Light>("Evening", sun);
            Add<FPSDisplay>("FPS", root);

            GameObject sparks = Add<SparksManager>("Sparks", root).gameObject;
            for (int i = 0; i < 3; i++)
                Spark("Spark" + i, sparks);
            GameObject terrainSparks = Add<SparksTerrainManager>("TerrainSparks", root).gameObject;
            foreach (string terrain in new[] { "Road", "Grass", "Snow", "Sand", "Glass" })
                Spark("Spark", Obj(terrain, terrainSparks));

            GameObject crowd = Add<MultipleTriggersActivate>("CrowdCheer", root).gameObject;
            Add<BoxCollider>(crowd).isTrigger = true;
            Add<AudioSource>(crowd);
            crowd.GetComponent<MultipleTriggersActivate>().primarySound = Clips("cheer", 2, 1f);
            GameObject ambience = Add<AudioSource>("Ambience", root).gameObject;
            Add<SoundVolumeHandler>(ambience);
            Add<F1AudioSourceManager>(ambience);
            Add<PlaySound>(ambience).sound = Clips("birds", 1, 2f);

            GameObject flag = Add<Animation>("Flag", root).gameObject;
            flag.GetComponent<Animation>().AddClip(Host.AnimationClip("Wave", 1f), "Wave");
            Add<AnimationSpeed>(flag);
            GameObject beacon = Add<MeshRenderer>("Beacon", root).gameObject;
            Add<BlinkController>(beacon);
            GameObject cone = Add<BoxCollider>("Cone", root).gameObject;
            Add<MeshRenderer>(cone);
            Add<IgnoreCollision>(cone);
            GameObject gate = Add<BoxCollider>("Gate", root).gameObject;
            Add<RandomTimeLapse>(gate).maxTimeEnabled = 2f;
            gate.GetComponent<RandomTimeLapse>().maxTimeDisabled = 1f;
            Add<ArcadeColliderSettings>(Add<BoxCollider>("Wall", root).gameObject);
            Add<RaycastObjectCollider>(Add<BoxCollider>("Rock", root).gameObject);
            Add<SpawnPointStartWaypointSelector>("SpawnPoint", root).StartWaypoint = Obj("1", root);
            Add<SceneObjectsModifier>("SceneObjectsModifier", root);
            Add<SceneObjectsModifierGroup2>("SceneObjectsModifierGroup2", root);
            Add<SceneObjectsModifierGroup3>("SceneObjectsModifierGroup3", root);

            // The minimap's panel fades in with the map and the cars' icons (tag "Minimap").
            F1TweenFade minimapFade = Add<F1TweenFade>("MinimapPanel", root);
            Add<UIPanel>(minimapFade.gameObject);
            minimapFade.mapMaterial = Add<MeshRenderer>("MinimapMap", root).gameObject;
            // A TV camera circling the start lights, zooming and rising and falling as it goes.
            FollowAndRotateAroundTarget tv = Add<FollowAndRotateAroundTarget>("TVCamera", root);
            Add<Camera>(tv.gameObject);
            tv.objToRotate = tv.gameObject;
            tv.target = GameObject.Find("Semaforo");
            tv.followStartPos = new Vector3(0f, 6f, -20f);
            tv.speedAngleRot = 10f;
            tv.minFieldOfView = 40f;
            tv.maxFieldOfView = 60f;
            tv.minY = 4f;
            tv.maxY = 8f;
            tv.doAction = true;
            // The gate's arm turns about its hinge, 2 m to its left, following the gate.
            GameObject arm = Obj("GateArm", gate, false);
            SmoothTransformConstraint follow = Add<SmoothTransformConstraint>(arm);
            follow.constrainRotation = true;
            follow._target = gate.transform;
            Add<ChangeRotationPivot>(arm).newPivot = new Vector3(-2f, 0f, 0f);
            arm.SetActive(true);
            // The points the player's checkpoint arrow guides to, in order.
            GameObject guide = Obj("_GuidePoints");
            for (int i = 0; i < WayPointCount; i++)
            {
                GameObject point = Obj("GP" + i, guide, "Guidepoint");
                point.transform.position = new Vector3(0f, 0f, 100f * i);
                Add<GuidepointInfo>(point).orden = i;
            }
        }

        // In a player's view (camera and HUD of a camera rig): the checkpoint arrow, and the first
        // player's compass (one texture shown at a time).
        static void HudScenery(GameObject camera, GameObject hud, int player)
        {
            Add<MeshRenderer>("CheckpointArrow_" + player.ToString("00"), camera);
            if (player == 0)
            {
                GameObject compass = Obj("Brujula", hud);
                Add<UITexture>("North", compass);
                Add<UITexture>("Arrow", compass);
            }
        }

        static void Spark(string name, GameObject parent)
        {
            GameObject spark = Obj(name, parent, false);
            Add<ParticleSystem>(spark);
            Add<ParticleKiller>(spark);
            Add<Light>("PointLight", spark);
        }

        // What a car carries besides its driving parts.
        static void CarScenery(GameObject car, bool human)
        {
            Add<FixCarRigidbody>(car).delayWork = 0.5f;
            Add<CenterOfMassMarker>("CenterOfMass", car);
            GameObject icon = Add<FixRotation>("MinimapIcon", car).gameObject;
            icon.tag = "Minimap";
            Add<MeshRenderer>(icon);
            Add<MinimapLayer>(icon);
            if (human)
            {
                Add<HumanCarUI>(car).targetTransform = car.transform.Find("_CameraTarget");
                Add<SteeringWheelAnimation>("SteeringWheel", car).maxAngle = 70f;
                // The arrow in the player's view points to the next guide point of the track.
                Obj("_DistancePoint", car);
                Add<CheckpointArrowController>(car).CheckpointArrowMode = CheckpointArrowController.CHECKPOINTARROW_MODE.Guidepoints;
            }
            else
            {
                Add<AIDumpDetection>(car);
            }
        }

        // What the title and the mode select hold besides their screens.
        static void MenuScenery(MenuContext ctx)
        {
            GameObject press = ctx.Screens["Main Screen"].transform.Find("PressStart").gameObject;
            Add<BlinkLabel>(press).label = press.GetComponent<UILabel>();
            Add<BackToGameSelector>(Button("btn BackToSelector", ctx.ModeSelect, "BACK TO GAME SELECTOR").gameObject);
            Add<QuitToWindows>(Label("QuitToWindows", ctx.ModeSelect, "QUIT TO WINDOWS").gameObject);
            GameObject controls = Obj("Controls", ctx.ModeSelect);
            ControlsImages images = Add<ControlsImages>(controls);
            images.controllerImages = new GameObject[7];
            string[] names = { "NSW", "PS5", "PS4", "XBSeries", "XBOne", "WinGamepad", "WinKeyboard" };
            for (int i = 0; i < names.Length; i++)
                images.controllerImages[i] = Add<Image>(names[i], controls).gameObject;
            Add<Manager_ButtonImages>("Manager_ButtonImages");
            NewUITextByCode title = Add<NewUITextByCode>(ctx.ModeSelect.transform.Find("Title").gameObject);
            title.label = title.GetComponent<UILabel>();
            title.currentText = "MODE SELECT";
            // F1's menu music starts again when the mode select shows (the title stops it).
            if (ctx.Game.Type == GameType.F1)
                Add<F1MenuMusic>(ctx.ModeSelect);
        }
    }
}
