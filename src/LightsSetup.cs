/*
 * Drives a car's lights by switching their GameObjects on and off, and shows or hides a NosFire
 * child according to the car setup's nitro flag. Start reads RGKCar_Setup, fixes the private use
 * flags that gate later calls, and leaves every light inactive. Afterwards, callers switch groups
 * through SetupFrontLights, SetBreakLights and SetReverseLights, each of which does nothing when
 * its flag is false, while SetupAllLights ignores the flags. Every array is looped without a null
 * check, so each must be assigned, even if empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RacingGameKit.RGKCar;

public class LightsSetup : MonoBehaviour {
	public enum LightConfiguration {ONE, TWO, THREE};
	public enum LightSettings { MANUAL, AUTOMATIC};

	public LightSettings lightSettings;
    public LightConfiguration lightConfiguration;
    public Light[ ] breakLights, positionLights, frontLightsOne, frontLightsTwo, reverseLights;
    public bool useBreakLights, useReverseLights, useFrontLights;
	/// <summary>
	/// Copies of the inspector choices, fixed once in Start; editing the public use flags later
	/// does not change what the Set methods allow.
	/// </summary>
	private bool useLights, useBL, useRL, useFL;
    RGKCar_Setup setup;
    GameObject nosFire;
    void Start() {
        setup = GetComponent<RGKCar_Setup>();
        // Without a child named NosFire, the nitro effect is left alone in both branches below.
        if(transform.Find("NosFire")) {
            nosFire = transform.Find("NosFire").gameObject;
        }
        if(setup.Nitro.NitroEnable){
            if(nosFire != null){
                nosFire.SetActive(true);
            }
        }else{
            if(nosFire != null)
            nosFire.SetActive(false);
        }
        useLights = setup.LightsData.LightsOn;
        switch (lightSettings) {
		case LightSettings.MANUAL:
			useBL = useBreakLights;
			useRL = useReverseLights;
			useFL = useFrontLights;
			break;
		case LightSettings.AUTOMATIC:
			useBL = useBreakLights;
			useRL = useReverseLights;
			// In AUTOMATIC mode the inspector's front-light choice is overwritten: a scene named
			// Track_night enables front lights and Track_Night does not, since Contains is
			// case-sensitive.
			if (SceneManager.GetActiveScene ().name.Contains ("_night")) {
					useFrontLights = true;
			} else {
					useFrontLights = false;
			}
			useFL = useFrontLights;
			break;
		}
		// Both branches leave every light inactive; Start never switches a light on, so lights
		// stay off until a public method is called.
		if (useLights) {
			DisableAllLights ();
			SetupBreakLights ();
			SetupReverseLights ();
		} else {
			DisableAllLights ();
		}
    }

    void Update(){
        
    }

	/// <summary>
	/// Position lights follow enable in every configuration. Example: TWO with enable true turns
	/// frontLightsTwo and positionLights on and forces frontLightsOne off, while THREE drives both
	/// front sets together.
	/// </summary>
	public void SetupFrontLights(bool enable){
		if (useFL) {
			switch (lightConfiguration) {
			    case LightConfiguration.ONE:
				    for (int i = 0; i < frontLightsOne.Length; i++) {
					    frontLightsOne [i].gameObject.SetActive (enable);
				    }
				    for (int i = 0; i < frontLightsTwo.Length; i++) {
					    frontLightsTwo [i].gameObject.SetActive (false);
				    }
				    for (int i = 0; i < positionLights.Length; i++) {
					    positionLights [i].gameObject.SetActive (enable);
				    }
				    break;
			    case LightConfiguration.TWO:
				    for (int i = 0; i < frontLightsTwo.Length; i++) {
					    frontLightsTwo [i].gameObject.SetActive (enable);
				    }
				    for (int i = 0; i < frontLightsOne.Length; i++) {
					    frontLightsOne [i].gameObject.SetActive (false);
				    }
				    for (int i = 0; i < positionLights.Length; i++) {
					    positionLights [i].gameObject.SetActive (enable);
				    }
				    break;
			    case LightConfiguration.THREE:
				    for (int i = 0; i < frontLightsOne.Length; i++) {
					    frontLightsOne [i].gameObject.SetActive (enable);
				    }
				    for (int i = 0; i < frontLightsTwo.Length; i++) {
					    frontLightsTwo [i].gameObject.SetActive (enable);
				    }
				    for (int i = 0; i < positionLights.Length; i++) {
					    positionLights [i].gameObject.SetActive (enable);
				    }
				    break;
			}
		}
    }

	/// <summary>
	/// Unlike the other public methods, this bypasses the use flags and the configuration.
	/// </summary>
	public void SetupAllLights(bool enable){
		for (int i = 0; i < frontLightsOne.Length; i++) {
			frontLightsOne [i].gameObject.SetActive (enable);
		}
		for (int i = 0; i < frontLightsTwo.Length; i++) {
			frontLightsTwo [i].gameObject.SetActive (enable);
		}
		for (int i = 0; i < breakLights.Length; i++) {
			breakLights [i].gameObject.SetActive (enable);
		}
		for (int i = 0; i < reverseLights.Length; i++) {
			reverseLights [i].gameObject.SetActive (enable);
		}
		for (int i = 0; i < positionLights.Length; i++) {
			positionLights [i].gameObject.SetActive (enable);
		}
	}

	private void SetupBreakLights(){
        for (int i = 0; i < breakLights.Length; i++) {
            breakLights [i].gameObject.SetActive (false);
        }
    }

	private void SetupReverseLights(){
        for (int i = 0; i < reverseLights.Length; i++) {
            reverseLights [i].gameObject.SetActive (false);
        }
    }

	private void DisableAllLights(){
		for (int i = 0; i < frontLightsOne.Length; i++) {
			frontLightsOne [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < frontLightsTwo.Length; i++) {
			frontLightsTwo [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < breakLights.Length; i++) {
			breakLights [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < reverseLights.Length; i++) {
			reverseLights [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < positionLights.Length; i++) {
			positionLights [i].gameObject.SetActive (false);
		}
	}

    /// <summary>
    /// Gated by useBL as set in Start, so when break lights are unused this call has no effect.
    /// </summary>
    public void SetBreakLights(bool value){
		if (useBL) {
			for (int i = 0; i < breakLights.Length; i++) {
				breakLights [i].gameObject.SetActive (value);
			}
		}
    }

	public void SetReverseLights(bool value){
		if (useRL) {
			for (int i = 0; i < reverseLights.Length; i++) {
				reverseLights [i].gameObject.SetActive (value);
			}
		}
    }
}
