// J23: the credits scene (DirectorUp.creditsScene), which a won cup loads: the slides (blank
// textures, each fading in over the one before), the skip button that the first confirm shows,
// and the fade that the second confirm plays before the main menu loads. Started by itself (--scene
// Credits) the scene's own managers are OffRoad's, with DirectorUp's settings for testing a
// scene directly: a forced cup, as after a cup.
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static void CreditsScene()
        {
            bool alone = First == "Credits";
            ManagersAutoEnabler enabler = Managers(alone ? Games[0] : Current);
            DirectorUp du = enabler.managers.GetComponentInChildren<DirectorUp>(true);
            CupManager cup = Host.Prefab("Cup Credits").AddComponent<CupManager>();
            cup.cupName = "CUP_1";
            cup.trackNames = new[] { "TRACK_1" };
            cup.trackScenes = new[] { "Track_1" };
            cup.laps = new[] { 3 };
            cup.gameMode = GameMode.Championship;
            du.forceGameplayRaceSettings = alone;
            du.forcedGameMode = GameMode.Championship;
            du.forcedCup = cup;

            Credits credits = Add<Credits>("Credits");
            AudioSource music = Add<AudioSource>(credits.gameObject);
            music.clip = Clip("credits_music", 120f);
            music.loop = true;
            credits.fade = Fade("Fade", credits.gameObject);
            credits.fade.enabled = true;
            UISprite skip = Add<UISprite>("Skip", credits.fade.gameObject);
            skip.spriteName = "btn_skip";
            skip.alpha = 0f;
            credits.skipButton = Add<TweenAlpha>(skip.gameObject);
            credits.skipButton.from = 0f;
            credits.skipButton.to = 1f;
            credits.skipButton.enabled = false;
            credits.backgrounds = new UITexture[3];
            for (int i = 0; i < credits.backgrounds.Length; i++)
            {
                UITexture slide = Add<UITexture>("Slide" + (i + 1), credits.fade.gameObject);
                slide.mainTexture = Texture("credits_" + (i + 1));
                slide.depth = i + 1;
                slide.alpha = 0f;
                credits.backgrounds[i] = slide;
                TweenAlpha show = Add<TweenAlpha>(slide.gameObject);
                show.from = 0f;
                show.to = 1f;
                show.enabled = false;
            }
        }
    }
}
