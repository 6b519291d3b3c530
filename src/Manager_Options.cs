/*
 * Runs the options screen: two volume sliders, a pair of arrow buttons that step through country
 * flags, and load and save of those settings. Awake finds the options panel by tag and picks out
 * its child widgets by name, then finds the audio manager and event system. Start hooks the
 * widgets to handlers that push slider values into the audio manager, or step flagIndex and update
 * country, the flag image and the country label. LoadOptions and SaveOptions move the two volumes
 * and the country code to and from SaveManager under the keys SfxVolume, BgmVolume and Country.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Manager_Options : MonoBehaviour
{
    [Header("Debug Components")]
    public GameObject pnl_Options;
    public Slider sld_Sfx;
    public Slider sld_Bgm;
    public Button btn_Left;
    public Button btn_Right;
    public Image img_Flags;
    public Text txt_country;

    [Space(20)]
    [Header("Debug Managers")]
    public Manager_Audio managerAudio;
    public EventSystem eventSystem;

    /// <summary>
    /// The defaults are the fallbacks LoadOptions uses when no saved volume exists; sfxVolume and
    /// bgmVolume hold the latest value taken from a slider or the audio manager.
    /// </summary>
    public float defaultSfxVolume = 1f;
    public float defaultBgmVolume = 1f;
    public float sfxVolume = 1f;
    public float bgmVolume = 1f;
    /// <summary>
    /// flagIndex is a position in CountryConverter.flags; the arrow handlers and LoadOptions keep
    /// it in step with country.
    /// </summary>
    public string country = "00";
    public int flagIndex = 0;


    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        Debug.Log("Awaking ManagerOptions...");
        if (pnl_Options == null)
        {
            // This is the same tag Manager_Menu looks up, so both scripts resolve the same panel
            // in their Awake, before Manager_Menu's Start hides it.
            GameObject aux = GameObject.FindGameObjectWithTag("MenuOptions");

            if (aux != null)
            {
                pnl_Options = aux;

                // Only active children are returned by default, so a slider that is inactive at
                // that moment is not found.
                Slider[] slid_Arr = pnl_Options.GetComponentsInChildren<Slider>();
                if (slid_Arr != null)
                {
                    foreach (Slider sd in slid_Arr)
                    {
                        if (sld_Sfx == null && sd.name.Equals("sld_sfx"))
                        {
                            sld_Sfx = sd;
                        }
                        if (sld_Bgm == null && sd.name.Equals("sld_bgm"))
                        {
                            sld_Bgm = sd;
                        }
                    }
                }

                Button[] btn_Arr = pnl_Options.GetComponentsInChildren<Button>();
                if (btn_Arr != null)
                {
                    foreach (Button bt in btn_Arr)
                    {
                        if (btn_Left == null && bt.name.Equals("btn_left"))
                        {
                            btn_Left = bt;
                        }
                        if (btn_Right == null && bt.name.Equals("btn_right"))
                        {
                            btn_Right = bt;
                        }
                    }
                }

                Image[] img_Arr = pnl_Options.GetComponentsInChildren<Image>();
                if (img_Arr != null)
                {
                    foreach (Image img in img_Arr)
                    {
                        // Stops at the first image with this name.
                        if (img_Flags == null && img.name.Equals("img_flags"))
                        {
                            img_Flags = img;
                            break;
                        }
                    }
                }

                Text[] txt_Arr = pnl_Options.GetComponentsInChildren<Text>();
                if (txt_Arr != null)
                {
                    foreach (Text txt in txt_Arr)
                    {
                        if (txt_country == null && txt.name.Equals("txt_currentCountry"))
                        {
                            txt_country = txt;
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("\"PanelOptions\" GameObject missing on this scene.");
            }
        }

        // If the tagged object has no Manager_Audio, the field stays null and every later audio
        // call is skipped by its null check.
        if (managerAudio == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("ManagerAudio");
            if (aux != null)
            {
                managerAudio = aux.GetComponent<Manager_Audio>();
            }
            else
            {
                Debug.Log("\"ManagerAudio\" GameObject missing on this scene.");
            }
        }

        if (eventSystem == null)
        {
            GameObject aux = GameObject.FindGameObjectWithTag("EventSystem");
            if (aux != null)
            {
                eventSystem = aux.GetComponent<EventSystem>();
            }
            else
            {
                Debug.Log("\"EventSystem\" GameObject missing on this scene.");
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Runs before the arrow buttons are wired to handlers that index CountryConverter.flags.
        CountryConverter.GetAllFlags();

        // Copies the audio manager's current volumes into the fields; the sliders themselves are
        // not moved here.
        if (managerAudio != null)
        {
            sfxVolume = managerAudio.volume_SFX;
            bgmVolume = managerAudio.volume_BGM;
        }

        if (sld_Sfx != null)
        {
            // The delegate ignores the value Unity passes and the handler reads the slider again.
            sld_Sfx.onValueChanged.AddListener(delegate { ValueChangeSfxCheck(); });
        }

        if (sld_Bgm != null)
        {
            sld_Bgm.onValueChanged.AddListener(delegate { ValueChangeBgmCheck(); });
        }


        if (btn_Left != null)
        {
            btn_Left.onClick.AddListener(delegate { OnClickbtnLeftCheck(); });
        }

        if (btn_Right != null)
        {
            btn_Right.onClick.AddListener(delegate { OnClickbtnRightCheck(); });
        }


    }

    /// <summary>
    /// Stores the slider value, plays the select sound, then applies the volume both through
    /// ChangeVolumeSFX and directly to the button and transition audio sources.
    /// </summary>
    public void ValueChangeSfxCheck()
    {
        if (sld_Sfx != null)
        {
            sfxVolume = sld_Sfx.value;
        }

        if (managerAudio != null)
        {
            managerAudio.PlayOnSelect();

            managerAudio.ChangeVolumeSFX(sfxVolume);

            if (managerAudio.audioSourceUI_Buttons != null)
            {
                managerAudio.audioSourceUI_Buttons.volume = sfxVolume;
            }

            if (managerAudio.audioSourceUI_Transitions != null)
            {
                managerAudio.audioSourceUI_Transitions.volume = sfxVolume;
            }
        }

    }
    /// <summary>
    /// BGM volume is written straight to the manager's field and to its music source;
    /// ChangeVolumeSFX has no BGM counterpart used here.
    /// </summary>
    public void ValueChangeBgmCheck()
    {
        if (sld_Bgm != null)
        {
            bgmVolume = sld_Bgm.value;
        }

        if (managerAudio != null)
        {

            managerAudio.PlayOnSelect();

            managerAudio.volume_BGM = bgmVolume;

            if (managerAudio.audioSourceBGM != null)
            {
                managerAudio.audioSourceBGM.volume = bgmVolume;
            }
        }
    }

    public void OnClickbtnLeftCheck()
    {
        if (managerAudio != null)
        {
            managerAudio.PlayOnClick();
        }

        if (img_Flags != null)
        {
            flagIndex--;
            // Wraps backwards: with flagIndex 0, one press gives -1, which becomes flags.Length -
            // 1, the last flag.
            if (flagIndex < 0)
            {
                flagIndex = CountryConverter.flags.Length - 1;
            }

            img_Flags.sprite = CountryConverter.flags[flagIndex];

            // The code is derived from the new index, and the label below is then derived from
            // that code.
            country = CountryConverter.GetSpecificCountryCodeFlag(flagIndex);
        }

        if (txt_country != null)
        {
            txt_country.text = CountryConverter.GetSpecificNameFlag(country);
        }
    }

    public void OnClickbtnRightCheck()
    {
        if (managerAudio != null)
        {
            managerAudio.PlayOnClick();
        }

        if (img_Flags != null)
        {
            flagIndex++;
            // Wraps forwards: at index Length - 1, one press gives Length, which becomes 0.
            if (flagIndex >= CountryConverter.flags.Length)
            {
                flagIndex = 0;
            }

            img_Flags.sprite = CountryConverter.flags[flagIndex];

            country = CountryConverter.GetSpecificCountryCodeFlag(flagIndex);
        }

        if (txt_country != null)
        {
            txt_country.text = CountryConverter.GetSpecificNameFlag(country);
        }
    }
    /// <summary>
    /// Only the field changes; the image, label and flagIndex stay as they are until LoadOptions or
    /// an arrow press.
    /// </summary>
    public void SetCountryCode(string code)
    {
        country = code;
    }
    public void LoadOptions()
    {
        // Loaded first, defaulting to the current country, because the flag image, label and index
        // below are all derived from it.
        country = SaveManager.GetString("Country", country);

        if (sld_Sfx != null)
        {
            // Setting a slider's value fires onValueChanged when the value actually changes, so
            // once Start has registered its listeners, ValueChangeSfxCheck also runs here.
            sld_Sfx.value = SaveManager.GetFloat("SfxVolume", defaultSfxVolume);

            if (managerAudio != null)
            {
                managerAudio.ChangeVolumeSFX(sld_Sfx.value);

                if (managerAudio.audioSourceUI_Buttons != null)
                {
                    managerAudio.audioSourceUI_Buttons.volume = sld_Sfx.value;
                }

                if (managerAudio.audioSourceUI_Transitions != null)
                {
                    managerAudio.audioSourceUI_Transitions.volume = sld_Sfx.value;
                }
            }
        }
        if (sld_Bgm != null)
        {
            sld_Bgm.value = SaveManager.GetFloat("BgmVolume", defaultBgmVolume);

            if (managerAudio != null && managerAudio.audioSourceBGM != null)
            {
                managerAudio.audioSourceBGM.volume = sld_Bgm.value;
            }
        }

        if (img_Flags != null)
            img_Flags.sprite = CountryConverter.GetSpecificFlag(country);

        if (txt_country != null)
            txt_country.text = CountryConverter.GetSpecificNameFlag(country);

        // Re-derived so the next arrow press steps from the loaded country.
        flagIndex = CountryConverter.GetSpecificIndexFlag(country);
    }
    /// <summary>
    /// Saves the sliders' current values rather than the sfxVolume and bgmVolume fields; the
    /// country is saved even when no slider was found.
    /// </summary>
    public void SaveOptions()
    {
        if (sld_Sfx != null)
        {
            SaveManager.SetFloat("SfxVolume", sld_Sfx.value);
        }
        if (sld_Bgm != null)
        {
            SaveManager.SetFloat("BgmVolume", sld_Bgm.value);
        }

        SaveManager.SetString("Country", country);

        // Called after all three keys have been set.
        SaveManager.Save();

        Debug.Log("Saving countryCode:" + country);
    }

    /// <summary>
    /// Makes the SFX slider the selected UI element, and OnSelect(null) makes it show its selected
    /// state.
    /// </summary>
    public void SelectFirstButton()
    {
        if (eventSystem != null)
        {
            eventSystem.SetSelectedGameObject(sld_Sfx.gameObject);
            sld_Sfx.OnSelect(null);
            Debug.Log("inputmode: " + eventSystem.currentInputModule + " currentselected: " + eventSystem.currentSelectedGameObject);
        }

    }
}
