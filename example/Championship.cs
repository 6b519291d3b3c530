// The championship (J8): each game's cups (CupManager objects of the main menu scene) and the
// championship screens: the cup select (CupSelector), the car select (offroad: ChampionshipMenu;
// rally and NASCAR: ChampionshipCarSelect with a CarSelector), the cup preview
// (ChampionshipPreviewManager, ChampionshipPreview) and the screens the race comes back to, named
// by DirectorUp: "Championship Preview", "Championship CircuitDone", "Championship CupWin"
// (ChampionshipWinMenu, DisableCupMode) and "Championship CupLose".
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    // One cup: its name, difficulty, car and tracks.
    public class CupInfo
    {
        /// <summary>
        /// Shown as the cup's title on its select button, its preview and the win screen's labels.
        /// </summary>
        public string Name;
        public Difficulty Difficulty;
        public CarType Car;
        /// <summary>
        /// The cup's scene names, raced in this order; Laps holds one entry per track at the same
        /// index.
        /// </summary>
        public string[] Tracks;
        public int[] Laps;
        /// <summary>
        /// Always copied from the game's ChampionshipPlayers, so every cup of a game has the same
        /// grid size.
        /// </summary>
        public int Racers;
        /// <summary>
        /// True only for the F1 cup, whose ten races make one season instead of a two-race cup.
        /// </summary>
        public bool Season;
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Six tracks for five cups: cup i races tracks i and i+1, so neighbouring cups share a
        /// track.
        /// </summary>
        static readonly string[] offroadTracks = { "Track_Canyon", "Track_Forest", "Track_Snow", "Track_Beach", "Track_Desert", "Track_Valley" };
        static readonly string[] f1Tracks = { "GP_USA", "GP_Canada", "GP_Italy", "GP_France", "GP_UK", "GP_Germany", "GP_Spain", "GP_Brasil", "GP_China", "GP_Japan" };
        /// <summary>
        /// Indexed by cup number, both when cups are built and for the win screen's five labels.
        /// </summary>
        static readonly string[] cupNames = { "EASY CUP", "NORMAL CUP", "HARD CUP", "VERY HARD CUP", "SPEEDY CUP" };

        // The cups of a game, in the order of their difficulty.
        public static CupInfo[] Cups(Game g)
        {
            // Every path returns at least one cup, so the callers' index 0 is always present.
            List<CupInfo> cups = new List<CupInfo>();
            if (g.Type == GameType.F1)
            {
                // F1 gets a single cup: ten tracks, two laps on the first GP and one on each of
                // the others.
                cups.Add(new CupInfo { Name = "GRAND PRIX SEASON", Difficulty = Difficulty.Easy, Car = CarType.Black, Tracks = f1Tracks, Laps = new[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, Racers = g.ChampionshipPlayers, Season = true });
                return cups.ToArray();
            }
            // NASCAR stops at HARD CUP (indices 0 to 3); offroad and rally reach SPEEDY CUP.
            int count = g.Type == GameType.NASCAR ? 4 : 5;
            for (int i = 0; i < count; i++)
            {
                CupInfo cup = new CupInfo();
                cup.Name = cupNames[i];
                // The difficulty is the enum value equal to the cup's index, so cup 0 takes the
                // first Difficulty value.
                cup.Difficulty = (Difficulty)i;
                cup.Laps = new[] { 2, 1 };
                cup.Racers = g.ChampionshipPlayers;
                if (g.Type == GameType.OR)
                {
                    // Offroad gives each cup its own car, the CarType whose value is the cup
                    // index.
                    cup.Car = (CarType)i;
                    // For example, cup 2 races Track_Snow then Track_Beach, and cup 4 reaches
                    // index 5, Track_Valley, the last entry.
                    cup.Tracks = new[] { offroadTracks[i], offroadTracks[i + 1] };
                }
                else if (g.Type == GameType.RALLY)
                {
                    cup.Car = CarType.Rally1;
                    // Each cup takes the next pair of stages: cup 0 gets stages 1 and 2, and cup 2
                    // gets stages 5 and 6.
                    cup.Tracks = new[] { "Rally_Stage_" + (2 * i + 1), "Rally_Stage_" + (2 * i + 2) };
                }
                else
                {
                    cup.Car = CarType.Nascar1;
                    cup.Tracks = new[] { "Nascar_Speedway_" + (2 * i + 1), "Nascar_Speedway_" + (2 * i + 2) };
                }
                cups.Add(cup);
            }
            return cups.ToArray();
        }

        /// <summary>
        /// The cache is keyed by game type only, so two games of the same type share the objects
        /// built for whichever asked first.
        /// </summary>
        static readonly Dictionary<GameType, CupManager[]> cupAssets = new Dictionary<GameType, CupManager[]>();

        // The cups: assets (prefabs) that the menus refer to, so that they outlive the scenes.
        public static CupManager[] CupObjects(Game g)
        {
            CupManager[] cups;
            // A later call returns the same CupManager objects, so every screen refers to the same
            // cups.
            if (cupAssets.TryGetValue(g.Type, out cups))
                return cups;
            CupInfo[] infos = Cups(g);
            cups = new CupManager[infos.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                CupInfo info = infos[i];
                // One prefab per cup, named by the game's key and the cup's difficulty.
                CupManager cup = Add<CupManager>(Host.Prefab(g.Key + "Cup_" + info.Difficulty));
                cup.cupName = info.Name;
                // The cup's position in the array, matching the order Cups returns.
                cup.cupIndex = i;
                cup.difficulty = info.Difficulty;
                cup.playerCar = info.Car;
                cup.trackNames = info.Tracks;
                cup.trackScenes = info.Tracks;
                cup.laps = info.Laps;
                cup.NumRacers = info.Racers;
                cup.numRacersHighPerformance = info.Racers;
                cup.gameMode = GameMode.Championship;
                cup.SeasonChampionship = info.Season;
                cup.haveNitrous = true;
                cup.useHandBrake = false;
                cup.lastplayerTimer = 10f;
                cup.secondsToShowUIFinish = 1f;
                cup.includeAI = true;
                cup.useJumpButton = true;
                cup.useTriggersCameraFinish = true;
                cup.useDynamicAISpawnSystem = true;
                cup.disableFarawayAI = false;
                cup.forwardAISpawnWaypoints = 2;
                cup.backwardAISpawnWaypoints = 2;
                if (g.Type == GameType.RALLY || g.Type == GameType.NASCAR)
                {
                    // The player's car from the garage's stats (CarPerfomance.SetUpCarPlayer): each point
                    // under 10 raises the final drive and takes off torque, brake and nitro force.
                    cup.finalDriveHuman = 0.1f;
                    cup.engineTorqueHuman = 10f;
                    cup.frontBrakeTorqueHuman = 50f;
                    cup.rearBrakeTorqueHuman = 50f;
                    cup.rearHandBrakeTorqueHuman = 50f;
                    cup.turboPowerHuman = 100f;
                }
                // Rally and NASCAR give AI car j the prefab "AI_" + (j + 1), and F1 gives every AI
                // car "AI_F1", one per racer.
                if (g.Type == GameType.RALLY || g.Type == GameType.NASCAR || g.Type == GameType.F1)
                {
                    cup.aiCarPrefabs = new GameObject[info.Racers];
                    for (int j = 0; j < info.Racers; j++)
                        cup.aiCarPrefabs[j] = Car(g.Type == GameType.F1 ? "AI_F1" : "AI_" + (j + 1), false);
                }
                else
                {
                    // Offroad cups get no AI prefabs.
                    cup.aiCarPrefabs = new GameObject[0];
                }
                cup.carsToUnlock = new GameObject[0];
                cups[i] = cup;
            }
            // Called only on the first cup, once all cups are filled in and before the cache is
            // stored.
            Achievement(cups[0], 4, false, 3);
            // The cache is stored only after a full build, so a build that throws leaves nothing
            // half-made behind.
            cupAssets[g.Type] = cups;
            return cups;
        }

        // The championship screens; returns the first one.
        static GameObject Championship(MenuContext ctx)
        {
            Game g = ctx.Game;
            CupManager[] cups = CupObjects(g);

            MenuBehaviour select = ctx.Screen("Championship Menu", "CHOOSE A CUP", ctx.ModeSelect);
            select.useInputs = false;
            MenuBehaviour preview = ctx.Screen("Championship Preview", "CUP PREVIEW");
            preview.useInputs = false;
            MenuBehaviour carSelect = ctx.Screen("Championship CarSelect", "CHOOSE A CAR", select.gameObject);
            carSelect.useInputs = false;

            UIButton[] buttons = new UIButton[cups.Length];
            for (int i = 0; i < cups.Length; i++)
            {
                // One button per cup, in cup order, so button i and selector i belong to cup i.
                buttons[i] = Button("Cup" + i, select.gameObject, cups[i].cupName);

                CupSelector selector = Add<CupSelector>(buttons[i].gameObject);
                selector.cup = cups[i];
                selector.cupIcon = Label("CupIcon", buttons[i].gameObject, "> " + cups[i].cupName, false).gameObject;
                selector.lockPreviewCup = Label("Locked", buttons[i].gameObject, "LOCKED", false).gameObject;
                // Offroad cups get no preview on their button; the other games show one, created
                // inactive.
                if (g.Type != GameType.OR)
                    selector.previewCup = CupPreview(cups[i], buttons[i].gameObject, false);
            }
            // Cups always returns at least one cup, so button 0 always exists to start selected.
            buttons[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            select._buttonMenu = buttons;

            // Offroad: the car (and the rivals' level) after the cup, then the preview; rally and
            // NASCAR: the car select launches the race.
            ChampionshipPreviewManager previews = Add<ChampionshipPreviewManager>(preview.gameObject);
            previews.cups = cups;
            // One inactive preview per cup on the preview screen, at the same index as the cup.
            previews.previews = new GameObject[cups.Length];
            for (int i = 0; i < cups.Length; i++)
                previews.previews[i] = CupPreview(cups[i], preview.gameObject, false);
            previews.firstIndex = Label("PressStart", preview.gameObject, "PRESS START").gameObject;
            previews.secondIndex = Label("Tracks", preview.gameObject, "TRACKS", false).gameObject;
            // The screen order: offroad goes cup, car, then preview; F1 goes straight from cup to
            // preview; rally and NASCAR go cup then car, with preview's back target the cup
            // select.
            if (g.Type == GameType.OR)
            {
                select._nextMenu = new[] { carSelect.gameObject };
                preview._lastMenu = carSelect.gameObject;
                carSelect._nextMenu = new[] { preview.gameObject };
                OffroadCarSelect(carSelect);
            }
            else if (g.Type == GameType.F1)
            {
                select._nextMenu = new[] { preview.gameObject };
                preview._lastMenu = select.gameObject;
            }
            else
            {
                select._nextMenu = new[] { carSelect.gameObject };
                preview._lastMenu = select.gameObject;
                CarSelect(carSelect, g);
            }

            MenuBehaviour done = ctx.Screen("Championship CircuitDone", "CIRCUIT DONE");
            // After each finished circuit the player returns to the cup preview for the next race.
            done._nextMenu = new[] { preview.gameObject };
            MenuBehaviour win = ctx.Screen("Championship CupWin", "CHAMPION!");
            win._nextMenu = new[] { ctx.ModeSelect };
            ChampionshipWinMenu winMenu = Add<ChampionshipWinMenu>(win.gameObject);
            win.useInputs = false;
            // Added switched off, so it does nothing until some other code enables it.
            Add<DisableCupMode>(win.gameObject).enabled = false;
            // Always five win entries, one per name in cupNames, even for games with fewer cups.
            winMenu.cupIcons = new GameObject[5];
            winMenu.winMenus = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                winMenu.cupIcons[i] = Label("CupIcon" + i, win.gameObject, cupNames[i], false).gameObject;
                // Entry i announces the next cup; the last one (SPEEDY CUP) has none, so its label
                // is empty.
                winMenu.winMenus[i] = Label("Unlocked" + i, win.gameObject, i < 4 ? "UNLOCKED: " + cupNames[i + 1] : "", false).gameObject;
            }
            MenuBehaviour lose = ctx.Screen("Championship CupLose", "CUP LOST");
            lose._nextMenu = new[] { ctx.ModeSelect };
            return select.gameObject;
        }

        static GameObject CupPreview(CupManager cup, GameObject parent, bool active)
        {
            // Named after the cup object, so each cup's preview under the same parent gets its own
            // name.
            GameObject go = Obj("Preview_" + cup.name, parent, active);
            ChampionshipPreview p = Add<ChampionshipPreview>(go);
            p.cup = cup;
            p.cupName = Label("CupName", go);
            // One track label per track in the cup, named Track1, Track2 and so on.
            p.trackList = new UILabel[cup.trackNames.Length];
            for (int i = 0; i < p.trackList.Length; i++)
                p.trackList[i] = Label("Track" + (i + 1), go);
            return go;
        }

        // Offroad: a car per cup difficulty, locked past the last unlocked cup.
        static void OffroadCarSelect(MenuBehaviour screen)
        {
            // Five cars, one per offroad cup in difficulty order, matching the five offroad cups.
            string[] names = { "Jeep", "Land", "Buggy", "Monster", "Speedy" };
            ChampionshipMenu menu = Add<ChampionshipMenu>(screen.gameObject);
            menu.cars = new UIButton[names.Length];
            menu.locs = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                menu.cars[i] = Button(names[i], screen.gameObject, names[i].ToUpperInvariant());
                // Each car button carries its own hidden LOCKED label at the same index.
                menu.locs[i] = Label("Lock", menu.cars[i].gameObject, "LOCKED", false).gameObject;
            }
            menu.cars[0].GetComponent<UIKeyNavigation>().startsSelected = true;
            screen._buttonMenu = menu.cars;
        }

        // Rally and NASCAR: one player's car selector (left/right, confirm the car, then the traction) and
        // the championship garage (PROGRESSIVE: the tokens won in the cup's races, GameMaster.saveCar*).
        static void CarSelect(MenuBehaviour screen, Game g)
        {
            Add<ChampionshipCarSelect>(screen.gameObject);
            GameObject slots = Obj("Selectors", screen.gameObject);
            GameObject go = Obj("CarSelector1", slots, false);
            CarSelector selector = Add<CarSelector>(go);
            selector.playerNumber = 1;
            selector.cursor = Label("Cursor", go, "< >").gameObject;
            selector.playerReady = Label("Ready", go, "READY", false).gameObject;
            selector.locked = Label("Locked", go, "LOCKED", false).gameObject;
            // Added switched off on the LOCKED label.
            Add<TweenRotation>(selector.locked).enabled = false;
            int count = g.Type == GameType.RALLY ? 7 : 7;
            selector.rallyScrollButtons = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                // Seven consecutive CarType values from the game's first car, e.g. i = 3 gives the
                // value Rally1 + 3 or Nascar1 + 3.
                CarType car = (g.Type == GameType.RALLY ? CarType.Rally1 : CarType.Nascar1) + i;
                selector.rallyScrollButtons[i] = Label("Car" + i, go, car.ToString().ToUpperInvariant(), false).gameObject;
            }
            // NASCAR's cars are listed in rallyScrollButtons too; the NASCAR list stays empty.
            selector.nascarScrollButtons = new GameObject[0];
            selector.otherSelectors = new CarSelector[] { selector };
            selector.customizationTitle = Label("GarageTitle", slots, "GARAGE", false).gameObject;
            selector.customization = Garage(slots, 0);
            // The garage in PROGRESSIVE mode, the championship garage.
            selector.customization.GetComponent<GarageManager>().garageType = GarageManager.GarageType.PROGRESSIVE;
            go.SetActive(true);
        }
    }
}
