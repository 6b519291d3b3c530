// The scenes of the build, in build order, by the names the code loads them by. Each holds only
// the objects, names, tags and values that the code looks up or reads; art is blank.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    // One game of the bundle.
    public class Game
    {
        /// <summary>
        /// Besides naming the intro scene, the key names the selector's logo and background
        /// objects, is the selector's title directory name, lowercased is its activity prefix, and
        /// joined with a cup name is ModeCup's cache key.
        /// </summary>
        public string Key;
        public GameType Type;
        public string Intro;
        public string MainMenu;
        public string SavePrefix;
        /// <summary>
        /// Goes into both DirectorUp championship counts and each mode cup's racer counts. F1's 16
        /// gives every race 16 places.
        /// </summary>
        public int ChampionshipPlayers;

        public Game(string key, GameType type, string mainMenu, string savePrefix, int championshipPlayers)
        {
            Key = key;
            Type = type;
            // The intro scene name is derived from the key, e.g. "Rally" gives "RallyIntro".
            // Register adds a scene under this name, and the selector lists it in sceneList.
            Intro = key + "Intro";
            MainMenu = mainMenu;
            SavePrefix = savePrefix;
            ChampionshipPlayers = championshipPlayers;
        }
    }

    public static partial class Scenes
    {
        public const string Selector = "GameSelector";

        // The scene that the bundle's first scene loads (--scene): the game selector by default.
        public static string First = Selector;

        /// <summary>
        /// The array order is the selector's index. Logos, backgrounds and every BundleOptions
        /// array are filled in this order, so entry i of each belongs to Games[i].
        /// </summary>
        public static readonly Game[] Games =
        {
            new Game("OffRoad", GameType.OR, "OffRoadMainMenuScene", "OR_", 8),
            new Game("F1", GameType.F1, "F1MainScene", "F1_", 16),
            new Game("Rally", GameType.RALLY, "RallyMainMenuScene", "RA_", 6),
            new Game("Nascar", GameType.NASCAR, "NascarMainMenuScene", "NA_", 8),
        };

        /// <summary>
        /// Scenes are only registered here by name with a builder delegate. Host runs the builder
        /// later, when a scene of that name is built.
        /// </summary>
        public static void Register()
        {
            Host.AddScene("IntroBundle", IntroBundleScene);
            Host.AddScene(Selector, SelectorScene);
            foreach (Game g in Games)
            {
                // The lambdas capture this local, so each game's two scenes are built for that
                // game whenever Host calls them.
                Game game = g;
                Host.AddScene(game.Intro, () => IntroScene(game));
                Host.AddScene(game.MainMenu, () => MainMenuScene(game));
            }
            Host.AddScene("LoadingScene", LoadingScene);
            RegisterTracks();
            RegisterConsoles();
            Host.AddScene("Credits", CreditsScene);
            Host.AddScene("TrackGenerator", TrackGeneratorScene);
        }

        // The bundle's first scene: the persistent managers, then on to the selector.
        static void IntroBundleScene()
        {
            Add<Localization>("Localization");
            Add<SteamCloud>("SteamCloud");
            GameObject user = Obj("Manager_User", null, "ManagerUser");
            Add<Manager_User>(user);
            Add<IntroBundle>("IntroBundle").sceneName = First;
        }

        static void SelectorScene()
        {
            GameObject canvas = Obj("Canvas");
            Add<Canvas>(canvas);
            Add<Text>("SelectText", canvas).text = "SELECT A GAME";
            GameObject[] logos = new GameObject[Games.Length];
            GameObject[] backgrounds = new GameObject[Games.Length];
            for (int i = 0; i < Games.Length; i++)
            {
                logos[i] = Obj("Logo_" + Games[i].Key, canvas);
                // Two layers per logo, "Shadow" (j == 0) then "Image" (j == 1). Each has its own
                // Image and ChangeAlpha.
                for (int j = 0; j < 2; j++)
                {
                    GameObject layer = Obj(j == 0 ? "Shadow" : "Image", logos[i]);
                    Add<Image>(layer);
                    Add<ChangeAlpha>(layer);
                }
                Add<Text>("Name", logos[i]).text = Games[i].Key;
                backgrounds[i] = Obj("Background_" + Games[i].Key, canvas);
                // Saved hidden, shown once the selector starts.
                EnableImage show = Add<EnableImage>(backgrounds[i]);
                show.image = Add<Image>(backgrounds[i]);
                show.image.enabled = false;
                show.enableAt = EnableImage.ENABLE_CONDITION.START;
            }
            // The selector sets up the pads before Manager_Input counts them (the keyboard is the last).
            BundleOptions bundle = Add<BundleOptions>("BundleOptions");
            Add<Manager_Input>("Manager_Input");
            Add<Manager_Ranking>("Manager_Ranking");
            LevelLoader loader = Add<LevelLoader>("LevelLoader");
            loader.transition = Add<Animator>(loader.gameObject);
            loader.loadingText = Obj("LoadingText", loader.gameObject);
            Add<Text>(loader.loadingText).text = "LOADING...";
            // Both Text components are found again by the names given above. Renaming "SelectText"
            // or "LoadingText" makes these lookups fail.
            LocalizeSelector(canvas.transform.Find("SelectText").GetComponent<Text>(), loader.loadingText.GetComponent<Text>());
            loader.transitionTime = 1f;

            bundle.bundleSelectorScene = Selector;
            bundle.logos = logos;
            bundle.backgrounds = backgrounds;
            bundle.selectText = canvas.transform.Find("SelectText").gameObject;
            // These five arrays are parallel to Games. They must have the same length and order as
            // logos and backgrounds.
            bundle.sceneList = new string[Games.Length];
            bundle.saveNamePrefix = new string[Games.Length];
            bundle.titleDirName = new string[Games.Length];
            bundle.initialCategories = new int[Games.Length];
            bundle.activityPrefix = new string[Games.Length];
            for (int i = 0; i < Games.Length; i++)
            {
                bundle.sceneList[i] = Games[i].Intro;
                bundle.saveNamePrefix[i] = Games[i].SavePrefix;
                bundle.titleDirName[i] = Games[i].Key;
                bundle.initialCategories[i] = 1;
                // E.g. "OffRoad" gives "offroad".
                bundle.activityPrefix[i] = Games[i].Key.ToLowerInvariant();
            }
            bundle.changeSelectionFx = Clip("change");
            bundle.launchGameFx = Clip("launch");
            // The clip count is tied to the number of games.
            bundle.backgroundMusic = Clips("selector_music", Games.Length, 60f);
        }

        // Every scene of a game holds the game's managers, enabled only if none is there yet.
        public static ManagersAutoEnabler Managers(Game g)
        {
            ManagersAutoEnabler enabler = Add<ManagersAutoEnabler>("ManagersAutoEnabler");
            // The Managers object and its Manager_Ranking and Manager_User children are created
            // inactive. The enabler holds all three and decides whether to switch them on.
            GameObject managers = Obj("Managers", null, false);
            enabler.managers = managers;
            Add<Managers_SingletonMonoBehaviour>(managers);
            Director(g, Add<DirectorUp>("DirectorUp", managers));
            Achievements(g, managers);
            Manager_Boost boost = Add<Manager_Boost>("Manager_Boost", managers);
            boost.possibleResolutions = new[] { "1280x720", "1920x1080", "2560x1440" };
            boost.hideLanguageOptionsOnPc = false;
            Add<Manager_Language>("Manager_Language", managers).fileName = "Languages";
            Add<Manager_Input>("Manager_Input", managers);
            GameObject ranking = Obj("Manager_Ranking", managers, false);
            Add<Manager_Ranking>(ranking);
            enabler.managerRanking = ranking;
            GameObject user = Obj("Manager_User", managers, false);
            // The tag is set here, after the object is made, before Manager_User is added.
            user.tag = "ManagerUser";
            Add<Manager_User>(user);
            enabler.managerUser = user;
            // IntroScene ignores the returned enabler. Other callers can keep it.
            return enabler;
        }

        // The game's own settings on its DirectorUp (the inspector of the Managers prefab).
        static void Director(Game g, DirectorUp du)
        {
            du.gameType = g.Type;
            // Exactly one of these two flags is true for F1 and offroad. Both are false for rally
            // and NASCAR, which are told apart only by gameType.
            du.isF1 = g.Type == GameType.F1;
            du.isOffRoad = g.Type == GameType.OR;
            du.championshipPlayers = g.ChampionshipPlayers;
            // Two-player mode gets the same count as single play.
            du.championshipPlayers2pMode = g.ChampionshipPlayers;
            du.mainMenuScene = g.MainMenu;
            du.loadingScene = "LoadingScene";
            du.creditsScene = "Credits";
            // There are 20 default names. Index 0 is "Player", and then i + 1 is used, so index 1
            // is "Driver 2" and index 19 is "Driver 20"; no "Driver 1" appears.
            du.aiDefaultNames = new string[20];
            for (int i = 0; i < du.aiDefaultNames.Length; i++)
                du.aiDefaultNames[i] = i == 0 ? "Player" : "Driver " + (i + 1);
            // Seven slots, matching SingleCarSelect's seven cars. Only the first starts unlocked.
            du.unlockedCarSelectorCars = new bool[7];
            du.unlockedCarSelectorCars[0] = true;
            RaceSettings(g, du);
            // ModeSettings picks the arcade difficulty-select menu name by game type
            // ("WorldRallyCup DifficultySelect" for rally) and sets the training cup.
            ModeSettings(g, du);
        }

        static void IntroScene(Game g)
        {
            Managers(g);
            // Every game's intro uses the IntroRally component, not only rally's.
            Add<IntroRally>("IntroRally");
        }

        static void LoadingScene()
        {
            LoadingSceneManager loading = Add<LoadingSceneManager>("LoadingSceneManager");
            loading.fade = Fade("Fade", loading.gameObject);
            TypewriterEffectLoading main = Add<TypewriterEffectLoading>("LoadingText");
            Add<UILabel>(main.gameObject).text = "LOADING...";
            TypewriterEffectLoading secondary = Add<TypewriterEffectLoading>("LoadingDots");
            Add<UILabel>(secondary.gameObject).text = "...";
            // Only the dots loop; the main "LOADING..." text is left as it is.
            secondary.isLoop = true;
            // These two references are passed by field name as strings rather than assigned
            // directly. The strings must match the names on LoadingSceneManager.
            Set(loading, "scriptMain", main);
            Set(loading, "scriptSecondary", secondary);
        }
    }
}
