// The time trial (J10): the cups of the mode (CupManager objects whose game mode is TimeTrial), the
// race select ("TimeTrial RaceSelect", TimeTrialConfig), then offroad and F1 the pre-play screen
// ("Time Trial PrePlay Menu", TimeTrialPreview), rally and NASCAR the car select ("TimeTrial
// CarSelect", TimeTrialCarSelect with a CarSelector). Y on the race select asks for the ranking.
// In the race, "_UI" holds the lap times (TimeTrialLaps) and the results panel (TimeTrialLeaderBoard).
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        static readonly Dictionary<string, CupManager> modeCups = new Dictionary<string, CupManager>();

        // A cup of a mode other than the championship: a prefab (the race reads it after the menu is
        // gone), named as its ranking save id. A race is laid out for the game's number of
        // championship racers (DirectorUp sets them in each scene), whether or not AI cars take the
        // other places.
        public static CupManager ModeCup(Game g, string name, GameMode mode, Difficulty difficulty, string[] tracks, int laps)
        {
            CupManager cup;
            if (modeCups.TryGetValue(g.Key + "/" + name, out cup))
                return cup;
            cup = Host.Prefab(name).AddComponent<CupManager>();
            modeCups[g.Key + "/" + name] = cup;
            cup.cupName = name.Replace("_", " ");
            cup.gameMode = mode;
            cup.difficulty = difficulty;
            cup.trackNames = tracks;
            cup.trackScenes = tracks;
            cup.laps = new int[tracks.Length];
            for (int i = 0; i < tracks.Length; i++)
                cup.laps[i] = laps;
            cup.NumRacers = g.ChampionshipPlayers;
            cup.numRacersHighPerformance = g.ChampionshipPlayers;
            cup.playerCar = CarType.Jeep;
            cup.haveNitrous = true;
            cup.useHandBrake = false;
            cup.lastplayerTimer = 10f;
            cup.secondsToShowUIFinish = 1f;
            cup.aiCarPrefabs = new GameObject[0];
            cup.carsToUnlock = new GameObject[0];
            return cup;
        }

        // The ranking category of a cup (MenuManager.GetCategoryNumByCupName), as the inspector lists them.
        static void RankingCategory(MenuContext ctx, string saveId, uint category)
        {
            List<string> ids = new List<string>(ctx.Manager.saveIDs);
            List<uint> categories = new List<uint>(ctx.Manager.rankingCategories);
            ids.Add(saveId);
            categories.Add(category);
            ctx.Manager.saveIDs = ids.ToArray();
            ctx.Manager.rankingCategories = categories.ToArray();
        }

        static GameObject TimeTrial(MenuContext ctx)
        {
            Game g = ctx.Game;
            bool rallyOrNascar = g.Type == GameType.RALLY || g.Type == GameType.NASCAR;
            List<CupManager> cups = new List<CupManager>();
            if (g.Type == GameType.OR)
            {
                // A cup per difficulty, with its car, tracks and laps (the championship's)
                foreach (CupInfo info in Cups(g))
                {
                    CupManager cup = ModeCup(g, "TT_" + info.Difficulty, GameMode.TimeTrial, info.Difficulty, info.Tracks, 1);
                    cup.playerCar = info.Car;
                    cup.laps = info.Laps;
                    cups.Add(cup);
                }
            }
            else
            {
                // A track per cup: rally stages and speedways (slot numTrack), F1 Grands Prix (slot = difficulty)
                CupInfo[] infos = Cups(g);
                for (int i = 0; i < 3; i++)
                {
                    string track = g.Type == GameType.F1 ? infos[0].Tracks[i] : infos[i / 2].Tracks[i % 2];
                    CupManager cup = ModeCup(g, "TT_" + track, GameMode.TimeTrial, (Difficulty)i, new[] { track }, 3);
                    cup.numTrack = i;
                    cup.playerCar = g.Type == GameType.F1 ? CarType.Black : infos[0].Car;
                    cups.Add(cup);
                    if (rallyOrNascar)
                        RankingCategory(ctx, cup.name, (uint)(g.Type == GameType.RALLY ? 31 + i : 51 + i));
                }
            }
            Achievement(cups[0], 1);
            SecondAchievement(cups[0], 5, 1);

            MenuBehaviour select = ctx.Screen("TimeTrial RaceSelect", "TIME TRIAL", ctx.ModeSelect);
            select.useInputs = false;
            TimeTrialConfig config = Add<TimeTrialConfig>(select.gameObject);
            config.cups = cups.ToArray();
            config.cupsList = new UIButton[cups.Count];
            for (int i = 0; i < cups.Count; i++)
            {
                UIButton button = Button("Cup" + i, select.gameObject, cups[i].trackNames.Length == 1 ? cups[i].trackNames[0] : cups[i].cupName);
                GameObject lockLabel = Label("Lock", button.gameObject, "LOCKED", false).gameObject;
                if (rallyOrNascar)
                {
                    TrackSelector track = Add<TrackSelector>(button.gameObject);
                    track.locked = lockLabel;
                    track.sceneName = cups[i].trackScenes[0];
                    track.trackName = cups[i].trackNames[0];
                    track.trackIndex = i;
                    track.requiredDifficulty = i < 2 ? Difficulty.Easy : Difficulty.Normal;
                }
                else if (g.Type == GameType.OR)
                {
                    Label("Selected", button.gameObject, "SELECTED", false);
                }
                config.cupsList[i] = button;
            }
            // Offroad and F1: TimeTrialConfig selects the first cup, or the car once a cup is chosen.
            config.cupsList[0].GetComponent<UIKeyNavigation>().startsSelected = rallyOrNascar;
            select._buttonMenu = config.cupsList;
            string[] carNames = g.Type == GameType.OR ? new[] { "Jeep", "Land", "Buggy", "Monster", "Speedy" } : new[] { "Black", "Blue" };
            config.carsList = new UIButton[rallyOrNascar ? 0 : carNames.Length];
            GameObject cars = Obj("Cars", select.gameObject);
            for (int i = 0; i < config.carsList.Length; i++)
            {
                config.carsList[i] = Button(carNames[i], cars, carNames[i].ToUpperInvariant());
                Label("Lock", config.carsList[i].gameObject, "LOCKED", false);
            }
            config.playerName = Label("PlayerName", select.gameObject);
            config.playerBestTime = Label("BestTime", select.gameObject, "--:--:---");
            if (g.Type == GameType.OR)
            {
                // NGUI's key navigation (a UICamera enabled with the screen) moves among the cups, and
                // among the cars once a cup is chosen and the player comes back from the preview.
                select.useInputsMoveButtons = false;
                Add<UICamera>(select.gameObject);
            }
            config.mainMenu = ctx.ModeSelect;

            GameObject next;
            if (rallyOrNascar)
            {
                MenuBehaviour carSelect = ctx.Screen("TimeTrial CarSelect", "CHOOSE A CAR", select.gameObject);
                carSelect.useInputs = false;
                Add<TimeTrialCarSelect>(carSelect.gameObject);
                SingleCarSelect(carSelect, g);
                next = carSelect.gameObject;
            }
            else
            {
                next = TimeTrialPreviewScreen(ctx, select.gameObject, cups, carNames);
            }
            select._nextMenu = new[] { next, Ranking(ctx) };
            return select.gameObject;
        }

        // Offroad and F1: the chosen cup, car and best time; F1 starts on its START button, offroad on Start.
        static GameObject TimeTrialPreviewScreen(MenuContext ctx, GameObject select, List<CupManager> cups, string[] carNames)
        {
            MenuBehaviour screen = ctx.Screen("Time Trial PrePlay Menu", "TIME TRIAL", select);
            screen.useInputs = false;
            TimeTrialPreview preview = Add<TimeTrialPreview>(screen.gameObject);
            int slots = Mathf.Max(cups.Count, carNames.Length);
            preview.cupsList = new GameObject[slots];
            preview.carsList = new GameObject[slots];
            for (int i = 0; i < slots; i++)
            {
                preview.cupsList[i] = Label("Cup" + i, screen.gameObject, i < cups.Count ? cups[i].cupName : "", false).gameObject;
                preview.carsList[i] = Label("Car" + i, screen.gameObject, i < carNames.Length ? carNames[i].ToUpperInvariant() : "", false).gameObject;
            }
            preview.playerName = Label("PlayerName", screen.gameObject);
            preview.playerTime = Label("BestTime", screen.gameObject);
            preview.firstIndex = Label("PressStart", screen.gameObject, "PRESS START").gameObject;
            preview.secondIndex = Label("Tracks", screen.gameObject, "TRACKS", false).gameObject;
            if (ctx.Game.Type == GameType.F1)
            {
                ctx.Buttons(screen, ("Start", "START", null));
            }
            else
            {
                ChampionshipPreviewManager start = Add<ChampionshipPreviewManager>(screen.gameObject);
                start.cups = cups.ToArray();
                start.previews = new GameObject[cups.Count];
                start.firstIndex = preview.firstIndex;
                start.secondIndex = preview.secondIndex;
            }
            return screen.gameObject;
        }

        // Rally and NASCAR: one player's car selector (left/right, confirm the car, then the traction);
        // the last confirm launches the race.
        static void SingleCarSelect(MenuBehaviour screen, Game g)
        {
            GameObject go = Obj("CarSelector1", Obj("Selectors", screen.gameObject), false);
            CarSelector selector = Add<CarSelector>(go);
            selector.playerNumber = 1;
            selector.cursor = Label("Cursor", go, "< >").gameObject;
            selector.playerReady = Label("Ready", go, "READY", false).gameObject;
            selector.locked = Label("Locked", go, "LOCKED", false).gameObject;
            Add<TweenRotation>(selector.locked).enabled = false;
            selector.rallyScrollButtons = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                CarType car = (g.Type == GameType.RALLY ? CarType.Rally1 : CarType.Nascar1) + i;
                selector.rallyScrollButtons[i] = Label("Car" + i, go, car.ToString().ToUpperInvariant(), false).gameObject;
            }
            selector.nascarScrollButtons = new GameObject[0];
            selector.otherSelectors = new CarSelector[] { selector };
            go.SetActive(true);
        }

        // "_UI" of a track: the lap times and their difference to the record (TimeTrialLaps, fed by
        // CountLap) and the results panel (TimeTrialLeaderBoard, on the time-trial panel).
        static void TimeTrialUI(GameplayUIManager ui, CountLap count)
        {
            TimeTrialLaps laps = Add<TimeTrialLaps>("TimeTrialLaps", ui.gameObject);
            laps.labels = new UILabel[3];
            laps.bestLabels = new UILabel[3];
            for (int i = 0; i < 3; i++)
            {
                laps.labels[i] = Label("Lap" + (i + 1), laps.gameObject);
                laps.bestLabels[i] = Label("Diff" + (i + 1), laps.gameObject, "", false);
            }
            count.timeTrialLaps = laps;

            TimeTrialLeaderBoard board = Add<TimeTrialLeaderBoard>(ui.timeTrialPanel);
            board.basicContainer = Obj("Laps", ui.timeTrialPanel, false);
            board.basicRaceNames = new UILabel[3];
            board.basicRaceTimes = new UILabel[3];
            board.bestTime = new UILabel[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject row = Obj("Row" + (i + 1), board.basicContainer);
                board.basicRaceNames[i] = Label("Name", row);
                board.basicRaceTimes[i] = Label("Time", Obj("Times", row));
                board.bestTime[i] = Label("Diff", row);
            }
            board.totalTime = Label("Total", ui.timeTrialPanel);
            board.positionTexture = Add<UITexture>("Position", ui.timeTrialPanel, false);
        }
    }
}
