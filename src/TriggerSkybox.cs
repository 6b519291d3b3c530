/*
 * Switches the scene from one time of day to the next when a car drives into this trigger volume.
 * The skybox, the main post-processing profile, fog and a set of object animations change
 * together, at most once per component. Start resolves the skybox materials and remembers the
 * scene's skybox. OnTriggerEnter filters the collider and calls DoTriggerFunctions, which loads
 * the blending material's two texture sets and raises hadChanged; Update then ramps the material's
 * _SkyBlend value from 0 to 1, while ChangeFog fades fog as a coroutine. Separately, Update hands
 * the main camera's volume to ChangePostProcessing once post-processing is switched on in
 * DirectorUp, and OnDestroy puts the starting skybox back if the blending material is still in
 * use.
 */
using System.Collections;
using UnityEngine;

public class TriggerSkybox : MonoBehaviour {

    /// <summary>
    /// Each value names the transition the trigger performs. In the blending path, the first-named
    /// time's six faces go into the _01 slots and the second's into the _02 slots, and the second
    /// time's post-process volume supplies the new profile.
    /// </summary>
    public enum DAY_TIME
    {
        SUNRISE_TO_DAY,
        DAY_TO_SUNSET,
        SUNSET_TO_NIGHT,
        NIGHT_TO_SUNRISE,
    };

    /// <summary>
    /// DoTriggerFunctions switches on this value; any value outside the four cases changes only the
    /// items, the fog and the flags.
    /// </summary>
    public DAY_TIME dayTimeToChange;

    [Header("Trigger Settings")]
    [Space(5)]
    public bool detectPlayerOnly = true;
    public bool changeSkyboxMaterial = true;
    public bool useSkyboxBlending = true;
    /// <summary>
    /// Update divides Time.deltaTime by this value, so it is the length of the skybox ramp in
    /// seconds.
    /// </summary>
    public float secondsSkyboxBlending = 10.0f;

    [Space(15)]
    [Header("Skybox Materials References")]
    [Space(5)]
    public bool preloadAllMaterials;
    public Material skyboxDayMaterial;
    public Material skyboxNightMaterial;
    public Material skyboxSunriseMaterial;
    public Material skyboxSunsetMaterial;
    /// <summary>
    /// The four transitions share this material: DoTriggerFunctions makes it the scene skybox and
    /// overwrites its texture slots, so it holds whichever transition ran last.
    /// </summary>
    [Space(10)]
    [Tooltip("This material use a special shader to blend 2 textures by the specified time on Settings")]
    public Material skybox2MatsBlending;

    /// <summary>
    /// Update overwrites mainPostProcessObj with the volume found under the MainCamera-tagged
    /// object. The four per-time volumes donate their profiles and are destroyed after use.
    /// </summary>
    [Space(15)]
    [Header("PostProcessing References")]
    [Space(5)]
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume mainPostProcessObj;
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume postProcessVolumeSunrise;
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume postProcessVolumeDay;
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume postProcessVolumeSunset;
    public UnityEngine.Rendering.PostProcessing.PostProcessVolume postProcessVolumeNight;

    /// <summary>
    /// Applied once in DoTriggerFunctions: fogMode at once, and the rest either at once or over
    /// duration seconds through ChangeFog.
    /// </summary>
    [Space(15)]
    [Header("Fog Effect")]
    [Space(5)]
    public FogSettings fogSettings;

    /// <summary>
    /// Each entry pairs an object with a clip; entries missing either one are skipped.
    /// </summary>
    [Space(15)]
    [Header("GameObjects References")]
    [Space(5)]
    public TriggerItem[] itemsToAffect;

    /// <summary>
    /// Overwritten on every player-car entry with the Racer_Register found on the collider's own
    /// object, so it shows the last car checked.
    /// </summary>
    [Space(15)]
    [Header("Debug References")]
    [Space(5)]
    public RacingGameKit.Racer_Register carRacerRegister;

    /// <summary>
    /// startingMat is the scene skybox captured in Start when changeSkyboxMaterial is on, and
    /// OnDestroy restores it.
    /// </summary>
    [Space(15)]
    private Material startingMat;
    /// <summary>
    /// Set when the trigger fires and cleared by Update when _SkyBlend reaches 1; while it is set,
    /// DoTriggerFunctions ignores new calls.
    /// </summary>
    private bool hadChanged;
    /// <summary>
    /// Accumulated blend progress that is only ever increased; Mathf.Lerp clamps it, so values past
    /// 1 read as 1.
    /// </summary>
    private float lerp;
    /// <summary>
    /// Set after the first successful DoTriggerFunctions; from then on OnTriggerEnter returns
    /// early, so the component acts only once.
    /// </summary>
    private bool triggerUsed;

    /// <summary>
    /// Each holds the profile read from its volume just before that profile is copied to
    /// mainPostProcessObj.
    /// </summary>
    UnityEngine.Rendering.PostProcessing.PostProcessProfile postProcessProfileSunrise, postProcessProfileDay, postProcessProfileSunset, postProcessProfileNight;
    /// <summary>
    /// Stops Update from repeating the camera lookup and ChangePostProcessing after they have run
    /// once.
    /// </summary>
    private bool postProcessChanged;

    void Start ()
    {
        if (preloadAllMaterials) 
        {
            // The load is requested only while DirectorUp reports that the materials are not yet
            // loaded.
            if (!DirectorUp._allSkyboxMatsLoaded)
            {
                DirectorUp.PreloadAllSkyboxMaterials();
            }

            // A later entry with the same name overwrites an earlier one; names other than the
            // five listed are ignored.
            foreach (Material mat in DirectorUp._skyboxMaterials)
            {
                switch (mat.name)
                {
                    case "SkyboxMat_Day":
                        skyboxDayMaterial = mat;
                        break;

                    case "SkyboxMat_Night":
                        skyboxNightMaterial = mat;
                        break;

                    case "SkyboxMat_Sunrise":
                        skyboxSunriseMaterial = mat;
                        break;

                    case "SkyboxMat_Sunset":
                        skyboxSunsetMaterial = mat;
                        break;

                    case "SkyboxMat_Blending":
                        skybox2MatsBlending = mat;
                        break;

                    default:
                        break;
                }
            }
        }

        //Store the starting skybox material
        if (changeSkyboxMaterial)
        {
            // Taken before any trigger swaps the skybox, so OnDestroy can restore the scene's
            // original material.
            startingMat = RenderSettings.skybox;
        }
    }

    // Update is called once per frame
    void Update ()
    {
		// Retried every frame until a MainCamera-tagged object exists, so a camera that appears
		// later is still picked up. The tag lookup runs twice in the frame it succeeds.
		if (DirectorUp._changePostProcessing && !postProcessChanged && GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            // Takes the first PostProcessVolume on the camera object or its children. It may be
            // null, which DoTriggerFunctions checks before use.
            mainPostProcessObj = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();

            ChangePostProcessing();
            postProcessChanged = true;
        }

        // Runs only after a trigger has loaded both texture sets into the blending material and
        // reset _SkyBlend to 0.
        if (changeSkyboxMaterial && useSkyboxBlending && hadChanged)
        {
            // Example: with secondsSkyboxBlending at 10 and 60 frames per second, each frame adds
            // about 0.0017, so the blend reaches 1 after about 600 frames.
            lerp += Time.deltaTime/ secondsSkyboxBlending;
            float newFrontBackBlend = Mathf.Lerp(0.0f, 1.0f, lerp);

            // Writes to whatever RenderSettings.skybox currently is, which the trigger set to
            // skybox2MatsBlending.
            RenderSettings.skybox.SetFloat("_SkyBlend", newFrontBackBlend);
            // Mathf.Lerp clamps its factor, so the value becomes exactly 1 and the ramp stops.
            if (newFrontBackBlend >= 1.0f)
            {
                hadChanged = false;
            }
        }
    }

    /// <summary>
    /// Makes the four per-time volumes follow DirectorUp's blending switch: all active when
    /// blending is on, all inactive otherwise. Volumes that are unassigned or already destroyed
    /// compare equal to null and are skipped.
    /// </summary>
    void ChangePostProcessing()
    {
        if (DirectorUp._usePostProcessingBlending)
        {
            if (postProcessVolumeSunrise != null && !postProcessVolumeSunrise.gameObject.activeSelf)
            {
                postProcessVolumeSunrise.gameObject.SetActive(true);
            }

            if (postProcessVolumeDay != null && !postProcessVolumeDay.gameObject.activeSelf)
            {
                postProcessVolumeDay.gameObject.SetActive(true);
            }

            if (postProcessVolumeSunset != null && !postProcessVolumeSunset.gameObject.activeSelf)
            {
                postProcessVolumeSunset.gameObject.SetActive(true);
            }

            if (postProcessVolumeNight != null && !postProcessVolumeNight.gameObject.activeSelf)
            {
                postProcessVolumeNight.gameObject.SetActive(true);
            }
        }
        else
        {
            // With blending off, the only post-processing change comes from the trigger copying a
            // profile onto the main volume.
            if (postProcessVolumeSunrise != null && postProcessVolumeSunrise.gameObject.activeSelf)
            {
                postProcessVolumeSunrise.gameObject.SetActive(false);
            }

            if (postProcessVolumeDay != null && postProcessVolumeDay.gameObject.activeSelf)
            {
                postProcessVolumeDay.gameObject.SetActive(false);
            }

            if (postProcessVolumeSunset != null && postProcessVolumeSunset.gameObject.activeSelf)
            {
                postProcessVolumeSunset.gameObject.SetActive(false);
            }

            if (postProcessVolumeNight != null && postProcessVolumeNight.gameObject.activeSelf)
            {
                postProcessVolumeNight.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies the transition chosen by dayTimeToChange. Order matters here: the blending material
    /// must become the scene skybox before its slots are written, because every SetTexture goes
    /// through RenderSettings.skybox.
    /// </summary>
    void DoTriggerFunctions(Collider other)
    {
        // hadChanged blocks a second run while a blend is still ramping. Because the check is on
        // the root, a collider on any child of a car qualifies.
        if (!hadChanged && other.transform.root.gameObject.GetComponent<CarController>() != null)
        {
            if (changeSkyboxMaterial && useSkyboxBlending)
            {
                // With blending off this step is skipped, and each case assigns the target time's
                // material directly instead.
                RenderSettings.skybox = skybox2MatsBlending;
            }

            switch (dayTimeToChange)
            {
                case DAY_TIME.SUNRISE_TO_DAY:
                    if (changeSkyboxMaterial)
                    {
                        if (useSkyboxBlending)
                        {
                            // Face textures are read from the _FrontTex to _DownTex properties of
                            // the source material, so the four time materials must expose those
                            // names.
                            RenderSettings.skybox.SetTexture("_FrontTex_01", skyboxSunriseMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_01", skyboxSunriseMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_01", skyboxSunriseMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_01", skyboxSunriseMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_01", skyboxSunriseMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_01", skyboxSunriseMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetTexture("_FrontTex_02", skyboxDayMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_02", skyboxDayMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_02", skyboxDayMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_02", skyboxDayMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_02", skyboxDayMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_02", skyboxDayMaterial.GetTexture("_DownTex"));

                            // Starting at 0 shows the _01 faces of the earlier time; Update raises
                            // the value to 1 to reach the _02 faces.
                            RenderSettings.skybox.SetFloat("_SkyBlend", 0.0f);
                        }
                        else
                        {
                            RenderSettings.skybox = skyboxDayMaterial;
                        }
                    }

                    // Requires that Update has already found the main volume. If the trigger fires
                    // before that, the profile swap never happens, because triggerUsed is set
                    // below.
                    if (DirectorUp._changePostProcessing && mainPostProcessObj != null && postProcessVolumeDay != null)
                    {
                        postProcessProfileDay = postProcessVolumeDay.profile;

                        if (postProcessProfileDay != null)
                        {
                            mainPostProcessObj.profile = postProcessProfileDay;
                            // Once its profile is copied, the donor volume is destroyed, which
                            // removes it from the scene even if blending had activated it.
                            Destroy(postProcessVolumeDay.gameObject);
                        }
                    }
                    break;

                case DAY_TIME.DAY_TO_SUNSET:
                    if (changeSkyboxMaterial)
                    {
                        if (useSkyboxBlending)
                        {
                            RenderSettings.skybox.SetTexture("_FrontTex_01", skyboxDayMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_01", skyboxDayMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_01", skyboxDayMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_01", skyboxDayMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_01", skyboxDayMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_01", skyboxDayMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetTexture("_FrontTex_02", skyboxSunsetMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_02", skyboxSunsetMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_02", skyboxSunsetMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_02", skyboxSunsetMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_02", skyboxSunsetMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_02", skyboxSunsetMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetFloat("_SkyBlend", 0.0f);
                        }
                        else
                        {
                            RenderSettings.skybox = skyboxSunsetMaterial;
                        }
                    }

                    if (DirectorUp._changePostProcessing && mainPostProcessObj != null && postProcessVolumeSunset != null)
                    {
                        postProcessProfileSunset = postProcessVolumeSunset.profile;

                        if (postProcessProfileSunset != null)
                        {
                            mainPostProcessObj.profile = postProcessProfileSunset;
                            Destroy(postProcessVolumeSunset.gameObject);
                        }
                    }
                    break;

                case DAY_TIME.SUNSET_TO_NIGHT:
                    if (changeSkyboxMaterial)
                    {
                        if (useSkyboxBlending)
                        {
                            RenderSettings.skybox.SetTexture("_FrontTex_01", skyboxSunsetMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_01", skyboxSunsetMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_01", skyboxSunsetMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_01", skyboxSunsetMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_01", skyboxSunsetMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_01", skyboxSunsetMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetTexture("_FrontTex_02", skyboxNightMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_02", skyboxNightMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_02", skyboxNightMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_02", skyboxNightMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_02", skyboxNightMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_02", skyboxNightMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetFloat("_SkyBlend", 0.0f);
                        }
                        else
                        {
                            RenderSettings.skybox = skyboxNightMaterial;
                        }
                    }

                    if (DirectorUp._changePostProcessing && mainPostProcessObj != null && postProcessVolumeNight != null)
                    {
                        postProcessProfileNight = postProcessVolumeNight.profile;

                        if (postProcessProfileNight != null)
                        {
                            mainPostProcessObj.profile = postProcessProfileNight;
                            Destroy(postProcessVolumeNight.gameObject);
                        }
                    }
                    break;

                case DAY_TIME.NIGHT_TO_SUNRISE:
                    if (changeSkyboxMaterial)
                    {
                        if (useSkyboxBlending)
                        {
                            RenderSettings.skybox.SetTexture("_FrontTex_01", skyboxNightMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_01", skyboxNightMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_01", skyboxNightMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_01", skyboxNightMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_01", skyboxNightMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_01", skyboxNightMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetTexture("_FrontTex_02", skyboxSunriseMaterial.GetTexture("_FrontTex"));
                            RenderSettings.skybox.SetTexture("_BackTex_02", skyboxSunriseMaterial.GetTexture("_BackTex"));
                            RenderSettings.skybox.SetTexture("_LeftTex_02", skyboxSunriseMaterial.GetTexture("_LeftTex"));
                            RenderSettings.skybox.SetTexture("_RightTex_02", skyboxSunriseMaterial.GetTexture("_RightTex"));
                            RenderSettings.skybox.SetTexture("_UpTex_02", skyboxSunriseMaterial.GetTexture("_UpTex"));
                            RenderSettings.skybox.SetTexture("_DownTex_02", skyboxSunriseMaterial.GetTexture("_DownTex"));

                            RenderSettings.skybox.SetFloat("_SkyBlend", 0.0f);
                        }
                        else
                        {
                            RenderSettings.skybox = skyboxSunriseMaterial;
                        }
                    }

                    if (DirectorUp._changePostProcessing && mainPostProcessObj != null && postProcessVolumeSunrise != null)
                    {
                        postProcessProfileSunrise = postProcessVolumeSunrise.profile;

                        if (postProcessProfileSunrise != null)
                        {
                            mainPostProcessObj.profile = postProcessProfileSunrise;
                            Destroy(postProcessVolumeSunrise.gameObject);
                        }
                    }
                    break;
                
                default:
                    break;
            }


            //Now disable and enable the other ones
            foreach (TriggerItem ti in itemsToAffect)
            {
                GameObject item = ti.objectRef;
                AnimationClip clip = ti.animationClipRef;

                if (item != null && clip != null) //We have a valid pair, process it
                {
                    // An Animation component is added when the object has none, so legacy clips
                    // can be played on any listed object.
                    Animation anim = item.GetComponent<Animation>();
                    if(anim == null)
                    {
                        anim = item.AddComponent<Animation>();
                    }

                    //Verify if the animation clip already exists on the animation component before adding it, if not, add it
                    if (anim.GetClip(clip.ToString()) == null)
                    {
                        // clip.ToString() is the key for the lookup, the add and the play alike,
                        // so the three calls agree on the clip's name in the component; setting
                        // .clip also makes it the default clip.
                        item.GetComponent<Animation>().AddClip(clip, clip.ToString());
                        item.GetComponent<Animation>().clip = clip;
                    }

                    item.GetComponent<Animation>().Play(clip.ToString());
                }
            }

            // The fog mode switches at once and is not faded, even when duration is positive.
            RenderSettings.fogMode = fogSettings.fogMode;

            // A duration of 0 or less applies the color, the density and the on/off flag in this
            // frame.
            if (fogSettings.duration > 0.0f)
            {
                StartCoroutine(ChangeFog());
            }
            else
            {
                RenderSettings.fog = fogSettings.fog;
                RenderSettings.fogColor = fogSettings.fogColor;
                RenderSettings.fogDensity = fogSettings.fogDensity;
            }

            // hadChanged starts the skybox ramp in Update, and triggerUsed makes OnTriggerEnter
            // ignore every later collider.
            hadChanged = true;
            triggerUsed = true;
        }
    }

    /// <summary>
    /// Fades fog color and density from the current scene values to fogSettings over duration
    /// seconds, one step per frame. Because elapsed is added after each write, the first frame
    /// writes the starting values; with a duration of 2, a frame at elapsed 1 writes values halfway
    /// between start and target.
    /// </summary>
    IEnumerator ChangeFog()
    {
        float elapsed = 0.0f;

        Color startFogColor = RenderSettings.fogColor;
        float startFogDensity = RenderSettings.fogDensity;

        // Turning fog on first lets the fade be seen. A target of off is applied only after the
        // loop, so fog stays visible until the fade ends.
        if (fogSettings.fog)
        {
            RenderSettings.fog = true;
        }

        while (elapsed < fogSettings.duration)
        {
            // Typical Lerp formula
            RenderSettings.fogColor = new Color(
                Mathf.Lerp(startFogColor.r, fogSettings.fogColor.r, elapsed / fogSettings.duration),
                Mathf.Lerp(startFogColor.g, fogSettings.fogColor.g, elapsed / fogSettings.duration),
                Mathf.Lerp(startFogColor.b, fogSettings.fogColor.b, elapsed / fogSettings.duration),
                Mathf.Lerp(startFogColor.a, fogSettings.fogColor.a, elapsed / fogSettings.duration));
            // The color channels and the density share the same factor, so they reach their
            // targets together.
            RenderSettings.fogDensity = Mathf.Lerp(startFogDensity, fogSettings.fogDensity, elapsed / fogSettings.duration);

            // Update the elapsed time
            elapsed += Time.deltaTime;

            // Yield now
            yield return null;
        }

        // Failsafe, this way we ensure that our object is exactly at the end value
        RenderSettings.fogColor = fogSettings.fogColor;
        RenderSettings.fogDensity = fogSettings.fogDensity;
        RenderSettings.fog = fogSettings.fog;
    }

    /// <summary>
    /// Called by the physics engine; it filters the collider and hands accepted ones to
    /// DoTriggerFunctions.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Trigger messages also reach a disabled component, so the enabled flag is checked here.
        if (!enabled)
        {
            return;
        }

        if (triggerUsed)
        {
            return;
        }

        if (detectPlayerOnly) //Detect player only
        {
            if (other.tag.Equals("MainCamera") || //Dirty hack to avoid crashing with the Follow Camera masked objects and minimum distance on camera
                (other.transform.parent != null && other.transform.parent.tag.Equals("MainCamera")) || //Dirty hack to avoid crashing with the Follow Camera masked objects and minimum distance on camera
                other.gameObject.layer == 24) //Dirty hack to those bounds objects (on game)
            {
                return;
            }

            // The controller is looked up on the root, so a collider on any child of a car is
            // matched to that car's controller.
            CarController carAi = other.transform.root.gameObject.GetComponent<CarController>();
            if (carAi != null)
            {
                // A car counts as the player when it is flagged so or when it has an input
                // assigned.
                if (carAi.isPlayer || carAi.input != null)
                {
                    // Unlike the controller, Racer_Register is looked up on the collider's own
                    // object, not on the root. A car driving the wrong way is ignored, and the
                    // trigger stays unused for a later pass.
                    carRacerRegister = other.gameObject.GetComponent<RacingGameKit.Racer_Register>();
                    if ((carRacerRegister == null) //ERROR in case Racer_Register is not present on the game object
                        || carRacerRegister.IsWrongWay)
                    {
                        return;
                    }

                    DoTriggerFunctions(other);
                }
            }
        }
        else
        {
            // Any collider goes through here, but DoTriggerFunctions still needs a CarController
            // on the root, so colliders that are not cars do nothing.
            DoTriggerFunctions(other);
        }
    }

    /// <summary>
    /// Restores the scene only if the blending material is still the active skybox; if another
    /// material has been set since, the skybox is left as it is.
    /// </summary>
    void OnDestroy()
    {
        //If needed set the initial skybox and remove the blending shader
        if (changeSkyboxMaterial && RenderSettings.skybox != null && skybox2MatsBlending != null)
        {
            if(RenderSettings.skybox.Equals(skybox2MatsBlending))
            {
                // Resets the shared blending material's _SkyBlend to its starting value before
                // startingMat takes its place.
                RenderSettings.skybox.SetFloat("_SkyBlend", 0.0f);
                RenderSettings.skybox = startingMat;
            }
        }
    }
}
