// The options screen of each game's main menu (the PC one: SettingsManager with its rows), and
// the localised texts of the bundle's selector.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // "Options": resolution, full screen, quality and language rows (a title and the value),
        // then the music and effects sliders. SettingsManager reads the keys itself; Cancel goes back.
        static GameObject Options(MenuContext ctx)
        {
            MenuBehaviour mb = ctx.Screen("Options", "LABEL_OPTIONS", ctx.ModeSelect);
            mb.useInputs = false;
            mb.useInputsMoveButtons = false;
            GameObject screen = mb.gameObject;
            Add<LocalizationGP>(screen.transform.Find("Title").gameObject);
            if (ctx.Game == XboxF1)
            {
                // The console's options: the music and the effects only (F1MusicManager saves them).
                F1MusicManager audio = Add<F1MusicManager>(screen);
                audio.minAlpha = 0.4f;
                audio.speed = 4f;
                audio.musicLabels = Row(screen, "Music", "LABEL_MUSIC", true, out audio.musicSprites);
                audio.effectsLabels = Row(screen, "Effects", "LABEL_EFFECTS", true, out audio.effectsSprites);
                audio.musicSlider = audio.musicSprites[0].transform.parent.GetComponent<UISlider>();
                audio.effectsSlider = audio.effectsSprites[0].transform.parent.GetComponent<UISlider>();
                return screen;
            }
            SettingsManager settings = Add<SettingsManager>(screen);
            settings.minAlpha = 0.4f;
            settings.speed = 4f;
            settings.resolutionLabels = Row(screen, "Resolution", "LABEL_RESOLUTION", false, out settings.resolutionSprites);
            settings.fullScreenLabels = Row(screen, "FullScreen", "LABEL_FULLSCREEN", false, out settings.fullScreenSprites);
            settings.qualityLabels = Row(screen, "Quality", "LABEL_QUALITY", false, out settings.qualitySprites);
            settings.languageLabels = Row(screen, "Language", "LABEL_LANGUAGE", false, out settings.languageSprites);
            settings.musicLabels = Row(screen, "Music", "LABEL_MUSIC", true, out settings.musicSprites);
            settings.effectsLabels = Row(screen, "Effects", "LABEL_EFFECTS", true, out settings.effectsSprites);
            settings.musicSlider = settings.musicSprites[0].transform.parent.GetComponent<UISlider>();
            settings.effectsSlider = settings.effectsSprites[0].transform.parent.GetComponent<UISlider>();

            // The keys' hint, from the language table of the Managers (in the system's language).
            GameObject canvas = Obj("Canvas", screen);
            Add<Canvas>(canvas);
            Text hint = Add<Text>("Hint", canvas);
            Add<LanguageText>(hint.gameObject).textKey = "TXT_OPTIONS_HINT";
            return screen;
        }

        // A row: its title (localised) and either the value between two arrows or a slider.
        static UILabel[] Row(GameObject screen, string name, string key, bool slider, out UISprite[] sprites)
        {
            GameObject row = Obj(name, screen);
            UILabel title = Label("Title", row, key);
            Add<LocalizationGP>(title.gameObject);
            if (slider)
            {
                sprites = new[] { Add<UISprite>("Thumb", Add<UISlider>("Slider", row).gameObject) };
                return new[] { title };
            }
            GameObject arrows = Obj("Arrows", row);
            sprites = new[] { Add<UISprite>("Left", arrows), Add<UISprite>("Right", arrows) };
            return new[] { title, Label("Value", row) };
        }

        // The selector's texts follow the chosen language.
        static void LocalizeSelector(Text select, Text loading)
        {
            Add<LocalizeText>(select.gameObject).key = "LABEL_SELECT_GAME";
            SimpleLocalization simple = Add<SimpleLocalization>(loading.gameObject);
            simple.languages = new[] { "English", "Japanese", "Spanish" };
            simple.textString = new[] { "LOADING...", "ロード中...", "CARGANDO..." };
        }
    }
}
