// Local split-screen multiplayer: the join screen (each player's car select, its stat bars and
// garage), the track select and the race options, from the mode select's MULTIPLAYER button.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        // Cars of each game's car select, by CarType (CarSelector adds 6 for rally, 13 for NASCAR).
        static string[] MultiplayerCars(GameType t)
        {
            // Any type other than NASCAR gets the rally names, OR included. F1 never reaches this,
            // because it uses F1JoinScreen.
            if (t == GameType.NASCAR)
                return new[] { "Nascar1", "Nascar2", "Nascar3" };
            return new[] { "Rally1", "Rally2", "Rally3" };
        }

        // Tracks of the multiplayer track select: scene, name (TrackConfiguration's icon key), index.
        static readonly List<(GameType game, string scene, string name, int index)> MultiplayerTracks =
            new List<(GameType, string, string, int)>
            {
                (GameType.RALLY, "Rally_Stage_1", "Stage 1", 1),
                (GameType.RALLY, "Rally_Stage_2", "Stage 2", 2),
                (GameType.NASCAR, "Nascar_Speedway_1", "Speedway 1", 1),
                (GameType.NASCAR, "Nascar_Speedway_2", "Speedway 2", 2),
                (GameType.OR, "Track_Canyon", "Canyon", 0),
                (GameType.OR, "Track_Forest", "Forest", 1),
                (GameType.F1, "GP_Canada", "Canada", 1),
                (GameType.F1, "GP_USA", "USA", 2),
            };

        /// <summary>
        /// Builds three chained screens: join, track select and race options. Each one's Cancel
        /// target is the one before it, and the join screen's is the mode select. Only the join
        /// screen is returned, as the MULTIPLAYER button's target.
        /// </summary>
        static GameObject Multiplayer(MenuContext ctx)
        {
            GameType t = ctx.Game.Type;
            // Goes on the mode select, not on a multiplayer screen, and only for the games that
            // build garages.
            if (t != GameType.F1)
                Add<ResetGarages>(ctx.ModeSelect);
            MenuBehaviour join = ctx.Screen("Multiplayer Local CarSelect", "MULTIPLAYER", ctx.ModeSelect);
            join.useInputs = false;
            join.useInputsMoveButtons = false;
            MenuBehaviour tracks = ctx.Screen("Multiplayer TrackSelect", "SELECT TRACK", join.gameObject);
            // Only useInputs is turned off here; useInputsMoveButtons keeps whatever MenuBehaviour
            // sets.
            tracks.useInputs = false;
            MenuBehaviour options = ctx.Screen("Multiplayer TrackConfiguration", "RACE OPTIONS", tracks.gameObject);
            options.useInputs = false;
            options.useInputsMoveButtons = false;
            // Chains the join screen to the track select, which in turn leads to the race options.
            join._nextMenu = new[] { tracks.gameObject };
            tracks._nextMenu = new[] { options.gameObject };

            if (t == GameType.F1)
                F1JoinScreen(join.gameObject);
            else
                JoinScreen(ctx, join.gameObject);
            // Every track button leads to the options screen.
            TrackSelect(ctx, tracks, options.gameObject);
            TrackOptions(ctx, options);
            return join.gameObject;
        }

        // RALLY/NASCAR (and OR): "press A to join" for up to four pads, each slot with its car select.
        static void JoinScreen(MenuContext ctx, GameObject screen)
        {
            // Arrays are indexed by the 0-based player id, while slot names and car-select player
            // numbers are 1-based. For example, index 2 is "Player3".
            MultiplayerGUI gui = screen.AddComponent<MultiplayerGUI>();
            gui.references = new MultiplayerReferences[4];
            gui.waitingLabels = new UILabel[4];
            gui.garages = new GarageManager[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Obj("Player" + (i + 1), screen);
                MultiplayerReferences refs = Add<MultiplayerReferences>(slot);
                // This 0-based id matches the garage's playerId, since PlayerCarSelect passes
                // player - 1 to Garage.
                refs.playerId = i;
                gui.references[i] = refs;
                gui.waitingLabels[i] = Label("Waiting", slot, "PRESS A TO JOIN");
                // Sets the waiting label as the slot's default object and a READY label as its
                // ready object.
                refs.defaultObjects = new[] { gui.waitingLabels[i].gameObject };
                refs.readyObjects = new[] { Label("Ready", slot, "READY").gameObject };
                CarSelector selector = PlayerCarSelect(ctx, slot, i + 1);
                selector.multiplayerGUI = gui;
                // customization is the Garage object built in PlayerCarSelect, so GetComponent
                // finds the GarageManager added there. The garage and the MultiplayerGUI then
                // point at each other.
                gui.garages[i] = selector.customization.GetComponent<GarageManager>();
                gui.garages[i].multiplayerGUI = gui;
            }
        }

        // F1: two players join by themselves (F1ChampionshipMultiplayerGUI), then choose their car and tune it.
        static void F1JoinScreen(GameObject screen)
        {
            // Only two slots, with no car select, garage or playerId set here; each waiting label
            // just reads "PLAYER n".
            F1ChampionshipMultiplayerGUI gui = screen.AddComponent<F1ChampionshipMultiplayerGUI>();
            gui.references = new MultiplayerReferences[2];
            gui.waitingLabels = new UILabel[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject slot = Obj("Player" + (i + 1), screen);
                // playerId is not assigned here, unlike in JoinScreen.
                gui.references[i] = Add<MultiplayerReferences>(slot);
                gui.waitingLabels[i] = Label("Waiting", slot, "PLAYER " + (i + 1));
                gui.references[i].defaultObjects = new[] { gui.waitingLabels[i].gameObject };
                gui.references[i].readyObjects = new[] { Label("Ready", slot, "READY").gameObject };
            }
        }

        // One player's car select: the cars, the rally stat bars of the shown car and the garage.
        static CarSelector PlayerCarSelect(MenuContext ctx, GameObject slot, int player)
        {
            CarSelector selector = Add<CarSelector>("CarSelector", slot);
            selector.playerNumber = player;
            selector.cursor = Label("Cursor", selector.gameObject, "< CHOOSE CAR >").gameObject;
            selector.playerReady = Label("CarReady", selector.gameObject, "CAR SELECTED", false).gameObject;
            selector.locked = Label("Locked", selector.gameObject, "LOCKED", false).gameObject;
            string[] cars = MultiplayerCars(ctx.Game.Type);
            // One scroll entry per car, in the same order as the stat entries.
            selector.rallyScrollButtons = new GameObject[cars.Length];
            RallyCarStatisticsManager stats = Add<RallyCarStatisticsManager>("Stats", slot);
            stats.carSelector = selector;
            stats.carStatistics = new RallyCarStatistics[cars.Length];
            // Stats come from the car index. With c = 0, 1, 2: speed is 4, 5, 6; acceleration 6,
            // 5, 4; weight 3, 4, 5; grid is always 5. Gears are 4 + c % 3, which gives 4, 5, 6 and
            // matches the gears4 to gears6 textures below. A fourth car would wrap back to 4
            // gears.
            for (int c = 0; c < cars.Length; c++)
            {
                UILabel car = Label("Car", selector.gameObject, cars[c].ToUpperInvariant(), false);
                selector.rallyScrollButtons[c] = car.gameObject;
                RallyCarStatistics s = Add<RallyCarStatistics>(car.gameObject);
                stats.carStatistics[c] = s;
                s.carName = cars[c];
                s.maxSpeedPoints = 4 + c;
                s.accelerationPoints = 6 - c;
                s.gridPoints = 5;
                s.weightPoints = 3 + c;
                s.maxEngineGears = 4 + c % 3;
            }
            stats.labelCarName = Label("CarName", stats.gameObject);
            // Each stat bar has 10 slots. The drag stat is shown under the name "Grip".
            stats.maxSpeedSlots = Bar(stats.gameObject, "Speed", 10);
            stats.accelerationSlots = Bar(stats.gameObject, "Acceleration", 10);
            stats.dragSlots = Bar(stats.gameObject, "Grip", 10);
            stats.weightSlots = Bar(stats.gameObject, "Weight", 10);
            // The Traction object is created with a false flag, and its MANUAL and AUTO labels sit
            // in a "Buttons" child.
            GameObject traction = Obj("Buttons", Obj("Traction", stats.gameObject, false));
            stats.tractionSlots = new[] { Label("Manual", traction, "MANUAL").gameObject, Label("Auto", traction, "AUTO").gameObject };
            stats.maxEngineGearsTexture = Add<UITexture>("Gears", stats.gameObject);
            stats.maxGears4 = Texture("gears4");
            stats.maxGears5 = Texture("gears5");
            stats.maxGears6 = Texture("gears6");
            selector.rallyCarStatisticsManager = stats;
            selector.customizationTitle = Label("GarageTitle", slot, "GARAGE", false).gameObject;
            // Converts the 1-based player number to the garage's 0-based id.
            selector.customization = Garage(slot, player - 1);
            return selector;
        }

        // The garage: tokens moved between the car's stats (STATIC: GameMaster.carMaxSpeed[player] ...).
        static GameObject Garage(GameObject parent, int playerId)
        {
            GameObject go = Obj("Garage", parent, false);
            GarageManager garage = Add<GarageManager>(go);
            garage.garageType = GarageManager.GarageType.STATIC;
            garage.playerId = playerId;
            // Pads are 1-based, so player 0 reads pad 1.
            garage.gamepadId = playerId + 1;
            garage.cursor = Label("Cursor", go, ">").transform;
            garage.cursorOffset = 1f;
            garage.overScale = 1.2f;
            garage.overSpeed = 1f;
            garage.minAlpha = 0.5f;
            garage.carPointsLabel = Label("Tokens", go);
            Label("TitleInfo", go, "TUNE YOUR CAR");
            // Row order fixes the sprite indexes used below: 0 MaxSpeed through 5 Traction. Row 5
            // gets two labels instead of a bar.
            string[] rows = { "MaxSpeed", "Acceleration", "Brake", "Kers", "Drag", "Traction" };
            garage.sprites = new UISprite[rows.Length];
            for (int i = 0; i < rows.Length; i++)
                garage.sprites[i] = Add<UISprite>(rows[i], go);
            garage.maxSpeedSlots = Bar(garage.sprites[0].gameObject, null, 10);
            garage.accelerationSlots = Bar(garage.sprites[1].gameObject, null, 10);
            garage.brakeSlots = Bar(garage.sprites[2].gameObject, null, 10);
            garage.kersSlots = Bar(garage.sprites[3].gameObject, null, 10);
            garage.dragSlots = Bar(garage.sprites[4].gameObject, null, 10);
            garage.tractionSlots = new[] { Label("Manual", garage.sprites[5].gameObject, "MANUAL").gameObject, Label("Auto", garage.sprites[5].gameObject, "AUTO").gameObject };
            garage.playerReadyGameObject = Label("PlayerReady", go, "READY", false).gameObject;
            return go;
        }

        // A stat bar: slots "1".."n", each a mark that is on while the stat reaches it.
        static GameObject[] Bar(GameObject parent, string name, int length)
        {
            // With a null name, the slots go straight under the parent, as for the garage sprites.
            GameObject bar = name == null ? parent : Obj(name, parent);
            GameObject[] slots = new GameObject[length];
            for (int i = 0; i < length; i++)
                slots[i] = Label((i + 1).ToString(), bar, "#").gameObject;
            return slots;
        }

        // The track select: RALLY/NASCAR/F1 pick a one-track multiplayer cup (TimeTrialConfig; RALLY/NASCAR
        // buttons hold their lock in a TrackSelector), OR a track (TrackSelector).
        static void TrackSelect(MenuContext ctx, MenuBehaviour screen, GameObject options)
        {
            GameType t = ctx.Game.Type;
            List<(string, string, GameObject)> buttons = new List<(string, string, GameObject)>();
            // FindAll keeps the table order, and the buttons are made from this same list. So
            // list[i] and tracks[i] describe the same track, as the loop below relies on.
            List<(GameType game, string scene, string name, int index)> tracks = MultiplayerTracks.FindAll(track => track.game == t);
            foreach ((GameType game, string scene, string name, int index) track in tracks)
                buttons.Add(("Track " + track.name, track.name.ToUpperInvariant(), options));
            UIButton[] list = ctx.Buttons(screen, buttons.ToArray());
            TimeTrialConfig config = null;
            // OR gets no TimeTrialConfig and no cups; its buttons only get a TrackSelector.
            if (t != GameType.OR)
            {
                config = screen.gameObject.AddComponent<TimeTrialConfig>();
                config.cupsList = list;
                config.carsList = new UIButton[0];
                // One cup per track button, filled in at the same index in the loop.
                config.cups = new CupManager[list.Length];
                config.mainMenu = ctx.ModeSelect;
            }
            for (int i = 0; i < list.Length; i++)
            {
                GameObject button = list[i].gameObject;
                // Every button gets a lock label; only a TrackSelector is given it here.
                GameObject locked = Label("Lock", button, "LOCKED", false).gameObject;
                if (config != null)
                    config.cups[i] = MultiplayerCup(tracks[i].scene, tracks[i].name, tracks[i].index);
                // F1 buttons get a cup but no TrackSelector. RALLY and NASCAR buttons get both.
                if (t == GameType.F1)
                    continue;
                TrackSelector selector = Add<TrackSelector>(button);
                selector.sceneName = tracks[i].scene;
                selector.trackName = tracks[i].name;
                selector.trackIndex = tracks[i].index;
                selector.locked = locked;
                selector.trackIcon = Add<TweenRotation>(button);
            }
        }

        // A one-track cup of the multiplayer mode (an asset, as the cups of the project are).
        static CupManager MultiplayerCup(string scene, string name, int index)
        {
            // The asset is named after the track, for example "Cup Stage 1".
            CupManager cup = Host.Prefab("Cup " + name).AddComponent<CupManager>();
            cup.cupName = name;
            cup.cupIndex = index;
            cup.gameMode = GameMode.Multiplayer;
            // Parallel one-element arrays: a single track, its scene, and 3 laps.
            cup.trackNames = new[] { name };
            cup.trackScenes = new[] { scene };
            cup.laps = new[] { 3 };
            cup.useDynamicAISpawnSystem = true;
            cup.finalDriveHuman = 0.1f;
            cup.engineTorqueHuman = 10f;
            return cup;
        }

        // The race options: AI (OR/F1 difficulty, NASCAR scene objects), obstacles (NASCAR), laps.
        static void TrackOptions(MenuContext ctx, MenuBehaviour screen)
        {
            GameType t = ctx.Game.Type;
            TrackConfiguration config = screen.gameObject.AddComponent<TrackConfiguration>();
            config.mainMenu = ctx.ModeSelect;
            // OR and F1 list seven difficulty values; RALLY and NASCAR only On and Off.
            if (t == GameType.OR || t == GameType.F1)
                config.aiValues = new List<string> { "Off", "Easy", "Normal", "Hard", "Very Hard", "Speedy", "Random" };
            else
                config.aiValues = new List<string> { "On", "Off" };
            // RALLY still gets aiValues, but no AI label.
            if (t != GameType.RALLY)
                config.aiLabel = Label("AI", screen.gameObject);
            if (t == GameType.NASCAR)
                config.obstablesLabel = Label("Obstacles", screen.gameObject);
            config.lapsLabel = Label("Laps", screen.gameObject);
            // Lap choices are fixed at 1, 2, 3 and 5.
            config.allowedLaps = new List<int> { 1, 2, 3, 5 };
            config.cursor = Obj("Cursor", screen.gameObject);
            Label("LeftArrow", config.cursor, "<");
            Label("RightArrow", config.cursor, ">");
            // Provides 24 icon labels, all created with a false flag.
            string[] icons = { "canada", "brasil", "usa", "mexico", "spain", "france", "germany", "uk", "taiwan", "korea", "china", "japan",
                "morocco", "south africa", "nigeria", "ghana", "greenland", "ecuador", "argentina", "xile", "australia", "colombia", "italy", "new zealand" };
            config.trackIcons = new GameObject[icons.Length];
            for (int i = 0; i < icons.Length; i++)
            {
                // RALLY and NASCAR show numbered names, "TRACK 1" to "TRACK 24". OR and F1 show
                // the upper-cased name, for example "CANADA".
                string icon = t == GameType.RALLY || t == GameType.NASCAR ? "TRACK " + (i + 1) : icons[i].ToUpperInvariant();
                config.trackIcons[i] = Label("Icon" + (i + 1), screen.gameObject, icon, false).gameObject;
            }
        }
    }
}
