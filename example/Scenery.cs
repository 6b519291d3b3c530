// The scene helpers that a track, a car or a menu holds beside the game's managers: minimap,
// mirror, sun, spark pools, ambience and props on the tracks; the chassis helpers on the cars;
// the blinking title, the controls images and the FPS display on the menus.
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
            Add<MinimapLayer>(icon);
            if (human)
                Add<HumanCarUI>(car).targetTransform = car.transform.Find("_CameraTarget");
            else
                Add<AIDumpDetection>(car);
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
        }
    }
}
