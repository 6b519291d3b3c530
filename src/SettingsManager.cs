/*
 * Drives a settings menu with six rows: resolution, fullscreen, quality, language, music and
 * effects. A row index picks the row, and left/right input changes its value. Awake and OnEnable
 * load saved choices through SaveManager and show them in each row's value label. Update copies
 * the two sliders into GameMaster volumes, reads MenuManager input while key group 1 is open, then
 * fades the selected row up and the others down. Each change is applied at once by a Set method
 * that also saves its index, and OnDisable asks GameMaster to save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Floor that DecreaseAlpha fades unselected rows toward; an element at or below it is left
    /// alone.
    /// </summary>
    public float minAlpha;
    /// <summary>
    /// Alpha change per second for row fades; it is multiplied by Time.deltaTime each frame.
    /// </summary>
    public float speed;
    /// <summary>
    /// When true, moving past the last row wraps to firstButton and moving above the first wraps to
    /// the last; when false the index stops at the ends.
    /// </summary>
    public bool rollMenu;
    /// <summary>
    /// Step added or removed by each left/right press on the music and effects sliders.
    /// </summary>
    public float sliderIncrement = 0.1f;
    /// <summary>
    /// Vertical distance the resolution, fullscreen and quality rows move down when the language
    /// row is hidden.
    /// </summary>
    public float languageButtonOffset = 40f;
    public Vector3 bgmAndSfxOffset = new Vector3(-235f, -80f, 0f);

    private bool languageOption;
    private bool showPcOptions;
    private bool canWork;
    /// <summary>
    /// Selected row: 0 resolution, 1 fullscreen, 2 quality, 3 language, 4 music, 5 effects; the
    /// Left/Right switch and the fade switch both use this mapping.
    /// </summary>
    private int index;
    /// <summary>
    /// Cleared after a cursor sound and set back by ResetSound through Invoke, which limits how
    /// often the sound plays.
    /// </summary>
    private bool canSound;
    /// <summary>
    /// Lowest row index navigation can reach; numButtons is one past the highest.
    /// </summary>
    private int firstButton;
    private int numButtons = 6;

    public UIButton Resolution;
    public UIButton FullScreen;
    public UIButton Quality;
    public UIButton Language;
    public UISlider musicSlider;
    public UISlider effectsSlider;
    /// <summary>
    /// In each row's label array, element 1 is the value text for the current option; all elements
    /// of a row's label and sprite arrays fade together.
    /// </summary>
    public UILabel[] resolutionLabels;
    public UISprite[] resolutionSprites;
    public UILabel[] fullScreenLabels;
    public UISprite[] fullScreenSprites;
    public UILabel[] qualityLabels;
    public UISprite[] qualitySprites;
    public UILabel[] languageLabels;
    public UISprite[] languageSprites;
    public UILabel[] musicLabels;
    public UISprite[] musicSprites;
    public UILabel[] effectsLabels;
    public UISprite[] effectsSprites;

    /// <summary>
    /// Indexes into the matching option arrays; Left and Right keep each one between 0 and Length -
    /// 1.
    /// </summary>
    private int currentResolution;
    private int currentFullScreen;
    private int currentQuality;
    private int currentLanguage;
    private Color auxColor;
    private MenuManager menuManager;

    /// <summary>
    /// Awake replaces this array with Manager_Boost._possibleResolutions; each entry must be two
    /// integers separated by 'x' for SetResolution to parse it.
    /// </summary>
    private string[] resolutionOptions = new string[] { "720 x 480", "1280 x 720", "1408 x 792", "1600 x 900", "1920 x 1080" };
    private string[] fullscreenOptions = new string[] { "No", "Yes" };
    /// <summary>
    /// Unity quality level names that GetQualityIndexByName looks up, filled from Manager_Boost in
    /// Awake; qualityOptionsLabels holds the localized text the player sees, so both arrays must
    /// keep the same order.
    /// </summary>
    private string[] qualityOptions = new string[] { "Low", "Medium", "High" };
    private string[] qualityOptionsLabels = new string[] { "Low", "Medium", "High" };
    /// <summary>
    /// Display names whose order must match the index-to-language switch in SetLanguage.
    /// </summary>
    private string[] languageOptions = new string[] { "English", "日本語", "Español" };

    /// <summary>
    /// Localizes the option labels, loads the saved resolution, fullscreen and quality indexes, and
    /// writes them into the value labels. When the language row is enabled it also initializes
    /// Localization and shows the language label. A saved index beyond its option array throws
    /// here.
    /// </summary>
    private void Awake()
    {
        qualityOptions = new string[] { Manager_Boost._qualityLow, Manager_Boost._qualityMedium, Manager_Boost._qualityHigh };
        resolutionOptions = Manager_Boost._possibleResolutions;
        languageOption = !Manager_Boost._hideLanguageOptionsOnConsole;
        showPcOptions = true;
        // languageOption decides whether the language row is shown and whether navigation can land
        // on index 3.
        languageOption = !Manager_Boost._hideLanguageOptionsOnPc;
        localizePcOptions();

        // Defaults apply when nothing is saved: Manager_Boost's resolution index, its fullscreen
        // flag mapped to 1 or 0, and quality 2, the last entry.
        currentResolution = SaveManager.GetInt("ResolutionIndex", Manager_Boost._defaultResolutionIndex);
        currentFullScreen = SaveManager.GetInt("Fullscreen", Manager_Boost._defaultFullScreen ? 1 : 0);
        currentQuality = SaveManager.GetInt("QualityIndex", 2);

        // Logs an error when Manager_Boost supplies no resolutions.
        if (resolutionOptions.Length == 0)
        {
            Debug.LogError("Error: Falta añadir las resoluciones posibles en MANAGER_BOOST");
        }

        resolutionLabels[1].text = resolutionOptions[currentResolution];
        fullScreenLabels[1].text = fullscreenOptions[currentFullScreen];
        qualityLabels[1].text = qualityOptionsLabels[currentQuality];

        if (languageOption)
        {
            Localization.instance.InitLanguage();
            languageLabels[1].text = languageOptions[currentLanguage];
            localizePcOptions();
            Debug.Log("[SettingsManager] Language initialized: " + Localization.instance.currentLanguage);
        }

        if (!showPcOptions)
        {
            index = 3;
            firstButton = 3;
            if (resolutionSprites.Length != 0)
            {
                resolutionSprites[0].transform.parent.transform.parent.gameObject.SetActive(false);
            }
            if (fullScreenSprites.Length != 0)
            {
                fullScreenSprites[0]?.transform.parent.transform.parent.gameObject.SetActive(false);
            }
            if (qualitySprites.Length != 0)
            {
                qualitySprites[0]?.transform.parent.transform.parent.gameObject.SetActive(false);
            }
            if (Manager_Boost._hideLanguageOptionsOnConsole)
            {
                index = 4;
                firstButton = 4;
                if (languageSprites.Length != 0)
                {
                    languageSprites[0]?.transform.parent.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                languageSprites[0].transform.parent.transform.parent.localPosition += bgmAndSfxOffset;
            }
            musicSprites[0].transform.parent.transform.parent.localPosition += bgmAndSfxOffset;
            effectsSprites[0].transform.parent.transform.parent.localPosition += bgmAndSfxOffset;
            return;
        }

        // With the language row hidden, that row is deactivated through its sprite's grandparent.
        // The resolution, fullscreen and quality rows then shift down by languageButtonOffset;
        // with 40, a row at y moves to y - 40.
        if (!languageOption)
        {
            if (languageSprites.Length != 0)
            {
                languageSprites[0]?.transform.parent.transform.parent.gameObject.SetActive(false);
            }
            resolutionSprites[0].transform.parent.transform.parent.localPosition -= new Vector3(0f, languageButtonOffset, 0f);
            fullScreenSprites[0].transform.parent.transform.parent.localPosition -= new Vector3(0f, languageButtonOffset, 0f);
            qualitySprites[0].transform.parent.transform.parent.localPosition -= new Vector3(0f, languageButtonOffset, 0f);
        }
    }

    /// <summary>
    /// Writes the current language's yes/no and quality strings into the display arrays and
    /// refreshes the fullscreen and quality value labels. SetLanguage calls it after switching
    /// language so those rows change text at once.
    /// </summary>
    private void localizePcOptions()
    {
        fullscreenOptions[0] = Localization.Localize("BUTTON_PAUSE_NO");
        fullscreenOptions[1] = Localization.Localize("BUTTON_PAUSE_YES");
        qualityOptionsLabels[0] = Localization.Localize("LABEL_LOW_QUALITY");
        qualityOptionsLabels[1] = Localization.Localize("LABEL_MEDIUM_QUALITY");
        qualityOptionsLabels[2] = Localization.Localize("LABEL_HIGH_QUALITY");
        fullScreenLabels[1].text = fullscreenOptions[currentFullScreen];
        qualityLabels[1].text = qualityOptionsLabels[currentQuality];
    }

    /// <summary>
    /// Runs on each enable: finds MenuManager on the root transform, copies GameMaster volumes into
    /// the sliders, and reloads every saved index including LanguageIndex. The labels therefore
    /// show the stored settings whenever the menu is reopened.
    /// </summary>
    private void OnEnable()
    {
        menuManager = transform.root.GetComponent<MenuManager>();
        // Update returns early while canWork is false; it becomes true here, so no input is
        // handled before the first enable.
        canWork = false;
        musicSlider.value = GameMaster.Instance.musicVolume;
        effectsSlider.value = GameMaster.Instance.effectsVolume;
        canWork = true;
        canSound = true;

        currentResolution = SaveManager.GetInt("ResolutionIndex", Manager_Boost._defaultResolutionIndex);
        currentFullScreen = SaveManager.GetInt("Fullscreen", Manager_Boost._defaultFullScreen ? 1 : 0);
        currentQuality = SaveManager.GetInt("QualityIndex", 2);
        currentLanguage = SaveManager.GetInt("LanguageIndex", 0);

        resolutionLabels[1].text = resolutionOptions[currentResolution];
        fullScreenLabels[1].text = fullscreenOptions[currentFullScreen];
        qualityLabels[1].text = qualityOptionsLabels[currentQuality];
        if (languageOption)
        {
            languageLabels[1].text = languageOptions[currentLanguage];
        }
    }

    /// <summary>
    /// Called after a delay through Invoke, allowing the next cursor sound.
    /// </summary>
    private void ResetSound()
    {
        canSound = true;
    }

    /// <summary>
    /// Each frame pushes the slider values to GameMaster, then checks Cancel, Down, Up, Left and
    /// Right in that order while key group 1 is open, then updates the row fades.
    /// </summary>
    private void Update()
    {
        if (!canWork)
        {
            return;
        }

        // Volumes are applied every frame from the sliders, so any change to a slider takes effect
        // without extra calls.
        GameMaster.Instance.SetVolume(musicSlider.value);
        GameMaster.Instance.SetEffects(effectsSlider.value);

        if (menuManager.GetCanUpdateKeys(1))
        {
            if (menuManager.Cancel())
            {
                // Goes to PrevScreen only when that screen is not this one. On leaving, it saves
                // to Steam Cloud when Steam Cloud is enabled for both the account and the app.
                if (gameObject != menuManager.PrevScreen)
                {
                    menuManager.ChangeMenu(menuManager.PrevScreen, true);
                    if (SteamCloud.IsEnabledForAccount && SteamCloud.IsEnabledForApp)
                    {
                        SteamCloud.Save();
                    }
                }
                // Every handled input closes key group 1 and calls updateKeysAgain with
                // Manager_Input._moveButtonTransition, which gates the next press.
                menuManager.SetCanUpdateKeys(1, false);
                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
            }

            if (menuManager.Down(true))
            {
                if (canSound)
                {
                    NGUITools.PlaySound(menuManager.cursorSound, 0.5f);
                    canSound = false;
                    Invoke("ResetSound", 0.4f);
                }
                index++;
                // Row 3 is skipped when the language row is off: from index 2 with no language
                // row, Down gives 3 and then 4.
                if (index == 3 && !languageOption)
                {
                    index++;
                }
                // Past the last row: with numButtons 6, index 6 becomes firstButton when rollMenu
                // is set, otherwise it stays at 5.
                if (index >= numButtons)
                {
                    index = rollMenu ? firstButton : numButtons - 1;
                }
                menuManager.SetCanUpdateKeys(1, false);
                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
            }

            if (menuManager.Up(true))
            {
                if (canSound)
                {
                    NGUITools.PlaySound(menuManager.cursorSound, 0.5f);
                    canSound = false;
                    Invoke("ResetSound", 0.4f);
                }
                index--;
                if (index == 3 && !languageOption)
                {
                    index--;
                }
                // Above the first row: with firstButton 0, index -1 becomes 5 when rollMenu is
                // set, otherwise 0.
                if (index < firstButton)
                {
                    index = rollMenu ? numButtons - 1 : firstButton;
                }
                menuManager.SetCanUpdateKeys(1, false);
                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
            }

            if (menuManager.Left(true))
            {
                // Left steps the selected option down by one, stopping at 0, updates its value
                // label and applies it through the matching Set method.
                switch (index)
                {
                    case 0:
                        if (currentResolution > 0)
                        {
                            currentResolution--;
                            resolutionLabels[1].text = resolutionOptions[currentResolution];
                            SetResolution();
                        }
                        break;
                    case 1:
                        if (currentFullScreen > 0)
                        {
                            currentFullScreen--;
                            fullScreenLabels[1].text = fullscreenOptions[currentFullScreen];
                            SetFullScreen();
                        }
                        break;
                    case 2:
                        if (currentQuality > 0)
                        {
                            currentQuality--;
                            qualityLabels[1].text = qualityOptionsLabels[currentQuality];
                            SetQuality();
                        }
                        break;
                    case 3:
                        if (currentLanguage > 0)
                        {
                            currentLanguage--;
                            languageLabels[1].text = languageOptions[currentLanguage];
                            SetLanguage();
                        }
                        break;
                    case 4:
                        // The cursor sound plays at the slider's volume before the step, only
                        // while the slider is above 0, and at most once per 0.1 seconds.
                        if (musicSlider.value > 0f && canSound)
                        {
                            NGUITools.PlaySound(menuManager.cursorSound, musicSlider.value);
                            canSound = false;
                            Invoke("ResetSound", 0.1f);
                        }
                        // Clamps at zero: 0.05 minus a 0.1 increment would be negative, so the
                        // slider is set to 0.
                        if (musicSlider.value - sliderIncrement >= 0f)
                        {
                            musicSlider.value -= sliderIncrement;
                        }
                        else
                        {
                            musicSlider.value = 0f;
                        }
                        // Scales the menu's background music from its starting volume: a start of
                        // 0.8 with the slider at 0.5 gives 0.4.
                        menuManager.bgmMainAudioSource.volume = menuManager.initial_bgmMainAudioSourceVolume * musicSlider.value;
                        break;
                    case 5:
                        if (effectsSlider.value > 0f && canSound)
                        {
                            NGUITools.PlaySound(menuManager.cursorSound, effectsSlider.value);
                            canSound = false;
                            Invoke("ResetSound", 0.1f);
                        }
                        if (effectsSlider.value - sliderIncrement >= 0f)
                        {
                            effectsSlider.value -= sliderIncrement;
                        }
                        else
                        {
                            effectsSlider.value = 0f;
                        }
                        break;
                }
                menuManager.SetCanUpdateKeys(1, false);
                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
            }

            if (menuManager.Right(true))
            {
                // Right mirrors Left, stepping up until the last entry of each option array.
                switch (index)
                {
                    case 0:
                        if (currentResolution < resolutionOptions.Length - 1)
                        {
                            currentResolution++;
                            resolutionLabels[1].text = resolutionOptions[currentResolution];
                            SetResolution();
                        }
                        break;
                    case 1:
                        if (currentFullScreen < fullscreenOptions.Length - 1)
                        {
                            currentFullScreen++;
                            fullScreenLabels[1].text = fullscreenOptions[currentFullScreen];
                            SetFullScreen();
                        }
                        break;
                    case 2:
                        if (currentQuality < qualityOptions.Length - 1)
                        {
                            currentQuality++;
                            qualityLabels[1].text = qualityOptionsLabels[currentQuality];
                            SetQuality();
                        }
                        break;
                    case 3:
                        if (currentLanguage < languageOptions.Length - 1)
                        {
                            currentLanguage++;
                            languageLabels[1].text = languageOptions[currentLanguage];
                            SetLanguage();
                        }
                        break;
                    case 4:
                        // The sound plays only while the slider is below 1.
                        if (musicSlider.value < 1f && canSound)
                        {
                            NGUITools.PlaySound(menuManager.cursorSound, musicSlider.value);
                            canSound = false;
                            Invoke("ResetSound", 0.1f);
                        }
                        if (musicSlider.value + sliderIncrement >= 0f)
                        {
                            musicSlider.value += sliderIncrement;
                        }
                        else
                        {
                            musicSlider.value = 0f;
                        }
                        menuManager.bgmMainAudioSource.volume = menuManager.initial_bgmMainAudioSourceVolume * musicSlider.value;
                        break;
                    case 5:
                        if (effectsSlider.value < 1f && canSound)
                        {
                            NGUITools.PlaySound(menuManager.cursorSound, effectsSlider.value);
                            canSound = false;
                            Invoke("ResetSound", 0.1f);
                        }
                        if (effectsSlider.value + sliderIncrement >= 0f)
                        {
                            effectsSlider.value += sliderIncrement;
                        }
                        else
                        {
                            effectsSlider.value = 0f;
                        }
                        break;
                }
                menuManager.SetCanUpdateKeys(1, false);
                menuManager.updateKeysAgain(Manager_Input._moveButtonTransition, 1);
            }
        }

        // Fades the selected row toward full alpha and every other row toward minAlpha, one step
        // per frame; an index outside 0 to 5 leaves all fades unchanged.
        switch (index)
        {
            case 0:
                DecreaseAlpha(musicLabels, musicSprites);
                DecreaseAlpha(effectsLabels, effectsSprites);
                IncreaseAlpha(resolutionLabels, resolutionSprites);
                DecreaseAlpha(fullScreenLabels, fullScreenSprites);
                DecreaseAlpha(qualityLabels, qualitySprites);
                DecreaseAlpha(languageLabels, languageSprites);
                break;
            case 1:
                DecreaseAlpha(musicLabels, musicSprites);
                DecreaseAlpha(effectsLabels, effectsSprites);
                DecreaseAlpha(resolutionLabels, resolutionSprites);
                IncreaseAlpha(fullScreenLabels, fullScreenSprites);
                DecreaseAlpha(qualityLabels, qualitySprites);
                DecreaseAlpha(languageLabels, languageSprites);
                break;
            case 2:
                DecreaseAlpha(musicLabels, musicSprites);
                DecreaseAlpha(effectsLabels, effectsSprites);
                DecreaseAlpha(resolutionLabels, resolutionSprites);
                DecreaseAlpha(fullScreenLabels, fullScreenSprites);
                IncreaseAlpha(qualityLabels, qualitySprites);
                DecreaseAlpha(languageLabels, languageSprites);
                break;
            case 3:
                DecreaseAlpha(musicLabels, musicSprites);
                DecreaseAlpha(effectsLabels, effectsSprites);
                DecreaseAlpha(resolutionLabels, resolutionSprites);
                DecreaseAlpha(fullScreenLabels, fullScreenSprites);
                DecreaseAlpha(qualityLabels, qualitySprites);
                IncreaseAlpha(languageLabels, languageSprites);
                break;
            case 4:
                IncreaseAlpha(musicLabels, musicSprites);
                DecreaseAlpha(effectsLabels, effectsSprites);
                DecreaseAlpha(resolutionLabels, resolutionSprites);
                DecreaseAlpha(fullScreenLabels, fullScreenSprites);
                DecreaseAlpha(qualityLabels, qualitySprites);
                DecreaseAlpha(languageLabels, languageSprites);
                break;
            case 5:
                DecreaseAlpha(musicLabels, musicSprites);
                IncreaseAlpha(effectsLabels, effectsSprites);
                DecreaseAlpha(resolutionLabels, resolutionSprites);
                DecreaseAlpha(fullScreenLabels, fullScreenSprites);
                DecreaseAlpha(qualityLabels, qualitySprites);
                DecreaseAlpha(languageLabels, languageSprites);
                break;
        }
    }

    /// <summary>
    /// Raises each label's and sprite's alpha by Time.deltaTime * speed while it is below 1. With
    /// speed 2 at 60 fps each frame adds about 0.033, so a row at 0.3 reaches full in about 21
    /// frames.
    /// </summary>
    private void IncreaseAlpha(UILabel[] labels, UISprite[] sprites)
    {
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].color.a < 1f)
            {
                auxColor = labels[i].color;
                auxColor.a += Time.deltaTime * speed;
                labels[i].color = auxColor;
            }
        }
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].color.a < 1f)
            {
                auxColor = sprites[i].color;
                auxColor.a += Time.deltaTime * speed;
                sprites[i].color = auxColor;
            }
        }
    }

    /// <summary>
    /// Mirrors IncreaseAlpha downward: each element above minAlpha loses Time.deltaTime * speed per
    /// frame until it reaches or passes minAlpha. Sprites are processed before labels.
    /// </summary>
    private void DecreaseAlpha(UILabel[] labels, UISprite[] sprites)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].color.a > minAlpha)
            {
                auxColor = sprites[i].color;
                auxColor.a -= Time.deltaTime * speed;
                sprites[i].color = auxColor;
            }
        }
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].color.a > minAlpha)
            {
                auxColor = labels[i].color;
                auxColor.a -= Time.deltaTime * speed;
                labels[i].color = auxColor;
            }
        }
    }

    /// <summary>
    /// Splits the chosen string on 'x', so "1280 x 720" gives "1280 " and " 720", which int.Parse
    /// accepts because surrounding whitespace is allowed. It applies the size with the current
    /// fullscreen state and the target frame rate as the preferred refresh rate, then saves both
    /// the index and the text.
    /// </summary>
    private void SetResolution()
    {
        string[] parts = resolutionOptions[currentResolution].Split('x');
        int width = int.Parse(parts[0]);
        int height = int.Parse(parts[1]);
        Screen.SetResolution(width, height, Screen.fullScreen, Application.targetFrameRate);
        SaveManager.SetInt("ResolutionIndex", currentResolution);
        SaveManager.SetString("ResolutionName", resolutionOptions[currentResolution]);
    }

    /// <summary>
    /// Index 1 means fullscreen; the index is saved unchanged.
    /// </summary>
    private void SetFullScreen()
    {
        Screen.fullScreen = currentFullScreen == 1;
        SaveManager.SetInt("Fullscreen", currentFullScreen);
    }

    /// <summary>
    /// Applies the Unity quality level whose name matches qualityOptions[currentQuality] and sets
    /// the frame rate to 30 for index 0 or 60 otherwise. It then reapplies the resolution so the
    /// refresh rate follows. High timesteps are used only for index 2, low ones for 0 and 1.
    /// </summary>
    private void SetQuality()
    {
        QualitySettings.SetQualityLevel(GetQualityIndexByName(qualityOptions[currentQuality]), false);
        Application.targetFrameRate = currentQuality == 0 ? 30 : 60;

        string[] parts = resolutionOptions[currentResolution].Split('x');
        int width = int.Parse(parts[0]);
        int height = int.Parse(parts[1]);
        Screen.SetResolution(width, height, Screen.fullScreen, Application.targetFrameRate);

        if (currentQuality == 2)
        {
            Time.fixedDeltaTime = Manager_Boost._fixedTimestepHigh;
            Time.maximumDeltaTime = Manager_Boost._maximumAllowedTimestepHigh;
            Time.maximumParticleDeltaTime = Manager_Boost._maximumParticleTimestepHigh;
        }
        else
        {
            Time.fixedDeltaTime = Manager_Boost._fixedTimestepLow;
            Time.maximumDeltaTime = Manager_Boost._maximumAllowedTimestepLow;
            Time.maximumParticleDeltaTime = Manager_Boost._maximumParticleTimestepLow;
        }

        // When Manager_Boost._changeNumberOfCarsPcLow is set, quality 0 selects LOW performance
        // mode and 1 or 2 select HIGH.
        if (Manager_Boost._changeNumberOfCarsPcLow)
        {
            if (currentQuality == 0)
            {
                Manager_Boost._performanceMode = Manager_Boost.PERFORMANCE_MODE.LOW;
            }
            else
            {
                Manager_Boost._performanceMode = Manager_Boost.PERFORMANCE_MODE.HIGH;
            }
        }

        SaveManager.SetInt("QualityIndex", currentQuality);
    }

    /// <summary>
    /// Maps the index to the name Localization expects (0 English, 1 Japanese, 2 Spanish, English
    /// for anything else), then refreshes the localized labels and saves the index.
    /// </summary>
    private void SetLanguage()
    {
        string language = "English";
        switch (currentLanguage)
        {
            case 0:
                language = "English";
                break;
            case 1:
                language = "Japanese";
                break;
            case 2:
                language = "Spanish";
                break;
        }
        Localization.instance.SetCurrentLanguage(language);
        localizePcOptions();
        SaveManager.SetInt("LanguageIndex", currentLanguage);
    }

    /// <summary>
    /// Linear search of QualitySettings.names for an exact, case-sensitive match; returns the first
    /// matching index, or names.Length when nothing matches.
    /// </summary>
    private int GetQualityIndexByName(string qualityName)
    {
        int i = 0;
        while (i < QualitySettings.names.Length)
        {
            if (QualitySettings.names[i].Equals(qualityName))
            {
                break;
            }
            i++;
        }
        return i;
    }

    /// <summary>
    /// Saves GameMaster data on disable, but only when a GameMaster object is found in the scene.
    /// </summary>
    private void OnDisable()
    {
        if ((GameMaster)FindObjectOfType(typeof(GameMaster)) != null)
        {
            GameMaster.Instance.SaveData();
        }
    }
}
